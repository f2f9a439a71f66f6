namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Websentinel client of the job model.
    /// </summary>
    public interface IWebsentinelClientType
    {
    }
}
