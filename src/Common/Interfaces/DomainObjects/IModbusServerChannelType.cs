namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Modbus server channel.
    /// </summary>
    public interface IModbusServerChannelType : IFieldbus
    {
    }
}
