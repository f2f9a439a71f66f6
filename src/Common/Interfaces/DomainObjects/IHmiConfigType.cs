namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// HMI configuration settings.
    /// </summary>
    public interface IHmiConfigType
    {
    }
}
