namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Generic cutting of the job model.
    /// </summary>
    public interface IGenericCuttingType
    {
    }
}
