namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// HMS fieldbus channel.
    /// </summary>
    public interface IHmsFieldbusChannelType : IFieldbus
    {
    }
}
