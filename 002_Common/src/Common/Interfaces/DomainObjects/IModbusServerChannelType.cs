namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Modbus server channel of the job model.
    /// </summary>
    public interface IModbusServerChannelType
    {
    }
}
