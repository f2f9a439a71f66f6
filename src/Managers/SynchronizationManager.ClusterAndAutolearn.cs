/*
 * Forwards cluster, image, autolearn, statistics and firmware-upload requests to the connected
 * device's communication interface, and keeps the manager's current job and stored offline images
 * in step with the device. Each public member locks the manager instance, so these calls never
 * interleave with each other or with other members that lock the same object. Most operations
 * check the current user's permission first. Most also push the current job to the device when
 * local edits are still unsent, before they act. Cluster operations report the slaves that failed
 * through an out list. The autolearn end calls load the job the device returns and reject it if
 * environment-dependent settings changed, and CodeAutolearnStart records the recipe id that
 * CodeAutolearnEnd later uses to reuse that recipe's stored image instead of taking a new one.
 */
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using DomainObjects.Devices;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Managers;
using Managers.Enums;
using Managers.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Windows;
using System.Xml.Schema;
using System.Xml.Serialization;
using Utilities;

namespace Managers
{
    public partial class SynchronizationManager
    {
        /// <summary>
        /// Saves the device's current job under jobName on the master and then on each involved
        /// slave, and collects in failedOnSlaves the slaves where this could not be done. The
        /// InstallerBasic user task, a name within the device's length limit, a known session type
        /// and a master device are all required, and each unmet condition throws before anything is
        /// saved on the master.
        /// </summary>
        public void SaveClusterJob(string jobName, bool setAsStartupJob, IList<IIVSSlave> involvedSlaves, out IList<IIVSSlave> failedOnSlaves)
        {
            // Locking the manager instance serializes this call with the other locked members. The
            // lock is reentrant, so a locked member called from inside on the same thread does not
            // block.
            lock (this)
            {
                // The failed list starts as every cluster slave known to the master, not as
                // involvedSlaves. Each involved slave is removed once it is handled, so a cluster
                // slave that is absent from involvedSlaves stays in the result.
                failedOnSlaves = new List<IIVSSlave>(UserDevice.AsMaster.ClusterSlaves);

                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }
                // The limit comes from the device's communication interface. For example, with a
                // limit of 16 a 17-character name throws here.
                if (jobName.Length > (UserDevice as IVSDevice).CommunicationInterface.JobListItemNameMaxLength)
                {
                    throw new JobListItemNameTooLongException();
                }
                // The session type decides which of the checks below apply, so a missing value is
                // logged and rejected.
                if (!(UserDevice as IVSDevice).SessionType.HasValue)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Session type is null.");
                    throw new NotImplementedException();
                }
                // In a configuration session, unsent job edits are pushed first so that the saved job
                // matches what is being edited; in monitor mode, unsent edits are treated as an
                // error instead.
                if ((UserDevice as IVSDevice).SessionType.Value == ConnectionModes.Configuration)
                {
                    if (NeedSendFullJobNew)
                    {
                        synchCurrentJobToDevice(CurrentJob, UserDevice as IVSDevice);
                    }
                }
                else
                {
                    // In monitor mode only the master itself may be targeted. A selected slave
                    // device or pending unsent edits are logged and rejected with an exception.
                    if (UserSlaveDevice != null)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Cannot have user slave device selected in monitor.");
                        throw new NotImplementedException();
                    }
                    if (NeedSendFullJobNew)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Cannot have NeedSendFullJobNew true in monitor.");
                        throw new NotImplementedException();
                    }
                }
                // This check runs after pending edits have already been pushed in configuration
                // mode, so those edits can be on the device even when this throws.
                if (!UserDevice.IsMaster)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Current device is not master.");
                    throw new NotImplementedException();
                }


                (UserDevice as IVSDevice).CommunicationInterface.SaveCurrentJob(jobName, setAsStartupJob);
                (UserDevice as IVSDevice).CommunicationInterface.RefreshJobList();

                // Each slave is handled on its own. If saving or refreshing fails, the error is
                // logged and the continue leaves that slave in failedOnSlaves while the loop moves
                // to the next one. A slave that is not detected gets no device call and is still
                // removed from the failed list.
                foreach (IIVSSlave involvedSlave in involvedSlaves)
                {
                    if (involvedSlave.IsDetected)
                    {
                        try
                        {
                            (UserDevice as IVSDevice).CommunicationInterface.SaveCurrentJobSlave(jobName, setAsStartupJob, involvedSlave.Theorical.ClusterIdentifier);
                        }
                        catch (Exception e)
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Cannot save current job to slave: " + e);
                            continue;
                        }
                        try
                        {
                            (UserDevice as IVSDevice).CommunicationInterface.RefreshJobListSlave(involvedSlave.Theorical.ClusterIdentifier);
                        }
                        catch (Exception e)
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Cannot refresh slave job list: " + e);
                            continue;
                        }
                    }
                    failedOnSlaves.Remove(involvedSlave);
                }

                // The online device environment is fetched again for the master only when the
                // saved job became the startup job.
                if (setAsStartupJob)
                {
                    GetOnlineDeviceEnvironment(UserDevice as IVSDevice, _diagnostics.Logger);
                }
            }
        }

        /// <summary>
        /// Asks the master to clone its current configuration onto each detected involved slave and
        /// reports the slaves where the clone threw.
        /// </summary>
        public void CloneCurrentConfigurationOnCluster(IList<IIVSSlave> involvedSlaves, out IList<IIVSSlave> failedOnSlaves)
        {
            lock (this)
            {
                // Unlike SaveClusterJob, the failed list here starts as a copy of involvedSlaves.
                // An empty list returns at once with nothing reported as failed, and the
                // permission check never runs.
                failedOnSlaves = new List<IIVSSlave>(involvedSlaves);
                if (!involvedSlaves.Any())
                {
                    _diagnostics.Logger.log(logLevels.Information, "List is empty.");
                    return;
                }
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }

                // Follows the same per-slave pattern as SaveClusterJob: a slave that throws stays
                // in failedOnSlaves, and an undetected slave is removed without any device call.
                foreach (IIVSSlave involvedSlave in involvedSlaves)
                {
                    if (involvedSlave.IsDetected)
                    {
                        try
                        {
                            (UserDevice as IVSDevice).CommunicationInterface.CloneCurrentConfigurationOnSlave(involvedSlave.Theorical.ClusterIdentifier);
                        }
                        catch (Exception e)
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Clone current configuration failed on slave: " + involvedSlave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress);
                            _diagnostics.Logger.log(logLevels.Error, e.ToString());
                            continue;
                        }
                        _diagnostics.Logger.log(logLevels.Information, "Clone current configuration success on slave: " + involvedSlave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress);
                    }
                    failedOnSlaves.Remove(involvedSlave);
                }
            }
        }

        /// <summary>
        /// Builds a default job from templates that the device serves, applies the cluster slave
        /// rules for the requested operating mode, and sends the result to the involved slaves.
        /// </summary>
        public void SetDefaultJobOnCluster(EnumOpModeType opMode, EnumClusterOperatingMode clusterOperatingMode, IList<IIVSSlave> involvedSlaves, out IList<IIVSSlave> failedOnSlaves)
        {
            lock (this)
            {
                failedOnSlaves = new List<IIVSSlave>(involvedSlaves);

                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }

                _diagnostics.Logger.log(logLevels.Verbose, "Get job schema.");
                // The schema is fetched first because the default job parsed below is read against
                // it. A missing template or a failed schema build aborts with a connection-failure
                // exception before any slave is contacted.
                MemoryStream sr1 = (UserDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("JobSchema.xsd");
                if (sr1 == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Job schema stream is null.");
                    throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
                }

                // MemoryStream.ToArray copies the whole buffer without moving the stream position,
                // so logging here leaves the stream intact for the schema reader.
                _diagnostics.Logger.logFile(logLevels.Information, "JobSchema.xsd", sr1.ToArray());

                XmlSchema schema = XmlUtilities.GetSchemaFromStream(sr1);
                if (schema == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot create job schema object.");
                    throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
                }

                _diagnostics.Logger.log(logLevels.Verbose, "Get default job.");
                MemoryStream sr = (UserDevice as IVSDevice).CommunicationInterface.GetCompiledTemplate("DefaultJob.xml");
                if (sr == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Default job stream is null.");
                    throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
                }

                _diagnostics.Logger.logFile(logLevels.Information, "DefaultJob.xml", sr.ToArray());

                IJobBase job = (UserDevice as IVSDevice).ParseJobFromXmlStream(sr, schema);

                // The master check comes after both templates have been fetched and parsed, so a
                // non-master device still serves them before the call fails.
                if (!UserDevice.IsMaster)
                {
                    _diagnostics.Logger.log(logLevels.Error, "User device is not configured as master.");
                    throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
                }

                // Only PackTrack true detection and FastTrack get slave rules; within FastTrack,
                // every mode other than Synchronized takes the multi-data rules.
                if (opMode == EnumOpModeType.PackTrackMode)
                {
                    job.GlobalJobRules.ApplyClusterPackTrackConfigurationRulesSlave();
                }
                else if (opMode == EnumOpModeType.PhaseMode)
                {
                    // For example, PhaseMode with Synchronized gets the phase-mode rules, and
                    // PhaseMode with any other cluster mode gets the multi-data rules.
                    // PackTrackMode ignores clusterOperatingMode entirely.
                    if (clusterOperatingMode == EnumClusterOperatingMode.Synchronized)
                    {
                        job.GlobalJobRules.ApplyClusterPhaseModeConfigurationRulesSlave();
                    }
                    else
                    {
                        job.GlobalJobRules.ApplyClusterMultiDataConfigurationRulesSlave();
                    }
                }
                else
                {
                    _diagnostics.Logger.log(logLevels.Error, opMode + "cluster operating mode is not supported.");
                    throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
                }

                _diagnostics.Logger.log(logLevels.Information, "Sending default job to slaves...");

                // The job is serialized only after the slave rules are applied, so slaves receive
                // the modified default job rather than the template as parsed.
                MemoryStream ms = (UserDevice as IVSDevice).SerializeJob(job);
                if (ms == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot serialize current job.");
                    throw new DeviceConnectionException(DeviceConnectionResultEnum.Failed);
                }

                // sendJobToSlaves assigns the final failedOnSlaves, which replaces the copy of
                // involvedSlaves made at the start.
                sendJobToSlaves(ms, involvedSlaves, out failedOnSlaves);
            }
        }

        /// <summary>
        /// Acquires a full image for the recipe on the master, stores it as the recipe's offline
        /// image and asks the device for results on it. The call is refused with an exception while
        /// a slave device is selected.
        /// </summary>
        public void GetFullImage(IImageAcquisitionRecipeBase recipe)
        {
            lock (this)
            {
                if (UserSlaveDevice != null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "This is not supported on ID-NET.");
                    throw new NotImplementedException();
                }
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                // Pending job edits are pushed first so that the image is taken with the current
                // job's settings.
                if (NeedSendFullJobNew)
                {
                    synchCurrentJobToDevice(CurrentJob, UserDevice as IVSDevice);
                }
                // The extra-image path runs only when the device implements GetExtraImage and the
                // recipe's id matches the device's extra-image recipe id. Every other recipe goes
                // through a normal acquisition. Errors in either path are logged and swallowed, so
                // the caller sees no exception and the stored offline image may stay unchanged.
                if (HasFunctionalityImplemented("GetExtraImage") && ((UserDevice as IVSDevice).IarOfDeviceExtraImage== recipe.ParamId))
                {
                    try
                    {
                        MemoryStream image = (UserDevice as IVSDevice).CommunicationInterface.GetExtraImage(recipe, false);
                        // The raw image bytes are logged before they replace the stored offline
                        // image.
                        _diagnostics.Logger.logFile(logLevels.Verbose, "LastGetExtraImage.bmp", image.ToArray());
                        (UserDevice as IVSDevice).SubstituteLastSetConfigurationOfflineImage(recipe.ParamId, image);
                        (UserDevice as IVSDevice).CommunicationInterface.GetResultOnExtraImage(recipe, image, true, false, true);
                    }
                    catch (Exception e)
                    {
                        _diagnostics.Logger.log(logLevels.Error, e.ToString());
                    }
                }
                else
                {
                    try
                    {
                        MemoryStream image = (UserDevice as IVSDevice).CommunicationInterface.AcquireImage(recipe, false, true);
                        (UserDevice as IVSDevice).SubstituteLastSetConfigurationOfflineImage(recipe.ParamId, image);
                        (UserDevice as IVSDevice).CommunicationInterface.GetResultOnExtraImage(recipe, image, true, false, false);
                    }
                    catch (Exception e)
                    {
                        _diagnostics.Logger.log(logLevels.Error, e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the normal branch of GetFullImage, except that serialScaled is
        /// passed to both the acquisition and the result request instead of being fixed to false.
        /// </summary>
        public void AcquireImageAndResults(IImageAcquisitionRecipeBase recipe, bool serialScaled = true)
        {
            lock (this)
            {
                if (UserSlaveDevice != null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "This is not supported on ID-NET.");
                    throw new NotImplementedException();
                }
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                if (NeedSendFullJobNew)
                {
                    synchCurrentJobToDevice(CurrentJob, UserDevice as IVSDevice);
                }
                try
                {
                    MemoryStream image = (UserDevice as IVSDevice).CommunicationInterface.AcquireImage(recipe, serialScaled, true);
                    (UserDevice as IVSDevice).SubstituteLastSetConfigurationOfflineImage(recipe.ParamId, image);
                    (UserDevice as IVSDevice).CommunicationInterface.GetResultOnExtraImage(recipe, image, true, serialScaled, false);
                }
                catch (Exception e)
                {
                    _diagnostics.Logger.log(logLevels.Error, e.ToString());
                }
            }
        }

        /// <summary>
        /// Starts photometry autolearn on the device after any unsent edits are pushed.
        /// PhotometryAutolearnEnd later collects the learned job.
        /// </summary>
        public void PhotometryAutolearnStart(IImageAcquisitionRecipeBase recipe, int maxExposureTimeUs, IPhotometryAutolearnInfo info)
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                if (NeedSendFullJobNew)
                {
                    synchCurrentJobToDevice(CurrentJob, UserDevice as IVSDevice);
                }
                (UserDevice as IVSDevice).CommunicationInterface.PhotometryAutolearnStart(recipe, maxExposureTimeUs, info);
            }
        }

        /// <summary>
        /// ResetStatistics, ResetDiagnosticsCounters and OneShotStatisticsDiagnostics only forward
        /// to the device under the lock. They do no permission check and no job synchronization.
        /// </summary>
        public void ResetStatistics()
        {
            lock (this)
            {
                (UserDevice as IVSDevice).CommunicationInterface.ResetStatistics();
            }
        }

        public void ResetDiagnosticsCounters()
        {
            lock (this)
            {
                (UserDevice as IVSDevice).CommunicationInterface.ResetDiagnosticsCounters();
            }
        }

        public void OneShotStatisticsDiagnostics()
        {
            lock (this)
            {
                (UserDevice as IVSDevice).CommunicationInterface.OneShotStatisticsDiagnostics();
            }
        }

        /// <summary>
        /// This is the focus counterpart of PhotometryAutolearnStart, and FocusAutolearnEnd
        /// finishes it.
        /// </summary>
        public void FocusAutolearnStart(IImageAcquisitionRecipeBase recipe)
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                if (NeedSendFullJobNew)
                {
                    synchCurrentJobToDevice(CurrentJob, UserDevice as IVSDevice);
                }
                (UserDevice as IVSDevice).CommunicationInterface.FocusAutolearnStart(recipe);
            }
        }

        /// <summary>
        /// Ends photometry autolearn. With keepResult, the device returns the learned job, which
        /// replaces the manager's current job and marks the device job as changed since the session
        /// started. Without keepResult and with start false, the current job is assigned to itself.
        /// With start true and keepResult false, nothing more happens after the device call.
        /// </summary>
        public void PhotometryAutolearnEnd(bool keepResult, bool start = false)
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }

                MemoryStream job;
                (UserDevice as IVSDevice).CommunicationInterface.PhotometryAutolearnEnd(keepResult, out job);
                if (keepResult)
                {
                    // A kept result must come with a job stream, and a null stream is logged and
                    // throws.
                    if (job == null)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "New job is null");
                        throw new NotImplementedException();
                    }
                    (UserDevice as IVSDevice).JobChangedAfterLastSessionStart = true;
                    ISynchronizationInformationExtended syncInfo;

                    // The returned job is loaded as the current job, and syncInfo reports what
                    // differed. Only environment-independent settings may change, and an
                    // environment-related change throws after the job has already been set.
                    setSynchronizationManagerCurrentJob((UserDevice as IVSDevice).HardwareInformation, (UserDevice as IVSDevice).CurrentEnvironment, job, UserDevice as IVSDevice, false, out syncInfo);
                    _diagnostics.Logger.logFile(logLevels.Information, "PhotometryAutolearnConfigurationSentToDevice.xml", job.ToArray());
                    if (syncInfo.EnvironmentRelatedChanges.SomethingChanged)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Not expected environment dependent changes on job.");
                        throw new NotImplementedException();
                    }

                    (UserDevice as IVSDevice).CommunicationInterface.RefreshJobList();
                }
                else if (!start)
                {
                    CurrentJob = CurrentJob;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as PhotometryAutolearnEnd, for focus autolearn. Here the job
        /// stream is not logged, and the environment check runs only when syncInfo is not null.
        /// </summary>
        public void FocusAutolearnEnd(bool keepResult, bool start = false)
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                MemoryStream job;

                (UserDevice as IVSDevice).CommunicationInterface.FocusAutolearnEnd(keepResult, out job);
                if (keepResult)
                {
                    if (job == null)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "New job is null");
                        throw new NotImplementedException();
                    }
                    (UserDevice as IVSDevice).JobChangedAfterLastSessionStart = true;

                    ISynchronizationInformationExtended syncInfo;

                    setSynchronizationManagerCurrentJob((UserDevice as IVSDevice).HardwareInformation, (UserDevice as IVSDevice).CurrentEnvironment, job, UserDevice as IVSDevice, false, out syncInfo);
                    if (syncInfo != null && syncInfo.EnvironmentRelatedChanges.SomethingChanged)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Not expected environment dependent changes on job.");
                        throw new NotImplementedException();
                    }

                    (UserDevice as IVSDevice).CommunicationInterface.RefreshJobList();
                }
                else if (!start)
                {
                    CurrentJob = CurrentJob;
                }
            }
        }

        public void ImageAutolearnStop()
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                (UserDevice as IVSDevice).CommunicationInterface.ImageAutolearnStop();
            }
        }

        /// <summary>
        /// Reads the device's pending flag under the lock, with no permission check.
        /// </summary>
        public bool ImageAutolearnPending
        {
            get 
            {
                lock (this)
                {
                    return (UserDevice as IVSDevice).CommunicationInterface.ImageAutolearnPending;
                }
            }
        }

        /// <summary>
        /// Starts code autolearn on the region of interest. The recipe's stored offline image is
        /// first passed to setORgetExtraImage, and only then is autolearn started on the device,
        /// with its answer returned.
        /// </summary>
        public bool CodeAutolearnStart(IImageAcquisitionRecipeBase recipe, IRoiBase roi)
        {
            lock (this)
            {
                // The recipe id is stored before the permission check, so it changes even when the
                // call is refused. CodeAutolearnEnd reads it to decide which recipe keeps its
                // stored image.
                _codeAutolearnStartRecipeId = recipe.ParamId;

                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }

                if (NeedSendFullJobNew)
                {
                    synchCurrentJobToDevice(CurrentJob, UserDevice as IVSDevice);
                }
                // The GenericFailureException thrown for a missing image is caught by the handler
                // below, just like any failure while setting the image. Both end as a new
                // GenericFailureException with the same message, and the original exception is
                // only logged.
                try
                {
                    MemoryStream image;
                    (UserDevice as IVSDevice).LastSetConfigurationOfflineImage.TryGetValue(recipe.ParamId, out image);
                    if (image == null)
                    {
                        throw new GenericFailureException("Image not available");
                    }
                    else
                    {
                        setORgetExtraImage(image, recipe);
                    }
                }
                catch (Exception e)
                {
                    _diagnostics.Logger.log(logLevels.Error, e.ToString());
                    throw new GenericFailureException("Image not available");
                }
                return (UserDevice as IVSDevice).CommunicationInterface.CodeAutolearnStart(recipe, roi);
            }
        }

        /// <summary>
        /// Out parameters write straight to the caller's variable, so needEnd already reads false
        /// if the permission check throws.
        /// </summary>
        public bool CodeAutolearnStop(out bool needEnd)
        {
            lock (this)
            {
                needEnd = false;
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                return (UserDevice as IVSDevice).CommunicationInterface.CodeAutolearnStop(out needEnd);
            }
        }

        public bool CodeAutolearnNext()
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }
                return (UserDevice as IVSDevice).CommunicationInterface.CodeAutolearnNext();
            }
        }

        /// <summary>
        /// Ends code autolearn. Any mode other than Discard marks the device job as changed since
        /// the session started, before the device is told to end. The device's returned job is then
        /// loaded as the current job in every mode, including Discard, and each recipe of the
        /// current job gets fresh results.
        /// </summary>
        public void CodeAutolearnEnd(global::Managers.DeviceCommunicationInterface.Base.enumCodeAutolearnEndModes endModes)
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }

                if (endModes != global::Managers.DeviceCommunicationInterface.Base.enumCodeAutolearnEndModes.Discard)
                {
                    (UserDevice as IVSDevice).JobChangedAfterLastSessionStart = true;
                }

                MemoryStream job;
                (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.CodeAutolearnEnd(endModes, out job);
                (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.RefreshJobList();

                 ISynchronizationInformationExtended syncInfo;
                
                // Unlike the photometry and focus end calls, this passes true, and it runs
                // whatever endModes is.
                setSynchronizationManagerCurrentJob((UserDevice as IVSDevice).HardwareInformation, (UserDevice as IVSDevice).CurrentEnvironment, job, UserDevice as IVSDevice, true, out syncInfo);
                
                // The environment check runs after the job has been set, so a rejected job is
                // already the current one when this throws.
                if (syncInfo.EnvironmentRelatedChanges.SomethingChanged)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Not expected environment dependent changes on job.");
                    throw new NotImplementedException();
                }
                
                try
                {
                    // Recipes other than the one autolearn started on are acquired again and
                    // stored. The autolearn recipe reuses its stored image, so its results come
                    // from the image that autolearn used. For example, with recipe ids 1, 2 and 3
                    // and autolearn started on 2, only 1 and 3 are acquired again, and all three
                    // then get results. An exception stops the loop for the remaining recipes and
                    // is only logged.
                    foreach (var recipe in CurrentJob.Task.AttBase.Iars)
                    {
                        MemoryStream image;
                        if (recipe.ParamId != _codeAutolearnStartRecipeId)
                        {
                            image = (UserDevice as IVSDevice).CommunicationInterface.AcquireImage(recipe, true, true);
                            (UserDevice as IVSDevice).SubstituteLastSetConfigurationOfflineImage(recipe.ParamId, image);
                        }
                        else
                        {
                            (UserDevice as IVSDevice).LastSetConfigurationOfflineImage.TryGetValue(recipe.ParamId, out image);
                        }
                        (UserDevice as IVSDevice).CommunicationInterface.GetResultOnExtraImage(recipe, image, true, true, false);
                    }

                }
                catch (Exception e)
                {
                    _diagnostics.Logger.log(logLevels.Error, e.ToString());
                }
            }
        }

        /// <summary>
        /// Without a user device there is nothing to ask, so the method returns true. Otherwise it
        /// returns the device's own answer.
        /// </summary>
        public bool CheckPPPConnectionStatus(IPAddress ipAddress)
        {
            lock (this)
            {
                if (UserDevice != null)
                {
                    return (UserDevice as IVSDevice).CommunicationInterface.CheckPPPConnectionStatus(ipAddress);
                }

                return true;
            }
        }

        /// <summary>
        /// Uploads firmware packages through UserDeviceForFirmwareUpdate rather than UserDevice.
        /// The result is read under the lock and returned after the lock is released.
        /// </summary>
        public global::Managers.DeviceCommunicationInterface.Base.UploadPackageResultEnum UploadPackage(List<MemoryStream> packages)
        {
            var res = global::Managers.DeviceCommunicationInterface.Base.UploadPackageResultEnum.Ok;

            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.Monitor))
                {
                    throw new UserNotAllowedException();
                }

                res = (UserDeviceForFirmwareUpdate as IVSDevice).CommunicationInterface.UploadPackage(packages);
            }

            return res;
        }
    }
}
