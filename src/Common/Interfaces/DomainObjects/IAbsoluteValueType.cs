namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Absolute value of a statistic entry.
    /// </summary>
    public interface IAbsoluteValueType
    {
    }
}
