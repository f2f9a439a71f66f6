namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Tcp server channel of the job model.
    /// </summary>
    public interface ITcpServerChannelType
    {
    }
}
