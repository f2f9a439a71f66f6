namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Autolearn setup parameters of the job model.
    /// </summary>
    public interface IAutolearnSetupParameters
    {
    }
}
