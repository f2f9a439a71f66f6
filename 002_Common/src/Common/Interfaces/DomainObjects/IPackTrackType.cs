namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Pack track of the job model.
    /// </summary>
    public interface IPackTrackType
    {
    }
}
