namespace Common.Interfaces.Device
{
    /// <summary>
    /// A device reachable through a connection.
    /// </summary>
    public interface IDevice
    {
    }
}
