/*
 * Declares events through which the synchronization manager reports aborted operations, autolearn
 * progress and errors, session mode changes and device refreshes, and builds the manager in its
 * constructor. The constructor creates three helper managers that each receive a reference back to
 * this instance, then stores the injected services. It prepares private delegates that pass their
 * arguments to the matching event through DelegatesUtilities.InvokeSyncOnInvocationList, so they
 * can be called or handed out in place of raising the events. It finishes by creating empty queues
 * and collections so later code can add to them without a null check.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ApplicationDiagnostics;
using BaseInterfaces;
using Common.Interfaces.Device;
using Utilities;
using Managers.BackupRestore;

namespace Managers
{
    public partial class SynchronizationManager
    {
        #region Public Properties & Attributes

        #region Shared Objects


        /// <summary>
        /// Each of these abort events is raised through a matching private Action built in the
        /// constructor, which forwards to the event's current subscribers.
        /// </summary>
        public event Action NetAutosetAborted;
        public event Action DPMAutoLearnAborted;
        public event Action LiveOfflineAborted;
        public event Action LQLRecalibrationAborted;

        #region autolearn events

        public event Action DPMAutolearnError;
        /// <summary>
        /// Carries a DPMAutolearnProgressInfo argument, forwarded unchanged by the constructor's
        /// _dPMAutolearnProgress delegate.
        /// </summary>
        public event Action<DPMAutolearnProgressInfo> DPMAutolearnProgress;
        public event Action MonitorSessionClosedByConfigurator;
        public event Action<IStatisticsDiagnosticsData> ReceivedNewStatisticsDiagnosticsDataFromDevice;

        public event Action<bool> NeedSendFullJobChanged;
        #endregion

        #region user connection event
        /// <summary>
        /// The mode is nullable, so subscribers must handle a null value as well as a concrete
        /// monitor mode.
        /// </summary>
        public event Action<BaseInterfaces.Enums.MonitorModes?> UserDeviceMonitorSessionModeChanged;

        public event Action<BaseInterfaces.Enums.ConfigurationModes?> UserDeviceOrUserSlaveDeviceConfigurationSessionModeChanged;

        /// <summary>
        /// Internal rather than public, so only code in the same assembly can subscribe to session
        /// type changes.
        /// </summary>
        internal event Action<Common.Enums.ConnectionModes?> SessionTypeChanged;

        public event Action<BaseInterfaces.IEnvironmentBase> EnvironmentChangeSessionActiveChanged;

        public event Action<Common.Interfaces.Device.IIVSDevice> UserDeviceForFirmwareUpdateChanged;

        public event Action<Common.Interfaces.Device.IIVSDevice> UserDeviceInformationRefreshed;

        public event Action ClusterTopologyRefreshed;

        public event Action DeviceReconnected;

        public event Action<Dictionary<string, string>> MultipleDevicesUploadPackageCompleted;
        #endregion

        #endregion

        #endregion

        #region Constructors & Destructors & Initialization
        /// <summary>
        /// The infiniteTimeout flag is only stored here in _infiniteTimeout.
        /// </summary>
        internal SynchronizationManager(ModulesManager modulesManager, UserManager userManager, bool infiniteTimeout, Diagnostics diagnostics, IDomainObjectsManagerFactory domainObjectsManagerFactory, LanguagesManager languagesManager)
        {
            // These helpers get this instance before the fields below are assigned, so any member
            // they read during their own construction still holds its default value, such as null
            // for _diagnostics.
            PackTrackCalibrationManager = new PackTrack.PackTrackCalibrationManager(this, userManager, diagnostics);
            LiquidLensRecalibrationManager = new LiquidLensRecalibration.LiquidLensRecalibrationManager(this, userManager, diagnostics);
            BackupRestoreManager = new BackupRestore.BackupRestoreManager(this, userManager, diagnostics);

            _domainObjectsManagerFactory = domainObjectsManagerFactory;
            _languagesManager = languagesManager;

            // Each lambda reads the event when it is invoked, not when it is built, so handlers
            // that subscribe after construction are still reached. With no subscribers, the event
            // is null and is passed to the helper as null.
            _currentJobListItemChanged = job => DelegatesUtilities.InvokeSyncOnInvocationList(CurrentJobListItemChanged, job);
            _userDeviceMonitorSessionModeChanged = (mode =>
                                                    DelegatesUtilities.InvokeSyncOnInvocationList(
                                                        UserDeviceMonitorSessionModeChanged, mode)
                                                    );
            // Forwards the nullable configuration mode to
            // UserDeviceOrUserSlaveDeviceConfigurationSessionModeChanged in the same way as the
            // monitor mode wrapper above.
            _userDeviceOrUserSlaveDeviceConfigurationSessionModeChanged =
                (mode =>
                 DelegatesUtilities.InvokeSyncOnInvocationList(
                     UserDeviceOrUserSlaveDeviceConfigurationSessionModeChanged, mode)
                );
            _userDeviceSessionTypeChanged = type => DelegatesUtilities.InvokeSyncOnInvocationList(SessionTypeChanged, type);
            _userDeviceEnvironmentChangeSessionActiveChanged = env => DelegatesUtilities.InvokeSyncOnInvocationList(EnvironmentChangeSessionActiveChanged, env);

            _imageAutolearnError = () => DelegatesUtilities.InvokeSyncOnInvocationList(ImageAutolearnError);
            _codeAutolearnNextEvent = () => DelegatesUtilities.InvokeSyncOnInvocationList(CodeAutolearnNextEvent);
            _codeAutolearnEnds = (result => DelegatesUtilities.InvokeSyncOnInvocationList(CodeAutolearnEnds, result));
            _codeAutolearnStopEvent = (result => DelegatesUtilities.InvokeSyncOnInvocationList(CodeAutolearnStopEvent, result));
            _codeAutolearnErrorEvent = (() => DelegatesUtilities.InvokeSyncOnInvocationList(CodeAutolearnErrorEvent));
            _netAutosetProgress = (progress => DelegatesUtilities.InvokeSyncOnInvocationList(NetAutosetProgress, progress));
            _imageAutolearnProgress = (progress => DelegatesUtilities.InvokeSyncOnInvocationList(ImageAutolearnProgress, progress));
            // Wrapping the lambda in new Action only makes the delegate type explicit; it behaves
            // like the plain lambdas above.
            _dPMAutolearnError = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(DPMAutolearnError));
            _dPMAutolearnProgress = new Action<DPMAutolearnProgressInfo>(
                x => DelegatesUtilities.InvokeSyncOnInvocationList(DPMAutolearnProgress, x));
            _monitorSessionClosedByConfigurator = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(MonitorSessionClosedByConfigurator));
            _clusterTopologyRefreshed = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(ClusterTopologyRefreshed));

            // One forwarding delegate per abort event, each parameterless and tied to the event of
            // the same name.
            _imagesResultsAborted = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(ImagesResultsAborted));
            _photoAutoLearnAborted = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(PhotoAutoLearnAborted));
            _focusAutoLearnAborted = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(FocusAutoLearnAborted));
            _codeAutoLearnAborted = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(CodeAutoLearnAborted));
            _clusterTableAborted = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(ClusterTableAborted));
            _statisticsDiagnosticsAborted = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(StatisticsDiagnosticsAborted));
            _netAutosetAborted = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(NetAutosetAborted));
            _dPMAutoLearnAborted = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(DPMAutoLearnAborted));
            _liveOfflineAborted = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(LiveOfflineAborted));
            _lQLRecalibrationAborted = new Action(() => DelegatesUtilities.InvokeSyncOnInvocationList(LQLRecalibrationAborted));

            _diagnostics = diagnostics;
            _modulesManager = modulesManager;
            _userManager = userManager;
            _infiniteTimeout = infiniteTimeout;
            // Both queues start empty; the device data queue holds DevicesManager.IDeviceData
            // items and the other holds statistics and diagnostics data.
            _deviceDataQueue = new List<DevicesManager.IDeviceData>();
            _statisticsDiagnosticsQueue = new List<IStatisticsDiagnosticsData>();
            // Holds memory streams keyed by an int and starts with no entries.
            _lastReceivedImage = new Dictionary<int, System.IO.MemoryStream>();
            // Null here means no shutdown information has been set yet.
            ShutdownInformation = null;
            ImageFiles = new List<string>();
            // The upload flag starts false, so the manager begins with no multiple-device upload
            // marked as running.
            _multipleDevicesUploadPackageInProgress = false;

        }
        #endregion

    }
}
