using BaseInterfaces;
using Common.Enums;
using Common.Interfaces.Device;

namespace Managers
{
    /// <summary>
    /// Describes which device has a job shutting down before loading new one.
    /// </summary>
    public class ShutdownInformation
    {
        /// <summary>
        /// Shutting down device
        /// </summary>
        public IIVSDevice ShutdownDevice { get; internal set; }

        /// <summary>
        /// Shutting down slave
        /// </summary>
        public IIVSSlave ShutdownSlave { get; internal set; }

        /// <summary>
        /// Shutting down session type. Null in case of session start or default.
        /// </summary>
        public ConnectionModes? SessionType { get; internal set; }

        /// <summary>
        /// Job shutting down on the device or the event is generated prior to job change.
        /// </summary>
        public IJobBase Job { get; internal set; }
    }
}
