namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameters of the job model.
    /// </summary>
    public interface ISetupParametersType
    {
    }
}
