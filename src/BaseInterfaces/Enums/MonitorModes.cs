/*
 * Monitor modes, reported through the nullable IIVSDevice.LastDeviceMonitorMode.
 */
namespace BaseInterfaces.Enums
{
    public enum MonitorModes
    {
        Idle,
        Polling
    }
}
