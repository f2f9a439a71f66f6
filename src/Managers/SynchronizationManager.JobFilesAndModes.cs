/*
 * Runs job, image and session-mode operations against the connected user device or, where
 * UserSlaveDevice is set, a slave reached through the user device's communication interface. Every
 * public method holds lock(this) while it works, so these calls are serialized on the manager
 * instance. Most of them first ask _userManager whether the current user may act and throw
 * UserNotAllowedException if not. Several push pending job edits with synchCurrentJobToDevice when
 * NeedSendFullJobNew is set. Afterwards they refresh per-recipe offline images by acquiring an
 * image, storing it on the device and requesting results on it. StartDPMAutolearn records the
 * recipe id that EndDPMAutolearn later reads.
 */
namespace Managers
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media.Imaging;
    using System.Xml.Schema;
    using System.IO;
    using System.Linq;
    using Utilities;
    using ApplicationDiagnostics;
    using global::Managers.Exceptions;
    using BaseInterfaces.Enums;
    using Common;
    using DomainObjects.Devices;
    using global::Managers.Devices;
    using Common.Enums;
    using Common.Interfaces;
    using BaseInterfaces;

    /// <summary>
    /// Synchronization manager class.
    /// </summary>
    public partial class SynchronizationManager
    {
        /// <summary>
        /// Starts a package upload on each device and records one outcome per device, keyed by its
        /// StandaloneAddress as a string. The pending count starts at the device count and drops
        /// for every device whose start failed. The completed event is raised here only when
        /// nothing remains pending. Example: three devices, one failing to enable its interface,
        /// gives a count of 2 and results with one error text and two empty strings. Each device
        /// must be a DomainObjects.Devices.IVSDevice, because StandaloneAddress is read outside the
        /// try.
        /// </summary>
        public void MultipleDevicesUploadPackage(IList<MemoryStream> packages, IList<Common.Interfaces.Device.IIVSDevice> devicesToSendTo)
        {
            lock (this)
            {
                // Uploading packages needs at least the InstallerBasic user class.
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                // The in-progress flag is set here and cleared in this method only when no upload
                // remains pending.
                _multipleDevicesUploadPackageInProgress = true;
                _multipleDevicesUploadPackageCount = devicesToSendTo.Count;
                // Each call replaces the previous results dictionary, so earlier outcomes are not
                // kept.
                _multipleDevicesUploadPackageResults = new Dictionary<string, string>();

                foreach (var d in devicesToSendTo)
                {
                    var standaloneAddress = (d as DomainObjects.Devices.IVSDevice).StandaloneAddress;
                    try
                    {
                        string err;
                        // On failure the returned error text becomes that device's result, and the
                        // device is skipped without creating a client.
                        if (!enableDeviceCommunicationInterface(d as Common.Interfaces.IEthernetDevice, out err))
                        {
                            // Because results are keyed by address, a second device with the same
                            // address makes Add throw. The catch then overwrites the shared entry
                            // with the connection-failure key and decrements the count once more.
                            _multipleDevicesUploadPackageResults.Add(standaloneAddress.ToString(), err);
                            _multipleDevicesUploadPackageCount--;
                            continue;
                        }
                        // The empty string is entered before the client is created, so an
                        // exception while creating it lands in the catch, which then replaces
                        // that entry.
                        _multipleDevicesUploadPackageResults.Add(standaloneAddress.ToString(), "");
                        (d as DomainObjects.Devices.IVSDevice).CommunicationInterface.MultipleDevicesUploadPackageCreateClient(standaloneAddress, packages);
                    }
                    catch (Exception e)
                    {
                        // The catch stores a fixed message key, not the exception text. The
                        // indexer works whether or not an entry was already added for this
                        // address.
                        _multipleDevicesUploadPackageResults[standaloneAddress.ToString()] = "PopupMessage.MultiDeviceUpload.ConnectionFailure";
                        _multipleDevicesUploadPackageCount--;
                        continue;
                    }
                }
                // The count is zero when the device list was empty or every device failed.
                // Example: an empty list raises the event at once with an empty dictionary.
                if(_multipleDevicesUploadPackageCount == 0)
                {
                    // Subscribers on MultipleDevicesUploadPackageCompleted are invoked synchronously while this lock is still held.
                    DelegatesUtilities.InvokeSyncOnInvocationList(MultipleDevicesUploadPackageCompleted, _multipleDevicesUploadPackageResults);
                    // The flag is cleared only after all subscribers have returned.
                    _multipleDevicesUploadPackageInProgress = false;
                }
            }
        }

        /// <summary>
        /// Start network autoset.
        /// </summary>
        /// <returns>The result of starting network autoset.</returns>
        public bool StartNetAutoset()
        {
            lock (this)
            {
                // Net autoset needs the InstallerExpert class, not InstallerBasic.
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerExpert))
                {
                    throw new UserNotAllowedException();
                }

                // A false reply and any exception, including a null or non-IVSDevice UserDevice,
                // both end as a logged error and a false return. Callers therefore see only the
                // bool.
                try
                {
                    if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.StartNetAutoset())
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Cannot start net autoset");
                        return false;
                    }
                }
                catch (Exception e)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot start net autoset: " + e.ToString());
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Abort network autoset.
        /// </summary>
        /// <returns>The result of aborting network autoset.</returns>
        public bool AbortNetAutoset()
        {
            lock (this)
            {
                // Aborting also needs the InstallerExpert class.
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerExpert))
                {
                    throw new UserNotAllowedException();
                }

                bool result = true;
                // Unlike StartNetAutoset, this call is not inside a try, so exceptions from the
                // interface reach the caller.
                if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.AbortNetAutoset())
                {
                    result = false;
                    _diagnostics.Logger.log(logLevels.Error, "Cannot abort net autoset");
                }
                
                // The online environment is re-read whether or not the abort succeeded.
                GetOnlineDeviceEnvironment(UserDevice as DomainObjects.Devices.IVSDevice, _diagnostics.Logger);

                return result;
            }
        }

        /// <summary>
        /// Removes a job with the specified name from the device.
        /// </summary>
        /// <param name="jobName">Name of the job.</param>
        public void RemoveJob(string jobName)
        {
            lock (this)
            {
                // Removing a job needs the InstallerBasic class.
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.RemoveJob(jobName);
                (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.RefreshJobList();

                // The environment is re-read only after the job is removed and the job list
                // refreshed, so it is read after both changes.
                GetOnlineDeviceEnvironment(UserDevice as DomainObjects.Devices.IVSDevice, _diagnostics.Logger);
            }
        }

        /// <summary>
        /// Starts dpm autolearn.
        /// </summary>
        /// <param name="recipe">The recipe to autolearn.</param>
        /// <param name="images">The images to autolearn.</param>
        /// <returns>The result of dpm autolearn.</returns>
        public bool StartDPMAutolearn(IImageAcquisitionRecipeBase recipe, List<BitmapSource> images)
        {
            lock (this)
            {
                bool result = true;
                // The recipe id is stored before the permission check, so even a refused call
                // overwrites it. EndDPMAutolearn uses it to reuse, not re-acquire, this recipe's
                // offline image. A null recipe throws here.
                _startDPMAutolearnRecipeId = recipe.ParamId;

                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                // Pending job edits are sent first, so autolearn runs on the current job.
                if (NeedSendFullJobNew)
                {
                    synchCurrentJobToDevice(CurrentJob, UserDevice as DomainObjects.Devices.IVSDevice);
                }

                // Acquire configuration offline images for log files
                if ((UserDevice as DomainObjects.Devices.IVSDevice).AsSerialPortConnection != null)
                {

                    // Acquire configuration offline image for log files
                    AcquireImageAndResults(recipe, true);

                    // On a serial-port connection the offline image is acquired through
                    // AcquireImageAndResults. An empty list is then passed, so the caller's images
                    // are not used on this path.
                    result = (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.StartDPMAutolearn(recipe, new List<BitmapSource>());
                }
                // (IdNet)
                else
                {
                    // On other connections the caller's images are passed through unchanged.
                    result = (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.StartDPMAutolearn(recipe, images);
                }
                return result;
            }
        }

        /// <summary>
        /// Stops dpm autolearn.
        /// </summary>
        /// <returns>The result of stopping dpm autolearn.</returns>
        public bool StopDPMAutolearn()
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                // The work is delegated to stopDPMAutolearn, whose bool is returned as is.
                return stopDPMAutolearn();
            }
        }

        /// <summary>
        /// Ends dmp autolearn.
        /// </summary>
        /// <param name="endMode">The end mode.</param>
        public void EndDPMAutolearn(global::Managers.DeviceCommunicationInterface.Base.enumDPMAutolearnEndModes endMode)
        {
            // These are declared outside the lock but are only assigned inside it.
            MemoryStream lastSetConfigurationOnDeviceStream = null;
            ISynchronizationInformationExtended jobInformation = null;
            MemoryStream image = null;

            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                // endDPMAutolearn returns the configuration the device holds after autolearn. That
                // stream must be non-null, because ToArray is called on it next.
                endDPMAutolearn(endMode, out lastSetConfigurationOnDeviceStream);

                _diagnostics.Logger.logFile(logLevels.Verbose, "ConfigurationOnDeviceAfterDPMAutolearn.xml", lastSetConfigurationOnDeviceStream.ToArray());

                // The manager's job is rebuilt from the device configuration, with true as the
                // flag, where OpenJobFromDisk passes false.
                setSynchronizationManagerCurrentJob((UserDevice as DomainObjects.Devices.IVSDevice).HardwareInformation, (UserDevice as DomainObjects.Devices.IVSDevice).CurrentEnvironment,
                    lastSetConfigurationOnDeviceStream, UserDevice as DomainObjects.Devices.IVSDevice, true, out jobInformation);


                // Environment-dependent changes are not handled after autolearn. Such a change is
                // logged and then NotImplementedException is thrown, and no recipe images are
                // refreshed.
                if ((jobInformation != null) && (jobInformation.EnvironmentRelatedChanges.SomethingChanged))
                {
                    _diagnostics.Logger.log(logLevels.Error, "Not expected environment dependent changes on job.");
                    throw new NotImplementedException();
                }

                // Any exception in the per-recipe loop is logged, stops the loop for the remaining
                // recipes, and the method still returns normally.
                try
                {
                    foreach (var recipe in CurrentJob.Task.AttBase.Iars)
                    {
                        // Every recipe except the autolearned one gets a freshly acquired image
                        // that replaces its stored one. The autolearned recipe reuses its stored
                        // image, and if none is stored, TryGetValue leaves image null and that
                        // null is passed on.
                        if (recipe.ParamId != _startDPMAutolearnRecipeId)
                        {
                            image = (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.AcquireImage(recipe, true, true);
                            (UserDevice as DomainObjects.Devices.IVSDevice).SubstituteLastSetConfigurationOfflineImage(recipe.ParamId, image);
                        }
                        else
                        {
                            (UserDevice as DomainObjects.Devices.IVSDevice).LastSetConfigurationOfflineImage.TryGetValue(recipe.ParamId, out image);
                        }

                        (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.GetResultOnExtraImage(recipe, image, true, true, false);
                    }
                }
                catch (Exception e)
                {
                    _diagnostics.Logger.log(logLevels.Error, e.ToString());
                }
            }
        }

        /// <summary>
        /// GetJobFileStream.
        /// </summary>
        /// <param name="includeLastSetConfigurationOfflineImageIfAvailable">include set configuration offline image is available</param>
        /// <returns>a stream with the task file</returns>
        public MemoryStream GetJobFileStream(bool includeLastSetConfigurationOfflineImageIfAvailable)
        {
            lock (this)
            {
                // No permission check is made here. A missing job or device is logged and returns
                // null, not an exception.
                if (CurrentJob == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Current job is null.");
                    return null;
                }
                if (UserDevice == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "User device is null.");
                    return null;
                }

                // When a slave is selected, it serializes the job, and its JobSchema is used
                // below.
                var jobStream = UserSlaveDevice != null ? (UserSlaveDevice as global::Managers.Devices.IVSSlave).SerializeJob(CurrentJob) : (UserDevice as DomainObjects.Devices.IVSDevice).SerializeJob(CurrentJob);
                if (jobStream == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot get job stream.");
                    return null;
                }

                // The zip entry names are fixed: Job.xml, JobSchema.xsd and Info.txt, plus one
                // entry per stored offline image.
                var dict = new Dictionary<string, MemoryStream>();
                dict.Add("Job.xml", jobStream);
                var jobSchemaStream = new MemoryStream();
                (UserSlaveDevice != null ? (UserSlaveDevice as global::Managers.Devices.IVSSlave).JobSchema : (UserDevice as DomainObjects.Devices.IVSDevice).JobSchema).Write(jobSchemaStream);
                dict.Add("JobSchema.xsd", jobSchemaStream);

                // The images always come from UserDevice, even when a slave is selected. Each is
                // named from its recipe key, so key 3 becomes ConfigurationOfflineImage3.bmp.
                if (includeLastSetConfigurationOfflineImageIfAvailable)
                {
                    foreach (var pair in (UserDevice as DomainObjects.Devices.IVSDevice).LastSetConfigurationOfflineImage)
                    {
                        var lastSetConfigurationOfflineImageStream = pair.Value;
                        // A single null image stream aborts the whole export with a null result.
                        if (lastSetConfigurationOfflineImageStream == null)
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Cannot get image memory stream.");
                            return null;
                        }
                        dict.Add("ConfigurationOfflineImage" + pair.Key.ToString() + ".bmp", lastSetConfigurationOfflineImageStream);
                    }
                }
                MemoryStream infoStream = null;
                if(UserSlaveDevice != null)
                {
                    // For a slave, its OnlineDevice is described when it has one; otherwise the
                    // slave itself is.
                    infoStream = (UserSlaveDevice as global::Managers.Devices.IVSSlave).OnlineDevice == null ? TSSInfo.GetTSSInfo(UserSlaveDevice) :  TSSInfo.GetTSSInfo((UserSlaveDevice as global::Managers.Devices.IVSSlave).OnlineDevice);
                }
                else
                {
                    infoStream = TSSInfo.GetTSSInfo(UserDevice);
                }

                dict.Add("Info.txt", infoStream);
                // A failed compression is logged and reported as null, the same as the other
                // failures.
                var zipStream = CompressionUtilities.CompressStreamsToZipStream(dict);
                if (zipStream == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot create job and job schema zip stream.");
                    return null;
                }

                return zipStream;
            }
        }


        /// <summary>
        /// Gets the any device job.
        /// </summary>
        /// <returns>
        /// The any device job..
        /// </returns>
        public MemoryStream GetOutOfSessionDeviceJobFileStream()
        {
            lock (this)
            {
                if (UserDevice == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "User device is null.");
                    return null;
                }

                // A loaded job is packaged by GetJobFileStream without offline images. Because
                // lock(this) is re-entrant, calling it inside this lock does not block.
                if (CurrentJob != null)
                {
                    return GetJobFileStream(false);
                }

                // With no loaded job, the job is read from the device itself.
                var jobStream = getCurrentJob();
                if (jobStream == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot get job from device.");
                    return null;
                }

                var dict = new Dictionary<string, MemoryStream>();
                dict.Add("Job.xml", jobStream);

                _diagnostics.Logger.log(logLevels.Verbose, "Get job schema.");
                // The schema comes from the device's compiled template, not from the local
                // JobSchema used by GetJobFileStream.
                var jobSchemaStream = (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.GetCompiledTemplate("JobSchema.xsd");
                if (jobSchemaStream == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Job schema stream is null.");
                    return null;
                }
                dict.Add("JobSchema.xsd", jobSchemaStream);

                // Only UserDevice is described here, whether or not a slave is selected.
                var infoStream = TSSInfo.GetTSSInfo(UserDevice);
                dict.Add("Info.txt", infoStream);

                var zipStream = CompressionUtilities.CompressStreamsToZipStream(dict);
                if (zipStream == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot create job and job schema zip stream.");
                    return null;
                }

                return zipStream;
            }
        }

        /// <summary>
        /// Opens the job from the disk.
        /// </summary>
        /// <param name="path">The path of the job.</param>
        /// <param name="jobInformation">Job information.</param>
        public void OpenJobFromDisk(string path, out ISynchronizationInformationExtended jobInformation)
        {
            lock (this)
            {
                // jobInformation stays null if any later step throws.
                jobInformation = null;

                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                var device = UserDevice as DomainObjects.Devices.IVSDevice;
                // A configuration session is required. An active session of another type is ended
                // with Disconnect(false), and setUserDevice restores the device before the service
                // starts. With no session (null) the service is just started.
                if (device.SessionType != ConnectionModes.Configuration)
                {
                    if (device.SessionType != null)
                    {
                        Disconnect(false);
                        setUserDevice(device);
                    }

                    startService(ConnectionModes.Configuration);
                }

                var completeStream = File.OpenRead(path);
                Dictionary<int, MemoryStream> extraImagesConfiguration;
                XmlSchema jobSchema = null;
                MemoryStream configuration = null;
                // The archive is split into the job configuration, the schema and a map of images
                // keyed by recipe ParamId.
                extractJobJobSchemaOfflineImageFromZipStream(completeStream, out configuration, out jobSchema, out extraImagesConfiguration);

                // The configuration must be non-null, because ToArray is called on it for the log
                // file.
                _diagnostics.Logger.logFile(logLevels.Verbose, "LastOpenConfigurationFromDiskConfiguration.xml", configuration.ToArray());

                // When a slave is selected, its environment and hardware information describe the
                // job; otherwise the user device's are used.
                IEnvironmentBase environment = UserSlaveDevice == null ? (UserDevice as DomainObjects.Devices.IVSDevice).CurrentEnvironment : (UserSlaveDevice as global::Managers.Devices.IVSSlave).CurrentEnvironment;
                IHardwareInfoBase hardwareInfo = UserSlaveDevice == null ? (UserDevice as DomainObjects.Devices.IVSDevice).HardwareInformation : (UserSlaveDevice as global::Managers.Devices.IVSSlave).HardwareInformation;
                setSynchronizationManagerCurrentJob(
                    hardwareInfo,
                       environment,
                      configuration,
                      UserSlaveDevice != null ? (global::Managers.Devices.Device)(UserSlaveDevice as global::Managers.Devices.IVSSlave) : UserDevice as DomainObjects.Devices.IVSDevice,
                      false,
                      out jobInformation);

                // When the archive holds images, each is applied to the recipe with the same
                // ParamId, and recipes without one are left unchanged. Only an archive with no
                // images triggers fresh acquisition for every recipe.
                if (extraImagesConfiguration.Count > 0)
                {
                    foreach (var recipe in CurrentJob.Task.AttBase.Iars)
                    {
                        MemoryStream image;
                        // A missing key leaves image null, and that recipe is skipped.
                        extraImagesConfiguration.TryGetValue(recipe.ParamId, out image);
                        if (image != null)
                        {
                            setExtraImage(image, recipe);
                        }
                    }

                }
                else
                {

                    // Acquire configuration offline images for log files
                    foreach (var recipe in CurrentJob.Task.AttBase.Iars)
                    {
                        var image = (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.AcquireImage(recipe, true, true);
                        (UserDevice as DomainObjects.Devices.IVSDevice).SubstituteLastSetConfigurationOfflineImage(recipe.ParamId, image);
                        (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.GetResultOnExtraImage(recipe, image, true, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Start recording images.
        /// </summary>
        /// <param name="lastImagesCount">The last images count to record.</param>
        /// <returns>The result of start recording image.</returns>
        public bool StartRecordingImages(int lastImagesCount)
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                // Pending job edits are sent first, so recording runs on the current job.
                if (NeedSendFullJobNew)
                {
                    synchCurrentJobToDevice(CurrentJob, UserDevice as DomainObjects.Devices.IVSDevice);
                }

                if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.StartRecordingImages(lastImagesCount))
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot start recording.");
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Stops recording images.
        /// </summary>
        /// <param name="recordedImages">The recorded images.</param>
        /// <exception cref="Managers.Exceptions.GenericFailureException">If the device is not in configuration offline status.</exception>
        public void StopRecordingImages(out IList<KeyValuePair<int, MemoryStream>> recordedImages)
        {
            lock (this)
            {
                // The out parameter is null if the permission check throws.
                recordedImages = null;

                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }


                // A false reply is turned into a GenericFailureException, not a false return.
                if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.StopRecordingImages(out recordedImages))
                {
                    throw new GenericFailureException("Device is not in configuration offline status.");
                }

                // Any needs a non-null list whenever the interface reports success.
                if (recordedImages.Any())
                {
                    // The list is scanned from the end, so the last image recorded for CurrentIar
                    // is applied. Example: keys [1, 2, 1] with CurrentIar 1 use index 2. The other
                    // images are only returned to the caller.
                    for (int i = recordedImages.Count - 1; i >= 0; i--)
                    {
                        var pair = recordedImages[i];
                        if (pair.Key == CurrentIar.ParamId)
                        {
                            setExtraImage(recordedImages[i].Value, CurrentIar);
                            break;
                        }
                    }
                }
            }
        }
                
        /// <summary>
        /// Sets the configuration offline image.
        /// </summary>
        /// <param name="image">The image set for IdScan.</param>
        /// <param name="force">Ignores communication interface.</param>
        public void SetConfigurationOfflineImage(BitmapSource image, bool force = false)
        {
            lock (this)
            {
                // A slave selection returns before the permission check, logging only a verbose
                // message.
                if (UserSlaveDevice != null)
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Set Offline Image not supported on Slave througth Id-Net.");
                    return;
                }
				// On a serial-port connection the call quietly does nothing unless force is true.
				if ((UserDevice as DomainObjects.Devices.IVSDevice).AsSerialPortConnection != null && !force)
                {
                    return;
                }

                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                // The image can be set only during a configuration session.
                if ((UserDevice as DomainObjects.Devices.IVSDevice).SessionType != ConnectionModes.Configuration)
                {
                    throw new GenericFailureException("Configuration session not started.");
                }

                // The image must match CurrentIar's cropping region exactly, and height is checked
                // before width. Example: a 640x480 region with a 640x481 image throws the height
                // mismatch.
                if (CurrentIar.CroppingRegion.Height != image.PixelHeight)
                {
                    throw new GenericFailureException("Image height mismatch.");
                }

                if (CurrentIar.CroppingRegion.Width != image.PixelWidth)
                {
                    throw new GenericFailureException("Image width mismatch.");
                }

                // The bitmap is converted to a memory stream before setExtraImage applies it to
                // CurrentIar.
                setExtraImage(ImagesUtilities.GetImageAsBitmapMemoryStream(image), CurrentIar);
            }
        }

        
        /// <summary>
        /// Changes the device configuration session mode.
        /// </summary>
        /// <param name="recipe">The recipe to configure.</param>
        /// <param name="configurationMode">The desired configuration mode.</param>
        /// <exception cref="Managers.Exceptions.GenericFailureException">If cannot change device mode.</exception>
        public void ChangeDeviceConfigurationSessionMode(IImageAcquisitionRecipeBase recipe, ConfigurationModes configurationMode)
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                // The slave's last mode is used when a slave is selected. Null means no
                // configuration mode is active.
                ConfigurationModes? lastDeviceConfigurationMode = UserSlaveDevice == null ? (UserDevice as DomainObjects.Devices.IVSDevice).LastDeviceConfigurationMode : (UserSlaveDevice as global::Managers.Devices.IVSSlave).LastDeviceConfigurationMode;
                if (lastDeviceConfigurationMode == null)
                {
                    throw new GenericFailureException("Device is not in configuration mode.");
                }

                // Asking for the mode already set throws instead of doing nothing.
                if (lastDeviceConfigurationMode == configurationMode)
                {
                    throw new GenericFailureException(configurationMode + " already set.");
                }

                // Any mode other than Offline runs the job live, so pending job changes are
                // synchronized first.
                if (configurationMode != ConfigurationModes.Offline)
                {
                    // The slave, when selected, receives the job sync; otherwise the user device
                    // does.
                    global::Managers.Devices.Device device = UserSlaveDevice != null ? (global::Managers.Devices.Device)(UserSlaveDevice as global::Managers.Devices.IVSSlave) : (UserDevice as DomainObjects.Devices.IVSDevice);
                    if (NeedSendFullJobNew)
                    {
                        synchCurrentJobToDevice(CurrentJob, device);
                    }
                }

                if (UserSlaveDevice == null)
                {
                    // For Run, the terminal stream is opened before the mode change. If the change
                    // then fails, TerminalStream has already been replaced.
                    if (configurationMode == ConfigurationModes.Run)
                    {
                        Stream terminalStream;
                        if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.OpenTerminalStream(out terminalStream))
                        {
                            throw new GenericFailureException("Cannot open terminal stream");
                        }

                        TerminalStream = terminalStream;
                    }

                    // All recipes of the current job are passed along with the selected recipe.
                    if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.ChangeDeviceConfigurationSessionMode(recipe, configurationMode, CurrentJob.Task.AttBase.Iars))
                    {
                        throw new GenericFailureException("Cannot change device mode to: " + configurationMode);
                    }

                    // TerminalStream is cleared for every mode except Run, so it is
                    // non-null only while the terminal mode is active.
                    if (configurationMode != ConfigurationModes.Run)
                    {
                        TerminalStream = null;
                    }
                }
                else
                {
                    // A slave is switched through the user device's interface, addressed by the
                    // slave's ClusterIdentifier. Its recorded mode is updated here after success.
                    if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.ChangeDeviceConfigurationSessionModeSlave(configurationMode, (UserSlaveDevice as Common.Interfaces.ISlave).Theorical.ClusterIdentifier))
                    {
                        throw new GenericFailureException("Cannot change device mode to: " + configurationMode);
                    }
                    (UserSlaveDevice as global::Managers.Devices.IVSSlave).LastDeviceConfigurationMode = configurationMode;

                }

                // To improve quick live function and do not show misaligned region
                if (configurationMode == ConfigurationModes.Offline)
                {
                    // When the device supports GetExtraImage, stored images are kept and only
                    // recipes without one are re-acquired. Otherwise every recipe is re-acquired.
                    // Images are always taken from UserDevice.
                    var useServer = HasFunctionalityImplemented("GetExtraImage");
                    try
                    {
                        foreach (var imar in CurrentJob.Task.AttBase.Iars)
                        {
                            MemoryStream image;
                            (UserDevice as DomainObjects.Devices.IVSDevice).LastSetConfigurationOfflineImage.TryGetValue(imar.ParamId, out image);
                            if (!useServer || image == null)
                            {
                                image = (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.AcquireImage(imar, true, true);
                                (UserDevice as DomainObjects.Devices.IVSDevice).SubstituteLastSetConfigurationOfflineImage(imar.ParamId, image);
                                (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.GetResultOnExtraImage(imar, image, true, true, false);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Image refresh errors are logged only, and the mode change is still
                        // logged as done.
                        _diagnostics.Logger.log(logLevels.Error, e.ToString());
                    }
                }

                // This is reached only after a successful mode change, because each failure above
                // throws.
                _diagnostics.Logger.log(logLevels.Verbose, "...device mode changed to " + configurationMode + "...");
            }
        }

        /// <summary>
        /// Changes the device monitor session mode.
        /// </summary>
        /// <param name="monitorMode">The monitor mode.</param>
        /// <param name="monitorSettings">The monitor settings.</param>
        /// <returns>The result of changing the device monitor session mode.</returns>
        public bool ChangeDeviceMonitorSessionMode(MonitorModes monitorMode, MonitorSettings monitorSettings)
        {
            lock (this)
            {
                // A slave gets null here, but the next check returns before null is tested.
                MonitorModes? lastDeviceMonitorMode = UserSlaveDevice == null ? (UserDevice as DomainObjects.Devices.IVSDevice).LastDeviceMonitorMode : null;
                if (UserSlaveDevice != null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Change device monitor session not implemented for slave.");
                    return false;
                }
                // No monitor mode recorded means the device is not in a monitor session, and the
                // call returns false.
                if (lastDeviceMonitorMode == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Change device monitor session not implemented for slave.");
                    return false;
                }

                // Requesting the current mode returns false, whereas the configuration-mode change
                // throws in that case.
                if (monitorMode == lastDeviceMonitorMode)
                {
                    return false;
                }

                if (UserSlaveDevice == null)
                {
                    // As in the configuration mode change, the terminal stream is opened first and
                    // is cleared for any mode other than Polling.
                    if (monitorMode == MonitorModes.Polling)
                    {
                        Stream terminalStream;
                        if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.OpenTerminalStream(out terminalStream))
                        {
                            _diagnostics.Logger.log(logLevels.Error, "Cannot open terminal stream");
                            return false;
                        }

                        TerminalStream = terminalStream;
                    }

                    // If the change fails after Polling opened a terminal stream, TerminalStream
                    // stays set and false is returned.
                    if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.ChangeDeviceMonitorSessionMode(monitorMode, monitorSettings))
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Cannot change device mode to: " + monitorMode);
                        return false;
                    }

                    if (monitorMode != MonitorModes.Polling)
                    {
                        TerminalStream = null;
                    }
                }
                else
                {
                    _diagnostics.Logger.log(logLevels.Error, "Change device monitor session not implemented for slave.");
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// Sets the monitor settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>
        /// The result of setting monitor settings.
        /// </returns>
        public bool SetMonitorSettings(MonitorSettings settings)
        {
            lock (this)
            {
                // No permission check is made here. setMonitorSettings does the work, and a
                // failure is logged and returned as false.
                if (!setMonitorSettings(settings))
                {
                    _diagnostics.Logger.log(logLevels.Error, "Cannot set monitor settings.");
                    return false;
                }
                return true;
            }
        }
    }
}
