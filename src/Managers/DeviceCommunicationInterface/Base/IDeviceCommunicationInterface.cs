/*
 * Defines what a device connection offers: calls that move jobs, environments, backups, packages
 * and images as MemoryStreams, and events that report data, progress, completion, errors and
 * aborts as they happen. Many job, environment, session, reset and illuminator calls have a Slave
 * twin that takes an IClusterIdentifier to act on one cluster member instead of the connected
 * device. Autolearns and net autoset are split into a start call, events while they run, and a
 * stop, abort or end call that settles the result, sometimes returning a new job stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Media.Imaging;
using System.Xml.Schema;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using Managers.DevicesManager;
using Managers.Enums;
using Managers.GenericDeviceInfo;
using Managers.PackTrack;
using NetworkServer.Thrift;

namespace Managers.DeviceCommunicationInterface.Base
{
    internal interface IDeviceCommunicationInterface
    {
        event Action<IIVSDevice> DeviceShutdownEvent;
        event Action<int> NetAutosetProgress;
        event Action NetAutosetEnd;
        event Action<MemoryStream> JobUpdatedByOhers;
        event Action MonitorSessionClosedByConfigurator;
        event Action<IStatisticsDiagnosticsData> ReceivedNewStatisticsDiagnosticsDataFromDevice;
        event Action ClusterTopologyRefreshed;
        /// <summary>
        /// The argument is nullable, so handlers must accept null as well as a concrete mode, as
        /// with ConfigurationSessionModeChanged below.
        /// </summary>
        event Action<MonitorModes?> DeviceMonitorSessionModeChanged;
        event Action<ConfigurationModes?> ConfigurationSessionModeChanged;
        event Action<IDeviceData> ReceivedNewDataFromDevice;
        event Action<IDeviceData> ReceivedNewDataFromDeviceEnhanced;
        event Action<ushort> ImageAutolearnProgress;
        event Action<IPhotometryAutolearnResult> PhotometryAutolearnEnds;
        event Action<IFocusAutolearnResult> FocusAutolearnEnds;
        event Action ImageAutolearnError;
        /// <summary>
        /// Delegate arguments are positional and unnamed, so handlers rely on their order alone:
        /// two streams, two ints, then an XmlSchema.
        /// </summary>
        event Action<MemoryStream, MemoryStream, int, int, XmlSchema> CodeAutolearnProgress;
        event Action<bool> CodeAutolearnEnds;
        event Action<bool> CodeAutolearnStopEvent;
        event Action CodeAutolearnErrorEvent;
        event Action CodeAutolearnNextEvent;
        event Action DPMAutolearnError;
        event Action<MemoryStream> DPMAutolearnCompleted;
        event Action<DPMAutolearnProgressInfo> DPMAutolearnProgress;

        /// <summary>
        /// Each long-running procedure has its own parameterless abort event, separate from its end
        /// or error event, so a cancelled run can be told apart from a finished or failed one.
        /// </summary>
        event Action ImagesResultsAborted;
        event Action PhotoAutoLearnAborted;
        event Action FocusAutoLearnAborted;
        event Action CodeAutoLearnAborted;
        event Action ClusterTableAborted;
        event Action StatisticsDiagnosticsAborted;
        event Action NetAutosetAborted;
        event Action DPMAutoLearnAborted;
        event Action LiveOfflineAborted;
        event Action LQLRecalibrationAborted;

        /// <summary>
        /// Carries an IPAddress, as MultipleDevicesUploadPackageCreateClient takes one, so a
        /// handler can tell which of several target devices the string belongs to.
        /// </summary>
        event Action<IPAddress, string> MultipleDevicesUploadPackage;

        SchemaVersion GetVersion();
        bool CheckPPPConnectionStatus(IPAddress ipAddress);
        /// <summary>
        /// The enum result separates a corrupted file, a model mismatch and a memory shortage from
        /// a plain failure, so callers can report a specific reason.
        /// </summary>
        UploadPackageResultEnum UploadPackage(List<MemoryStream> packages);
        void StartService(ConnectionModes connectionMode);
        void EndService();

        MemoryStream GetCurrentJob();
        /// <summary>
        /// Slave forms take an IClusterIdentifier naming the cluster member to act on; their other
        /// arguments mean the same as in the plain form.
        /// </summary>
        MemoryStream GetCurrentJobSlave(IClusterIdentifier clusterIndentifier);

        bool OpenJob(string jobName, bool setAsStartupJob);
        MemoryStream DownloadJob(string jobName);
        MemoryStream GetCompiledTemplate(string name);
        MemoryStream GetCompiledTemplateSlave(IClusterIdentifier clusterIndentifier, string name);
        void RefreshJobList();
        void RefreshJobListSlave(IClusterIdentifier clusterIndentifier);
        List<IJobListItem> GetJobListSlave(IClusterIdentifier clusterIndentifier);
        void RemoveJob(string jobName);
        void SaveCurrentJob(string jobName, bool setAsStartupJob);
        void SaveCurrentJobSlave(string jobName, bool setAsStartupJob, IClusterIdentifier clusterIndentifier);
        void SetCurrentJob(MemoryStream jobInstance);
        void SetCurrentJobSlave(MemoryStream jobInstance, IClusterIdentifier clusterIndentifier);
        MemoryStream ConvertAndSetCurrentJob(MemoryStream jobStream);
        MemoryStream ConvertAndSetCurrentJobSlave(MemoryStream jobStream, IClusterIdentifier clusterIndentifier);
        void SetParameterByXPath(string paramXPath, string paramValue);
        void SetParameterByXPathSlave(string paramXPath, string paramValue, IClusterIdentifier clusterIndentifier);

        void SetEnvironment(MemoryStream jobStream);
        MemoryStream GetEnvironment();
        /// <summary>
        /// Returns bool, while SetEnvironment returns void, so only the Slave form reports success
        /// through its return value.
        /// </summary>
        bool SetEnvironmentSlave(MemoryStream jobStream, IClusterIdentifier clusterIndentifier);
        MemoryStream GetEnvironmentSlave(IClusterIdentifier clusterIndentifier);

        bool StartNetAutoset();
        bool AbortNetAutoset();

        /// <summary>
        /// recipies defaults to null, so callers with a single recipe can leave it out, and
        /// implementations must accept null.
        /// </summary>
        bool ChangeDeviceConfigurationSessionMode(IImageAcquisitionRecipeBase recipe, ConfigurationModes configurationMode, IEnumerable<IImageAcquisitionRecipeBase> recipies = null);
        bool StartSessionSlave(IClusterIdentifier clusterIndentifier);
        bool EndSessionSlave(IClusterIdentifier clusterIndentifier);
        bool ChangeDeviceConfigurationSessionModeSlave(ConfigurationModes configurationMode, IClusterIdentifier clusterIndentifier);
        bool ChangeDeviceMonitorSessionMode(MonitorModes monitorMode, MonitorSettings monitorSettings);
        bool SetMonitorSettings(MonitorSettings settings);
        /// <summary>
        /// Returns the backup as a stream; Restore takes the same stream type and reports its
        /// outcome as a RestoreResultEnum.
        /// </summary>
        MemoryStream Backup(bool includeFirmware);
        RestoreResultEnum Restore(MemoryStream backupPackage);
        MemoryStream BackupCurrentClusterJobs();
        void ClusterDeviceReplacement(MemoryStream clusterBackupPackage);
        enumExternalStorageDeviceOperationResult BackupToExternalStorageDevice();
        enumExternalStorageDeviceOperationResult RestoreFromExternalStorageDevice();
        void RestoreDefaults(bool defaultStartupJobOnly);
        void ResetStatistics();

        void ResetDiagnosticsCounters();
        void OneShotStatisticsDiagnostics();

        bool RefreshGenericDeviceInformation();

        MemoryStream GetPlugin();
        bool GetPluginNameAndVersion(out string name, out string version);

        void Reset();
        void ResetSlave(IClusterIdentifier clusterIndentifier);

        void SetCurrentUserIlluminatorSlave(IClusterIdentifier clusterIndentifier, IIVSIlluminator illuminator);
        /// <summary>
        /// Results come back only through the out parameters, so one call gives both the full list
        /// and the current choice.
        /// </summary>
        void GetUserIlluminatorInfoSlave(IClusterIdentifier clusterIndentifier, out IList<IIVSIlluminator> availableIlluminators, out IIVSIlluminator currentIlluminator);

        bool HasFunctionalityImplemented(string functionality);

        /// <summary>
        /// Dispose Device
        /// </summary>
        bool Dispose();
        /// <summary>
        /// Request terminal stream
        /// </summary>
        bool OpenTerminalStream(out Stream terminalStream);

        MemoryStream AcquireImage(IImageAcquisitionRecipeBase recipe, bool serialScaled = true, bool sendResult = true);

        /// <summary>
        /// The optional flags come in a different order from AcquireImage (sendResult before
        /// serialScaled), so pass them by name to avoid swapping them.
        /// </summary>
        void GetResultOnExtraImage(IImageAcquisitionRecipeBase recipe, 
            MemoryStream lastExtraImageBitmapMemoryStream, 
            bool sendResult = true, 
            bool serialScaled = true, 
            bool sendImage = false);

        void GetExtraImageLine(IImageAcquisitionRecipeBase recipe, MemoryStream lastExtraImageBitmapMemoryStream);

        void SetExtraImage(MemoryStream image);

        MemoryStream GetExtraImage(IImageAcquisitionRecipeBase recipe, bool serialScaled = true);

        bool StartRecordingImages(int lastImagesCount);

        /// <summary>
        /// The images come back as int-keyed pairs in a list, not a dictionary, so their order is
        /// kept and the type does not reject duplicate keys.
        /// </summary>
        bool StopRecordingImages(out IList<KeyValuePair<int, MemoryStream>> recordedImages);

        /// <summary>
        /// Returns nothing; the caller's files list is the only output, so it must be a writable
        /// list.
        /// </summary>
        void GetRamImageBufferFiles(string folder, int maxMBsize, IList<string> files);

        PpiAutolearnResultEnum AcquirePPI(out int? ppi);

        void GetUserIlluminatorInfo(out IList<IIVSIlluminator> availableIlluminators, out IIVSIlluminator currentIlluminator);

        void SetCurrentUserIlluminator(IIVSIlluminator illuminator);

        void PhotometryAutolearnStart(IImageAcquisitionRecipeBase recipe, int maxExposureTimeUs, IPhotometryAutolearnInfo info);

        void PhotometryAutolearnEnd(bool keepResult, out MemoryStream newJobIfNeeded);


        void FocusAutolearnStart(IImageAcquisitionRecipeBase recipe);

        void FocusAutolearnEnd(bool keepResult, out MemoryStream newJobIfNeeded);

        void ImageAutolearnStop();

        bool ImageAutolearnPending { get; }

        bool CodeAutolearnStart(IImageAcquisitionRecipeBase recipe, IRoiBase roi);

        bool CodeAutolearnNext();

        /// <summary>
        /// needEnd tells the caller whether CodeAutolearnEnd must still be called to settle the
        /// run.
        /// </summary>
        bool CodeAutolearnStop(out bool needEnd);

        /// <summary>
        /// endMode picks Add, Replace or Discard for the learned result; newJob returns the
        /// resulting job stream.
        /// </summary>
        void CodeAutolearnEnd(enumCodeAutolearnEndModes endMode, out MemoryStream newJob);


        bool StartDPMAutolearn(IImageAcquisitionRecipeBase recipe, List<BitmapSource> images);

        bool StopDPMAutolearn();
        void EndDPMAutolearn(enumDPMAutolearnEndModes endMode, out MemoryStream newJob);

        void CloneCurrentConfigurationOnSlave(IClusterIdentifier clusterIndentifier);

        void MultipleDevicesUploadPackageCreateClient(IPAddress ipAddress, IList<MemoryStream> packages);


        IPackTrackCalibrationInfo PackTrackGetLastCalibrationInfo();
        IPackTrackCalibrationInfo PackTrackGetLastCalibrationInfoSlave(IClusterIdentifier clusterIndentifier);
        IGenericDeviceInfo GenericDeviceInfoSlave(IClusterIdentifier clusterIndentifier);

        bool PackTrackStartCalibration(PackTrackDevicePositionEnum position, bool isMirrored);
        /// <summary>
        /// Takes one image and one plane, Near or Far; the PartiallyCalibrated and
        /// CalibrationCompleted results tell an incomplete calibration from a complete one.
        /// </summary>
        CalibratePlaneResultEnum PackTrackCalibratePlaneResult(BitmapSource image, PackTrackPlaneEnum plane, PackTrack3DRealPoint testChartOffset);
        /// <summary>
        /// outputPoint must be assigned on every return, so check for Ok before using it.
        /// </summary>
        PixelToPlaneCoordinatesResultEnum PackTrackPixelToPlaneCoordinates(PackTrackPlaneEnum plane, PackTrack2DImagePoint inputPoint, out PackTrack3DRealPoint outputPoint);
        bool PackTrackApplyCalibration();

        int JobListItemNameMaxLength { get; }
    }

    /// <summary>
    /// Has the same members as RestoreResultEnum but is a separate type, so converting between the
    /// two needs a cast and depends on their matching order.
    /// </summary>
    public enum UploadPackageResultEnum
    {
        Ok,
        Failed,
        CorruptedFile,
        IncompatibleModel,
        OutOfMemory
    }

    public enum RestoreResultEnum
    {
        Ok,
        Failed,
        CorruptedFile,
        IncompatibleModel,
        OutOfMemory
    }

    public enum enumExternalStorageDeviceOperationResult
    {
        Ok,
        NotOk,
        NotConnected
    }

    public enum enumCodeAutolearnEndModes
    {
        Add,
        Replace,
        Discard
    }

    /// <summary>
    /// Has the same members as enumCodeAutolearnEndModes but is a separate type, so each end method
    /// accepts only its own.
    /// </summary>
    public enum enumDPMAutolearnEndModes
    {
        Add,
        Replace,
        Discard
    }
}
