using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.IO;
using BaseInterfaces.Enums;
using Common.Enums;
using BaseInterfaces;

namespace Common.Interfaces.Device
{
    /// <summary>
    /// Represents all data needed to manage a connection and an existing communication channel
    /// </summary>
    public interface IIVSDevice : IDevice, IIVSModel, IEquatable<IIVSDevice>
    {
        #region PROPERTIES
        /// <summary>
        /// The very user friendly name, cannot be changed. Written in the device.
        /// </summary>
        string DeviceName { get; }
        /// <summary>
        /// The quintessential element, written in the job.
        /// </summary>
        IJobListItem CurrentJobListItem { get; }
        /// <summary>
        /// Jobs stored on the device.
        /// </summary>
        ReadOnlyCollection<IJobListItem> JobsList { get; }
        PortTypeEnum PortType { get; }
        enumDeviceStatus StatusEnum { get; }
        string SoftwareVersion { get; set; }
        string BootVersion { get; }
        string RecoveryVersion { get; }
        string LoaderVersion { get; }
        string VLVersion { get; }
        string MVLVersion { get; }
        string JobXsdVersion { get; }
        /// <summary>
        /// returns this instance casted to IMaster interface
        /// </summary>
        IMaster AsMaster { get; }
        /// <summary>
        /// returns the role of the device
        /// </summary>
        enumDeviceRoleReduced DeviceRoleReduced { get; }

        /// <summary>
        /// Nullable: no value when the device is not in a cluster mode.
        /// </summary>
        EnumClusterOperatingMode? ClusterOperatingMode { get; }

        bool IsMaster { get; }
        bool IsSlave { get; }
        IIVSSlave AsSlave { get; }
        bool IsSimulator { get; }
        ISimulatorDevice AsSimulator { get; }
        ISerialPortConnection AsSerialPortConnection { get; }
        enumStartUpResult StartUpResult { get; }
        IList<IStatistic> TheoricalStatistics { get; }
        IList<IDiagnostic> TheoricalDiagnostics { get; }
        /// <summary>
        /// Nullable: no value until a configuration or monitor mode has been recorded.
        /// </summary>
        ConfigurationModes? LastDeviceConfigurationMode { get; }
        MonitorModes? LastDeviceMonitorMode { get; }
        ConnectionModes? SessionType { get; }
        /// <summary>
        /// The serial number for the detected device
        /// </summary>
        string SerialNumber { get; }
        MemoryStream ToolbarTasksStream { get; }
        MemoryStream ToolbarTasksStreamDebug { get; }
        bool JobChangedAfterLastSessionStart { get; }

        IList<IIVSIlluminator> AvailableUserIlluminators { get; }
        IIVSIlluminator CurrentUserIlluminator { get; }

        IHardwareInfoBase HardwareInformation { get; }
        IEnvironmentBase CurrentEnvironment { get; }

        /// <summary>
        /// Offline images keyed by recipe number, for the last configuration that was set.
        /// </summary>
        Dictionary<int, MemoryStream> LastSetConfigurationOfflineImage { get; }
        /// <summary>
        /// Both methods operate on the image for one recipe number.
        /// </summary>
        void ClearLastSetConfigurationOfflineImage(int recipe);
        void SubstituteLastSetConfigurationOfflineImage(int recipe, MemoryStream image);

        MemoryStream HelpOnLineArchive { get; }
        #endregion PROPERTIES
    }
}
