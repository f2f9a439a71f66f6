namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Ethernet settings of the job model.
    /// </summary>
    public interface IEthernetSettingsType
    {
    }
}
