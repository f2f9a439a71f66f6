namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Tcp client channel of the job model.
    /// </summary>
    public interface ITcpClientChannelType
    {
    }
}
