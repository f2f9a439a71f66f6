namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameter of the job model.
    /// </summary>
    public interface ISetupParameter
    {
    }
}
