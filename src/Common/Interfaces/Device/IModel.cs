namespace Common.Interfaces.Device
{
    /// <summary>
    /// Anything that stands for a device model: a detected device, a slave or a master.
    /// </summary>
    public interface IModel
    {
    }
}
