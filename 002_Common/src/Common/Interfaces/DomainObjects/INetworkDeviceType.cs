namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Network device of the job model.
    /// </summary>
    public interface INetworkDeviceType
    {
    }
}
