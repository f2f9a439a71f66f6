namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Ftp client channel of the job model.
    /// </summary>
    public interface IFtpClientChannelType
    {
    }
}
