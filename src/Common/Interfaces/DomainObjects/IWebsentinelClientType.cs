namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Websentinel client settings.
    /// </summary>
    public interface IWebsentinelClientType
    {
    }
}
