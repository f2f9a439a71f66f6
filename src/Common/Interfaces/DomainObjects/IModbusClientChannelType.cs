namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Modbus client channel.
    /// </summary>
    public interface IModbusClientChannelType : IFieldbus
    {
    }
}
