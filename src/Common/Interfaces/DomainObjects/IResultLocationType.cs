namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Location of a result.
    /// </summary>
    public interface IResultLocationType
    {
        double X { get; }
        double Y { get; }
    }
}
