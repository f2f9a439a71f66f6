/*
 * Session types reported by IIVSDevice.SessionType: configuration or monitor.
 */
namespace Common.Enums
{
    public enum ConnectionModes
    {
        Configuration,
        Monitor,
    }
}
