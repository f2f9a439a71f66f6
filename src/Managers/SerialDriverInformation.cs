/*
 * Carries a serial driver status and busy ports; only this assembly sets them.
 */
using Common.Enums;

namespace Managers
{
    public class SerialDriverInformation
    {
        public SerialDriverStatus DriverStatus { get; internal set; }
        public string BusyPorts { get; internal set; }
    }
}
