namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Simple cutting of a message field.
    /// </summary>
    public interface ISimpleCuttingType
    {
    }
}
