/*
 * Runs the client-side steps of focus and DPM autolearn, live and continuous offline image
 * polling, backup and restore, cluster job backup and replacement, external storage mirroring, and
 * PackTrack calibration on a device. Every method except thriftFailure takes lock(this), so on one
 * instance these steps never overlap with each other or with other members that lock the same
 * object. Each device call goes through callOnBaseConfigurationServiceNew, which is given a
 * MatrixService.Client method looked up by name with reflection, its arguments, a timeout field
 * and an out result. Several methods first ask IsFunctionalityImplemented for a feature name and
 * choose a different call or scaling based on the answer. The poll methods do one step per call:
 * they raise progress, data or completion events, and call stopThreadAsync with their ThreadTypes
 * value when the work ends or fails.
 */
using System;
using System.Linq;

using Thrift.Transport;
using Thrift.Protocol;
using Thrift;

using DomainObjects;
using DomainObjects.Devices;
using Managers.Exceptions;
using Utilities;
using ApplicationDiagnostics;
using PluginInterface;
using BaseInterfaces;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using System.IO;
using Managers.DevicesManager;

using Managers.DeviceCommunicationInterface.Base;
using NetworkServer.Thrift;
using NetworkServer;
using System.ComponentModel.Composition;



 


using System.Runtime.Remoting.Messaging;
using ICSharpCode.SharpZipLib.Zip;
using System.Net.Sockets;



namespace NetworkCore.Client
{
    internal partial class ThriftMatrixClient : IDeviceCommunicationInterface, Managers.ILqlRecalibrationAPI, Managers.IRestoreFactoryDefaultsAPI
    {
        /// <summary>
        /// Runs one focus autolearn poll step. It picks a scale factor, fetches the next partial
        /// result and branches on its ReturnType: a progress image, the final result, a cancel, an
        /// unexpected code, or still in process.
        /// </summary>
        private void pollFocusAutoLearn()
        {
            lock (this)
            {
                bool isSupported;
                // 100 is the unscaled default. It stays 100 whenever the device does not report
                // ScaledAcquireImage, and every later check compares against it.
                short scaleFactor = 100;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("IsFunctionalityImplemented"), "ScaledAcquireImage", _timeoutDefaultMs, out isSupported, false, true);
                if (isSupported)
                {
                    // Only a device reached over a serial port connection gets factor 10. The same
                    // factor is then sent with both GetNextFocusAutolearnPartialResult and
                    // GetFocusAutolearnResult, and it decides whether the images are rescaled and
                    // flagged IarImageScaled.
                    scaleFactor = ((Device as IVSDevice).AsSerialPortConnection != null) ? (short)10 : (short)100;
                }
                IARAutolearnPartialResult result;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetNextFocusAutolearnPartialResult"), scaleFactor, _timeoutDefaultMs, out result, false, true);

                // A null partial result stops the collector without raising ImageAutolearnError or
                // logging.
                if (result == null)
                {
                    stopThreadAsync(ThreadTypes.FocusAutoLearnCollector);
                    return;
                }

                // A factor of 1.0 on both axes leaves the image size unchanged. This is the value
                // passed on whenever scaleFactor stays 100.
                double scaleX = 1.0;
                double scaleY = 1.0;

                switch (result.ReturnType)
                {
                    // Success carries an intermediate image. Progress is reported as 0 each time,
                    // and the image is pushed to subscribers as DeviceData with no phase, tool or
                    // focus-line data.
                    case NetworkServer.Thrift.ReturnType.Success:
                        {
                            if (ImageAutolearnProgress != null)
                            {
                                ImageAutolearnProgress(0);
                            }
                            if (scaleFactor != 100)
                            {
                                // The ratio of the recipe's cropping region to the returned image
                                // size. For example, width 1000 over image width 100 gives scaleX
                                // 10.0. The double cast matters: 1000 over 300 gives 3.33 here,
                                // but integer division would give 3.
                                scaleX = (double)_focusAutolearnStartRecipe.CroppingRegion.Width / result.ImageResult.Width;
                                scaleY = (double)_focusAutolearnStartRecipe.CroppingRegion.Height / result.ImageResult.Height;
                            }
                            DeviceData data = new DeviceData
                            {
                                IarId = _focusAutolearnStartRecipe.ParamId,
                                PhaseInfo = null,
                                ImageInfo = null,
                                IarImage = bitmapSourceStreamFromImage(result.ImageResult, scaleX, scaleY),
                                IarImageScaled = scaleFactor != 100,
                                ImageFocusLine = null,
                                ToolsResults = null,
                                ImagesResult = null,
                                ResultsSchema = (Device as IVSDevice).SchemaResults
                            };
                            // Subscribers are invoked synchronously, so this poll step, and the
                            // lock it holds, lasts until every handler returns.
                            ReceivedNewDataFromDevice.InvokeSyncOnInvocationList(data);
                        }
                        return;

                    // The collector is stopped before the final result is fetched. A failure in
                    // that fetch cannot leave the thread asking for more partial results.
                    case NetworkServer.Thrift.ReturnType.AutoLearnFinished:
                        stopThreadAsync(ThreadTypes.FocusAutoLearnCollector);
                        NetworkServer.Thrift.FocusAutolearnResult autolearnResult;
                        callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetFocusAutolearnResult"), scaleFactor, _timeoutDefaultMs, out autolearnResult, false, true);

                        // A null final result and a non-finished ReturnType below are handled the
                        // same way: the thread is stopped, ImageAutolearnError is raised and an
                        // error is logged.
                        if (autolearnResult == null)
                        {
                            stopThreadAsync(ThreadTypes.FocusAutoLearnCollector);
                            if (ImageAutolearnError != null)
                            {
                                ImageAutolearnError();
                            }
                            Diagnostics.Logger.log(logLevels.Error, "Image autolearn failed.");
                            return;
                        }

                        if (autolearnResult.ReturnType != NetworkServer.Thrift.ReturnType.AutoLearnFinished)
                        {
                            stopThreadAsync(ThreadTypes.FocusAutoLearnCollector);
                            if (ImageAutolearnError != null)
                            {
                                ImageAutolearnError();
                            }
                            Diagnostics.Logger.log(logLevels.Error, "Image autolearn failed.");
                            return;
                        }

                        // Only a final result whose ReturnType is AutoLearnFinished is stored in
                        // _lastFocusAutolearnResult. Failures leave the previous value in place.
                        _lastFocusAutolearnResult = autolearnResult;

                        if (scaleFactor != 100)
                        {
                            // The ratios are recomputed from the final image's own width and
                            // height rather than reused from a partial image, so they match the
                            // image being converted here.
                            scaleX = (double)_focusAutolearnStartRecipe.CroppingRegion.Width / autolearnResult.ImageResult.Width;
                            scaleY = (double)_focusAutolearnStartRecipe.CroppingRegion.Height / autolearnResult.ImageResult.Height;
                        }

                        // The one MemoryStream ms becomes both FinalImage for FocusAutolearnEnds
                        // and IarImage in data2. Both receivers share the same stream instance and
                        // its position.
                        MemoryStream ms = bitmapSourceStreamFromImage(autolearnResult.ImageResult, scaleX, scaleY);

                        Managers.FocusAutolearnResult result2 = new Managers.FocusAutolearnResult
                        {
                            CalibratedWithTestChart = autolearnResult.CalibratedWithTestChart,
                            ReadingDistanceMm = autolearnResult.FocusLevel,
                            ImageInfoData = new Managers.ImageInfo
                                                {
                                                    Ppi = autolearnResult.ImagePpi,
                                                    FovInfo = new Managers.FovInfoData
                                                                  {
                                                                      HeightMm = autolearnResult.Fov.HeightMm,
                                                                      WidthMm = autolearnResult.Fov.WidthMm
                                                                  }
                                                },
                            FinalImage = ms
                        };
                        // The order is progress 100, then FocusAutolearnEnds with the measured
                        // reading distance, PPI and field of view, then the final DeviceData
                        // broadcast.
                        if (ImageAutolearnProgress != null)
                        {
                            ImageAutolearnProgress(100);
                        }
                        if (FocusAutolearnEnds != null)
                        {
                            FocusAutolearnEnds(result2);
                        }

                        DeviceData data2 = new DeviceData
                        {
                            IarId = _focusAutolearnStartRecipe.ParamId,
                            PhaseInfo = null,
                            ImageInfo = new Managers.ImageInfo()
                                            {
                                                Ppi = autolearnResult.ImagePpi,
                                                FovInfo = new Managers.FovInfoData
                                                              {
                                                                  HeightMm = autolearnResult.Fov.HeightMm,
                                                                  WidthMm = autolearnResult.Fov.WidthMm
                                                              }
                                            },
                            IarImage = ms,
                            IarImageScaled = scaleFactor != 100,
                            ImageFocusLine = null,
                            ToolsResults = null,
                            ImagesResult = null,
                            ResultsSchema = (Device as IVSDevice).SchemaResults
                        };
                        ReceivedNewDataFromDevice.InvokeSyncOnInvocationList(data2);
                        Diagnostics.Logger.log(logLevels.Information, "Completed!");
                        return;

                    // A cancel stops the collector and logs at Information level without raising
                    // ImageAutolearnError.
                    case NetworkServer.Thrift.ReturnType.AutoLearnCancelled:
                        stopThreadAsync(ThreadTypes.FocusAutoLearnCollector);
                        Diagnostics.Logger.log(logLevels.Information, "Photometry autoLearn stopped!");
                        return;

                    // Any ReturnType not handled by another case, including a failure code, stops
                    // the collector, logs an error and raises ImageAutolearnError.
                    default:
                        stopThreadAsync(ThreadTypes.FocusAutoLearnCollector);
                        Diagnostics.Logger.log(logLevels.Error, "Not expected result.");
                        if (ImageAutolearnError != null)
                        {
                            ImageAutolearnError();
                        }
                        return;

                    // An in-process result changes nothing and does not stop the collector.
                    case NetworkServer.Thrift.ReturnType.AutoLearnInProcess:
                        return;
                }
            }
        }

        /// <summary>
        /// Runs one DPM autolearn poll step. It reads the progress percentage, reports it, and at
        /// exactly 100 stops the collector and turns the result job into a stream for
        /// DPMAutolearnCompleted.
        /// </summary>
        private void pollDPMAutolearn()
        {
            lock (this)
            {
                DPMAutolearnProgress progress;

                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetDPMAutolearnProgress"), _timeoutDefaultMs, out progress, false, true);

                // A missing progress report is treated as a failure: the collector stops and
                // DPMAutolearnError is raised.
                if (progress == null)
                {
                    stopThreadAsync(ThreadTypes.DPMAutoLearnCollector);
                    if (DPMAutolearnError != null)
                    {
                        DPMAutolearnError();
                    }
                    return;
                }

                // Only a value of exactly 100 finishes the run. Any other value, such as 45, falls
                // through to the DPMAutolearnProgress event with Progress 45.
                if (progress.Percent == 100)
                {
                    stopThreadAsync(ThreadTypes.DPMAutoLearnCollector);
                    DPMAutolearnResult result;
                    callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetDPMAutolearnResult"), _timeoutDefaultMs, out result, false, true);

                    // The collector is already stopped at this point, so a null result ends the
                    // run with only the error event.
                    if (result == null)
                    {
                        if (DPMAutolearnError != null)
                        {
                            DPMAutolearnError();
                        }
                        return;
                    }

                    // A non-empty XmlJob is delivered as a stream. An empty job makes
                    // DPMAutolearnCompleted receive null and switches DeviceInternalMode to
                    // ConfigurationOffline.
                    if (result.XmlJob.Any())
                    {
                        // For backward compatibility, check if the Matrix we are working with supports file compression
                        bool supported;
                        callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("IsFunctionalityImplemented"), "FileCompression", _timeoutDefaultMs, out supported, false, true);

                        MemoryStream ms = null;
                        // When the device reports FileCompression, the bytes go through
                        // zipFileToMemoryStream. Otherwise the raw bytes are wrapped as they are.
                        if (result.XmlJob.Length > 0 && supported == true)
                        {
                            ms = zipFileToMemoryStream(new MemoryStream(result.XmlJob));
                        }
                        else
                        {
                            ms = new MemoryStream(result.XmlJob);
                        }
                        if (DPMAutolearnCompleted != null)
                        {
                            DPMAutolearnCompleted(ms);
                        }
                    }
                    else
                    {
                        if (DPMAutolearnCompleted != null)
                        {
                            DPMAutolearnCompleted(null);
                        }
                        // The mode is set after the completion handlers run, so those handlers
                        // still see the mode from before the switch.
                        DeviceInternalMode = InternalModes.ConfigurationOffline;
                    }

                    return;
                }

                // Reached only for percentages other than 100. A non-null progress report always
                // produces either a progress event or a completion.
                if (DPMAutolearnProgress != null)
                {
                    DPMAutolearnProgress(new Managers.DPMAutolearnProgressInfo() { Progress = progress.Percent });
                }
            }
        }
        /// <summary>
        /// Acquires one image with _liveOfflineRecipe for each poll step. Any exception is logged
        /// with its full text and stops LiveOfflineCollector.
        /// </summary>
        private void pollLiveOffline()
        {
            lock (this)
            {
                try
                {
                    AcquireImage(_liveOfflineRecipe, true, true);
                }
                catch (Exception ex)
                {
                    Diagnostics.Logger.log(logLevels.Error, "Exception occurred while polling live offline images: " + ex.ToString());
                    stopThreadAsync(ThreadTypes.LiveOfflineCollector);
                    return;
                }
            }
        }

        /// <summary>
        /// Acquires one image for every recipe in _continuousLiveOfflineRecipies on each step,
        /// using the same AcquireImage flags as pollLiveOffline.
        /// </summary>
        private void pollContinuousLiveOffline()
        {
            lock (this)
            {
                // With no recipe list set, the step does nothing and the collector is left
                // running.
                if (_continuousLiveOfflineRecipies == null)
                {
                    return;
                }

                foreach (IImageAcquisitionRecipeBase imageAcquisitionRecipe in _continuousLiveOfflineRecipies)
                {
                    try
                    {
                        AcquireImage(imageAcquisitionRecipe, true, true);
                    }
                    catch (Exception ex)
                    {
                        Diagnostics.Logger.log(logLevels.Error, "Exception occurred while polling continuous live offline images: " + ex.ToString());
                        stopThreadAsync(ThreadTypes.LiveOfflineCollector);
                    }
                }
            }
        }

        /// <summary>
        /// For each recipe, acquires an image with the third AcquireImage flag set to false, then
        /// passes the returned stream to GetResultOnExtraImage.
        /// </summary>
        private void pollContinuousOffline()
        {
            lock (this)
            {
                if (_continuousLiveOfflineRecipies == null)
                {
                    return;
                }

                foreach (IImageAcquisitionRecipeBase imageAcquisitionRecipe in _continuousLiveOfflineRecipies)
                {
                    // Any failure in this loop returns from the whole step, so the recipes after
                    // the failing one are skipped for this pass.
                    MemoryStream imageStream = null;
                    try
                    {
                        imageStream = AcquireImage(imageAcquisitionRecipe, true, false);
                    }
                    catch (Exception ex)
                    {
                        Diagnostics.Logger.log(logLevels.Error, "Exception occurred while polling continuous offline images: " + ex.ToString());
                        stopThreadAsync(ThreadTypes.ContinuousOfflineCollector);
                        return;
                    }

                    // A null image ends the pass without logging or stopping
                    // ContinuousOfflineCollector, unlike a thrown exception.
                    if (imageStream == null)
                    {
                        return;
                    }

                    try
                    {
                        GetResultOnExtraImage(imageAcquisitionRecipe, imageStream, false, true, false);
                    }
                    catch (Exception ex)
                    {
                        Diagnostics.Logger.log(logLevels.Error, "Exception occurred while polling continuous offline results: " + ex.ToString());
                        stopThreadAsync(ThreadTypes.ContinuousOfflineCollector);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Handles a failed Thrift call reported through the handler. The exception text is logged
        /// at Information level, and the handler's transport is closed or left open depending on
        /// the inner exception type.
        /// </summary>
        private void thriftFailure(Managers.ThriftResponseHandler hndlr)
        {
            Diagnostics.Logger.log(logLevels.Information, hndlr.ThriftResposeException.ToString());

            // If we got NetworkServer.Thrift.Failure, not trying to express a communication problem, just retry poll again in the next polling;
            // else, keep it simple & close the socket.
            if (!(hndlr.ThriftResposeException.InnerException is TApplicationException))
                hndlr.ThriftTransport.Close();
        }


        #region IRestoreFactoryDefaultsAPI (Backup/Restore) stuff

        /// <summary>
        /// Fetches a device backup, with or without firmware as requested, using the backup/restore
        /// timeout. It returns null when the package, its byte array or its contents are missing or
        /// empty.
        /// </summary>
        public MemoryStream Backup(bool includeFirmware)
        {
            lock (this)
            {
                // A null DeviceInternalMode passes just like None. Any other mode is logged and
                // refused with NotImplementedException before the device is contacted. The same
                // guard opens every backup, restore, cluster and external storage method here.
                if (DeviceInternalMode != null && DeviceInternalMode != InternalModes.None)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new NotImplementedException();
                }

                MemoryStream resultStream = null;

                BackupPackage package;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("Backup"), includeFirmware, _timeoutBackupRestoreMs, out package, false, true);

                if (package != null)
                {
                    if (package.Package != null)
                    {
                        // An empty byte array yields null rather than an empty stream, so callers
                        // get null both for a missing backup and for an empty one.
                        if (package.Package.Any())
                        {
                            resultStream = new MemoryStream(package.Package);
                        }
                    }
                }

                return resultStream;
            }
        }

        /// <summary>
        /// Sends the whole backup package to the device and reports the outcome as a
        /// RestoreResultEnum. It uses EnhancedRestore when the device supports it and the plain
        /// Restore call otherwise.
        /// </summary>
        public RestoreResultEnum Restore(MemoryStream backupPackage)
        {
            lock (this)
            {
                if (DeviceInternalMode != null && DeviceInternalMode != InternalModes.None)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new NotImplementedException();
                }

                // Ok is the starting value. The legacy path changes it only when the device
                // answers false.
                var restoreResult = RestoreResultEnum.Ok;
                bool supported;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("IsFunctionalityImplemented"), "EnhancedRestore", _timeoutDefaultMs, out supported, false, true);
                if (supported)
                {
                    ReturnType retVal;
                    // MemoryStream.ToArray copies the stream's full contents no matter where its
                    // Position is, so callers do not need to rewind the stream before calling.
                    callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("EnhancedRestore"), backupPackage.ToArray(), _timeoutBackupRestoreMs, out retVal, true, false);

                    // Four device codes map to specific results. Any other ReturnType, for example
                    // AutoLearnFinished, becomes Failed.
                    switch (retVal)
                    {
                        case ReturnType.Success: restoreResult = RestoreResultEnum.Ok; break;
                        case ReturnType.NotEnoughMemory: restoreResult = RestoreResultEnum.OutOfMemory; break;
                        case ReturnType.BackupFileChecksumFailure: restoreResult = RestoreResultEnum.CorruptedFile; break;
                        case ReturnType.BackupFileModelMismatch: restoreResult = RestoreResultEnum.IncompatibleModel; break;
                        default: restoreResult = RestoreResultEnum.Failed; break;
                    }
                }
                else
                {
                    // The legacy call only reports success or failure, so it can never yield
                    // OutOfMemory, CorruptedFile or IncompatibleModel.
                    bool retVal;
                    callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("Restore"), backupPackage.ToArray(), _timeoutBackupRestoreMs, out retVal, true, true);

                    if (!retVal)
                    {
                        restoreResult = RestoreResultEnum.Failed;
                    }
                }
                return restoreResult;
            }
        }

        #endregion IRestoreFactoryDefaultsAPI (Backup/Restore) stuff

        /// <summary>
        /// Fetches the current cluster's jobs as a package, using the backup/restore timeout. It
        /// returns null when the package or its bytes are missing or empty, the same way Backup
        /// does.
        /// </summary>
        public MemoryStream BackupCurrentClusterJobs()
        {
            lock (this)
            {
                if (DeviceInternalMode != null && DeviceInternalMode != InternalModes.None)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new NotImplementedException();
                }

                MemoryStream resultStream = null;

                ClusterBackupPackage package;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("BackupCurrentClusterJobs"), _timeoutBackupRestoreMs, out package, false, true);

                if (package != null)
                {
                    if (package.Package != null)
                    {
                        if (package.Package.Any())
                        {
                            resultStream = new MemoryStream(package.Package);
                        }
                    }
                }

                return resultStream;
            }
        }

        /// <summary>
        /// Sends a cluster backup package to the device for a device replacement. The method
        /// returns nothing on success, and a false answer from the device becomes a
        /// GenericFailureException.
        /// </summary>
        public void ClusterDeviceReplacement(MemoryStream clusterBackupPackage)
        {
            lock (this)
            {
                if (DeviceInternalMode != null && DeviceInternalMode != InternalModes.None)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new NotImplementedException();
                }

                bool retVal;
                // The package goes to the device as the full array of clusterBackupPackage,
                // regardless of the stream's Position.
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("ClusterDeviceReplacement"), clusterBackupPackage.ToArray(), _timeoutBackupRestoreMs, out retVal, true, true);

                if (!retVal)
                {
                    throw new GenericFailureException("ClusterDeviceReplacement failed");
                }
            }
        }

        #region External Storage Device Manager Card Mirror

        /// <summary>
        /// Asks the device to back up to its external storage device and maps the device's answer
        /// onto enumExternalStorageDeviceOperationResult.
        /// </summary>
        public enumExternalStorageDeviceOperationResult BackupToExternalStorageDevice()
        {
            lock (this)
            {
                if (DeviceInternalMode != null && DeviceInternalMode != InternalModes.None)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new NotImplementedException();
                }

                enumExternalStorageDeviceOperationResult result = enumExternalStorageDeviceOperationResult.NotOk;

                StorageDeviceResult retVal;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("BackupToExternalStorageDevice"), _timeoutBackupRestoreMs, out retVal, false, true);

                // Ok, NotOk and NotConnected map one to one. Any other StorageDeviceResult becomes
                // NotOk.
                switch (retVal)
                {
                    case StorageDeviceResult.Ok: result = enumExternalStorageDeviceOperationResult.Ok; break;
                    case StorageDeviceResult.NotOk: result = enumExternalStorageDeviceOperationResult.NotOk; break;
                    case StorageDeviceResult.NotConnected: result = enumExternalStorageDeviceOperationResult.NotConnected; break;
                    default: result = enumExternalStorageDeviceOperationResult.NotOk; break;
                }

                return result;
            }
        }

        /// <summary>
        /// Asks the device to restore from its external storage device. The answer is mapped the
        /// same way as for the backup, and an unknown value becomes NotOk.
        /// </summary>
        public enumExternalStorageDeviceOperationResult RestoreFromExternalStorageDevice()
        {
            lock (this)
            {
                if (DeviceInternalMode != null && DeviceInternalMode != InternalModes.None)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new NotImplementedException();
                }

                enumExternalStorageDeviceOperationResult result = enumExternalStorageDeviceOperationResult.NotOk;

                StorageDeviceResult retVal;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("RestoreFromExternalStorageDevice"), _timeoutBackupRestoreMs, out retVal, true, true);

                switch (retVal)
                {
                    case StorageDeviceResult.Ok: result = enumExternalStorageDeviceOperationResult.Ok; break;
                    case StorageDeviceResult.NotOk: result = enumExternalStorageDeviceOperationResult.NotOk; break;
                    case StorageDeviceResult.NotConnected: result = enumExternalStorageDeviceOperationResult.NotConnected; break;
                    default: result = enumExternalStorageDeviceOperationResult.NotOk; break;
                }

                return result;
            }
        }

        #endregion External Storage Device Manager Card Mirror

        #region IPackTrackContext methods
        /// <summary>
        /// Maps the PackTrack position to the Thrift DevicePosition and sends it along with the
        /// mirrored flag. It returns false without contacting the device when the position matches
        /// none of the four cases, and true once the call has been made.
        /// </summary>
        public bool PackTrackStartCalibration(
            Managers.PackTrack.PackTrackDevicePositionEnum position, bool isMirrored)
        {
            lock (this)
            {
                DevicePosition? pos = null;
                switch (position)
                {
                    case Managers.PackTrack.PackTrackDevicePositionEnum.Bottom:
                        pos = DevicePosition.Bottom;
                        break;
                    case Managers.PackTrack.PackTrackDevicePositionEnum.Left:
                        pos = DevicePosition.Left;
                        break;
                    case Managers.PackTrack.PackTrackDevicePositionEnum.Right:
                        pos = DevicePosition.Right;
                        break;
                    case Managers.PackTrack.PackTrackDevicePositionEnum.Top:
                        pos = DevicePosition.Top;
                        break;
                }

                // Only Bottom, Left, Right and Top produce a value. Any other enum value, such as
                // an undefined cast integer, lands here.
                if (!pos.HasValue)
                    return false;

                bool retVal;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("SetPackTrackDevicePosition"), pos.Value, isMirrored, _timeoutDefaultMs, out retVal, false, true);

                return true;
            }
        }

        /// <summary>
        /// Reads the last PackTrack calibration of this device. It returns null when the device
        /// reports it is not calibrated or when the position does not map, and otherwise copies the
        /// height limits, minimum pack distance, position and mirroring.
        /// </summary>
        public Managers.PackTrack.IPackTrackCalibrationInfo PackTrackGetLastCalibrationInfo()
        {
            lock (this)
            {
                PackTrackCalibrationInfo calInfo;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetLastPackTrackCalibrationInfo"), _timeoutDefaultMs, out calInfo, false, true);

                if (!calInfo.Calibrated)
                    return null;

                Managers.PackTrack.PackTrackDevicePositionEnum? position = null;
                // This is the reverse of the mapping in PackTrackStartCalibration, so a position
                // sent there reads back as the same enum value.
                switch (calInfo.Position)
                {
                    case DevicePosition.Bottom:
                        position = Managers.PackTrack.PackTrackDevicePositionEnum.Bottom;
                        break;
                    case DevicePosition.Left:
                        position = Managers.PackTrack.PackTrackDevicePositionEnum.Left;
                        break;
                    case DevicePosition.Right:
                        position = Managers.PackTrack.PackTrackDevicePositionEnum.Right;
                        break;
                    case DevicePosition.Top:
                        position = Managers.PackTrack.PackTrackDevicePositionEnum.Top;
                        break;
                }

                if (!position.HasValue)
                    return null;

                return new Managers.PackTrack.PackTrackCalibrationInfo
                {
                    MaximumHeightMillimeters = calInfo.MaximumHeight,
                    MimimumPackDistanceMillimeters = calInfo.MinimumPackDistance,
                    MinimumHeightMillimeters = calInfo.MinimumHeight,
                    DevicePosition = position.Value,
                    IsMirrored = calInfo.IsMirrored
                };
            }
        }

        /// <summary>
        /// Reads the last PackTrack calibration of the cluster device at the given reading point
        /// address, using the slave-call timeout. It needs the PackTrackSlaveInfo capability and
        /// otherwise throws NotImplementedException before any slave query.
        /// </summary>
        public Managers.PackTrack.IPackTrackCalibrationInfo PackTrackGetLastCalibrationInfoSlave(IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                bool isSupported;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("IsFunctionalityImplemented"), "PackTrackSlaveInfo", _timeoutDefaultMs, out isSupported, false, true);
                if (!isSupported)
                {
                    throw new NotImplementedException(); // old method call is not applicable
                }
                PackTrackCalibrationInfo calInfo;
                callOnBaseConfigurationServiceNew(typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetLastPackTrackCalibrationInfoSlave"), clusterIndentifier.ClusterReadingPointNetAddress, _timeoutDefaultSlaveCallMs, out calInfo, false, false);
                // From here on the result is handled exactly as in
                // PackTrackGetLastCalibrationInfo: not calibrated or an unmapped position gives
                // null.
                if (!calInfo.Calibrated)
                    return null;

                Managers.PackTrack.PackTrackDevicePositionEnum? position = null;
                switch (calInfo.Position)
                {
                    case DevicePosition.Bottom:
                        position = Managers.PackTrack.PackTrackDevicePositionEnum.Bottom;
                        break;
                    case DevicePosition.Left:
                        position = Managers.PackTrack.PackTrackDevicePositionEnum.Left;
                        break;
                    case DevicePosition.Right:
                        position = Managers.PackTrack.PackTrackDevicePositionEnum.Right;
                        break;
                    case DevicePosition.Top:
                        position = Managers.PackTrack.PackTrackDevicePositionEnum.Top;
                        break;
                }

                if (!position.HasValue)
                    return null;

                return new Managers.PackTrack.PackTrackCalibrationInfo
                {
                    MaximumHeightMillimeters = calInfo.MaximumHeight,
                    MimimumPackDistanceMillimeters = calInfo.MinimumPackDistance,
                    MinimumHeightMillimeters = calInfo.MinimumHeight,
                    DevicePosition = position.Value,
                    IsMirrored = calInfo.IsMirrored
                };
            }
        }
        #endregion IPackTrackContext methods
    }
}
