using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ApplicationDiagnostics;
using BaseInterfaces.Enums;
using System.Xml.Schema;
using System.Security.Cryptography;
using BaseInterfaces;
using Common.Enums;
using Common.Interfaces.Device;
using Common.Interfaces.Managers;
using Common;

namespace Managers
{
    public partial class SynchronizationManager
    {

        #region private field

        /// <summary>
        /// XPath into a job XML document; it reads the value node of the jobschemaversion element
        /// directly under the root job element.
        /// </summary>
        private const string JOB_SCHEMA_VERSION_XPATH = "/job/jobschemaversion/value";
        /// <summary>
        /// XPath into the same job XML document, reading the device model value under the root job
        /// element.
        /// </summary>
        private const string JOB_FAMILYMODEL_XPATH = "/job/devicemodel/value";

        /// <summary>
        /// Recipe id recorded when a code autolearn starts. Zero until a start sets it.
        /// </summary>
        private int _codeAutolearnStartRecipeId = 0;
        /// <summary>
        /// Recipe id recorded when a DPM autolearn starts. Zero until a start sets it.
        /// </summary>
        private int _startDPMAutolearnRecipeId = 0;

        /// <summary>
        /// Acquisition recipe the user currently has selected. It is kept separate from the job so
        /// that either one can be swapped on its own.
        /// </summary>
        private IImageAcquisitionRecipeBase _currentIar;
        /// <summary>
        /// Job the user currently has selected. Null until a job is chosen.
        /// </summary>
        private IJobBase _currentJob;

        private Diagnostics _diagnostics;

        /// <summary>
        /// Rules manager held for the current job. It is built through the factory below, so it has
        /// to be rebuilt whenever the job is replaced.
        /// </summary>
        private IGeneralRulesManager _generalRulesManagerJob;

        private IGeneralRulesManagerFactory _generalRulesManagerFactory;

        private IDomainObjectsManagerFactory _domainObjectsManagerFactory;

        private ModulesManager _modulesManager;

        private UserManager _userManager;

        /// <summary>
        /// Set when the whole job, not just a set of changes, has to be sent to the device on the
        /// next synchronization.
        /// </summary>
        private bool _needSendFullJobNew;

        /// <summary>
        /// The slave and the device are tracked separately because listeners are told about each
        /// through their own event (UserSlaveDeviceChanged and UserDeviceChanged).
        /// </summary>
        private IIVSSlave _userSlaveDevice;
        private IIVSDevice _userDevice;

        /// <summary>
        /// Annotation holding the current step information. Listeners receive it through
        /// CurrentStepsInfoChanged.
        /// </summary>
        private XmlSchemaAnnotation _currentStepsInfo;
        
        private LanguagesManager _languagesManager;
        
        /// <summary>
        /// Callback invoked when current job list item changed
        /// </summary>
        private Action<IJobListItem> _currentJobListItemChanged;

        /// <summary>
        /// Callback invoked when user device monitor session mode is changed
        /// </summary>
        private Action<MonitorModes?> _userDeviceMonitorSessionModeChanged;

        /// <summary>
        /// Callback invoked when user device or user slave device configuration session mode is changed
        /// </summary>
        private Action<ConfigurationModes?> _userDeviceOrUserSlaveDeviceConfigurationSessionModeChanged;
        /// <summary>
        /// Callback invoked when user device session type is changed
        /// </summary>
        private Action<ConnectionModes?> _userDeviceSessionTypeChanged;
        /// <summary>
        /// Callback invoked when user device environment change session active is changed
        /// </summary>
        private Action<IEnvironmentBase> _userDeviceEnvironmentChangeSessionActiveChanged;

        /// <summary>
        /// Private callbacks matching the public autolearn, autoset and abort events. Each one
        /// holds the handler the manager registers for that kind of notification.
        /// </summary>
        private Action _imageAutolearnError;

        private Action _codeAutolearnNextEvent;

        private Action<bool> _codeAutolearnEnds;

        private Action<bool> _codeAutolearnStopEvent;

        private Action _codeAutolearnErrorEvent;

        /// <summary>
        /// Network autoset progress is an int, while image autolearn progress below is a ushort, so
        /// the two values cannot be passed through one shared handler.
        /// </summary>
        private Action<int> _netAutosetProgress;

        private Action<ushort> _imageAutolearnProgress;

        private Action _dPMAutolearnError;

        private Action<DPMAutolearnProgressInfo> _dPMAutolearnProgress;

        private Action _monitorSessionClosedByConfigurator;

        private Action _clusterTopologyRefreshed;

        private Action _imagesResultsAborted;

        /// <summary>
        /// One abort callback per long-running operation, so a listener can tell exactly which
        /// operation was aborted.
        /// </summary>
        private Action _photoAutoLearnAborted;
        private Action _focusAutoLearnAborted;
        private Action _codeAutoLearnAborted;
        private Action _clusterTableAborted;
        private Action _statisticsDiagnosticsAborted;
        private Action _netAutosetAborted;
        private Action _dPMAutoLearnAborted;
        private Action _liveOfflineAborted;
        private Action _lQLRecalibrationAborted;

        /// <summary>
        /// When true, operations run with no timeout.
        /// </summary>
        private bool _infiniteTimeout;

        /// <summary>
        /// Terminal stream. It is handed to listeners through TerminalStreamAvailable.
        /// </summary>
        private Stream _terminalStream;

        /// <summary>
        /// Details of the most recent device shutdown. They are forwarded through
        /// DeviceShutdownEvent.
        /// </summary>
        private ShutdownInformation _shutdownInformation;

        /// <summary>
        /// Data (decoder results, image or log) is received from the device and must be dispatch to a client object sensitive to that messages.
        /// A client object must be identified by a key.
        /// </summary>
        private IList<DevicesManager.IDeviceData> _deviceDataQueue;

        /// <summary>
        /// Statistics Diagnostics data are received from the device and must be dispatch to a client object sensitive to that messages.
        /// </summary>
        private IList<IStatisticsDiagnosticsData> _statisticsDiagnosticsQueue;

        /// <summary>
        /// Last images received by MatrixViewer
        /// </summary>
        private Dictionary<int, MemoryStream> _lastReceivedImage;

        /// <summary>
        /// Device targeted by a firmware update. It is kept apart from the user device so an update
        /// is not tied to the current selection.
        /// </summary>
        private IIVSDevice _userDeviceForFirmwareUpdate;

        /// <summary>
        /// Per-device results of a multi-device package upload.
        /// </summary>
        private Dictionary<string, string> _multipleDevicesUploadPackageResults;

        /// <summary>
        /// Number of devices in the current multi-device package upload. Together with the results
        /// dictionary, it shows how many devices have reported back.
        /// </summary>
        private int _multipleDevicesUploadPackageCount;

        /// <summary>
        /// True while a multi-device package upload is running.
        /// </summary>
        private bool _multipleDevicesUploadPackageInProgress;
        #endregion

        #region public event

        /// <summary>
        /// raised when the CurrentJob is changed with action of the user
        /// </summary>
        public event Action<IJobBase> CurrentUserJobModelChanged;

        /// <summary>
        /// raised when the CurrentJob is changed with action of the ConfigurationManager
        /// </summary>
        public event Action<IJobBase> JobUpdatedByOhers;

        /// <summary>
        /// raised when the current step info has been changed
        /// </summary>
        public event Action<XmlSchemaAnnotation> CurrentStepsInfoChanged;

        /// <summary>
        /// raised when the current job list item changed
        /// </summary>
        public event Action<IJobListItem> CurrentJobListItemChanged;

        /// <summary>
        /// raised when there is new data available to be dispatched to subscribed clients
        /// </summary>
        public event Action<DevicesManager.IDeviceData> NewDataFromDevice;

        /// <summary>
        /// raised when then the DPM autolearning is completed
        /// </summary>
        public event Action<bool, IJobBase> DPMAutolearnCompleted;

        /// <summary>
        /// raised when the user device is changed
        /// </summary>
        public event Action<IIVSDevice> UserDeviceChanged;

        /// <summary>
        /// raised when the user slave device is changed
        /// </summary>
        public event Action<IIVSSlave> UserSlaveDeviceChanged;

        /// <summary>
        /// raised when the device is shutdown
        /// </summary>
        public event Action<ShutdownInformation> DeviceShutdownEvent;

        /// <summary>
        /// Raised when Image learning return a error during learn, core raise this event.
        /// </summary>
        public event Action ImageAutolearnError;

        /// <summary>
        /// Raised when the Code Autolearn arrive to the next code on PM-900, core raised this event.
        /// </summary>
        public event Action CodeAutolearnNextEvent;

        /// <summary>
        /// Raised when Code and Autolearn are enable and the learn is
        /// progress PM-900, core raised this event.
        /// </summary>
        public event Action<int, int, IJobBase> CodeAutolearnProgressEvent;

        /// <summary>
        /// Raised when Autolearn completes his work, core raised this event.
        /// </summary>
        public event Action<bool> CodeAutolearnEnds;

        /// <summary>
        /// Raised when Autolearn stop commmand was received, core raised this event.
        /// </summary>
        public event Action<bool> CodeAutolearnStopEvent;
        /// <summary>
        /// Raised when Autolearn reports an error, core raised this event.
        /// </summary>
        public event Action CodeAutolearnErrorEvent;

        /// <summary>
        /// Raised when new networkAutoset progress available.
        /// </summary>
        public event Action<int> NetAutosetProgress;

        /// <summary>
        /// Raised when autoset is ended
        /// </summary>
        public event Action NetAutosetEnd;

        /// <summary>
        /// Raised when terminal stream is available
        /// </summary>
        public event Action<Stream> TerminalStreamAvailable;
        /// <summary>
        /// Raised when photometry autolearn results are available
        /// </summary>
        public event Action<IPhotometryAutolearnResult> PhotometryAutolearnEnds;

        /// <summary>
        /// Raised when focus autolearn results are available
        /// </summary>
        public event Action<IFocusAutolearnResult> FocusAutolearnEnds;

        /// <summary>
        /// Raised when autolearn progress is available
        /// </summary>
        public event Action<ushort> ImageAutolearnProgress;

        /// <summary>
        /// Raised when acquire images are aborted 
        /// </summary>
        public event Action ImagesResultsAborted;

        /// <summary>
        /// Raised when photoAutoLearn is aborted
        /// </summary>
        public event Action PhotoAutoLearnAborted;

        /// <summary>
        /// Raised when focusAutoLearn is aborted
        /// </summary>
        public event Action FocusAutoLearnAborted;

        /// <summary>
        /// Raised when codeAutoLearn is aborted
        /// </summary>
        public event Action CodeAutoLearnAborted;

        /// <summary>
        /// Raised when clusterTable is aborted
        /// </summary>
        public event Action ClusterTableAborted;

        /// <summary>
        /// Raised when statistics diagnostics are aborted
        /// </summary>
        public event Action StatisticsDiagnosticsAborted;
        #endregion
    }
}
