namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Pattern cutting of a message field.
    /// </summary>
    public interface IPatternCuttingType
    {
    }
}
