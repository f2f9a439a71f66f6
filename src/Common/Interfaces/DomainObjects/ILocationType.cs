namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Location of a region of interest.
    /// </summary>
    public interface ILocationType : IDomainObject
    {
        double DoubleX { get; set; }
        double DoubleY { get; set; }
        int SchemaX { get; }
        int SchemaY { get; }
        int X { get; set; }
        int Y { get; set; }
    }
}
