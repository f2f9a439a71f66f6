namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Serial channel of the hardware.
    /// </summary>
    public interface ISerialChannelInfoType
    {
        IParamSet BaudRates { get; }
        string PhysicalId { get; }
    }
}
