namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameter filter of the job model.
    /// </summary>
    public interface ISetupParameterFilterType
    {
    }
}
