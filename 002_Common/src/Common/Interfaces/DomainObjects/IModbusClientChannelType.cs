namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Modbus client channel of the job model.
    /// </summary>
    public interface IModbusClientChannelType
    {
    }
}
