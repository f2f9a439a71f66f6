namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// PackTrack settings.
    /// </summary>
    public interface IPackTrackType
    {
    }
}
