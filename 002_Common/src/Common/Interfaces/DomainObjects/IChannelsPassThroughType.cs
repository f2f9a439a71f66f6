namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Channels pass through of the job model.
    /// </summary>
    public interface IChannelsPassThroughType
    {
    }
}
