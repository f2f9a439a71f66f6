/*
 * Carries device-information, PackTrack calibration, PPI autolearn, restore-defaults, DPM
 * autolearn and image-recording requests from the domain layer to a remote Matrix device over
 * Thrift. Each public method locks this client instance and validates its inputs. It then passes a
 * MatrixService.Client method looked up by name, its arguments and a timeout to
 * callOnBaseConfigurationServiceNew, and translates the reply from an out parameter into domain
 * enums or objects. DPM autolearn and image recording are modal: their start methods require
 * DeviceInternalMode to be ConfigurationOffline, switch the mode and start a collector thread,
 * while the matching stop or end methods require that mode and set it back to
 * ConfigurationOffline. Private helpers stop session threads and close the terminal connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkServer.Thrift;
using Managers.DeviceCommunicationInterface.Base;
using Managers.Exceptions;
using System.Windows.Media.Imaging;
using System.IO;
using Managers.PackTrack;
using Managers.Enums;
using System.Net.Sockets;
using System.Threading;
using ApplicationDiagnostics;
using BaseInterfaces;
using Managers.GenericDeviceInfo;
using System.Net;
using Common.Interfaces.DomainObjects;
using System.Reflection;

namespace NetworkCore.Client
{
    /// <summary>
    /// Helper class for thrift interface communication.
    /// </summary>
    partial class ThriftMatrixClient : Managers.DeviceCommunicationInterface.Base.IDeviceCommunicationInterface,
                               Managers.ILqlRecalibrationAPI,
                               Managers.IRestoreFactoryDefaultsAPI
    {
        /// <summary>
        /// Reads the information of one cluster slave and returns it as a domain GenericDeviceInfo,
        /// or null when the device marks the data invalid. The device is first asked whether it
        /// supports this query, and a NotImplementedException is thrown if it does not.
        /// </summary>
        public IGenericDeviceInfo GenericDeviceInfoSlave(Common.Interfaces.IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                bool functionalityImplemented;
                // Both calls go through the same helper: the Thrift method is looked up by name on
                // MatrixService.Client, and its result arrives through the trailing out argument.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("IsFunctionalityImplemented"), "GenericDeviceInfoSlave",
                    _timeoutDefaultMs, out functionalityImplemented);

                if (!functionalityImplemented)
                {
                    throw new NotImplementedException();
                }

                NetworkServer.Thrift.GenericDeviceInfo info;

                // The slave is addressed by its cluster reading-point address, and this call uses
                // the slave-call timeout instead of the default one.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetGenericDeviceInfoSlave"), clusterIndentifier.ClusterReadingPointNetAddress,
                    _timeoutDefaultSlaveCallMs, out info);

                // When IsDataValid is false, null is returned and none of the fields are copied.
                if (!info.IsDataValid)
                    return null;

                var result = new Managers.GenericDeviceInfo.GenericDeviceInfo()
                {
                    Name = info.Name,
                    Family = info.Family,
                    IsSimulator = info.IsSimulator,
                    ModelName = info.ModelName,
                    SerialNumber = info.SerialNumber,
                    SoftwareVersion = info.SoftwareVersion,
                    BootVersion = info.BootVersion,
                    RecoveryVersion = info.RecoveryVersion,
                    LoaderVersion = info.LoaderVersion,
                    JobSchemaVersion = info.JobSchemaVersion,
                    Role = info.Role,
                    VlVersion = info.VlVersion,
                    MvlVersion = info.MvlVersion,
                    ClusterMode = info.ClusterMode
                };

                // Maps the three known start-up outcomes; PassedWithOpenWarnings becomes
                // StartUpJobNotLoaded. Any other value leaves StartUpResult at the default of the
                // new object.
                switch (info.StartUpResult)
                {
                    case StartUpResultEnum.Failed:
                        result.StartUpResult = Common.Interfaces.Device.enumStartUpResult.StartUpFailed;
                        break;
                    case StartUpResultEnum.PassedWithOpenWarnings:
                        result.StartUpResult = Common.Interfaces.Device.enumStartUpResult.StartUpJobNotLoaded;
                        break;
                    case StartUpResultEnum.Passed:
                        result.StartUpResult = Common.Interfaces.Device.enumStartUpResult.StartUpOk;
                        break;
                }

                // Only Online and Offline have their own mapping (Running and Configuration);
                // every other device status is reported as Error.
                switch (info.Status)
                {
                    case DeviceStatusEnum.Online:
                        result.Status = Common.Interfaces.Device.enumDeviceStatus.Running;
                        break;
                    case DeviceStatusEnum.Offline:
                        result.Status = Common.Interfaces.Device.enumDeviceStatus.Configuration;
                        break;
                    default:
                        result.Status = Common.Interfaces.Device.enumDeviceStatus.Error;
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Sends one PackTrack plane calibration request and folds the device's answer into the
        /// smaller domain result set. Invalid input returns Failed without contacting the device.
        /// </summary>
        public CalibratePlaneResultEnum PackTrackCalibratePlaneResult(BitmapSource image, PackTrackPlaneEnum plane,
                                                                         PackTrack3DRealPoint testChartOffset)
        {
            lock (this)
            {
                Image imageThrift = null;

                // An image is needed only when the device is not reached through a serial port;
                // over a serial connection null is sent as the image. Device must be an IVSDevice
                // here, since the as-cast result is dereferenced directly.
                if ((Device as DomainObjects.Devices.IVSDevice).AsSerialPortConnection == null)
                {
                    if (image == null)
                    {
                        return CalibratePlaneResultEnum.Failed;
                    }

                    imageThrift = imageFromBitmapSource(image);
                }
                else
                    imageThrift = null;

                // The offset supplies the X, Y and Z millimetre arguments of the call, so a
                // missing offset ends the request as Failed.
                if (testChartOffset == null)
                {
                    return CalibratePlaneResultEnum.Failed;
                }

                // The nullable holds the Thrift plane; a value other than Far or Near leaves it
                // null, and the request then returns Failed.
                PackTrackPlane? planeThrift = null;
                switch (plane)
                {
                    case PackTrackPlaneEnum.Far:
                        planeThrift = PackTrackPlane.FarPlane;
                        break;
                    case PackTrackPlaneEnum.Near:
                        planeThrift = PackTrackPlane.NearPlane;
                        break;
                }

                if (!planeThrift.HasValue)
                {
                    return CalibratePlaneResultEnum.Failed;
                }

                PackTrackCalibrationResult result;

                // Calibration uses its own timeout, _timeoutCalibrationMs, instead of the default.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("CalibratePackTrack"), imageThrift,
                    planeThrift.Value, testChartOffset.XMillimeters, testChartOffset.YMillimeters, testChartOffset.ZMillimeters,
                    _timeoutCalibrationMs, out result);

                // Only CalibrationCompleted, PartiallyCalibrated and PatternNotFound keep their
                // meaning; Failure, DevicePositionNotSet and any unknown value all become Failed.
                switch (result)
                {
                    case PackTrackCalibrationResult.CalibrationCompleted:
                        return CalibratePlaneResultEnum.CalibrationCompleted;

                    case PackTrackCalibrationResult.Failure:
                        return CalibratePlaneResultEnum.Failed;

                    case PackTrackCalibrationResult.DevicePositionNotSet:
                        return CalibratePlaneResultEnum.Failed;

                    case PackTrackCalibrationResult.PartiallyCalibrated:
                        return CalibratePlaneResultEnum.PartiallyCalibrated;

                    case PackTrackCalibrationResult.PatternNotFound:
                        return CalibratePlaneResultEnum.PatternNotFound;

                    default:
                        return CalibratePlaneResultEnum.Failed;
                }
            }
        }

        /// <summary>
        /// Converts an image pixel on the chosen plane into real-world millimetre coordinates
        /// computed by the device. The Ok result comes only with a non-null outputPoint.
        /// </summary>
        public PixelToPlaneCoordinatesResultEnum PackTrackPixelToPlaneCoordinates(PackTrackPlaneEnum plane,
                                                                                   PackTrack2DImagePoint inputPoint,
                                                                                   out PackTrack3DRealPoint outputPoint)
        {
            lock (this)
            {
                // outputPoint is cleared first, so every Failed return hands back null.
                outputPoint = null;

                if (inputPoint == null)
                {
                    return PixelToPlaneCoordinatesResultEnum.Failed;
                }

                PackTrackPlane? planeThrift = null;
                switch (plane)
                {
                    case PackTrackPlaneEnum.Far:
                        planeThrift = PackTrackPlane.FarPlane;
                        break;
                    case PackTrackPlaneEnum.Near:
                        planeThrift = PackTrackPlane.NearPlane;
                        break;
                }

                if (!planeThrift.HasValue)
                {
                    return PixelToPlaneCoordinatesResultEnum.Failed;
                }

                PixelToPlaneCoordinatesResult pixelToPlaneCoordinatesResult;

                // The pixel X and Y are sent as they are; the device's Success flag decides
                // whether X, Y and Z are usable.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("PixelToPlaneCoordinates"), planeThrift.Value,
                    inputPoint.XPixel, inputPoint.YPixel, _timeoutDefaultMs, out pixelToPlaneCoordinatesResult);

                if (!pixelToPlaneCoordinatesResult.Success)
                {
                    return PixelToPlaneCoordinatesResultEnum.Failed;
                }

                // The device's X, Y and Z are copied one-to-one into the millimetre fields; for
                // example, a reply of (12.5, -3, 400) becomes XMillimeters 12.5, YMillimeters -3
                // and ZMillimeters 400.
                outputPoint = new PackTrack3DRealPoint()
                {
                    XMillimeters = pixelToPlaneCoordinatesResult.X,
                    YMillimeters = pixelToPlaneCoordinatesResult.Y,
                    ZMillimeters = pixelToPlaneCoordinatesResult.Z
                };
                return PixelToPlaneCoordinatesResultEnum.Ok;
            }
        }

        /// <summary>
        /// Asks the device to apply the PackTrack calibration and returns its boolean answer
        /// unchanged.
        /// </summary>
        public bool PackTrackApplyCalibration()
        {
            lock (this)
            {
                bool result;

                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("ApplyPackTrackCalibration"),
                    _timeoutDefaultMs, out result);

                return result;
            }
        }

        /// <summary>
        /// Runs PPI autolearn on the device and returns the learned value through ppi when it
        /// succeeds.
        /// </summary>
        public PpiAutolearnResultEnum AcquirePPI(out int? ppi)
        {
            lock (this)
            {
                // ppi stays null on every result other than Ok, including a null reply.
                ppi = null;

                PpiAutolearnReturn result;

                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("RunPpiAutolearn"),
                                                  _timeoutDefaultMs, out result);

                if (result == null)
                {
                    return PpiAutolearnResultEnum.Failure;
                }

                // ExtraImageMissing and unknown results both become Failure; only
                // TextChartNotFound keeps a result of its own.
                switch (result.Result)
                {
                    case NetworkServer.Thrift.PpiAutolearnResult.Ok:
                        ppi = result.ImagePPi;
                        return PpiAutolearnResultEnum.Ok;

                    case NetworkServer.Thrift.PpiAutolearnResult.ExtraImageMissing:
                        return PpiAutolearnResultEnum.Failure;

                    case NetworkServer.Thrift.PpiAutolearnResult.TextChartNotFound:
                        return PpiAutolearnResultEnum.TextChartNotFound;

                    default:
                        return PpiAutolearnResultEnum.Failure;
                }
            }
        }

        /// <summary>
        /// Reads the device's generic information and writes it into the IVSDevice properties of
        /// Device. It returns false only when the reply is null.
        /// </summary>
        public bool RefreshGenericDeviceInformation()
        {
            lock (this)
            {
                NetworkServer.Thrift.GenericDeviceInfo info;

                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetGenericDeviceInfo"), _timeoutDefaultMs, out info);

                // A null reply is logged and leaves every device property unchanged.
                if (info == null)
                {
                    Diagnostics.Logger.log(logLevels.Error, "Returned generic device info is null.");
                    return false;
                }
                  
                // Device must be an IVSDevice; the cast result is used without a null check.
                var device = Device as DomainObjects.Devices.IVSDevice;
                
                device.BootVersion = info.BootVersion;
                device.VLVersion = info.VlVersion;
                device.MVLVersion = info.MvlVersion;
                device.FamilyName = info.Family;
                device.JobXsdVersion = info.JobSchemaVersion;
                device.LoaderVersion = info.LoaderVersion;
                device.ModelName = info.ModelName;
                device.DeviceName = info.Name;
                device.RecoveryVersion = info.RecoveryVersion;
                device.SerialNumber = info.SerialNumber;
                device.SoftwareVersion = info.SoftwareVersion;

                // Only NonActive maps to Multidata; Active and every unknown mode map to
                // Synchronized.
                switch (info.ClusterMode)
                {
                    case ClusterMode.Active:
                        device.ClusterOperatingMode = BaseInterfaces.Enums.EnumClusterOperatingMode.Synchronized;
                        break;
                    case ClusterMode.NonActive:
                        device.ClusterOperatingMode = BaseInterfaces.Enums.EnumClusterOperatingMode.Multidata;
                        break;
                    default:
                        device.ClusterOperatingMode = BaseInterfaces.Enums.EnumClusterOperatingMode.Synchronized;
                        break;
                }

                // As in GenericDeviceInfoSlave, an unknown start-up result leaves
                // device.StartUpResult untouched.
                switch (info.StartUpResult)
                {
                    case StartUpResultEnum.Failed:
                        device.StartUpResult = Common.Interfaces.Device.enumStartUpResult.StartUpFailed;
                        break;
                    case StartUpResultEnum.PassedWithOpenWarnings:
                        device.StartUpResult = Common.Interfaces.Device.enumStartUpResult.StartUpJobNotLoaded;
                        break;
                    case StartUpResultEnum.Passed:
                        device.StartUpResult = Common.Interfaces.Device.enumStartUpResult.StartUpOk;
                        break;
                }

                switch (info.Status)
                {
                    case DeviceStatusEnum.Online:
                        device.StatusEnum = Common.Interfaces.Device.enumDeviceStatus.Running;
                        break;
                    case DeviceStatusEnum.Offline:
                        device.StatusEnum = Common.Interfaces.Device.enumDeviceStatus.Configuration;
                        break;
                    default:
                        device.StatusEnum = Common.Interfaces.Device.enumDeviceStatus.Error;
                        break;
                }

                // The role is applied last through SetDeviceRoleReducedFromInfo with true as its
                // second argument. An unknown role throws after every property above has already
                // been written.
                switch (info.Role)
                {
                    case ClusterRoleEnum.Master:
                        device.SetDeviceRoleReducedFromInfo(Common.Interfaces.Device.enumDeviceRoleReduced.Master, true);
                        break;
                    case ClusterRoleEnum.Slave:
                        device.SetDeviceRoleReducedFromInfo(Common.Interfaces.Device.enumDeviceRoleReduced.Slave, true);
                        break;
                    case ClusterRoleEnum.Single:
                        device.SetDeviceRoleReducedFromInfo(Common.Interfaces.Device.enumDeviceRoleReduced.Standalone, true);
                        break;
                    default:
                        throw new NotImplementedException();                      
                }

                return true;
            }
        }

        /// <summary>
        /// Restores the device's factory defaults, either completely or for the default start-up
        /// job only. A reply other than Successful raises GenericFailureException.
        /// </summary>
        public void RestoreDefaults(bool defaultStartupJobOnly)
        {
            lock (this)
            {
                // The request continues when the internal mode is ConfigurationOffline or unset;
                // any other mode is logged and throws NotImplementedException before anything is
                // sent to the device.
                if (DeviceInternalMode != InternalModes.ConfigurationOffline
                    || DeviceInternalMode == null)
                {
                    //not allowed
                    if (DeviceInternalMode != null)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                        throw new NotImplementedException();
                    }
                }

                RestoreDefaultsEnum mode;

                // For example, defaultStartupJobOnly = true sends DefaultStartUpJobOnly, and false
                // sends AllDefaults.
                if (defaultStartupJobOnly)
                    mode = RestoreDefaultsEnum.DefaultStartUpJobOnly;
                else
                    mode = RestoreDefaultsEnum.AllDefaults;

                ReturnType result;

                // This call passes an extra true argument to the helper, unlike the other calls in
                // this class.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("RestoreDefaults"), mode, _timeoutDefaultMs, out result, true);

                if (result != ReturnType.Successful)
                {
                    throw new Managers.Exceptions.GenericFailureException("RestoreDefaults failed");
                }
            }
        }

        /// <summary>
        /// Signals the keep-alive thread to end and stops every collector thread that is running.
        /// Neither step waits for a thread to finish.
        /// </summary>
        private void stopSessionThreads()
        {
            // The abort flag is set only when the caller is not the keep-alive thread itself, and
            // only if that thread exists.
            if (Thread.CurrentThread != _keepAliveThread)
            {
                try
                {                    
                    if (_keepAliveThread != null)
                        _keepAliveAbort = true;
                }
                catch (Exception ex)
                {
                    Diagnostics.Logger.log(logLevels.Information, ex.ToString());
                }
            }
    
            // Every ThreadTypes value is checked, so a new thread type added to the enum is
            // stopped here without further changes.
            foreach (ThreadTypes thread in Enum.GetValues(typeof(ThreadTypes)))
            {
                if (isCollectorRunning(thread))
                {
                    stopThreadAsync(thread);
                }
            }
        }

        /// <summary>
        /// Closes the terminal client if there is one. Exceptions from Close are logged at
        /// Information level and not rethrown.
        /// </summary>
        private void closeTerminalConnection()
        {
            if (_terminalClient != null)
            {
                try
                {
                    _terminalClient.Close();
                }
                catch (Exception ex)
                {
                    Diagnostics.Logger.log(logLevels.Information, ex.ToString());
                }

                // The field is cleared even when Close threw, so a later call does nothing.
                _terminalClient = null;
            }
        }

        /// <summary>
        /// Starts DPM autolearn on the device with the recipe's parameter id and the given images.
        /// On success it starts the DPM collector thread and enters ConfigurationDPMAutolearn mode;
        /// it throws unless the current mode is ConfigurationOffline.
        /// </summary>
        public bool StartDPMAutolearn(IImageAcquisitionRecipeBase recipe, List<BitmapSource> images)
        {
            lock (this)
            {
                if (DeviceInternalMode != InternalModes.ConfigurationOffline)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode is not configuration offline.");
                    throw new NotImplementedException();
                }

                var param = new StartDPMAutolearnParameters();
                // The recipe is stored before the device call, so it stays set even if the start
                // fails.
                _DPMAutolearnStartRecipe = recipe;

                var imagesThrift = new List<Image>();
                // images must not be null, because it is enumerated here; each bitmap is converted
                // in order into a Thrift image.
                foreach (var image in images)
                {
                    imagesThrift.Add(imageFromBitmapSource(image));
                }
                param.IarId = recipe.ParamId;
                param.Images = imagesThrift;

                StartDPMAutolearnResult result;

                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StartDPMAutolearn"), param,
                     _timeoutDefaultMs, out result);

                if (result == null)
                {
                    Diagnostics.Logger.log(logLevels.Error, "Cannot start dpm autolearn.");
                    return false;
                }

                if (!result.Result)
                {
                    Diagnostics.Logger.log(logLevels.Error, "Cannot start dpm autolearn.");
                    return false;
                }

                // The collector thread is started before the mode changes, and both happen only
                // after the device has confirmed the start.
                startThread(ThreadTypes.DPMAutoLearnCollector);

                DeviceInternalMode = InternalModes.ConfigurationDPMAutolearn;

                // At this point result.Result is always true.
                return result.Result;
            }
        }

        /// <summary>
        /// Ends a running DPM autolearn collection. It throws unless the mode is
        /// ConfigurationDPMAutolearn and always returns the mode to ConfigurationOffline.
        /// </summary>
        public bool StopDPMAutolearn()
        {
            lock (this)
            {
                if (DeviceInternalMode != InternalModes.ConfigurationDPMAutolearn)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new NotImplementedException();
                }

                // The collector is asked to stop asynchronously before the device is told to stop,
                // so the stop call does not wait for that thread.
                stopThreadAsync(ThreadTypes.DPMAutoLearnCollector);

                bool result;

                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StopDPMAutolearn"), 
                    _timeoutDefaultMs, out result);                

                // The mode is reset whatever the device answered; the device's boolean is only
                // passed on to the caller.
                DeviceInternalMode = InternalModes.ConfigurationOffline;

                return result;
            }
        }

        /// <summary>
        /// Finishes DPM autolearn, tells the device whether to add, discard or replace the learned
        /// data, and returns the job it sends back. It requires ConfigurationDPMAutolearn mode.
        /// </summary>
        public void EndDPMAutolearn(enumDPMAutolearnEndModes endMode, out MemoryStream newJob)
        {
            lock (this)
            {
                newJob = null;
                if (DeviceInternalMode != InternalModes.ConfigurationDPMAutolearn)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new NotImplementedException();
                }

                var param = new EndDPMAutolearnParameters();

                // An end mode outside Add, Discard and Replace is logged and throws before the
                // device is contacted.
                switch (endMode)
                {
                    case enumDPMAutolearnEndModes.Add:
                        param.EndMode = DPMAutolearnEndMode.Add;
                        break;
                    case enumDPMAutolearnEndModes.Discard:
                        param.EndMode = DPMAutolearnEndMode.Discard;
                        break;
                    case enumDPMAutolearnEndModes.Replace:
                        param.EndMode = DPMAutolearnEndMode.Replace;
                        break;
                    default:
                        Diagnostics.Logger.log(logLevels.Error, "End mode not valid.");
                        throw new NotImplementedException();
                }

                EndDPMAutolearnResult result;

                // This call uses _timeoutCodeAutolearnEnd_ms instead of the default timeout.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("EndDPMAutolearn"),
                    param, _timeoutCodeAutolearnEnd_ms, out result);

                // A false result throws while the mode is still ConfigurationDPMAutolearn, so the
                // collection can still be ended again.
                if (!result.Result)
                {
                    Diagnostics.Logger.log(logLevels.Error, "Result is not ok.");
                    throw new NotImplementedException();
                }

                bool isFileCompressionImplemented;

                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("IsFunctionalityImplemented"), "FileCompression", 
                     _timeoutDefaultMs, out isFileCompressionImplemented);

                // The job bytes go through zipFileToMemoryStream only when there are some and the
                // device reports FileCompression as implemented; an empty payload, or a device
                // without that feature, gives a plain MemoryStream over the raw bytes.
                if (result.XmlJob.Length > 0
                    && isFileCompressionImplemented == true)
                {
                    newJob = zipFileToMemoryStream(new MemoryStream(result.XmlJob));
                }
                else
                {
                    newJob = new MemoryStream(result.XmlJob);
                }

                // The mode returns to ConfigurationOffline only after the job has been received.
                DeviceInternalMode = InternalModes.ConfigurationOffline;
            }
        }

        /// <summary>
        /// Switches the device to Recording status and starts the collector thread that gathers
        /// recorded images. It throws unless the mode is ConfigurationOffline.
        /// </summary>
        public bool StartRecordingImages(int lastImagesCount)
        {
            lock (this)
            {
                if (DeviceInternalMode != InternalModes.ConfigurationOffline)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode is not configuration offline.");
                    throw new NotImplementedException();
                }

                DeviceInternalMode = InternalModes.ConfigurationRecordingImages;

                ConfigurationStatus status = ConfigurationStatus.Recording;

                ReturnType result;

                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("ChangeStatus"),
                    status, _timeoutDefaultMs, out result);

                if (result != ReturnType.Successful)
                {
                    return false;
                }

                // A new queue and the requested count replace those of any earlier session before
                // the collector starts.
                _lastRecordedImages = new Queue<KeyValuePair<int, MemoryStream>>();
                _lastRecordedImagesCount = lastImagesCount;

                startThread(ThreadTypes.ImagesResultsCollector);

                return true;
            }
        }

        /// <summary>
        /// Stops image recording, returns the device to Online status and hands over the recorded
        /// images. It throws unless the mode is ConfigurationRecordingImages.
        /// </summary>
        public bool StopRecordingImages(out IList<KeyValuePair<int, MemoryStream>> recordedImages)
        {
            lock (this)
            {
                recordedImages = null;

                if (DeviceInternalMode != InternalModes.ConfigurationRecordingImages)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new NotImplementedException();
                }

                // The collector is stopped asynchronously before the status change is sent.
                stopThreadAsync(ThreadTypes.ImagesResultsCollector);

                ConfigurationStatus status = ConfigurationStatus.Online;

                ReturnType result;

                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("ChangeStatus"),
                    status, _timeoutDefaultMs, out result);

                if (result != ReturnType.Successful)
                {
                    return false;
                }

                // The images are copied into a new list, so clearing the field afterwards does not
                // affect what the caller gets. A null queue gives an empty list instead of null.
                recordedImages = _lastRecordedImages != null
                    ? new List<KeyValuePair<int, MemoryStream>>(_lastRecordedImages)
                    : new List<KeyValuePair<int, MemoryStream>>();
                _lastRecordedImages = null;
                DeviceInternalMode = InternalModes.ConfigurationOffline;

                return true;
            }
        }

        /// <summary>
        /// Check if there is a ppp connection between the GUI and the remote device.
        /// </summary>
        /// <param name="ipAddress">ipAddress of the remote device</param>
        /// <returns>true in case ppp connection exists, false otherwise</returns>
        public bool CheckPPPConnectionStatus(IPAddress ipAddress)
        {
            // The endpoint always uses THRIFT_DAEMON_PORT, whatever address is passed.
            IPEndPoint remoteEP = new IPEndPoint(ipAddress, THRIFT_DAEMON_PORT);

            // Any exception from testPPP, such as a socket error, is reported as false instead of
            // being thrown.
            try
            {
                return testPPP(remoteEP);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
