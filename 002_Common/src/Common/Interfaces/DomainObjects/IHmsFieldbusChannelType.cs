namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Hms fieldbus channel of the job model.
    /// </summary>
    public interface IHmsFieldbusChannelType
    {
    }
}
