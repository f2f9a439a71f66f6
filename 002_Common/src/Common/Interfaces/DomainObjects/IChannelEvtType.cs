namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Channel evt of the job model.
    /// </summary>
    public interface IChannelEvtType
    {
    }
}
