namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Location of a cropping region.
    /// </summary>
    public interface ICrLocationType
    {
        int X { get; set; }
        int Y { get; set; }
    }
}
