/*
 * Runs device sessions for the synchronization manager. It starts configuration and monitor
 * sessions on the user device's current or chosen job, and switches the active session between the
 * master and one of its cluster slaves. It sends pending job changes back before a session is
 * left, and it disconnects, resets or reconnects after a shutdown. Every public method locks on
 * the manager instance, so these calls never overlap with each other. A typical session checks the
 * current user's rights, calls startService, reads the job stream from the device, loads it into
 * CurrentJob through setSynchronizationManagerCurrentJob, and then refreshes the offline image of
 * each acquisition recipe. NeedSendFullJobNew marks CurrentJob as needing synchCurrentJobToDevice,
 * which targets UserSlaveDevice when a slave session is active and UserDevice otherwise.
 */
using System;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Interfaces;
using System.IO;
using Utilities;
using System.Collections.Generic;
using Common.Enums;
using ApplicationDiagnostics;
using DomainObjects.Devices;
using System.Linq;
using Common;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using System.Xml.Schema;
using Managers.Devices;
using Managers.Exceptions;

namespace Managers
{
    public partial class SynchronizationManager
    {
        /// <summary>
        /// Sends pending job changes before tearing down the connection. When forced is true, a
        /// failed send is swallowed and the disconnect still happens. When forced is false, the
        /// exception leaves the method before disconnect runs, so the device stays connected and
        /// CurrentJob is kept.
        /// </summary>
        public void Disconnect(bool forced = false)
        {
            lock (this)
            {
                // A send is attempted only when changes are pending and a job is loaded; otherwise
                // the method goes straight to the teardown.
                if (NeedSendFullJobNew && CurrentJob != null)
                {
                    Device deviceToSynch = null;
                    // An active slave session takes precedence, so pending edits go to the slave
                    // whose job is loaded rather than to the master.
                    if (UserSlaveDevice != null)
                    { deviceToSynch = UserSlaveDevice as global::Managers.Devices.IVSSlave; }
                    else { deviceToSynch = UserDevice as DomainObjects.Devices.IVSDevice; }
                    if (forced)
                    {
                        try
                        {
                            synchCurrentJobToDevice(CurrentJob, deviceToSynch);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else 
                    {
                        synchCurrentJobToDevice(CurrentJob, deviceToSynch);
                    }
                }
                // Passes reset as false, whereas Reset passes true for the firmware-update device;
                // the flag is forwarded to unsubscribeCurrentDevice.
                disconnect(UserDevice, false);
            }
        }

        /// <summary>
        /// Clears the user device, slave, firmware-update device and current job whether or not the
        /// device is null, and raises the UserDeviceChanged event asynchronously. When unsubscribing fails, the
        /// same cleanup runs before rethrowing, so the manager never keeps a half-disconnected
        /// device.
        /// </summary>
        private void disconnect(IIVSDevice device, bool reset)
        {
            if (device != null)
            {
                // An open service session is ended before unsubscribing, so the device leaves its
                // session state first.
                if ((device as DomainObjects.Devices.IVSDevice).SessionType.HasValue)
                {
                    this.endService();
                }
                try
                {
                    unsubscribeCurrentDevice(device as DomainObjects.Devices.IVSDevice, reset);
                }
                catch (Exception e)
                {
                    // Computed before any state is cleared, so the catch can still choose which
                    // exception to raise. A serial connection surfaces as a SerialDeviceReset
                    // connection error, while any other connection rethrows the caught exception.
                    bool isSerialConnection = device != null && device.AsSerialPortConnection != null;
                    // Simulators are marked Running on both paths so they can be reconnected later.
                    if (device.IsSimulator)
                    {
                        (device as DomainObjects.Devices.IVSDevice).StatusEnum = Common.Interfaces.Device.enumDeviceStatus.Running;
                    }
                    this.UserDeviceForFirmwareUpdate = null;
                    this.UserDevice = null;
                    UserSlaveDevice = null;
                    this.resetCurrentJob();
                    DelegatesUtilities.InvokeAsyncOnInvocationList(UserDeviceChanged, null);
                    if (isSerialConnection)
                        throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.SerialDeviceReset);
                    else
                        throw e;
                }
                if (device.IsSimulator)
                {
                    (device as DomainObjects.Devices.IVSDevice).StatusEnum = Common.Interfaces.Device.enumDeviceStatus.Running;
                }
            }
            this.UserDeviceForFirmwareUpdate = null;
            this.UserDevice = null;
            UserSlaveDevice = null;
            this.resetCurrentJob();
            // The event is raised only after all device fields and the job have been cleared, so
            // handlers see the disconnected state.
            DelegatesUtilities.InvokeAsyncOnInvocationList(UserDeviceChanged, null);
        }

        /// <summary>
        /// Pushes CurrentJob to the active session target on demand. The caller must only call it
        /// while NeedSendFullJobNew is true; otherwise the flag value is logged and an
        /// InvalidOperationException is thrown without contacting any device.
        /// </summary>
        public void SynchronizeJobToDevice()
        {
            lock (this)
            {
                if (!this.NeedSendFullJobNew)
                {
                    this._diagnostics.Logger.log(logLevels.Error,"NeedSendFullJobNew is " + this.NeedSendFullJobNew);

                    throw new InvalidOperationException();
                }
                // Uses the same target rule as Disconnect: the slave when one is selected,
                // otherwise the user device.
                Device deviceToSynch = null;
                if (UserSlaveDevice != null)
                { deviceToSynch = UserSlaveDevice as global::Managers.Devices.IVSSlave; }
                else { deviceToSynch = UserDevice as DomainObjects.Devices.IVSDevice; }
                synchCurrentJobToDevice(CurrentJob, deviceToSynch);
            }
        }

        /// <summary>
        /// Disconnects the firmware-update device with reset set to true. Because disconnect clears
        /// every device field, UserDevice, the slave and the current job are cleared as well.
        /// </summary>
        public void Reset()
        {
            lock (this)
            {
                this.disconnect(this.UserDeviceForFirmwareUpdate, true);
            }
        }

        /// <summary>
        /// Restores the session recorded in ShutdownInformation. With no session type, only the
        /// device is set again. A Configuration session restarts the configuration service and
        /// reloads the saved job when there is one. A Monitor session starts a monitor session on
        /// the device's own job. Any other session type throws.
        /// </summary>
        public void Reconnect(out IImageAcquisitionRecipeBase startRecipe)
        {
            lock (this)
            {
                // Stays null on every path except a configuration session that has a saved job,
                // where it becomes that job's default recipe.
                startRecipe = null;
                if (this.ShutdownInformation == null)
                {
                    throw new Exceptions.GenericFailureException("No shutdown exists.");
                }
                if (!this.ShutdownInformation.SessionType.HasValue)
                {
                    this.SetUserDevice(this.ShutdownInformation.ShutdownDevice as IEthernetDevice);
                }
                else
                {
                    if (this.ShutdownInformation.SessionType == ConnectionModes.Configuration && this.ShutdownInformation.SessionType.HasValue)
                    {
                        if (this.ShutdownInformation.Job == null)
                        {
                            this.SetUserDevice(this.ShutdownInformation.ShutdownDevice as IEthernetDevice);
                            this.startService(ConnectionModes.Configuration);
                        }
                        else
                        {
                            // The saved job is serialized before the device is set, so a
                            // serialization failure throws while no connection state has yet been
                            // changed.
                            MemoryStream jobStream = this.ShutdownInformation.Job.Serialize();
                            if (jobStream == null)
                            {
                                throw new Exceptions.GenericFailureException("Failed to serialize current user job");
                            }
                            // Setting the user device comes first because startService and the job
                            // loading below read UserDevice.
                            this.SetUserDevice(this.ShutdownInformation.ShutdownDevice as IEthernetDevice);
                            this.startService(ConnectionModes.Configuration);

                            ISynchronizationInformationExtended descartableInfo;
                            // Loads the job captured at shutdown rather than the job currently
                            // stored on the device, so CurrentJob after reconnecting is the saved
                            // job. The returned synchronization information is discarded.
                            setSynchronizationManagerCurrentJob((this.UserDevice as DomainObjects.Devices.IVSDevice).HardwareInformation, (this.UserDevice as DomainObjects.Devices.IVSDevice).CurrentEnvironment, jobStream, this.UserDevice as DomainObjects.Devices.IVSDevice,false, out descartableInfo);

                            startRecipe = this.CurrentJob.Task.AttBase.DefaultIar;
                            // For each recipe, a live image is acquired, stored as that recipe's
                            // offline configuration image by ParamId, and then evaluated. The
                            // first failure is logged and ends the loop, but it does not fail the
                            // reconnect.
                            try
                            {
                                foreach (IImageAcquisitionRecipeBase iar in this.CurrentJob.Task.AttBase.Iars)
                                {
                                    MemoryStream jobImageStream = (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.AcquireImage(iar, true, true);
                                    (this.UserDevice as DomainObjects.Devices.IVSDevice).SubstituteLastSetConfigurationOfflineImage(iar.ParamId, jobImageStream);
                                    (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.GetResultOnExtraImage(iar, jobImageStream, true, true, false);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                this._diagnostics.Logger.log(logLevels.Error, ex.ToString());
                            }
                        }
                    }
                    else
                    {
                        if (this.ShutdownInformation.SessionType == ConnectionModes.Monitor && this.ShutdownInformation.SessionType.HasValue)
                        {
                            this.SetUserDevice(this.ShutdownInformation.ShutdownDevice as IEthernetDevice);
                            ISynchronizationInformationBase descartableInfo;
                            // StartMonitorSessionOnCurrentJob takes the same lock again; C# locks
                            // are re-entrant on the owning thread, so this nested call does not
                            // block.
                            this.StartMonitorSessionOnCurrentJob(out descartableInfo);
                        }
                        else
                        {
                            // Reached when SessionType has a value other than Configuration or
                            // Monitor.
                            throw new Exceptions.GenericFailureException("No sense.");
                        }
                    }
                }
                // Listeners on DeviceReconnected are notified synchronously before ShutdownInformation is
                // cleared.
                DelegatesUtilities.InvokeSyncOnInvocationList(this.DeviceReconnected);
                this._diagnostics.Logger.log(logLevels.Information, "Device reconnected.");
                // ShutdownInformation is cleared only on success. Any exception thrown above
                // leaves it in place, so Reconnect can be called again.
                this.ShutdownInformation = null;
            }
        }

        /// <summary>
        /// Opens a configuration session on the device's default job and distributes it across the
        /// cluster. After the session starts, the master must be confirmed. CurrentJob and a clone
        /// then receive the master and slave rules for the operating mode. The master job is sent
        /// to the device, and the slave copy is serialized and sent to every cluster slave. Slaves
        /// that fail are returned in failedOnSlaves instead of raising an error.
        /// </summary>
        public void StartMasterConfigurationSessionWithDefaultJob(string DefaultJobId,bool setAsStartupJob,out ISynchronizationInformationExtended jobInformation, EnumOpModeType operatingMode, EnumClusterOperatingMode? clusterOperatingMode, out IList<Common.Interfaces.Device.IIVSSlave> failedOnSlaves, out IImageAcquisitionRecipeBase startRecipe)
        {
            lock (this)
            {
                jobInformation = null;
                failedOnSlaves = null;
                // Requires at least the InstallerBasic user class. The check runs before any
                // device call.
                if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }
                IJobListItem defaultJob = null;
                // The first list item marked IsDefault is chosen. If no item is marked, the
                // session fails with a generic connection error.
                foreach (IJobListItem item in this.UserDevice.JobsList)
                {
                    if(item.IsDefault)
                    {
                        defaultJob = item;
                        break;
                    }
                }
                if (defaultJob == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Default job does not exist.");
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                StartConfigurationSessionOnJob(defaultJob, setAsStartupJob, out jobInformation, out startRecipe);
                // This check runs after the configuration session has started, so on failure the
                // session stays open and CurrentJob already holds the default job.
                if (!this.UserDevice.IsMaster)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "User device is not configured as master.");
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                // aplico la regla sobre el clon para seguir trabajando sobre el mismo cuando sea necesario
                IJobBase slaveJob = this.CurrentJob.Clone() as IJobBase;
                // Only the pack-track and roll-track cluster modes are supported; roll-track uses
                // phase-mode rules when clusterOperatingMode is Synchronized and multi-data rules
                // otherwise, including when it is null.
                if(operatingMode == EnumOpModeType.PackTrackMode)
                {
                    // Pack-track uses one rule pair whatever clusterOperatingMode is; only phase
                    // mode looks at that value.
                    this.CurrentJob.GlobalJobRules.ApplyClusterPackTrackConfigurationRulesMaster();
                    slaveJob.GlobalJobRules.ApplyClusterPackTrackConfigurationRulesSlave();
                }
                else if(operatingMode == EnumOpModeType.PhaseMode)
                {
                    if (clusterOperatingMode == EnumClusterOperatingMode.Synchronized)
                    {
                        CurrentJob.GlobalJobRules.ApplyClusterPhaseModeConfigurationRulesMaster();
                        slaveJob.GlobalJobRules.ApplyClusterPhaseModeConfigurationRulesSlave();
                    }
                    else
                    {
                        this.CurrentJob.GlobalJobRules.ApplyClusterMultiDataConfigurationRulesMaster();
                        slaveJob.GlobalJobRules.ApplyClusterMultiDataConfigurationRulesSlave();
                    }
                }
                else
                {
                    this._diagnostics.Logger.log(logLevels.Error, operatingMode + "cluster operating mode is not supported.");
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                this._diagnostics.Logger.log(logLevels.Information, "Sending job to master...");
                // The master receives CurrentJob with the master rules applied. The slaves get the
                // separately ruled clone below.
                this.synchCurrentJobToDevice(this.CurrentJob, this.UserDevice as DomainObjects.Devices.IVSDevice);

                this._diagnostics.Logger.log(logLevels.Information, "Sending job to slaves...");
                // Serialized once, so every slave receives the same byte stream. A null stream
                // stops the method after the master has already been updated.
                MemoryStream jobStream = (this.UserDevice as DomainObjects.Devices.IVSDevice).SerializeJob(slaveJob);
                if (jobStream == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot serialize current job.");
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                // Per-slave failures are collected in failedOnSlaves rather than thrown, so the
                // job list refresh below still runs after a partial failure.
                sendJobToSlaves(jobStream, this.UserDevice.AsMaster.ClusterSlaves, out failedOnSlaves);

                (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.RefreshJobList();
            }
        }

        /// <summary>
        /// Opens a configuration session for LQL recalibration. With a null jobListItem, the
        /// default job is opened, recalibration rules are applied, and the job is sent back at
        /// once. With a given job, the session is only opened and checked, and no rules are
        /// applied.
        /// </summary>
        public void StartLQLRecalibrationConfigurationSessionWithJob(IJobListItem jobListItem, out ISynchronizationInformationExtended jobInformation, out IImageAcquisitionRecipeBase startRecipe)
        {
            lock (this)
            {
                // Requires the InstallerBasic user class, like the other configuration sessions.
                if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }
                if (jobListItem == null)
                {
                    IJobListItem defaultJobListItem = null;
                    // Uses the same default-job lookup as the master session: the first item
                    // marked IsDefault, or a failure if no item is marked.
                    foreach (IJobListItem item in this.UserDevice.JobsList)
                    {
                        if (item.IsDefault)
                        {
                            defaultJobListItem = item;
                            break;
                        }
                    }
                    if (defaultJobListItem == null)
                    {
                        this._diagnostics.Logger.log(logLevels.Error, "Default job does not exist.");
                        throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                    }
                    this.StartConfigurationSessionOnJob(defaultJobListItem, false, out jobInformation, out startRecipe);
                    // Any environment-related change found while loading counts as unexpected
                    // here. The method fails before the recalibration rules touch the job, but the
                    // session started above remains open.
                    if (jobInformation.EnvironmentRelatedChanges.SomethingChanged)
                    {
                        this._diagnostics.Logger.log(logLevels.Error, "Not expected job changes.");
                        throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                    }
                    // The rules are applied to CurrentJob in memory and become visible to the
                    // device only through the send that follows.
                    this.CurrentJob.GlobalJobRules.ApplyLQLRecalibrationRules();
                    NeedSendFullJobNew = true;
                    synchCurrentJobToDevice(CurrentJob, this.UserDevice as DomainObjects.Devices.IVSDevice);
                    (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.RefreshJobList();
                }
                else
                {
                    // With an explicit job, the method neither applies recalibration rules nor
                    // sends anything; the caller gets the opened session and its recipe.
                    this.StartConfigurationSessionOnJob(jobListItem, false, out jobInformation, out startRecipe);
                    if (jobInformation.EnvironmentRelatedChanges.SomethingChanged)
                    {
                        this._diagnostics.Logger.log(logLevels.Error, "Not expected job changes.");
                        throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a monitor session on whatever job the device is running. It requires the Monitor
        /// user class. Every failure after the service starts calls endService before throwing, so
        /// the device does not stay in monitor mode.
        /// </summary>
        public void StartMonitorSessionOnCurrentJob(out ISynchronizationInformationBase jobInformation)
        {
            lock (this)
            {
                jobInformation = null;
                if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                this.startService(ConnectionModes.Monitor);
                MemoryStream deviceCurrentJobStream = this.getCurrentJob();
                if (deviceCurrentJobStream == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot get job from device.");
                    this.endService();
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                // The raw job bytes are written to a diagnostic log file before parsing, so a job
                // that fails to load can still be inspected.
                this._diagnostics.Logger.logFile(logLevels.Information, "LastStartMonitorSessionOnCurrentJobConfiguration.xml", deviceCurrentJobStream.ToArray());
                ISynchronizationInformationExtended jobInformationEx;
                try
                {
                    this.setSynchronizationManagerCurrentJob((this.UserDevice as DomainObjects.Devices.IVSDevice).HardwareInformation, (this.UserDevice as DomainObjects.Devices.IVSDevice).CurrentEnvironment, deviceCurrentJobStream, this.UserDevice as DomainObjects.Devices.IVSDevice,true, out jobInformationEx);
                }
                catch (System.Exception exception)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot set current synchronization manager job.");
                    this.endService();
                    throw exception;
                }
                // Uses the monitor-specific change flag, SomethingChangedMonitor. Null information
                // from the loader is accepted without a check.
                if (jobInformationEx != null && jobInformationEx.EnvironmentRelatedChanges.SomethingChangedMonitor)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Not expected environment dependent changes on job.");
                    this.endService();
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                // The out value is assigned only after every check has passed; on any exception
                // the caller sees null.
                jobInformation = jobInformationEx;
            }
        }

        /// <summary>
        /// Opens a configuration session on the job already running on the device. It loads that
        /// job, returns its default recipe and refreshes the offline images. It then rejects the
        /// session when loading reported environment-related changes.
        /// </summary>
        public void StartConfigurationSessionOnCurrentJob(out ISynchronizationInformationExtended jobInformation, out IImageAcquisitionRecipeBase startRecipe)
        {
            lock (this)
            {
                jobInformation = null;
                if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }
                // The service has to run in configuration mode before getCurrentJob, and each
                // later failure path ends it again.
                this.startService(ConnectionModes.Configuration);
                MemoryStream deviceCurrentJobStream = this.getCurrentJob();
                if (deviceCurrentJobStream == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot get job from device.");
                    this.endService();
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                this._diagnostics.Logger.logFile(logLevels.Information, "LastStartConfigurationSessionOnCurrentJob.xml", deviceCurrentJobStream.ToArray());
                try
                {
                    this.setSynchronizationManagerCurrentJob((this.UserDevice as DomainObjects.Devices.IVSDevice).HardwareInformation, (this.UserDevice as DomainObjects.Devices.IVSDevice).CurrentEnvironment, deviceCurrentJobStream, this.UserDevice as DomainObjects.Devices.IVSDevice,true, out jobInformation);
                }
                catch (System.Exception exception)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot set current synchronization manager job.");
                    this.endService();
                    throw exception;
                }
                // startRecipe is set before the image loop, so it is available even when image
                // synchronization fails.
                startRecipe = this.CurrentJob.Task.AttBase.DefaultIar;
                #region syncro image
                // Image synchronization failures are logged only. The first failing recipe ends
                // the loop, and later recipes keep their earlier offline images.
                try
                {
                    foreach (IImageAcquisitionRecipeBase iar in this.CurrentJob.Task.AttBase.Iars)
                    {
                        MemoryStream jobImageStream = (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.AcquireImage(iar, true, true);
                        (this.UserDevice as DomainObjects.Devices.IVSDevice).SubstituteLastSetConfigurationOfflineImage(iar.ParamId, jobImageStream);
                        (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.GetResultOnExtraImage(iar, jobImageStream, true, true, false);
                    }
                }
                catch (System.Exception ex)
                {
                    this._diagnostics.Logger.log(logLevels.Error, ex.ToString());
                }                
                #endregion
                // This check runs after the images were substituted, so a rejected session can
                // still have replaced the device's offline images before endService is called.
                if (jobInformation != null && jobInformation.EnvironmentRelatedChanges.SomethingChanged)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Not expected environment dependent changes on job.");
                    this.endService();
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
            }
        }

        /// <summary>
        /// Public entry point that runs startService while holding the manager lock.
        /// </summary>
        public void StartService(ConnectionModes connectionMode)
        {
            lock (this)
            {
                this.startService(connectionMode);
            }
        }

        /// <summary>
        /// Starts a configuration session on a chosen job. A non-temporary item whose name differs
        /// from the device's current job is opened through OpenJobFromDeviceConfigurationSession.
        /// Otherwise the device's current job is loaded and its images refreshed. For example, with
        /// current job "A", a request for a non-temporary "B" takes the open path, while a request
        /// for "A" or for any temporary item reads the current job.
        /// </summary>
        public void StartConfigurationSessionOnJob(IJobListItem jobListItem,bool setAsStartupJob, out ISynchronizationInformationExtended jobInformation, out IImageAcquisitionRecipeBase startRecipe)
        {
            lock (this)
            {
                startRecipe = null;
                jobInformation = null;
                if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }
                this.startService(ConnectionModes.Configuration);
                // Items are compared by Name only. A temporary item always takes the current-job
                // path, whatever its name.
                if (!(jobListItem.IsTemporary) && jobListItem.Name != this.UserDevice.CurrentJobListItem.Name)
                {
                    try
                    {
                        this.OpenJobFromDeviceConfigurationSession(jobListItem,setAsStartupJob, out jobInformation, out startRecipe);
                    }
                    catch (System.Exception ex)
                    {
                        this._diagnostics.Logger.log(logLevels.Error, ex.ToString());
                        this.endService();
                        throw ex;
                    }
                    // The open path returns here, so the image synchronization below runs only for
                    // the current-job path.
                    return;
                }
                // From here the method follows the same sequence as
                // StartConfigurationSessionOnCurrentJob, but without the environment-change check.
                MemoryStream deviceCurrentJobStream = this.getCurrentJob();
                if (deviceCurrentJobStream == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot get job from device.");
                    this.endService();
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                this._diagnostics.Logger.logFile(logLevels.Information, "LastStartConfigurationSessionOnJobConfiguration.xml", deviceCurrentJobStream.ToArray());
                try
                {
                    this.setSynchronizationManagerCurrentJob((this.UserDevice as DomainObjects.Devices.IVSDevice).HardwareInformation, (this.UserDevice as DomainObjects.Devices.IVSDevice).CurrentEnvironment, deviceCurrentJobStream, this.UserDevice as DomainObjects.Devices.IVSDevice, true,out jobInformation);
                }
                catch (System.Exception exception)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot set current synchronization manager job.");
                    this.endService();
                    throw exception;
                }
                startRecipe = this.CurrentJob.Task.AttBase.DefaultIar;
                #region syncro image
                try
                {
                    foreach (IImageAcquisitionRecipeBase iar in this.CurrentJob.Task.AttBase.Iars)
                    {
                        MemoryStream jobImageStream = (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.AcquireImage(iar, true, true);
                        (this.UserDevice as DomainObjects.Devices.IVSDevice).SubstituteLastSetConfigurationOfflineImage(iar.ParamId, jobImageStream);
                        (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.GetResultOnExtraImage(iar, jobImageStream, true, true, false);
                    }
                }
                catch (System.Exception ex)
                {
                    this._diagnostics.Logger.log(logLevels.Error, ex.ToString());
                }
                #endregion
            }
        }

        /// <summary>
        /// A null identifier ends any slave session and reloads the master's current job into
        /// CurrentJob. A non-null identifier switches the session to that slave, which involves
        /// several steps. Pending edits are sent to the previous target, and any previous slave
        /// session is ended. The slave session is then started if needed, and its schemas,
        /// environment and hardware information are loaded. Finally the slave's current job becomes
        /// CurrentJob.
        /// </summary>
        public void StartOrEndSessionSlave(IClusterIdentifier slaveIdentifier,out ISynchronizationInformationExtended jobInformation)
        {
            IList<IIVSIlluminator> iIVSIlluminactors;
            IIVSIlluminator masteriIVSIlluminactor;
            lock (this)
            {
                jobInformation = null;
                if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }
                if (slaveIdentifier == null)
                {
                    // On this path a failed send is logged and the pending flag is cleared, so the
                    // unsent changes are dropped and returning to the master still proceeds.
                    if (NeedSendFullJobNew)
                    {
                        try
                        {
                            synchCurrentJobToDevice(CurrentJob, this.UserSlaveDevice as global::Managers.Devices.IVSSlave);
                        }
                        catch (Exception ex)
                        {
                            this._diagnostics.Logger.log(logLevels.Information, "Cannot synch job with slave "+ this.UserSlaveDevice.Theorical.ClusterIdentifier+". \n"+ ex.ToString());
                            NeedSendFullJobNew = false;
                        }
                    }
                    // A slave whose session is open but cannot be ended is only logged; it is
                    // deselected anyway.
                    if (this.UserSlaveDevice != null)
                    {
                        if ((this.UserSlaveDevice as global::Managers.Devices.IVSSlave).SessionStarted && !this.endSessionWithSlave(this.UserSlaveDevice as global::Managers.Devices.IVSSlave))
                        {
                            this._diagnostics.Logger.log(logLevels.Error, "Cannot end session with slave " + this.UserSlaveDevice.Theorical.ClusterIdentifier);
                        }
                        UserSlaveDevice = null;
                    }
                    // The master's job is read again so that CurrentJob matches the master once no
                    // slave is selected.
                    MemoryStream deviceCurrentJobStream = this.getCurrentJob();
                    this._diagnostics.Logger.logFile(logLevels.Information, "EndSessionSlaveGetCurrentJob", deviceCurrentJobStream.ToArray());
                    this.setSynchronizationManagerCurrentJob((this.UserDevice as DomainObjects.Devices.IVSDevice).HardwareInformation, (this.UserDevice as DomainObjects.Devices.IVSDevice).CurrentEnvironment, deviceCurrentJobStream, this.UserDevice as DomainObjects.Devices.IVSDevice,true,out jobInformation);
                    return;
                }
                global::Managers.Devices.Device deviceToSynch = null;
                if (UserSlaveDevice != null)
                { deviceToSynch = UserSlaveDevice as global::Managers.Devices.IVSSlave; }
                else { deviceToSynch = UserDevice as DomainObjects.Devices.IVSDevice; }
                // Unlike the null-identifier path, a failed send here propagates. The switch is
                // then aborted, and the previous slave remains selected.
                if (NeedSendFullJobNew)
                {
                    synchCurrentJobToDevice(CurrentJob, deviceToSynch);
                }
                // The previous slave is always deselected before the new one is looked up, so
                // UserSlaveDevice is null if any later step throws.
                if(UserSlaveDevice != null)
                {
                    if ((this.UserSlaveDevice as global::Managers.Devices.IVSSlave).SessionStarted && !this.endSessionWithSlave(this.UserSlaveDevice as global::Managers.Devices.IVSSlave))
                    {
                        this._diagnostics.Logger.log(logLevels.Error, "Cannot end session with slave " + this.UserSlaveDevice.Theorical.ClusterIdentifier);
                    }
                    UserSlaveDevice = null;
                }
                // Looks the slave up through the master's cluster; an unknown identifier fails
                // with a generic connection error.
                global::Managers.Devices.IVSSlave iIVSSlave = (this.UserDevice.AsMaster as global::Managers.Devices.IVSMaster).GetSlave(slaveIdentifier);
                if (iIVSSlave == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Failed to get slave.");
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                // SessionStarted records an open session on the slave object, so switching back to
                // the same slave does not start a second session.
                if (!iIVSSlave.SessionStarted)
                {
                    if (!(this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.StartSessionSlave(slaveIdentifier))
                    {
                        this._diagnostics.Logger.log(logLevels.Error, "Cannot start session with current slave.");
                        throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.SlaveNotAvailable);
                    }
                    iIVSSlave.SessionStarted = true;
                }
                // The environment schema is fetched only once per slave object and then cached,
                // while the environment itself is read again on every switch.
                if (iIVSSlave.EnvironmentSchema == null)
                {
                    MemoryStream schemaStream = this.getEnvironmentSchemaSlave(iIVSSlave.Theorical.ClusterIdentifier);
                    XmlSchema environmentSchema = XmlUtilities.GetSchemaFromStream(schemaStream);
                    if (environmentSchema == null)
                    {
                        this._diagnostics.Logger.log(logLevels.Error, "Environment schema slave is null.");
                        throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                    }
                    iIVSSlave.EnvironmentSchema = environmentSchema;
                }
                MemoryStream EnvironmentStreamSlave = this.getEnvironmentSlave(iIVSSlave.Theorical.ClusterIdentifier);
                if (EnvironmentStreamSlave == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Slave environment stream is null");
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                iIVSSlave.SetCurrentEnvironmentFromStream(EnvironmentStreamSlave);
                // Both hardware templates are fetched on every switch. Only the schema is parsed
                // and checked; the information stream is stored as received.
                MemoryStream hardwareInfoSchemaStreamSlave = (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.GetCompiledTemplateSlave(iIVSSlave.Theorical.ClusterIdentifier, "HardwareInfoSchema.xsd");
                MemoryStream hardwareStreamSlave = (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.GetCompiledTemplateSlave(iIVSSlave.Theorical.ClusterIdentifier, "HardwareInfo.xml");
                XmlSchema hardwareInfoSchemaSlave = XmlUtilities.GetSchemaFromStream(hardwareInfoSchemaStreamSlave);
                if (hardwareInfoSchemaSlave == null)
                {
                    this._diagnostics.Logger.log(logLevels.Error, "Cannot parse hardware info schema.");
                    throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                }
                iIVSSlave.HardwareInformationSchema = hardwareInfoSchemaSlave;
                iIVSSlave.HardwareInformationStream = hardwareStreamSlave;
                // The job schema stream is fetched and logged on every switch, but it is parsed
                // only when the slave has no cached schema yet.
                MemoryStream jobSchemaSlaveStream = this.getJobSchemaSlave(iIVSSlave.Theorical.ClusterIdentifier);
                this._diagnostics.Logger.logFile(logLevels.Information, "LastGetJobSchemaSlave.xsd", jobSchemaSlaveStream.ToArray());
                if (iIVSSlave.JobSchema == null)
                {
                    XmlSchema jobSchemaSlave = XmlUtilities.GetSchemaFromStream(jobSchemaSlaveStream);
                    if (jobSchemaSlave == null)
                    {
                        this._diagnostics.Logger.log(logLevels.Error, "Job schema slave is null.");
                        throw new Exceptions.DeviceConnectionException(global::Managers.Enums.DeviceConnectionResultEnum.Failed);
                    }
                    iIVSSlave.JobSchema = jobSchemaSlave;
                }
                (this.UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.RefreshJobListSlave(iIVSSlave.Theorical.ClusterIdentifier);
                // Read after the slave's job list has been refreshed, so the job loaded below
                // reflects the slave's current state.
                MemoryStream getCurrentJobSlaveStream = this.getCurrentJobSlave(iIVSSlave.Theorical.ClusterIdentifier);
                this._diagnostics.Logger.logFile(logLevels.Information, "StartSessionSlaveGetCurrentJobSlave", getCurrentJobSlaveStream.ToArray());
                // The slave's own hardware information and environment are used, so the loaded job
                // is checked against the slave rather than the master.
                this.setSynchronizationManagerCurrentJob(iIVSSlave.HardwareInformation, iIVSSlave.CurrentEnvironment, getCurrentJobSlaveStream, iIVSSlave, true,out jobInformation);
                // A new session starts with no job changes recorded, and the slave is marked as
                // last in offline configuration.
                iIVSSlave.JobChangedAfterLastSessionStart = false;
                // Marks the slave's last configuration mode as offline for this new session.
                iIVSSlave.LastDeviceConfigurationMode = new BaseInterfaces.Enums.ConfigurationModes?(BaseInterfaces.Enums.ConfigurationModes.Offline);
                // Illuminator data is fetched only when the slave has an online device and the
                // device reports the IlluminatorSlaveInfo functionality. Otherwise the online
                // device's illuminator fields are left unchanged.
                if (iIVSSlave.OnlineDevice != null && this.HasFunctionalityImplemented("IlluminatorSlaveInfo"))
                {
                    this.GetUserIlluminatorInfoSlave(iIVSSlave.Theorical.ClusterIdentifier, out iIVSIlluminactors, out masteriIVSIlluminactor);
                    (iIVSSlave.OnlineDevice as DomainObjects.Devices.IVSDevice).CurrentUserIlluminator = masteriIVSIlluminactor;
                    (iIVSSlave.OnlineDevice as DomainObjects.Devices.IVSDevice).AvailableUserIlluminators = iIVSIlluminactors;
                }
                // The new slave is selected only after every step above has succeeded.
                UserSlaveDevice = iIVSSlave;
            }
        }
    }
}
