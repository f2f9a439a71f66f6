namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Simple cutting of the job model.
    /// </summary>
    public interface ISimpleCuttingType
    {
    }
}
