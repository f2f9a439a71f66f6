/*
 * Declares the state of a partial client class that reaches a device through a Thrift service
 * client and a separate terminal TCP connection. It holds fixed ports, poll periods and timeouts,
 * the public events raised to listeners, and private fields for session, keep-alive and autolearn
 * data. Background work is organized per ThreadTypes value through six dictionaries that hold a
 * thread, a work method, work info, stop and grace flags and an abort callback. Per-activity abort
 * hooks and lql recalibration callbacks are plain delegate fields rather than events, so only code
 * inside the class can assign or invoke them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Xml.Schema;
#region Internals
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common;
using Common.Enums;
using Common.Interfaces.Device;
using Managers;
using Managers.DevicesManager;
using Utilities;
using Managers.DeviceCommunicationInterface.Base;
using Thrift.Transport;
using Thrift.Protocol;
using NetworkServerThrift = NetworkServer.Thrift;
using Managers.LiquidLensRecalibration;
#endregion

namespace NetworkCore.Client
{
    internal partial class ThriftMatrixClient : IDeviceCommunicationInterface, ILqlRecalibrationAPI, IRestoreFactoryDefaultsAPI
    {        
        #region Constants
        private const string TEMPORARY_JOB_ID = "";
        private const string OTHER_ILLUMINATOR_ID = "";

        /// <summary>
        /// Each polled activity has its own period constant, so one can be retuned without touching
        /// the others even where several currently share the same value.
        /// </summary>
        private const int POLL_DEVICE_IMAGES = 100;
        private const int POLL_FOCUS_AUTOLEARN = 150;
        private const int POLL_PHOTO_AUTOLEARN = 100;
        private const int POLL_CODE_AUTOLEARN = 100;
        private const int POLL_DPM_AUTOLEARN = 100;
        /// <summary>
        /// The cluster table and statistics polls use 1000, ten times the 100 used by the image and
        /// most autolearn polls, while net autoset sits between them at 500.
        /// </summary>
        private const int POLL_CLUSTER_TABLE = 1000;
        private const int POLL_STATISTICS_DIAGNOSTICS = 1000;
        private const int POLL_NET_AUTOSET = 500;
        private const int POLL_LIVE_OFFLINE = 100;
        private const int POLL_CONTINUOUS_OFFLINE = 100;
        private const int POLL_CONTINUOUS_LIVE_OFFLINE = 100;
        private const int POLL_LQL_RECALIBRATION = 150;

        private const int DUMMY_SERVICE_PORT = -1; // not used on network
        /// <summary>
        /// The device's Thrift port. Tests point it at a device stand-in on a free port.
        /// </summary>
        internal static int THRIFT_DAEMON_PORT = 40000;
        /// <summary>
        /// The device's terminal port, which tests likewise point at the stand-in.
        /// </summary>
        internal static int TERMINAL_PORT = 4321;

        private const int BUFFER_SIZE = 8096;

        private const int TIMEOUT_INFINITE = -1; // no timeout
        private const int TIMEOUT_SERIAL = 120000; // serial call timeout

        /// <summary>
        /// Declared as Byte, so the limit must stay within 0 to 255 or the constant will not
        /// compile; comparisons against int lengths widen it implicitly.
        /// </summary>
        private const Byte MAX_JOBNAME_LENGTH = 100;
        #endregion

        /// <summary>
        /// Used to convert Megabytes to bytes.
        /// </summary>
        private const int TO_MEGABYTE = 1048576;

        #region Events        
        public event Action<int> NetAutosetProgress;
        public event Action NetAutosetEnd;
        public event Action<IDeviceData> ReceivedNewDataFromDevice;
        public event Action<IDeviceData> ReceivedNewDataFromDeviceEnhanced;

        public event Action<ushort> ImageAutolearnProgress;
        public event Action<IPhotometryAutolearnResult> PhotometryAutolearnEnds;
        public event Action<IFocusAutolearnResult> FocusAutolearnEnds;
        public event Action ImageAutolearnError;

        /// <summary>
        /// Handlers receive two streams, two integers and a schema in one call; the delegate
        /// signature must match exactly, so reordering these arguments breaks every subscriber.
        /// </summary>
        public event Action<MemoryStream, MemoryStream, int, int, XmlSchema> CodeAutolearnProgress;
        public event Action<bool> CodeAutolearnEnds;
        public event Action<bool> CodeAutolearnStopEvent;
        public event Action CodeAutolearnErrorEvent;
        public event Action CodeAutolearnNextEvent;
        
        public event Action<IIVSDevice> DeviceShutdownEvent;

        public event Action DPMAutolearnError;
        public event Action<MemoryStream> DPMAutolearnCompleted;
        public event Action<DPMAutolearnProgressInfo> DPMAutolearnProgress;

        public event Action<MemoryStream> JobUpdatedByOhers;
        public event Action MonitorSessionClosedByConfigurator;

        public event Action<IStatisticsDiagnosticsData> ReceivedNewStatisticsDiagnosticsDataFromDevice;

        public event Action ClusterTopologyRefreshed;

        /// <summary>
        /// Triggered whenever the monitor session mode is changed.
        /// </summary>
        public event Action<MonitorModes?> DeviceMonitorSessionModeChanged;

        /// <summary>
        /// Triggered whenever the configuration session mode is changed.
        /// </summary>
        public event Action<ConfigurationModes?> ConfigurationSessionModeChanged;
        #endregion

        #region Private members
        



        private SynchronizationManager _synchronization;
        /// <summary>
        /// Nullable, so every reader must handle a null value before comparing or switching on the
        /// mode.
        /// </summary>
        private ConnectionModes? _serviceType;

        private IIVSDevice _device;

        private Diagnostics _diagnostics;

        private Stopwatch _stopWatch;
        private Stopwatch _frameRateSecondsStopWatch;
        /// <summary>
        /// Also nullable, with the same need to check for null before use.
        /// </summary>
        private InternalModes? _deviceInternalMode;

        /// <summary>
        /// The abort flag is kept beside the thread as its stop signal and starts false like any
        /// bool field.
        /// </summary>
        private Thread _keepAliveThread;
        private bool _keepAliveAbort;

        private IPEndPoint _mainOnlineDeviceEndPoint;
        private TcpClient _terminalClient;

        private NetworkServerThrift.BaseDeviceService.Client _baseDeviceService;
        /// <summary>
        /// Separate flags for the normal and the soft disconnection case, both starting false, so
        /// one being set does not affect the other.
        /// </summary>
        private bool _disconnectionEventRaised = false;
        private bool _softDisconnectionEventRaised = false;

        private NetworkServerThrift.FocusAutolearnResult _lastFocusAutolearnResult;
        private NetworkServerThrift.PhotometryAutolearnResult _lastPhotometryAutolearnResult;
        private MemoryStream _jobSerializedBeforeImageAutolearn;
        private IPhotometryAutolearnInfo _lastPhotometryAutolearnInfo;
        /// <summary>
        /// Recorded images are queued as pairs of an integer key and an image stream; the count
        /// below is a separate int kept alongside the queue, not read from it.
        /// </summary>
        private Queue<KeyValuePair<int, MemoryStream>> _lastRecordedImages;
        private int _lastRecordedImagesCount;
        private MemoryStream _partialCodeAutolearnXml;

        private int _timeoutDefaultMs;
        // the device replies with success independently of the operation, 
        // but if the operation fails it sets the inner state to failed so 
        // the next command fails on the Thrift driver
        // the timings here (soft and hard) are educated tests
        private int _timeoutDefaultSlaveCallMs;

        /// <summary>
        /// Per-operation timeouts that, like any int field, hold 0 until assigned, so each
        /// operation can be given its own limit apart from the default.
        /// </summary>
        private int _timeoutUpdatePackageMs;
        private int _timeoutBackupRestoreMs;
        private int _timeoutGetResultOnExtraImageMs;
        private int _timeoutCalibrationMs;
        private int _timeoutDeviceReconfigurationMs;
        private int _timeoutConvertAndSetCurrentJobSlave;
        private int _timeoutGetRamImageBufferZipFile;
        private int _timeoutCodeAutolearnEnd_ms;
        private MonitorSettings _monitorSettings;

        // observer hooks        
        private Action _imagesResultsAborted;
        private Action _photoAutoLearnAborted;
        private Action _focusAutoLearnAborted;
        private Action _codeAutoLearnAborted;
        private Action _clusterTableAborted;
        private Action _statisticsDiagnosticsAborted;
        private Action _netAutosetAborted;
        private Action _dPMAutoLearnAborted;
        private Action _liveOfflineAborted;
        private Action _lQLRecalibrationAborted;
        private Action _continuousOfflineAborted;
        private Action _continuousLiveOfflineAborted;

        /// <summary>
        /// Parallel tables keyed by the same ThreadTypes value, so the data for one background
        /// activity is spread across all six; reading a type missing from any of them with the
        /// indexer throws KeyNotFoundException, so entries must be present in each table that is
        /// read.
        /// </summary>
        private Dictionary<ThreadTypes, Thread> _collectors;
        private Dictionary<ThreadTypes, Action> _methods;
        private Dictionary<ThreadTypes, WorkInfo> _workInfos;
        private Dictionary<ThreadTypes, Boolean> _stopRequest;
        private Dictionary<ThreadTypes, Boolean> _grace;
        private Dictionary<ThreadTypes, Action> _abortevent;

        /// <summary>
        /// Start recipes are stored per activity, one field each, so starting one activity does not
        /// overwrite the recipe kept for another.
        /// </summary>
        private BaseInterfaces.IImageAcquisitionRecipeBase _codeAutolearnStartRecipe;
        private BaseInterfaces.IImageAcquisitionRecipeBase _photometryAutolearnStartRecipe;
        private BaseInterfaces.IImageAcquisitionRecipeBase _focusAutolearnStartRecipe;
        private BaseInterfaces.IImageAcquisitionRecipeBase _DPMAutolearnStartRecipe;
        private BaseInterfaces.IImageAcquisitionRecipeBase _startLqlRecalibrationRecipe;
        private BaseInterfaces.IImageAcquisitionRecipeBase _liveOfflineRecipe;
        /// <summary>
        /// Held as a sequence, so the continuous live offline activity can work with several
        /// recipes where the other activities keep a single one.
        /// </summary>
        private IEnumerable<IImageAcquisitionRecipeBase> _continuousLiveOfflineRecipies; 

        #endregion

        #region Observer Hooks

        /// <summary>
        /// Called when a lql recalibration ends or is aborted.
        /// </summary>
        private Action<LiquidLensRecalibrationResult> EventOnLqlRecalibrationStopped;

        /// <summary>
        /// Called when the lql recalibration fails.
        /// </summary>
        private Action EventOnLqlRecalibrationError;
        #endregion
    }  
}
