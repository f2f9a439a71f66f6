/*
 * Popup kinds in configuration mode, implicitly numbered 0 to 4, so reordering changes values.
 */
namespace Common.Enums
{
    public enum ConfigurationPopupType
    {
        SingleDeviceConfiguration,
        OpenFromDevice,
        SaveOnDevice,
        ChangeConfiguration,
        StartRecalibration
    }
}
