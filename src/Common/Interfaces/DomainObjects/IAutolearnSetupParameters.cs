namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameters used by code autolearn.
    /// </summary>
    public interface IAutolearnSetupParameters
    {
    }
}
