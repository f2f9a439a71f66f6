namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Sensor information of the hardware.
    /// </summary>
    public interface ISensorInfoType
    {
    }
}
