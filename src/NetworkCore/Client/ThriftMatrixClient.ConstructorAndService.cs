/*
 * Sets up and runs a client for one device. The constructor picks a timeout set by connection
 * kind: infinite, serial, or the network defaults. It builds per-collector tables keyed by
 * ThreadTypes, holding work infos, work methods, abort actions, thread slots, and stop and grace
 * flags. It then asks the device whether two optional functions exist. StartService must be called
 * before use: it connects in configuration or monitor mode, starts the keep-alive thread and
 * starts the cluster table collector. EndService reverses that. ConvertAndSetCurrentJobSlave sends
 * a job to a slave, zipping it when the device reports compression support. The three public
 * methods lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ApplicationDiagnostics;
using System.Net;

using Managers.Exceptions;
using Common.Enums;
using System.IO;
using Thrift.Transport;
using DomainObjects.Devices;
using Thrift;
using Common.Interfaces;
using System.Reflection;
using System.Diagnostics;
using Utilities;

namespace NetworkCore.Client
{
    internal partial class ThriftMatrixClient : Managers.DeviceCommunicationInterface.Base.IDeviceCommunicationInterface, Managers.ILqlRecalibrationAPI, Managers.IRestoreFactoryDefaultsAPI
    {
        #region Fields
        #region ABORT EVENTS
        /// <summary>
        /// Each abort event is raised synchronously, through its invocation list, by the wrapper
        /// that the constructor stores in _abortevent under the matching ThreadTypes key.
        /// </summary>
        public event Action ImagesResultsAborted;
        public event Action PhotoAutoLearnAborted;
        public event Action FocusAutoLearnAborted;
        public event Action CodeAutoLearnAborted;
        public event Action ClusterTableAborted;
        public event Action StatisticsDiagnosticsAborted;
        public event Action NetAutosetAborted;
        public event Action DPMAutoLearnAborted;
        public event Action LiveOfflineAborted;

        public event Action LQLRecalibrationAborted;
        public event Action ContinuousOfflineAborted;
        public event Action ContinuousLiveOfflineAborted;
        #endregion

        public event Action<IPAddress, string> MultipleDevicesUploadPackage;
        
        #region Timeouts
        /// <summary>
        /// The constructor overwrites every one of these initial values, except TIMEOUT_DEFAULT_MS
        /// on the network branch, which keeps the 5000 set here.
        /// </summary>
        private int TIMEOUT_DEFAULT_MS = 5000;
        private int TIMEOUT_ACQUIREIMAGE_MS = 30000;
        private int TIMEOUT_GETRESULTONEXTRAIMAGE_DECODING_MS = 30000;
        private int TIMEOUT_UPDATE_PACKAGE_MS = 300000;
        private int TIMEOUT_DEFAULT_SLAVE_CALL = 15000; //Time to complete a function in slave
        private int TIMEOUT_BACKUP_RESTORE_MS = 300000;
        private int TIMEOUT_GETRESULTONEXTRAIMAGE_MS = 6000;
        private int TIMEOUT_CALIBRATION_MS = 30000;
        private int TIMEOUT_DEVICERECONFIGURATION_MS = 15000;
        private int TIMEOUT_CONVERTANDSETCURRENTJOBSLAVE_MS = 60000;
        private int TIMEOUT_GETRAMIMAGEBUFFERZIPFILE = 30000;
        private int TIMEOUT_CODEAUTOLEARNEND_MS = 20000;
        #endregion         

        #endregion

        /// <summary>
        /// Requires a device with a StandaloneAddress, because the endpoint is built from it.
        /// Construction also sends two IsFunctionalityImplemented queries before StartService has
        /// been called.
        /// </summary>
        internal ThriftMatrixClient(IVSDevice device, bool infiniteTimeout, Diagnostics diagnostics, Managers.SynchronizationManager synchronization)
        {
            Device = device;
            Diagnostics = diagnostics;
            Synchronization = synchronization;

            #region Timeouts

            //If infiniteTimeout is set, no timout is to be used
            if (infiniteTimeout)
            {
                // The chained assignment gives all twelve timeouts the single TIMEOUT_INFINITE
                // value.
                TIMEOUT_DEFAULT_MS =
                TIMEOUT_GETRESULTONEXTRAIMAGE_DECODING_MS =
                TIMEOUT_ACQUIREIMAGE_MS =
                TIMEOUT_UPDATE_PACKAGE_MS =
                TIMEOUT_DEFAULT_SLAVE_CALL =
                TIMEOUT_BACKUP_RESTORE_MS =
                TIMEOUT_GETRESULTONEXTRAIMAGE_MS =
                TIMEOUT_CALIBRATION_MS =
                TIMEOUT_DEVICERECONFIGURATION_MS =
                TIMEOUT_CONVERTANDSETCURRENTJOBSLAVE_MS =
                TIMEOUT_GETRAMIMAGEBUFFERZIPFILE =
                TIMEOUT_CODEAUTOLEARNEND_MS =
                    TIMEOUT_INFINITE;
            }
            else //Otherwise our timeouts change per communication type
                if (device.AsSerialPortConnection != null)
            {
                // On a serial link most timeouts collapse to TIMEOUT_SERIAL. Long transfers get
                // fixed values instead, for example 1200000 ms = 20 min for image acquisition and
                // 3600000 ms = 60 min for packages and backup.
                TIMEOUT_DEFAULT_MS = TIMEOUT_SERIAL;
                TIMEOUT_GETRESULTONEXTRAIMAGE_DECODING_MS = 1200000; //Timeout 20 min
                TIMEOUT_ACQUIREIMAGE_MS = 1200000; //Timeout 20 min
                TIMEOUT_UPDATE_PACKAGE_MS = 3600000; //Timeout 60 min
                TIMEOUT_DEFAULT_SLAVE_CALL = TIMEOUT_SERIAL; //Time to complete a function in slave
                TIMEOUT_BACKUP_RESTORE_MS = 3600000; //Timeout 60 min
                TIMEOUT_GETRESULTONEXTRAIMAGE_MS = TIMEOUT_SERIAL;
                TIMEOUT_CALIBRATION_MS = TIMEOUT_SERIAL;
                TIMEOUT_DEVICERECONFIGURATION_MS = TIMEOUT_SERIAL;
                TIMEOUT_CONVERTANDSETCURRENTJOBSLAVE_MS = TIMEOUT_SERIAL; //Time to complete a CallOnSlave in slave
                TIMEOUT_GETRAMIMAGEBUFFERZIPFILE = 600000; //10 min
                TIMEOUT_CODEAUTOLEARNEND_MS = TIMEOUT_SERIAL; //Time to CompletePassiveCodeAutoLearn in slave
            }
            else
            {
                // The network branch restates the field initializers, so building the same client
                // twice always yields the same set. TIMEOUT_DEFAULT_MS is not assigned here and
                // stays 5000.
                TIMEOUT_GETRESULTONEXTRAIMAGE_DECODING_MS = 30000;
                TIMEOUT_ACQUIREIMAGE_MS = 30000;
                TIMEOUT_UPDATE_PACKAGE_MS = 300000; //Timeout 5 min
                TIMEOUT_DEFAULT_SLAVE_CALL = 15000; //Time to complete a function in slave
                TIMEOUT_BACKUP_RESTORE_MS = 300000; //Timeout 5 min
                TIMEOUT_GETRESULTONEXTRAIMAGE_MS = 6000;
                TIMEOUT_CALIBRATION_MS = 30000;
                TIMEOUT_DEVICERECONFIGURATION_MS = 15000;
                TIMEOUT_CONVERTANDSETCURRENTJOBSLAVE_MS = 60000;
                TIMEOUT_GETRAMIMAGEBUFFERZIPFILE = 30000;
                TIMEOUT_CODEAUTOLEARNEND_MS = 20000; //Time to CompletePassiveCodeAutoLearn in slave
            }
            // These underscore copies are the values the rest of the class passes to calls.
            // _timeoutGetResultOnExtraImageMs takes the decoding value, which is 30000 on network
            // or 1200000 on serial.
            _timeoutDefaultMs = TIMEOUT_DEFAULT_MS;
            _timeoutDefaultSlaveCallMs = TIMEOUT_DEFAULT_SLAVE_CALL;
            _timeoutUpdatePackageMs = TIMEOUT_UPDATE_PACKAGE_MS;
            _timeoutBackupRestoreMs = TIMEOUT_BACKUP_RESTORE_MS;
            _timeoutGetResultOnExtraImageMs = TIMEOUT_GETRESULTONEXTRAIMAGE_DECODING_MS;
            _timeoutCalibrationMs = TIMEOUT_CALIBRATION_MS;
            _timeoutDeviceReconfigurationMs = TIMEOUT_DEVICERECONFIGURATION_MS;
            _timeoutConvertAndSetCurrentJobSlave = TIMEOUT_CONVERTANDSETCURRENTJOBSLAVE_MS;
            _timeoutGetRamImageBufferZipFile = TIMEOUT_GETRAMIMAGEBUFFERZIPFILE;
            _timeoutCodeAutolearnEnd_ms = TIMEOUT_CODEAUTOLEARNEND_MS;
            #endregion

            // Stays null until startService sets a mode. EndService resets it to null.
            DeviceInternalMode = null;

            #region Polling
            // Each WorkInfo pairs a poll method with its POLL_ constant. The twelve pairs below
            // are registered under the matching ThreadTypes key in _workInfos and initMethod.
            WorkInfo collectImagesResultsMethod = new WorkInfo(pollDeviceImagesAndResults, POLL_DEVICE_IMAGES);
            WorkInfo collectPhotoAutoLearnMethod = new WorkInfo(pollPhotometryAutoLearn, POLL_PHOTO_AUTOLEARN);
            WorkInfo collectFocusAutoLearnMethod = new WorkInfo(pollFocusAutoLearn, POLL_FOCUS_AUTOLEARN);
            WorkInfo collectCodeAutoLearnMethod = new WorkInfo(pollCodeAutoLearn, POLL_CODE_AUTOLEARN);
            WorkInfo collectClusterTableMethod = new WorkInfo(pollClusterTable, POLL_CLUSTER_TABLE);
            WorkInfo collectStatisticsDiagnosticsMethod = new WorkInfo(pollStatisticsDiagnostics, POLL_STATISTICS_DIAGNOSTICS);
            WorkInfo collectNetAutosetMethod = new WorkInfo(pollNetAutoset, POLL_NET_AUTOSET);
            WorkInfo collectDPMAutolearnMethod = new WorkInfo(pollDPMAutolearn, POLL_DPM_AUTOLEARN);
            WorkInfo collectLiveOfflineMethod = new WorkInfo(pollLiveOffline, POLL_LIVE_OFFLINE);
            WorkInfo collectLqlRecalibrationLearnMethod = new WorkInfo(pollLqlRecalibration, POLL_LQL_RECALIBRATION);
            WorkInfo collectContinuousOfflineMethod = new WorkInfo(pollContinuousOffline, POLL_CONTINUOUS_OFFLINE);
            WorkInfo collectContinuousLiveOfflineMethod = new WorkInfo(pollContinuousLiveOffline, POLL_CONTINUOUS_LIVE_OFFLINE);
          
            _diagnostics = diagnostics;
            // These tables share ThreadTypes keys. _collectors holds the running thread per type,
            // and _stopRequest and _grace hold per-type flags.
            _collectors = new Dictionary<ThreadTypes, Thread>();
            _methods = new Dictionary<ThreadTypes, Action>();
            _stopRequest = new Dictionary<ThreadTypes, bool>();
            _grace = new Dictionary<ThreadTypes, bool>();

            // The lambdas read the event field when invoked, not when created, so handlers
            // subscribed after construction are still reached.
            _imagesResultsAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(ImagesResultsAborted);
            _photoAutoLearnAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(PhotoAutoLearnAborted);
            _focusAutoLearnAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(FocusAutoLearnAborted);
            _codeAutoLearnAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(CodeAutoLearnAborted);
            _clusterTableAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(ClusterTableAborted);
            _statisticsDiagnosticsAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(StatisticsDiagnosticsAborted);
            _netAutosetAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(NetAutosetAborted);
            _dPMAutoLearnAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(DPMAutoLearnAborted);
            _liveOfflineAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(LiveOfflineAborted);
            _lQLRecalibrationAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(LQLRecalibrationAborted);
            _continuousOfflineAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(ContinuousOfflineAborted);
            _continuousLiveOfflineAborted = () => DelegatesUtilities.InvokeSyncOnInvocationList(ContinuousLiveOfflineAborted);

            // Dictionary.Add throws on a duplicate key, so each ThreadTypes value may appear only
            // once here and in _workInfos.
            _abortevent = new System.Collections.Generic.Dictionary<ThreadTypes, Action>();
            _abortevent.Add(ThreadTypes.ImagesResultsCollector, _imagesResultsAborted);
            _abortevent.Add(ThreadTypes.PhotoAutoLearnCollector, _photoAutoLearnAborted);
            _abortevent.Add(ThreadTypes.FocusAutoLearnCollector, _focusAutoLearnAborted);
            _abortevent.Add(ThreadTypes.CodeAutoLearnCollector, _codeAutoLearnAborted);
            _abortevent.Add(ThreadTypes.ClusterTableCollector, _clusterTableAborted);
            _abortevent.Add(ThreadTypes.StatisticsDiagnosticsCollector, _statisticsDiagnosticsAborted);
            _abortevent.Add(ThreadTypes.NetAutosetCollector, _netAutosetAborted);
            _abortevent.Add(ThreadTypes.DPMAutoLearnCollector, _dPMAutoLearnAborted);
            _abortevent.Add(ThreadTypes.LiveOfflineCollector, _liveOfflineAborted);
            _abortevent.Add(ThreadTypes.LQLRecalibrationCollector, _lQLRecalibrationAborted);
            _abortevent.Add(ThreadTypes.ContinuousLiveOfflineCollector, _continuousLiveOfflineAborted);
            _abortevent.Add(ThreadTypes.ContinuousOfflineCollector, _continuousOfflineAborted);

            _workInfos = new Dictionary<ThreadTypes, WorkInfo>();
            _workInfos.Add(ThreadTypes.ImagesResultsCollector, collectImagesResultsMethod);
            _workInfos.Add(ThreadTypes.PhotoAutoLearnCollector, collectPhotoAutoLearnMethod);
            _workInfos.Add(ThreadTypes.FocusAutoLearnCollector, collectFocusAutoLearnMethod);
            _workInfos.Add(ThreadTypes.CodeAutoLearnCollector, collectCodeAutoLearnMethod);
            _workInfos.Add(ThreadTypes.ClusterTableCollector, collectClusterTableMethod);
            _workInfos.Add(ThreadTypes.StatisticsDiagnosticsCollector, collectStatisticsDiagnosticsMethod);
            _workInfos.Add(ThreadTypes.NetAutosetCollector, collectNetAutosetMethod);
            _workInfos.Add(ThreadTypes.DPMAutoLearnCollector, collectDPMAutolearnMethod);
            _workInfos.Add(ThreadTypes.LiveOfflineCollector, collectLiveOfflineMethod);
            _workInfos.Add(ThreadTypes.LQLRecalibrationCollector, collectLqlRecalibrationLearnMethod);
            _workInfos.Add(ThreadTypes.ContinuousLiveOfflineCollector, collectContinuousLiveOfflineMethod);
            _workInfos.Add(ThreadTypes.ContinuousOfflineCollector, collectContinuousOfflineMethod);

            // Hands each collector type its work method taken from the WorkInfo built above, so
            // both tables point at the same poll method.
            initMethod(ThreadTypes.ImagesResultsCollector, collectImagesResultsMethod.WorkMethod);
            initMethod(ThreadTypes.PhotoAutoLearnCollector, collectPhotoAutoLearnMethod.WorkMethod);
            initMethod(ThreadTypes.FocusAutoLearnCollector, collectFocusAutoLearnMethod.WorkMethod);
            initMethod(ThreadTypes.CodeAutoLearnCollector, collectCodeAutoLearnMethod.WorkMethod);
            initMethod(ThreadTypes.ClusterTableCollector, collectClusterTableMethod.WorkMethod);
            initMethod(ThreadTypes.StatisticsDiagnosticsCollector, collectStatisticsDiagnosticsMethod.WorkMethod);
            initMethod(ThreadTypes.NetAutosetCollector, collectNetAutosetMethod.WorkMethod);
            initMethod(ThreadTypes.DPMAutoLearnCollector, collectDPMAutolearnMethod.WorkMethod);
            initMethod(ThreadTypes.LiveOfflineCollector, collectLiveOfflineMethod.WorkMethod);
            initMethod(ThreadTypes.LQLRecalibrationCollector, collectLqlRecalibrationLearnMethod.WorkMethod);
            initMethod(ThreadTypes.ContinuousLiveOfflineCollector, collectContinuousLiveOfflineMethod.WorkMethod);
            initMethod(ThreadTypes.ContinuousOfflineCollector, collectContinuousOfflineMethod.WorkMethod);
            #endregion

            // Covers every ThreadTypes value, not only the twelve collectors above. Each gets an
            // empty thread slot and false stop and grace flags. The flags use the indexer, but
            // _collectors uses Add, so this loop may run only once per instance.
            Array tts = Enum.GetValues(typeof(ThreadTypes));
            foreach (ThreadTypes tt in tts)
            {
                _collectors.Add(tt, null);
                _stopRequest[tt] = false;
                _grace[tt] = false;
            }

            _stopWatch = new Stopwatch();
            _frameRateSecondsStopWatch = new Stopwatch();

            // The endpoint is fixed here from StandaloneAddress and THRIFT_DAEMON_PORT.
            // startService connects to it in both modes.
            _mainOnlineDeviceEndPoint = new IPEndPoint(device.StandaloneAddress, THRIFT_DAEMON_PORT);

            // The answer lands in supported and is copied into the matching Has... property. The
            // same local is then reused for the second query.
            bool supported;
            this.callOnBaseConfigurationServiceNew<string, bool>(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("IsFunctionalityImplemented"), "LqlRecalibration", _timeoutDefaultMs, out supported, false, true);
            HasLiquidLensRecalibrationAPI = supported;
            this.callOnBaseConfigurationServiceNew<string, bool>(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("IsFunctionalityImplemented"), "RestoreFactoryDefaults", _timeoutDefaultMs, out supported, false, true);
            HasRestoreFactoryDefaultsAPI = supported;
        }


        #region Service Management
        /// <summary>
        /// Creates a connection with the device Service, initializes and prepares anything necessary to start using the communication interface. MUST BE CALLED BEFORE USING THIS OBJECT!
        /// </summary>
        /// <param name="connectionMode"></param>
        public void StartService(ConnectionModes connectionMode)
        {
            // startService takes the same lock. Monitor locks are reentrant, so the nested lock on
            // the same thread does not block.
            lock (this)
            {
                //Check
                if (connectionMode != ConnectionModes.Configuration && connectionMode != ConnectionModes.Monitor)
                {
                    throw new Managers.Exceptions.GenericFailureException("Connection mode is not configuration and not monitor");
                }

                // A non-null ServiceType marks an active session. Calling StartService again
                // without EndService logs and throws.
                if (ServiceType != null)
                {
                    string exceptionMessage = "A session is already active.";
                    _diagnostics.Logger.log(logLevels.Error, exceptionMessage);
                    throw new Managers.Exceptions.GenericFailureException(exceptionMessage);
                }
                
                // ServiceType is set only after startService returns. If startService throws, the
                // instance is not marked as having a session.
                startService(connectionMode);
                ServiceType = connectionMode;
            }
        }

        /// <summary>
        /// Closes interface transport and stream and frees any allocated resources. SHOULD BE CALLED WHEN FINISHING USING THIS OBJECT!
        /// </summary>
        public void EndService()
        {
            lock (this)
            {
                // With no active session this returns at once, so a second EndService call does
                // nothing.
                if (ServiceType == null)
                {
                    return;
                }

                // The terminal connection is closed and session threads are stopped before the
                // service is disconnected, so no collector uses the connection while it is torn
                // down.
                closeTerminalConnection();

                stopSessionThreads();

                // Disconnecting is skipped when a disconnection event was already raised. The flag
                // is cleared each time BaseDeviceService is assigned.
                if (!_disconnectionEventRaised)
                {
                    disconnectFromService(BaseDeviceService);
                }

                // Assigning null also clears both disconnection flags through the property setter.
                BaseDeviceService = null;

                DeviceInternalMode = null;
                ServiceType = null;
            }
        }

        /// <summary>
        /// Connects according to the mode, sets the initial internal mode, derives the keep-alive
        /// interval and starts the keep-alive thread and the cluster table collector. The default
        /// branch is reached only by callers other than StartService, which filters modes first.
        /// </summary>
        protected void startService(ConnectionModes connectionMode)
        {
            int? keepAliveMs;

            lock (this)
            {
                // connectToMatrixService fills keepAliveMs through its out parameter. A null left
                // here means the device reported no keep-alive value.
                keepAliveMs = null;
                switch (connectionMode)
                {
                    case ConnectionModes.Configuration:
                        // The two modes differ only in the second argument passed to
                        // connectToMatrixService and in the initial internal mode.
                        BaseDeviceService = connectToMatrixService(_mainOnlineDeviceEndPoint, true, true, out keepAliveMs);
                        DeviceInternalMode = InternalModes.ConfigurationOffline;
                        break;
                    case ConnectionModes.Monitor:
                        BaseDeviceService = connectToMatrixService(_mainOnlineDeviceEndPoint, false, true, out keepAliveMs);
                        DeviceInternalMode = InternalModes.MonitorIdle;
                        break;
                    default:
                        string exceptionMessage = string.Format("ConnectionMode {0} not supported!", connectionMode.ToString());
                        Diagnostics.Logger.log(logLevels.Error, exceptionMessage);
                        throw new Managers.Exceptions.GenericFailureException(exceptionMessage);
                }

                int keepAliveMillisecondsInterval = -1;
                // A missing keep-alive value logs and throws. The keep-alive thread is then not
                // started.
                if (keepAliveMs == null)
                {
                    string exceptionMessage = "Unable to get keep alive from device.";
                    Diagnostics.Logger.log(logLevels.Error, exceptionMessage);
                    throw new Managers.Exceptions.GenericFailureException(exceptionMessage);

                }
                else
                {
                    // The interval is half the device value, for example 10000 gives 5000. Integer
                    // division makes 1 give 0, which the check below turns into -1.
                    keepAliveMillisecondsInterval = keepAliveMs.Value / 2;
                    if (keepAliveMillisecondsInterval <= 0)
                    {
                        keepAliveMillisecondsInterval = -1;
                    }
                }
                
                // The interval is passed as the Thread.Start object argument, so keepAlive
                // receives it as its parameter.
                _keepAliveThread = new Thread(keepAlive);
                _keepAliveThread.Name = "KeepAlive";

                // The flag is cleared before Start so the new thread begins with it false.
                _keepAliveAbort = false;
                _keepAliveThread.Start(keepAliveMillisecondsInterval);

                // The cluster table collector is the only collector started together with the
                // session. Other collectors are started elsewhere.
                startThread(ThreadTypes.ClusterTableCollector, false);
            }
        }

        /// <summary>
        /// The setter is private. Every assignment clears both disconnection flags, so each new
        /// connection starts with no disconnection recorded.
        /// </summary>
        internal NetworkServer.Thrift.BaseDeviceService.Client BaseDeviceService
        {
            get { return _baseDeviceService; }
            private set
            {
                _baseDeviceService = value;
                _disconnectionEventRaised = false;
                _softDisconnectionEventRaised = false;
            }
        }
        #endregion

        /// <summary>
        /// Asks about FileCompression on every call. If it is supported, the job is zipped before
        /// sending and a non-empty reply is unzipped. It targets the slave at
        /// ClusterReadingPointNetAddress with _timeoutConvertAndSetCurrentJobSlave, which is 60000
        /// ms on network or TIMEOUT_SERIAL on serial.
        /// </summary>
        public MemoryStream ConvertAndSetCurrentJobSlave(MemoryStream jobStream, IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                bool supported;
                this.callOnBaseConfigurationServiceNew<string, bool>(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("IsFunctionalityImplemented"), "FileCompression", _timeoutDefaultMs, out supported, false, true);

                MemoryStream jobStreamAux = null;
                // Compression is applied only when the device says it can handle it; otherwise the
                // caller's stream is sent unchanged.
                if (supported)
                {
                    jobStreamAux = memoryStreamToZipFile(jobStream);
                }
                else
                {
                    jobStreamAux = jobStream;
                }

                byte[] jobResultArray;
                // The job goes out as a byte array through ToArray, so the whole stream content is
                // sent regardless of its current position.
                this.callOnBaseConfigurationServiceNew<byte[], string, byte[]>(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("ConvertAndSetCurrentJobSlave"), jobStreamAux.ToArray(), clusterIndentifier.ClusterReadingPointNetAddress, _timeoutConvertAndSetCurrentJobSlave, out jobResultArray, false, true);
                var resultMemoryStream = new System.IO.MemoryStream(jobResultArray);
                // An empty reply is returned as an empty stream without unzipping, since an empty
                // array holds no archive to unpack.
                if (jobResultArray.Length > 0)
                {
                    if (supported)
                    {
                        // The reply is unzipped only when the request was zipped, so the returned
                        // stream is always in the same form as the job passed in.
                        return zipFileToMemoryStream(resultMemoryStream);
                    }
                    else
                    {
                        return resultMemoryStream;
                    }
                }
                else
                {
                    return resultMemoryStream;
                }
            }
        }
    }
}
