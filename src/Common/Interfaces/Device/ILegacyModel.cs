namespace Common.Interfaces.Device
{
    /// <summary>
    /// Model of a device of an older generation.
    /// </summary>
    public interface ILegacyModel
    {
    }
}
