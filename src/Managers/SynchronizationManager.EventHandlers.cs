/*
 * Reacts to job edits and to callbacks from the connected device, keeping the manager's current
 * job, the user's device or slave, and the subscribers of the manager's events in step. Parameter
 * and object edits that passed validation are sent to the device either as one XPath setting or as
 * a full job synchronization; then offline images are reacquired and results re-read when the edit
 * asks for it. NeedSendFullJobNew records that a single setting is no longer enough and a full job
 * send is pending. Callbacks that replace the current job are moved to the WPF dispatcher, while
 * device data and statistics are put in lock-protected lists and drained on pool threads. Most
 * handlers lock the manager itself, and the data drain takes that lock before the queue lock,
 * while the enqueue paths hold only the queue lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects;
using DomainObjects.Devices;
using Managers.DevicesManager;
using Managers.Exceptions;
using Application = System.Windows.Application;
using PluginInterface;
using ICSharpCode.SharpZipLib.Zip;
using Managers.Devices;
using Utilities;
using Thrift.Transport;

namespace Managers
{
    /// <summary>
    /// Manager which handles synchroniztion between User interface device and Devices manager device.
    /// </summary>
    public partial class SynchronizationManager
    {
        #region Private Methods

        /// <summary>
        /// Runs after a single parameter edit has been validated. Under the manager lock it checks
        /// the user's rights, marks the job as changed since the session started, and then uses the
        /// device's configuration or monitor mode to choose between an XPath setting and a full job
        /// synchronization. Failures while sending are logged and end the method. In offline
        /// configuration a failed single setting also sets NeedSendFullJobNew, so the next change
        /// sends the whole job.
        /// </summary>
        private void onParamChangedValidationCompleted(IParam affectingParam, ParamChangedValidationResultEnum validationResult)
        {
            lock (this)
            {
                var user = _userManager.CurrentUser;
                // The rights check comes first, so a user below InstallerBasic gets
                // UserNotAllowedException before any flag or device is touched.
                if (!_userManager.CanExecuteUserTask(user, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                // Without a user device the edit is only logged and dropped, leaving
                // NeedSendFullJobNew and the job-changed flags as they were.
                if (this.UserDevice == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "UserDevice is null");
                    return;
                }

                // Both accepted results mark the job as changed on the slave when one is selected,
                // otherwise on the main device. ValidationOkJobChanged also forces a full job
                // send. Any other result throws.
                switch (validationResult)
                {
                    case ParamChangedValidationResultEnum.ValidationOk:
                        {
                            if (this.UserSlaveDevice == null)
                            {
                                (this.UserDevice as DomainObjects.Devices.IVSDevice).JobChangedAfterLastSessionStart = true;
                            }
                            else
                            {
                                (this.UserSlaveDevice as IVSSlave).JobChangedAfterLastSessionStart = true;
                            }

                            break;
                        }

                    case ParamChangedValidationResultEnum.ValidationOkJobChanged:
                        {
                            // Set before the mode branch, so the adjustable single-setting paths
                            // below are skipped and the whole job is sent instead.
                            NeedSendFullJobNew = true;

                            if (this.UserSlaveDevice == null)
                            {
                                (this.UserDevice as DomainObjects.Devices.IVSDevice).JobChangedAfterLastSessionStart = true;
                            }
                            else
                            {
                                (this.UserSlaveDevice as IVSSlave).JobChangedAfterLastSessionStart = true;
                            }

                            break;
                        }

                    case ParamChangedValidationResultEnum.ValidationFailed:
                        {
                            throw new NotImplementedException("Not expected validation result.");
                        }

                    default:
                        {
                            throw new NotImplementedException("Not expected validation result.");
                        }
                }

                var xpath = affectingParam.XPath;
                var value = affectingParam.GetStringValue();

                // I'm forced to add the '/' prefix due to the JobDll bug that throws out the '/'.
                xpath = "/" + xpath;
                
                // A slave has no monitor mode here, so with a slave selected monitorMode is always
                // null and only the configuration mode counts. Exactly one of the two modes must
                // be set; both null or both set throws.
                var deviceMode = this.UserSlaveDevice == null ? (this.UserDevice as DomainObjects.Devices.IVSDevice).LastDeviceConfigurationMode : (this.UserSlaveDevice as IVSSlave).LastDeviceConfigurationMode;
                var monitorMode = this.UserSlaveDevice == null ? (this.UserDevice as DomainObjects.Devices.IVSDevice).LastDeviceMonitorMode : default(MonitorModes?);
                // Example: a main device that is only monitoring has deviceMode null and
                // monitorMode set, so it passes both checks and takes the last else branch below.
                if (deviceMode == null && monitorMode == null)
                {
                    throw new NotImplementedException("Device in not in configuration mode and not in monitor mode.");
                }

                if (deviceMode != null && monitorMode != null)
                {
                    throw new NotImplementedException("Device in not in configuration mode and not in monitor mode.");
                }

                _diagnostics.Logger.log(logLevels.Information, "Setting parameter with XPath " + xpath + " to " + value);
                // Offline configuration keeps the job on the device, so edits that affect the
                // image or the results must reach it before anything is reacquired. Any other
                // configuration mode, or a monitor mode, goes to the final else branch, which
                // accepts only single adjustable settings.
                if (deviceMode == ConfigurationModes.Offline)
                {
                    // Only parameters that influence the image or the results are sent now. Other
                    // parameters just set NeedSendFullJobNew, so the device gets them with the
                    // next full send.
                    if (affectingParam.NeedAcquireImage == Common.Enums.NeedAcquireImageEnum.Enabled || affectingParam.NeedGetResult == BaseInterfaces.Enums.NeedGetResultEnum.Yes)
                    {
                        // One XPath setting is enough only when the parameter can be adjusted in
                        // place and no earlier change already requires a full send.
                        if (affectingParam.Adjustability == Common.Enums.AdjustabilityTypes.Adjustable && !NeedSendFullJobNew)
                        {
                            // The main device takes the plain XPath call; for a slave the call
                            // also passes the slave's cluster identifier.
                            if (this.UserSlaveDevice == null)
                            {
                                try
                                {
                                    this.setParameterByXPathNew(xpath, value);
                                }
                                catch (Exception ex)
                                {
                                    _diagnostics.Logger.log(logLevels.Error, ex.ToString());
                                    // A failed single setting leaves the device's job out of step,
                                    // so the next change must send the full job. Returning here
                                    // also skips image acquisition and result reading for this
                                    // edit.
                                    NeedSendFullJobNew = true;
                                    return;
                                }
                            }
                            else
                            {
                                try
                                {
                                    this.setParameterByXPathNewSlave(xpath, value, this.UserSlaveDevice.Theorical.ClusterIdentifier);
                                }
                                catch (Exception ex)
                                {
                                    _diagnostics.Logger.log(logLevels.Error, ex.ToString());
                                    NeedSendFullJobNew = true;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Not adjustable, or a full send already pending: the whole current
                            // job is synchronized to the slave if one is selected, otherwise to
                            // the main device.
                            NeedSendFullJobNew = true;
                            // We adjust to device the changes made in the current job and if needed acquire
                            // Only adjust the image if needAcquireImage is true for the changed param and
                            // acquire and get results if needGetResult is true for the changed param.

                            global::Managers.Devices.Device deviceToSynch = null;
                            if (this.UserSlaveDevice != null)
                            {
                                deviceToSynch = this.UserSlaveDevice as IVSSlave;
                            }
                            else
                            {
                                deviceToSynch = this.UserDevice as DomainObjects.Devices.IVSDevice;
                            }

                            try
                            {
                                // Only a device timeout is handled here, by logging and returning
                                // before any image is acquired; any other exception leaves the
                                // method and releases the lock.
                                this.synchCurrentJobToDevice(this.CurrentJob, deviceToSynch);
                            }
                            catch (DeviceTimeoutException)
                            {
                                _diagnostics.Logger.log(logLevels.Error, "Timeout synchronizing job.");
                                return;
                            }
                        }
                    }
                    else
                    {
                        NeedSendFullJobNew = true;
                    }

                    // We get results if needed and if not in a slave.
                    if (this.UserSlaveDevice == null)
                    {
                        // Acquire offline image of all iars if needed.
                        if (affectingParam.NeedAcquireImage == NeedAcquireImageEnum.Enabled)
                        {
                            try
                            {
                                // Each IAR of the current job gets a newly acquired image, which
                                // replaces its stored offline image under the IAR's ParamId. An
                                // exception on one IAR stops the loop, so earlier IARs keep their
                                // new images, later ones keep their old images, and results are
                                // not fetched.
                                foreach (BaseInterfaces.IImageAcquisitionRecipeBase iar in CurrentJob.Task.AttBase.Iars)
                                {
                                    MemoryStream liveImageData = (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.AcquireImage(iar, true, true);

                                    (UserDevice as DomainObjects.Devices.IVSDevice).SubstituteLastSetConfigurationOfflineImage(iar.ParamId, liveImageData);
                                }
                            }
                            catch (Exception ex)
                            {
                                _diagnostics.Logger.log(logLevels.Error, ex.ToString());
                                return;
                            }
                        }

                        // Get results if needed
                        if (affectingParam.NeedGetResult == NeedGetResultEnum.Yes)
                        {
                            try
                            {
                                // Results come from the stored offline images, which the step
                                // above has just refreshed when NeedAcquireImage is also enabled.
                                // IARs without a stored image are skipped.
                                foreach (BaseInterfaces.IImageAcquisitionRecipeBase iar in CurrentJob.Task.AttBase.Iars)
                                {
                                    MemoryStream image = null;
                                    (UserDevice as DomainObjects.Devices.IVSDevice).LastSetConfigurationOfflineImage.TryGetValue(iar.ParamId, out image);
                                    if (image != null)
                                    {
                                        setORgetExtraImage(image, iar);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                _diagnostics.Logger.log(logLevels.Error, ex.ToString());
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Outside offline configuration the job is never resent and no image or result
                    // is fetched. Only an adjustable parameter with no pending full send is
                    // written by XPath; anything else throws.
                    if (affectingParam.Adjustability == Common.Enums.AdjustabilityTypes.Adjustable && !NeedSendFullJobNew)
                    {
                        if (this.UserSlaveDevice == null)
                        {
                            try
                            {
                                this.setParameterByXPathNew(xpath, value);
                            }
                            catch (Exception ex)
                            {
                                // Unlike the offline path, a failed setting here is only logged
                                // and NeedSendFullJobNew keeps its value.
                                _diagnostics.Logger.log(logLevels.Error, ex.ToString());
                                return;
                            }
                        }
                        else
                        {
                            if (monitorMode != default(MonitorModes?))
                            {
                                throw new NotImplementedException("Adjust on slave in monitor mode is not supported. Cannot adjust job setting parmeter with XPath " + xpath + " to " + value);
                            }

                            try
                            {
                                this.setParameterByXPathNewSlave(xpath, value, this.UserSlaveDevice.Theorical.ClusterIdentifier);
                            }
                            catch (Exception ex)
                            {
                                _diagnostics.Logger.log(logLevels.Error, ex.ToString());
                                return;
                            }
                        }
                    }
                    else
                    {
                        throw new NotImplementedException("Not expected change of not adjustable parameter XPath " + xpath + " to " + value);
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart for edits to a whole object instead of one parameter; the caller passes the
        /// image and result needs directly. An accepted change always sets NeedSendFullJobNew and
        /// is handled only in offline configuration; any other configuration mode throws.
        /// </summary>
        private void onObjectChangedValidationCompleted(bool needAcquireImage, bool needGetResult, ObjectChangedValidationResultEnum validationResult)
        {
            lock (this)
            {
                var user = _userManager.CurrentUser;
                if (!_userManager.CanExecuteUserTask(user, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                if (this.UserDevice == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "UserDevice is null");
                    return;
                }

                switch (validationResult)
                {
                    case ObjectChangedValidationResultEnum.ValidationOk:
                        {
                            // Unlike a parameter edit, every accepted object change needs a full
                            // job send, so no single XPath setting is tried.
                            NeedSendFullJobNew = true;

                            if (this.UserSlaveDevice == null)
                            {
                                (this.UserDevice as DomainObjects.Devices.IVSDevice).JobChangedAfterLastSessionStart = true;
                            }
                            else
                            {
                                (this.UserSlaveDevice as IVSSlave).JobChangedAfterLastSessionStart = true;
                            }

                            break;
                        }

                    case ObjectChangedValidationResultEnum.ValidationFailed:
                        {
                            throw new NotImplementedException("Not expected validation result.");
                        }

                    default:
                        {
                            throw new NotImplementedException("Not expected validation result.");
                        }
                }

                // Monitor mode is not checked here: a main device that is only monitoring has no
                // configuration mode, so it throws.
                var deviceMode = this.UserSlaveDevice == null ? (this.UserDevice as DomainObjects.Devices.IVSDevice).LastDeviceConfigurationMode : (this.UserSlaveDevice as IVSSlave).LastDeviceConfigurationMode;
                if (deviceMode == null)
                {
                    throw new NotImplementedException("Device in not in configuration mode.");
                }

                if (deviceMode == ConfigurationModes.Offline) // If device is not monitoring.
                {
                    // When neither need is set the device is not synchronized now;
                    // NeedSendFullJobNew, already set above, carries the change to the next full
                    // send.
                    if (needAcquireImage || needGetResult)
                    {
                        // We adjust to device the changes made in the current job and if needed acquire
                        // Only adjust the image if needAcquireImage is true for the changed param.

                        global::Managers.Devices.Device deviceToSynch = null;
                        if (this.UserSlaveDevice != null)
                        {
                            deviceToSynch = this.UserSlaveDevice as IVSSlave;
                        }
                        else
                        {
                            deviceToSynch = this.UserDevice as DomainObjects.Devices.IVSDevice;
                        }

                        try
                        {
                            // As for parameter edits, only a device timeout is caught; it is
                            // logged and the image and result steps are skipped.
                            this.synchCurrentJobToDevice(this.CurrentJob, deviceToSynch);
                        }
                        catch (DeviceTimeoutException)
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Timeout synchronizing job.");
                            return;
                        }
                    }

                    // We get results if needed and if not in a slave.
                    if (this.UserSlaveDevice == null)
                    {
                        // Acquire offline image of all iars if needed.
                        if (needAcquireImage)
                        {
                            try
                            {
                                // The same per-IAR refresh as for parameter edits: an exception on
                                // any IAR stops the loop and skips result reading.
                                foreach (BaseInterfaces.IImageAcquisitionRecipeBase iar in CurrentJob.Task.AttBase.Iars)
                                {
                                    MemoryStream liveImageData = (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.AcquireImage(iar, true, true);

                                    (UserDevice as DomainObjects.Devices.IVSDevice).SubstituteLastSetConfigurationOfflineImage(iar.ParamId, liveImageData);
                                }
                            }
                            catch (Exception ex)
                            {
                                _diagnostics.Logger.log(logLevels.Error, ex.ToString());
                                return;
                            }
                        }

                        // Get results if needed
                        if (needGetResult)
                        {
                            try
                            {
                                // Only IARs that have a stored offline image are passed to
                                // setORgetExtraImage; the others are skipped.
                                foreach (BaseInterfaces.IImageAcquisitionRecipeBase iar in CurrentJob.Task.AttBase.Iars)
                                {
                                    MemoryStream image = null;
                                    (UserDevice as DomainObjects.Devices.IVSDevice).LastSetConfigurationOfflineImage.TryGetValue(iar.ParamId, out image);
                                    if (image != null)
                                    {
                                        setORgetExtraImage(image, iar);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                _diagnostics.Logger.log(logLevels.Error, ex.ToString());
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Any configuration mode other than Offline throws, because object changes are
                    // not sent in that case.
                    throw new NotImplementedException("Not expected change of job.");
                }
            }
        }

        /// <summary>
        /// Makes job from zip stream.
        /// </summary>
        /// <param name="zipStream">Input zip stream.</param>
        /// <param name="jobStream">Output job stream.</param>
        /// <param name="jobSchema">Output schema of job.</param>
        /// <param name="offlineImages">IARs offline images.</param>
        private void extractJobJobSchemaOfflineImageFromZipStream(Stream zipStream, out MemoryStream jobStream, out XmlSchema jobSchema, out Dictionary<int, MemoryStream> offlineImages)
        {
            jobStream = null;
            jobSchema = null;
            offlineImages = new Dictionary<int,MemoryStream>();
            // The archive is read forward one entry at a time; each entry's bytes are copied out,
            // and its file name without folder decides what it is used for.
            var zipInput = new ZipInputStream(zipStream);
            ZipEntry e;
            MemoryStream jobSchemaStream = null;
            MemoryStream offlineImageStream = null;

            // Rewinding lets a stream that was just written or partly read be parsed from its
            // start, so the source stream must support seeking.
            zipStream.Position = 0;
            while (true)
            {
                try
                {
                    // A read error on the next entry is handled as the end of the archive: what
                    // was collected so far is still returned, so a damaged zip can give a job with
                    // fewer images or no schema.
                    e = zipInput.GetNextEntry();
                    if (e == null)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    _diagnostics.Logger.log(logLevels.Information, "Next zip entry not available." + ex.ToString());
                    break;
                }

                var fileName = System.IO.Path.GetFileName(e.Name);

                var entryData = new MemoryStream();
                zipInput.CopyTo(entryData);
                // An entry whose size is known (zero or more) but whose copied data is shorter
                // throws. Entries with an unknown size, reported as negative, are accepted as
                // read.
                if (e.Size >= 0 && entryData.Length < e.Size)
                {
                    throw new NotImplementedException();
                }

                var content = entryData.ToArray();

                // Names are compared exactly and case-sensitively. A later entry with the same
                // name replaces an earlier job or schema.
                if (fileName == "Job.xml")
                {
                    jobStream = new MemoryStream(content);
                }
                else if (fileName == "JobSchema.xsd")
                {
                    jobSchemaStream = new MemoryStream(content);
                }
                else if (fileName.StartsWith("ConfigurationOfflineImage"))
                {
                    // Image names are the prefix, the IAR id, and a four-character extension.
                    // Example: ConfigurationOfflineImage12.bmp has 31 characters, more than 25
                    // plus 4, so Substring(25, 31 - 25 - 4) gives "12" and the image is stored
                    // under IAR id 12. Names whose middle part does not parse are skipped.
                    if (fileName.Length > "ConfigurationOfflineImage".Length + 4)
                    {
                        int iarId;
                        if (int.TryParse(fileName.Substring("ConfigurationOfflineImage".Length, fileName.Length - "ConfigurationOfflineImage".Length - 4), out iarId))
                        {
                            offlineImageStream = new MemoryStream(content);
                            // Dictionary.Add throws on a repeated id, so an archive with two
                            // images for the same IAR fails here.
                            offlineImages.Add(iarId, offlineImageStream);
                        }
                    }
                }
            }

            // The schema is parsed only after all entries are read. Without JobSchema.xsd
            // jobSchema stays null, and without Job.xml jobStream stays null.
            if (jobSchemaStream != null)
            {
                jobSchema = XmlUtilities.GetSchemaFromStream(jobSchemaStream);
            }
        }

        /// <summary>
        /// On code autolearn progress.
        /// </summary>
        /// <param name="jobStream">Job stream.</param>
        /// <param name="results">Device output results.</param>
        /// <param name="iarId">The iar id.</param>
        /// <param name="percent">The percent.</param>
        /// <param name="resultsSchema">Results schema.</param>
        private void onCodeAutolearnProgress(MemoryStream jobStream, MemoryStream results, int iarId, int percent, XmlSchema resultsSchema)
        {
            // The work is posted to the UI dispatcher without waiting, so the caller returns at
            // once and the job replacement and events run on the UI thread under the manager lock.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    lock (this)
                    {
                        ISynchronizationInformationExtended synchronizationInformation;
                        try
                        {
                            // The job sent by the device replaces the current job, using the main
                            // device's hardware information and current environment. A failure
                            // keeps the old job and raises CodeAutolearnErrorEvent.
                            this.setSynchronizationManagerCurrentJob(
                                (this.UserDevice as IVSDevice).HardwareInformation,
                                (this.UserDevice as IVSDevice).CurrentEnvironment,
                                jobStream,
                                this.UserDevice as IVSDevice,
                                true,
                                out synchronizationInformation);
                        }
                        catch (Exception ex)
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Cannot set current job: " + ex.ToString());
                            DelegatesUtilities.InvokeSyncOnInvocationList(this.CodeAutolearnErrorEvent);
                            return;
                        }

                        // Autolearn must not change environment dependent settings. If it does,
                        // the update is treated as a failure and signalled through CodeAutolearnErrorEvent. Note that
                        // the current job has already been replaced at that point.
                        if (synchronizationInformation != null && synchronizationInformation.EnvironmentRelatedChanges.SomethingChanged)
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Not expected environment dependent changes on job.");
                            DelegatesUtilities.InvokeSyncOnInvocationList(this.CodeAutolearnErrorEvent);
                            return;
                        }

                        MemoryStream asciiResults = null;

                        // The code below works around a bug that removes all '\', which should anyway not appear in our results.
                        // (Only in ocv tools results, but they are useless).
                        var asciiBytes = Encoding.ASCII.GetBytes(removeTroublesomeCharacters(Encoding.UTF8.GetString(results.ToArray())));
                        asciiResults = new MemoryStream(asciiBytes);
                        // Progress subscribers are called before the parsed results are published
                        // through NewDataFromDevice. Both run synchronously while this lock is held.
                        DelegatesUtilities.InvokeSyncOnInvocationList<int, int, IJobBase>(this.CodeAutolearnProgressEvent, iarId, percent, this.CurrentJob);

                        // The parsed results are tagged with the IAR id given by the device; no
                        // image is set on this device data.
                        var deviceData = new DeviceData
                                             {
                                                 IarId = iarId,
                                                 ToolsResults =
                                                     (this.UserDevice as IVSDevice).ParseResults(asciiResults)
                                             };
                        DelegatesUtilities.InvokeSyncOnInvocationList<IDeviceData>(this.NewDataFromDevice, deviceData);
                    }
                }));
        }

        private void onDPMAutolearnCompleted(MemoryStream job)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    lock (this)
                    {
                        // A null job means the autolearn gave no result: subscribers get false and
                        // no job, and the current job is not changed.
                        if (job == null)
                        {
                            // Autolearn failed
                            DelegatesUtilities.InvokeSyncOnInvocationList<bool, IJobBase>(this.DPMAutolearnCompleted, false, null);
                            return;
                        }

                        // The found configuration is written to the diagnostics log before it is
                        // applied, so it is kept even when applying it fails.
                        _diagnostics.Logger.logFile(logLevels.Information, "LastDPMAutolearnFoundConfiguration.xml", job.ToArray());

                        ISynchronizationInformationExtended synchronizationInformation;
                        try
                        {
                            this.setSynchronizationManagerCurrentJob(
                                (this.UserDevice as IVSDevice).HardwareInformation,
                                (this.UserDevice as IVSDevice).CurrentEnvironment,
                                job,
                                this.UserDevice as IVSDevice,
                                true,
                                out synchronizationInformation);
                        }
                        catch (Exception ex)
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Cannot set current synchronization manager job: " + ex.ToString());
                            DelegatesUtilities.InvokeSyncOnInvocationList(this.DPMAutolearnError);
                            return;
                        }

                        // As for code autolearn, environment-dependent changes are reported as
                        // DPMAutolearnError, although the current job has already been replaced.
                        if (synchronizationInformation != null && synchronizationInformation.EnvironmentRelatedChanges.SomethingChanged)
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Not expected environment dependent changes on job.");
                            DelegatesUtilities.InvokeSyncOnInvocationList(this.DPMAutolearnError);
                            return;
                        }

                        // Success passes the newly set current job, not the raw stream, to
                        // subscribers.
                        DelegatesUtilities.InvokeSyncOnInvocationList<bool, IJobBase>(this.DPMAutolearnCompleted, true, this.CurrentJob);
                    }
                }));
        }

        private void onJobUpdatedByOhers(MemoryStream getJob)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                // The device's job list is refreshed before the received job becomes current. Here
                // failures are only logged and no error event is raised, so subscribers of
                // JobUpdatedByOhers simply get no call.
                lock (this)
                {
                    (this.UserDevice as IVSDevice).CommunicationInterface.RefreshJobList();

                    ISynchronizationInformationExtended synchronizationInformation;
                    try
                    {
                        this.setSynchronizationManagerCurrentJob(
                            (this.UserDevice as IVSDevice).HardwareInformation,
                            (this.UserDevice as IVSDevice).CurrentEnvironment,
                            getJob,
                            this.UserDevice as IVSDevice,
                            true,
                            out synchronizationInformation);
                    }
                    catch (Exception ex)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Cannot set current synchronization manager job: " + ex.ToString());
                        return;
                    }

                    if (synchronizationInformation != null && synchronizationInformation.EnvironmentRelatedChanges.SomethingChanged)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Not expected environment dependent changes on job.");
                        return;
                    }

                    DelegatesUtilities.InvokeSyncOnInvocationList<IJobBase>(this.JobUpdatedByOhers, this.CurrentJob);
                }
            }));
        }

        /// <summary>
        /// Same enqueue as onReceivedNewDataFromDevice, plus a separate pool-thread call that
        /// stores the received image as its IAR's offline image. That call and the drain start
        /// independently, so which one runs first is not fixed.
        /// </summary>
        private void onReceivedNewDataFromDeviceEnhanced(IDeviceData deviceData) 
        {
            lock (this._deviceDataQueue)
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Received deviceData!");
                // The list works as a queue: every arrival schedules one manageDeviceDataQueue
                // call, which may take one item or all of them.
                this._deviceDataQueue.Add(deviceData);
                new Action(() =>
                {
                    if (this.UserDevice is IVSDevice)
                    {
                        (UserDevice as DomainObjects.Devices.IVSDevice).SubstituteLastSetConfigurationOfflineImage(deviceData.IarId, deviceData.IarImage);
                    }
                }).BeginInvoke(null, null);
                _diagnostics.Logger.log(logLevels.Verbose, "Enqueued deviceData!");
                new Action(manageDeviceDataQueue).BeginInvoke(null, null);
            }
        }

        private void onReceivedNewDataFromDevice(IDeviceData deviceData)
        {
            lock (this._deviceDataQueue)
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Received deviceData!");
                this._deviceDataQueue.Add(deviceData);
                _diagnostics.Logger.log(logLevels.Verbose, "Enqueued deviceData!");
                new Action(manageDeviceDataQueue).BeginInvoke(null, null);
            }
        }

        /// <summary>
        /// Takes device data from the queue, parses its results, remembers its image and publishes
        /// it through NewDataFromDevice. In a configuration session one item is taken per call in
        /// arrival order; in any other session only the newest item is kept and the rest are
        /// discarded. Example: three items queued while monitoring give one published item, the
        /// third, and two later calls that find the queue empty.
        /// </summary>
        private void manageDeviceDataQueue()
        {
            IDeviceData deviceData;
            // The manager lock is taken before the queue lock and both stay held while subscribers
            // run, so threads that enqueue data wait until the event handlers finish.
            lock (this)
            {
                lock (this._deviceDataQueue)
                {
                    if (!_deviceDataQueue.Any())
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "Device data queue empty!");
                        return;
                    }

                    if (this.UserDevice != null)
                    {
                        if ((this.UserDevice as IVSDevice).SessionType == Common.Enums.ConnectionModes.Configuration)
                        {
                            deviceData = this._deviceDataQueue.First();
                            this._deviceDataQueue.Remove(deviceData);
                            _diagnostics.Logger.log(logLevels.Verbose, "Dequeued deviceData!");
                        }
                        else
                        {
                            deviceData = this._deviceDataQueue.Last();
                            this._deviceDataQueue.Clear();
                            _diagnostics.Logger.log(logLevels.Verbose, "Cleared deviceData queue!");
                        }
                    }
                    else
                    {
                        // Without a user device all pending data is dropped, not only the item for
                        // this call.
                        _diagnostics.Logger.log(logLevels.Information, "UserDevice is null");
                        this._deviceDataQueue.Clear();
                        _diagnostics.Logger.log(logLevels.Verbose, "Cleared deviceData queue!");
                        return;
                    }

                    MemoryStream asciiResults = null;

                    // The code below works around a bug that removes all '\', which should anyway not appear in our results.
                    if ((deviceData as DeviceData).ToolsResultsStream != null)
                    {
                        // Same UTF-8 to ASCII pass as for autolearn results; the converted text is
                        // also written to the diagnostics log.
                        asciiResults = new MemoryStream(Encoding.ASCII.GetBytes(removeTroublesomeCharacters(Encoding.UTF8.GetString((deviceData as DeviceData).ToolsResultsStream.ToArray()))));
                        _diagnostics.Logger.logFile(logLevels.Verbose, "LastDeviceDataResults.xml", asciiResults.ToArray());
                    }

                    // With no result stream, ToolsResults is set to null instead of keeping any
                    // earlier value.
                    if (asciiResults == null)
                    {
                        (deviceData as DeviceData).ToolsResults = null;
                    }
                    else
                    {
                        (deviceData as DeviceData).ToolsResults = (this.UserDevice as IVSDevice).ParseResults(asciiResults);
                    }

                    // Save last received device darta image for when online Environment is needed.
                    if (!this._lastReceivedImage.Keys.Contains(deviceData.IarId))
                    {
                        // One entry per IAR id: the first image adds it and later ones, null
                        // included, overwrite it.
                        this._lastReceivedImage.Add(deviceData.IarId, deviceData.IarImage);
                    }
                    else
                    {
                        this._lastReceivedImage[deviceData.IarId] = deviceData.IarImage;
                    }

                    if (deviceData.IarImage != null)
                    {
                        _diagnostics.Logger.logFile(logLevels.Verbose, "LastDeviceDataImage.bmp", deviceData.IarImage.ToArray());
                    }

                    if (deviceData.ImagesResult != null)
                    {
                        foreach (var filterImage in deviceData.ImagesResult)
                        {
                            if (filterImage != null)
                            {
                                // IndexOf returns the first position holding that stream, so the
                                // file name shows the filter image's place in ImagesResult.
                                _diagnostics.Logger.logFile(logLevels.Verbose, "LastDeviceDataImageFilter[" + deviceData.ImagesResult.IndexOf(
                                filterImage) + "].bmp", filterImage.ToArray());                                
                            }
                        }
                    }

                    // Subscribers run synchronously on this pool thread while both locks are held.
                    DelegatesUtilities.InvokeSyncOnInvocationList<IDeviceData>(this.NewDataFromDevice, deviceData);
                }
            }
        }

        private void onReceivedNewStatisticsDiagnosticsDataFromDevice(IStatisticsDiagnosticsData obj)
        {
            // Null data is logged and dropped without scheduling a drain, so no call to
            // manageStatisticsDiagnosticsQueue is made for it.
            if (obj == null)
            {
                _diagnostics.Logger.log(logLevels.Error, "Statistics and diagnostics data are null.");
                return;
            }

            lock (this._statisticsDiagnosticsQueue)
            {
                // Only the list is locked while adding; the drain is started after the lock is
                // released, one call per item.
                this._statisticsDiagnosticsQueue.Add(obj);
            }
            
            _diagnostics.Logger.log(logLevels.Verbose, "Enqueued statistics and diagnostics data!");
            new Action(manageStatisticsDiagnosticsQueue).BeginInvoke(null, null);
        }

        /// <summary>
        /// Removes the oldest item, then checks, parses and publishes it under the manager lock.
        /// The queue lock is released before the manager lock is taken, so new items can be added
        /// while an earlier one is parsed.
        /// </summary>
        private void manageStatisticsDiagnosticsQueue()
        {
            IStatisticsDiagnosticsData data = null;
            lock (this._statisticsDiagnosticsQueue)
            {
                // Each call removes exactly one item, matching the one call scheduled for each
                // enqueued item.
                data = this._statisticsDiagnosticsQueue.First();
                this._statisticsDiagnosticsQueue.Remove(data);
                _diagnostics.Logger.log(logLevels.Verbose, "Dequeued statistics and diagnostics data!");
            }

            lock (this)
            {
                // The item has already been removed, so without a user device it is lost.
                if (this.UserDevice == null)
                {
                    _diagnostics.Logger.log(logLevels.Information, "UserDevice is null");
                    return;
                }

                // Both streams must be present and must parse. Any failure drops the item without
                // raising ReceivedNewStatisticsDiagnosticsDataFromDevice. Statistics are parsed and stored before diagnostics, so a
                // diagnostics failure leaves Statistics set on an item that is never published.
                if (((StatisticsDiagnosticsData)data).StatisticsStream == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Statistics are null.");
                    return;
                }

                // Raw streams are logged before parsing, so they stay available when parsing later
                // fails.
                _diagnostics.Logger.logFile(logLevels.Information, "LastStatisticsStream", ((StatisticsDiagnosticsData)data).StatisticsStream.ToArray());

                if (((StatisticsDiagnosticsData)data).DiagnosticsStream == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Diagnostics are null.");
                    return;
                }

                _diagnostics.Logger.logFile(logLevels.Information, "LastDiagnosticsStream", ((StatisticsDiagnosticsData)data).DiagnosticsStream.ToArray());

                var statistics = (this.UserDevice as IVSDevice).ParseStatistics(((StatisticsDiagnosticsData)data).StatisticsStream);
                if (statistics == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot parse statistics.");
                    return;
                }

                ((StatisticsDiagnosticsData)data).Statistics = statistics;

                var diagnostics = (this.UserDevice as IVSDevice).ParseDiagnostics(((StatisticsDiagnosticsData)data).DiagnosticsStream);
                if (diagnostics == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot parse diagnostics.");
                    return;
                }

                ((StatisticsDiagnosticsData)data).Diagnostics = diagnostics;

                // Published only when both parts parsed; the same object is passed with Statistics
                // and Diagnostics filled in.
                DelegatesUtilities.InvokeSyncOnInvocationList<IStatisticsDiagnosticsData>(this.ReceivedNewStatisticsDiagnosticsDataFromDevice, data);
            }
        }

        /// <summary>
        /// Reading the online environment is done on a pool thread under the manager lock, so it
        /// does not block the caller that reports the end of autoset. The NetAutosetEnd event is raised only
        /// after that read has returned.
        /// </summary>
        private void onNetAutosetEnd()
        {
            new Action(() =>
                {
                    lock (this)
                    {
                        // The online environment is read for the main device while the manager
                        // lock is held, so other handlers that lock the manager wait for it.
                        GetOnlineDeviceEnvironment(((UserDevice as DomainObjects.Devices.IVSDevice)), this._diagnostics.Logger);

                        // Subscribers run on the same pool thread, still under the manager lock.
                        DelegatesUtilities.InvokeSyncOnInvocationList(this.NetAutosetEnd);
                    }
                }).BeginInvoke(null, null);
        }

        #endregion
    }
}
