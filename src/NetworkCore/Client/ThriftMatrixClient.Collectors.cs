/*
 * Tracks the device's internal mode and reports it to configuration and monitor listeners. Runs
 * background collector threads that repeat a work method on a timed cycle and are stopped through
 * a flag-and-pulse handshake. Exposes the liquid-lens recalibration calls, each a remote call on
 * the configuration service that turns a false result into an exception. Mode, stop and grace
 * flags and the collector table are shared state, guarded by locking on the instance, and
 * collectors call their work method while holding that lock.
 */
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using Managers;
using Thrift;
using Managers.DeviceCommunicationInterface.Base;
using SchemaVersion = Common.Interfaces.SchemaVersion;
using NetworkServer.Thrift;
using ISchemaVersion = Common.Interfaces.SchemaVersion;
using ApplicationDiagnostics;
using ICSharpCode.SharpZipLib.Zip;
using Thrift.Collections;
using Thrift.Server;
using Thrift.Protocol;
using Managers.LiquidLensRecalibration;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Utilities;

namespace NetworkCore.Client
{
    internal partial class ThriftMatrixClient : Managers.DeviceCommunicationInterface.Base.IDeviceCommunicationInterface, ILqlRecalibrationAPI, IRestoreFactoryDefaultsAPI
    {
        #region Properties

        /// <summary>
        /// Every set raises both mode events synchronously while the instance lock is held, so
        /// handlers on other threads that touch this object will block until the setter returns.
        /// </summary>
        private InternalModes? DeviceInternalMode
        {
            get
            {
                lock (this)
                {
                    return _deviceInternalMode;
                }
            }
            set
            {
                lock (this)
                {
                    _deviceInternalMode = value;

                    // A null mode means no session of either kind, so both listeners receive null.
                    if (!value.HasValue)
                    {
                        DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, null);
                        DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                        return;
                    }
                    // Each configuration mode sends its ConfigurationModes value to configuration
                    // listeners and null to monitor listeners; the two monitor modes do the
                    // reverse, so at most one event carries a value.
                    switch (value.Value)
                    {
                        case InternalModes.ConfigurationOffline:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.Offline);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.ConfigurationLiveOffline:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.LiveOffline);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.ConfigurationContinuousLiveOffline:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.ContinuousLiveOffline);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.ConfigurationContinuousOffline:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.ContinuousOffline);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.ConfigurationLiveRun:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.LiveRun);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.ConfigurationRun:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.Run);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.ConfigurationRecordingImages:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.Busy);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        // Net autoset, liquid-lens recalibration and every autolearn mode are
                        // reported to listeners as Busy, so listeners cannot tell these
                        // modes apart.
                        case InternalModes.ConfigurationNetAutoset:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.Busy);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.ConfigurationLQLRecalibration:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.Busy);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.ConfigurationImageAutolearn:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.Busy);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.ConfigurationDPMAutolearn:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.Busy);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.ConfigurationCodeAutolearn:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, ConfigurationModes.Busy);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, null);
                            break;
                        case InternalModes.MonitorIdle:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, null);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, MonitorModes.Idle);
                            break;
                        case InternalModes.MonitorPolling:
                            DelegatesUtilities.InvokeSyncOnInvocationList(ConfigurationSessionModeChanged, null);
                            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceMonitorSessionModeChanged, MonitorModes.Polling);
                            break;
                        // The backing field is already assigned before this switch, so a mode with
                        // no mapping here stays stored even though the setter throws and no events
                        // are raised.
                        default:
                            throw new NotImplementedException();
                    }
                }
            }
        }

        /// <summary>
        /// Reads and writes take the instance lock, unlike Device, Diagnostics and Synchronization
        /// below, which use plain field access.
        /// </summary>
        protected ConnectionModes? ServiceType
        {
            get
            {
                lock (this)
                {
                    return _serviceType;
                }
            }

            private set
            {
                lock (this)
                {
                    _serviceType = value;
                }
            }
        }

        protected IIVSDevice Device
        {
            get
            {
                return _device;
            }

            private set
            {
                _device = value;
            }
        }

        protected Diagnostics Diagnostics
        {
            get
            {
                return _diagnostics;
            }

            private set
            {
                _diagnostics = value;
            }
        }

        protected SynchronizationManager Synchronization
        {
            get
            {
                return _synchronization;
            }

            private set
            {
                _synchronization = value;
            }
        }

        public int JobListItemNameMaxLength { get { return MAX_JOBNAME_LENGTH; } }
        /// <summary>
        /// Parses the Thrift-generated version constant again on every access rather than caching
        /// the result.
        /// </summary>
        public static SchemaVersion VERSION { get { return SchemaVersion.Parse(NetworkServer.Thrift.Constants.VERSION); } }

        /// <summary>
        /// Only code inside this class can set these flags, because the setters are private.
        /// </summary>
        public bool HasLiquidLensRecalibrationAPI { get; private set; }
        public bool HasRestoreFactoryDefaultsAPI { get; private set; }
        #endregion

        #region method
        /// <summary>
        /// Assigns through the indexer, so a second call for the same thread type replaces the
        /// stored action.
        /// </summary>
        private void initMethod(ThreadTypes type, Action method)
        {
            _methods[type] = new Action(method);
        }

        /// <summary>
        /// Thread body shared by every collector, passed its WorkInfo by startThread. Each pass
        /// checks for a stop request, then either runs the work method or advances the interval
        /// counter, and sleeps for Step outside the lock.
        /// </summary>
        private void threadCycle(object workInfo)
        {
            // Finds the thread type by the position of this WorkInfo among the values and takes
            // the key at the same position, which relies on the key and value lists being in
            // matching order.
            var threadType = _workInfos.Keys.ToList().ElementAt(_workInfos.Values.ToList().IndexOf(workInfo as WorkInfo));

            while (true)
            {
                lock (this)
                {
                    // Clearing the flag and pulsing wakes the caller blocked in
                    // insertStopRequestAndJoin; the thread then exits only if no grace request
                    // arrived in the meantime.
                    if (_stopRequest[threadType])
                    {
                        _diagnostics.Logger.log(logLevels.Information, threadType + " had a stop request...");
                        _stopRequest[threadType] = false;
                        Monitor.PulseAll(this);

                        // With grace set by a startThread call made while the stop was pending,
                        // the thread keeps cycling, so that start reuses this same thread.
                        if (!_grace[threadType])
                        {
                            _diagnostics.Logger.log(logLevels.Information, threadType + "stop request removed...");
                            break;
                        }
                    }

                    // Example with SleepTime 1000 and Step 250: after a run the counter resets to
                    // 250, then rises to 500, 750 and 1000 across three sleeps, and the work runs
                    // again on the fourth pass, about 1000 after the previous run plus work time.
                    if ((workInfo as WorkInfo).CurrentInterval >= (workInfo as WorkInfo).SleepTime)
                    {
                        (workInfo as WorkInfo).CurrentInterval = (workInfo as WorkInfo).Step;

                        _diagnostics.Logger.log(logLevels.Information, "[" + threadType + "] BEGIN!");

                        // The work method runs with the instance lock held, so stop requests,
                        // starts and mode changes from other threads wait until it returns.
                        try
                        {
                            (workInfo as WorkInfo).WorkMethod();
                        }
                        catch (Exception ex)
                        {
                            _diagnostics.Logger.log(logLevels.Error, threadType + " had an exception...");
                            _diagnostics.Logger.log(logLevels.Error, "[" + threadType + "] Exception:\n" + ex);

                            // we are aborting this work, so it is not needed another stop request ...
                            if (_stopRequest[threadType])
                            {
                                _diagnostics.Logger.log(logLevels.Information, threadType + " had a stop request...(Exception)");
                                _stopRequest[threadType] = false;
                                Monitor.PulseAll(this);
                            }

                            // A failed work method ends the thread: the type's abort handler runs
                            // and the collector entry is cleared, so isCollectorRunning reports
                            // false and a later startThread can create a new thread.
                            _abortevent[threadType]();
                            _collectors[threadType] = null;

                            _diagnostics.Logger.log(logLevels.Information, "[" + threadType + "] EXIT!");
                            break;
                        }

                        _diagnostics.Logger.log(logLevels.Information, "[" + threadType + "] END!");
                    }
                    else
                    {
                        (workInfo as WorkInfo).CurrentInterval += (workInfo as WorkInfo).Step;
                    }
                }
                // Sleeping after the lock is released lets stop requests and other locked calls
                // get in between cycles.
                _diagnostics.Logger.log(logLevels.Information, "Sleep...");
                Thread.Sleep((workInfo as WorkInfo).Step);
                _diagnostics.Logger.log(logLevels.Information, "Awake...");
            }
        }

        /// <summary>
        /// Start an automatic tracker.
        /// </summary>
        /// <param name="type">ThreadTypes to start.</param>
        /// <param name="grace">True if the priure stop is asynchronious (grace respectfull).</param>
        private bool startThread(ThreadTypes type, bool grace = false)
        {
            // Returns true only when a new thread was created; false means a stop is pending or a
            // collector is already recorded.
            lock (this)
            {
                _diagnostics.Logger.log(logLevels.Information, "START request for " + type);

                // It will stop soon ...
                if (_stopRequest[type])
                {
                    // The grace value is stored even when false, so a non-grace start during a
                    // pending stop cancels any earlier grace and the thread will exit.
                    _grace[type] = grace;

                    if (!grace)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Managing stop request for " + type);
                        return false;
                    }
                    _diagnostics.Logger.log(logLevels.Information, "Received grace request for " + type);
                    return false;
                }

                // This collector is already running ...
                if (isCollectorRunning(type))
                {
                    _diagnostics.Logger.log(logLevels.Error, "Collector of " + type + " is already running");
                    return false;
                }

                // The entry is set before the thread starts, so isCollectorRunning reports true
                // from here on, even before the first cycle.
                _collectors[type] = new Thread(new ParameterizedThreadStart(threadCycle));
                _collectors[type].Start(_workInfos[type]);

                return true;
            }
        }

        /// <summary>
        /// Stop (synchronously) the given ThreadTypes.
        /// </summary>
        /// <param name="t">ThreadTypes to stop.</param>
        private void stopThreadSynch(ThreadTypes t)
        {
            // Simply call insertStopRequestAndJoin
            insertStopRequestAndJoin(t);
        }

        /// <summary>
        /// Stop (asynchronously) the given ThreadTypes.
        /// </summary>
        /// <param name="t">ThreadTypes to stop.</param>
        private void stopThreadAsync(ThreadTypes t)
        {
            // Returns at once; the handshake runs on another thread and must take the instance
            // lock itself, so it cannot begin until the caller releases that lock.
            new Action(() => { insertStopRequestAndJoin(t); }).BeginInvoke(null, null);
        }

        /// <summary>
        /// This method initializes a stop request in the given thread and awaits its finish.
        /// </summary>
        /// <param name="t">ThreadTypes to stop.</param>
        private void insertStopRequestAndJoin(ThreadTypes t)
        {
            lock (this)
            {
                _diagnostics.Logger.log(logLevels.Information, "STOP request for " + t);

                // It is already waiting for a stop request ...
                if (_stopRequest[t])
                {
                    // It is normal that cluster table collector is already stopping
                    if (t != ThreadTypes.ClusterTableCollector)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Stop request for " + t + " already done");
                    }

                    // ... and now it should stop also in grace mode ...
                    if (_grace[t])
                    {
                        _grace[t] = false;
                        _diagnostics.Logger.log(logLevels.Information, "Grace request for " + t + " removed");
                    }
                    // A second stop call does not wait; only the call that raised the flag blocks
                    // until the thread answers.
                    return;
                }

                // It is not running ...
                if (!isCollectorRunning(t))
                {
                    _diagnostics.Logger.log(logLevels.Error, "Collector of " + t + " is not running");
                    return;
                }

                // The collector thread checks this flag at the top of its next pass, after any
                // work method in progress and its sleep have finished.
                _stopRequest[t] = true;

                // Monitor.Wait releases the instance lock, including nested holds from callers
                // that already locked it, so the collector can take the lock, clear the flag and
                // pulse.
                while (_stopRequest[t])
                {
                    Monitor.Wait(this);
                }

                // Without grace the collector has left its loop, so joining waits for the thread
                // to end before its entry is cleared; with grace the thread keeps running and its
                // entry stays.
                if (!_grace[t])
                {
                    _collectors[t].Join();
                    _collectors[t] = null;
                }

                // Grace applies to one stop request only, so it is reset for the next one.
                _grace[t] = false;
            }
        }

        /// <summary>
        /// Return true if the selected thread has not stopped yet ... maybe stop request is in progress.
        /// </summary>
        /// <param name="collector">ThreadTypes to check.</param>
        private bool isCollectorRunning(ThreadTypes collector)
        {
            lock (this)
            {
                // True while a thread is recorded for the type, including while a stop request is
                // pending or after a grace stop left it running.
                return (_collectors[collector] != null);
            }
        }
        #endregion

        #region network core interface

        #region ILqlRecalibrationAPI

        #region Events

        /// <summary>
        /// Handlers are stored in the stopped-recalibration delegate, so subscribers receive the
        /// result when that delegate is raised.
        /// </summary>
        public event Action<LiquidLensRecalibrationResult> LiquidLensRecalibrationResult
        {
            add { EventOnLqlRecalibrationStopped += value; }
            remove { EventOnLqlRecalibrationStopped -= value; }
        }

        /// <summary>
        /// In case of internal error.
        /// </summary>
        public event Action LiquidLensRecalibrationError
        {
            add { EventOnLqlRecalibrationError += value; }
            remove { EventOnLqlRecalibrationError -= value; }
        }
        #endregion

        /// <summary>
        /// Returns null when the service returns no ROI; otherwise copies its four edges into the
        /// API type. Unlike the other calls here it does not take the instance lock.
        /// </summary>
        public LiquidLensRecalibrationRoi GetLqlRecalibrationRoi()
        {
            Roi realRoi;
            // The service method is looked up by name on the generated client, so the string must
            // match a MatrixService.Client method name exactly.
            this.callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetLqlRecalibrationRoi"), _timeoutDefaultMs, out realRoi);
            if (realRoi == null)
                return null;

            return new LiquidLensRecalibrationRoi()
            {
                Height = realRoi.Height,
                Left = realRoi.Left,
                Top = realRoi.Top,
                Width = realRoi.Width
            };
        }

        public void StartLqlRecalibration(IImageAcquisitionRecipeBase recipe)
        {
            lock (this)
            {
                // Recalibration may start only from plain offline configuration; any other mode,
                // including null, throws before anything is sent to the device.
                if (DeviceInternalMode != InternalModes.ConfigurationOffline)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode is not configuration offline.");
                    throw new NotImplementedException();
                }

                // The recipe is stored before the remote call, so it is kept even when the device
                // refuses to start.
                _startLqlRecalibrationRecipe = recipe;

                bool success;
                this.callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StartLqlRecalibration"),
                    recipe.ParamId, _timeoutDefaultMs, out success);
                if (!success)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot start lql recalibration.");
                    throw new NotImplementedException();
                }

                // The collector is started before the mode changes, and its false return is
                // ignored. If a stop for this collector is still pending, the grace request keeps
                // the running collector alive instead of starting a new thread.
                startThread(ThreadTypes.LQLRecalibrationCollector, true);
                DeviceInternalMode = InternalModes.ConfigurationLQLRecalibration;
            }
        }

        /// <summary>
        /// Must be called in recalibration mode. The mode returns to offline whether or not a
        /// collector was running, but only if the remote stop succeeds.
        /// </summary>
        public void StopLqlRecalibration()
        {
            lock (this)
            {
                if (DeviceInternalMode != InternalModes.ConfigurationLQLRecalibration)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new NotImplementedException();
                }

                if (isCollectorRunning(ThreadTypes.LQLRecalibrationCollector))
                {
                    // The async stop cannot take the lock until this method returns, so the remote
                    // stop is always sent before the collector sees its stop request.
                    stopThreadAsync(ThreadTypes.LQLRecalibrationCollector);

                    bool success;
                    this.callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StopLqlRecalibration"),
                        _timeoutDefaultMs, out success);
                    if (!success)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Cannot stop lql recalibration.");
                        throw new NotImplementedException();
                    }
                }

                // Setting the mode raises the configuration event with Offline while the collector
                // may still be finishing its stop.
                DeviceInternalMode = InternalModes.ConfigurationOffline;
            }
        }

        /// <summary>
        /// Sends the correction value to the device; a false reply from the service raises
        /// NotImplementedException.
        /// </summary>
        public void SetTemporaryLqlCorrection(int currentCorrection)
        {
            lock (this)
            {
                bool success;
                this.callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("SetTemporaryLqlCorrection"),
                    currentCorrection, _timeoutDefaultMs, out success);
                if (!success)
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the service's answer directly; there is no failure check here, unlike the other
        /// calls.
        /// </summary>
        public bool IsPermanentLqlCorrectionTablePresent()
        {
            lock (this)
            {
                bool res;
                this.callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("IsPermanentLqlCorrectionTablePresent"),
                    _timeoutDefaultMs, out res);

                return res;
            }
        }

        /// <summary>
        /// Clear, save and cancel share one pattern: a locked remote call whose false result is
        /// turned into NotImplementedException.
        /// </summary>
        public void ClearPermanentLqlCorrectionTable()
        {
            lock (this)
            {
                bool success;
                this.callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("ClearPermanentLqlCorrectionTable"),
                    _timeoutDefaultMs, out success);
                if (!success)
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Saving keeps the temporary correction table, the counterpart of the clear and cancel
        /// calls around it.
        /// </summary>
        public void SaveTemporaryLqlCorrectionTable()
        {
            lock (this)
            {
                bool success;
                this.callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("SaveTemporaryLqlCorrectionTable"),
                    _timeoutDefaultMs, out success);
                if (!success)
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Cancelling throws in the same way as saving when the service reports failure.
        /// </summary>
        public void CancelTemporaryLqlCorrectionTable()
        {
            lock (this)
            {
                bool success;
                this.callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("CancelTemporaryLqlCorrectionTable"),
                    _timeoutDefaultMs, out success);
                if (!success)
                    throw new NotImplementedException();
            }
        }
        #endregion ILqlRecalibrationAPI

        #endregion
    }
}
