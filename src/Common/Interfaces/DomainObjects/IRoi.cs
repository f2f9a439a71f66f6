namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Region of interest with a location.
    /// </summary>
    public interface IRoi
    {
        ILocationType Location { get; }
    }
}
