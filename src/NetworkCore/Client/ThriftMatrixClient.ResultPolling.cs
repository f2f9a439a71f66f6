/*
 * Talks to a Matrix device through Thrift calls on MatrixService.Client, for three jobs: reading
 * and choosing a cluster slave's user illuminator, asking which named functionalities the device
 * implements, and three polling routines. The polling routines pull code autolearn progress, live
 * images with results, and photometry autolearn progress. Every remote call goes through
 * callOnBaseConfigurationServiceNew, which is given the Thrift method (found by name through
 * reflection), its arguments, a timeout and an out slot for the reply. Each method holds
 * lock(this) for its whole body, so calls on one client run one at a time;
 * HasFunctionalityImplemented takes the same lock again from inside the others, which works
 * because a Monitor is re-entrant for its owning thread. Each poll either returns and waits for
 * the next one, hands data or progress to the subscribed events, or ends its collector through
 * stopThreadAsync.
 */
#pragma warning disable 1591
using System;
using ApplicationDiagnostics;
using Managers;
using Managers.DevicesManager;
using System.Collections.Generic;
using System.Linq;
using Managers.Devices;
using System.IO;
using Interfaces.Plugin.DeviceInterface;
using Utilities;
using Managers.Exceptions;
using NetworkServer.Thrift;
using DomainObjects.Devices;
using System.Windows.Media.Imaging;
using Common.Interfaces;
using DomainObjects;
using Thrift.Transport;
using System.Windows.Interop;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Managers.DeviceCommunicationInterface.Base;

namespace NetworkCore.Client
{
    internal partial class ThriftMatrixClient : IDeviceCommunicationInterface, ILqlRecalibrationAPI, IRestoreFactoryDefaultsAPI
    {
        /// <summary>
        /// Sends the chosen illuminator's name to the slave reached at the cluster's reading point
        /// address, and turns a false reply into GenericFailureException. A null name is sent as an
        /// empty string, the same mapping that GetUserIlluminatorInfoSlave undoes when it reads the
        /// list back.
        /// </summary>
        public void SetCurrentUserIlluminatorSlave(IClusterIdentifier clusterIndentifier, IIVSIlluminator illuminator)
        {
            lock (this)
            {
                // The device is asked first, so a device lacking IlluminatorSlaveInfo gets no
                // setting call and the caller gets NotImplementedException instead.
                if (!HasFunctionalityImplemented("IlluminatorSlaveInfo"))
                    throw new NotImplementedException();

                string illuminatorName = null;
                if (illuminator.Name == null)
                    illuminatorName = "";
                else
                    illuminatorName = illuminator.Name;

                bool response;
                // Slave calls use _timeoutDefaultSlaveCallMs rather than _timeoutDefaultMs; the
                // call passes the illuminator name and the slave address and returns the device's
                // bool reply.
                callOnBaseConfigurationServiceNew<string, string, bool>(
                    typeof(MatrixService.Client).GetMethod("SetUserIlluminatorSlave"),
                    illuminatorName,
                    clusterIndentifier.ClusterReadingPointNetAddress,
                    this._timeoutDefaultSlaveCallMs,
                    out response
                );
                // The message always ends in False, since this branch is reached only when
                // response is false.
                if (!response)
                    throw new GenericFailureException("SetUserIlluminatorSlave returned: " + response);
            }
        }

        /// <summary>
        /// Reads the slave's part-number list and current illuminator and builds IVSIlluminator
        /// objects from them. The out parameters are assigned only after the reply has passed its
        /// checks, so a caller sees them only on a normal return.
        /// </summary>
        public void GetUserIlluminatorInfoSlave(IClusterIdentifier clusterIndentifier, out IList<IIVSIlluminator> availableIlluminators, out IIVSIlluminator currentIlluminator)
        {
            lock (this)
            {
                IlluminatorInfo response;

                if (!HasFunctionalityImplemented("IlluminatorSlaveInfo"))
                    throw new NotImplementedException();

                // A null reply, handled next, is the only case in which nothing is built; an empty
                // list still yields a result.
                callOnBaseConfigurationServiceNew<string, IlluminatorInfo>(
                    typeof(MatrixService.Client).GetMethod("GetIlluminatorInfoSlave"),
                    clusterIndentifier.ClusterReadingPointNetAddress,
                    _timeoutDefaultSlaveCallMs,
                    out response
                );

                if (response == null)
                    throw new Managers.Exceptions.GenericFailureException("GetIlluminatorInfoSlave returned null.");

                availableIlluminators = new List<IIVSIlluminator>();
                currentIlluminator = null;

                // Empty part numbers become a null Name, matching the empty string that
                // SetCurrentUserIlluminatorSlave sends for a null name. Each entry whose Name
                // equals CurrentIlluminator becomes the current one, and a later equal entry
                // replaces an earlier one.
                foreach (IlluminatorPNDescriptor illuminatorPNDescriptor in response.AvailableUserIlluminatorsPN)
                {
                    IVSIlluminator illuminator = new IVSIlluminator();
                    if (illuminatorPNDescriptor.IlluminatorPN == "")
                        illuminator.Name = null;
                    else
                        illuminator.Name = illuminatorPNDescriptor.IlluminatorPN;
                    availableIlluminators.Add(illuminator);

                    if (illuminator.Name == response.CurrentIlluminator)
                        currentIlluminator = illuminator;
                }

                // With no match, a standalone illuminator is made from the raw current name.
                // Example: a list holding only "" with CurrentIlluminator "" gives an entry named
                // null, which does not equal "", so the current illuminator is a new object named
                // "" that is not in the list.
                if (currentIlluminator == null)
                    currentIlluminator = new IVSIlluminator { Name = response.CurrentIlluminator };

                // An empty list from the device is replaced by a one-item list holding the current
                // illuminator, so availableIlluminators is never empty on return.
                if (response.AvailableUserIlluminatorsPN.Count == 0)
                    availableIlluminators.Add(currentIlluminator);
            }
        }

        /// <summary>
        /// Asks the device whether it implements the named functionality, with one round trip per
        /// call and nothing cached here. It uses the general _timeoutDefaultMs even when the caller
        /// is a slave call.
        /// </summary>
        public bool HasFunctionalityImplemented(string functionality)
        {
            lock (this)
            {
                bool result;
                callOnBaseConfigurationServiceNew<string, bool>(
                    typeof(MatrixService.Client).GetMethod("IsFunctionalityImplemented"),
                    functionality,
                    this._timeoutDefaultMs,
                    out result);
                return result;
            }
        }

        /// <summary>
        /// Asynchronous method to poll for learning progress.
        /// </summary>
        private void pollCodeAutoLearn()
        {
            lock (this)
            {
                NextCodeAutolearnResult response;

                // Fetches the next code autolearn step; its ReturnType decides whether the
                // collector keeps running, delivers results or stops.
                callOnBaseConfigurationServiceNew<NextCodeAutolearnResult>(
                    typeof(MatrixService.Client).GetMethod("NextCodeAutolearnResult"),
                     _timeoutDefaultMs,
                    out response);

                // A null reply ends the collector, raises CodeAutolearnErrorEvent if anyone
                // subscribed, and drops the device to ConfigurationOffline.
                if (response == null)
                {
                    stopThreadAsync(ThreadTypes.CodeAutoLearnCollector);
                    Logger.log(logLevels.Error, "Result is null.");
                    if (CodeAutolearnErrorEvent != null)
                        CodeAutolearnErrorEvent();
                    DeviceInternalMode = InternalModes.ConfigurationOffline;
                    return;
                }

                bool useCompression;
                switch (response.ReturnType)
                {
                    // An OK step stops the CodeAutoLearnCollector thread, then logs and forwards
                    // the partial results.
                    case NetworkServer.Thrift.ReturnType.OK:
                        stopThreadAsync(ThreadTypes.CodeAutoLearnCollector);

                        Logger.log(logLevels.Information, "Found codes!");
                        Logger.logFile(logLevels.Information, "LastCodeAutolearnPartialResults.xml", response.ResultsXml);

                        // The configuration bytes go through zipFileToMemoryStream only when they
                        // are non-empty and the device reports FileCompression; otherwise they are
                        // wrapped as they are. An empty AttXml therefore gives an empty stream,
                        // and the file log below is skipped.
                        callOnBaseConfigurationServiceNew<string, bool>(
                        typeof(MatrixService.Client).GetMethod("IsFunctionalityImplemented"),
                        "FileCompression",
                        this._timeoutDefaultMs,
                        out useCompression);

                        if (response.AttXml.Length > 0 && useCompression != false)
                            _partialCodeAutolearnXml = zipFileToMemoryStream(new MemoryStream(response.AttXml));
                        else
                            _partialCodeAutolearnXml = new MemoryStream(response.AttXml);

                        if (_partialCodeAutolearnXml.Length > 0)
                            Logger.logFile(logLevels.Information, "LastCodeAutolearnPartialConfiguration.xml", _partialCodeAutolearnXml.ToArray());

                        // Percent from the reply is cast to ushort for the progress event. The
                        // recipe id comes from _codeAutolearnStartRecipe, which must be set before
                        // polling starts because it is dereferenced here.
                        if (CodeAutolearnProgress != null)
                            CodeAutolearnProgress(
                                _partialCodeAutolearnXml,
                                new MemoryStream(response.ResultsXml),
                                _codeAutolearnStartRecipe.ParamId,
                                (ushort)response.Percent,
                                (Device as IVSDevice).SchemaResults);
                        break;

                    // Finished stops the collector and repeats the compression check, but success
                    // now depends on the configuration. A non-empty stream is reported with
                    // progress 100 and CodeAutolearnEnds(true), while an empty one gives
                    // CodeAutolearnEnds(false) and ConfigurationOffline.
                    case NetworkServer.Thrift.ReturnType.Finished:
                        stopThreadAsync(ThreadTypes.CodeAutoLearnCollector);

                        callOnBaseConfigurationServiceNew<string, bool>(
                        typeof(MatrixService.Client).GetMethod("IsFunctionalityImplemented"),
                        "FileCompression",
                        this._timeoutDefaultMs,
                        out useCompression);

                        if (response.AttXml.Length > 0 && useCompression != false)
                            _partialCodeAutolearnXml = zipFileToMemoryStream(new MemoryStream(response.AttXml));
                        else
                            _partialCodeAutolearnXml = new MemoryStream(response.AttXml);

                        if (_partialCodeAutolearnXml.Length > 0)
                        {
                            Logger.log(logLevels.Information, "Found codes!");
                            Logger.logFile(logLevels.Information, "LastCodeAutolearnFinalConfiguration.xml", _partialCodeAutolearnXml.ToArray());
                            Logger.logFile(logLevels.Information, "LastCodeAutolearnFinalResults.xml", response.ResultsXml);

                            if (CodeAutolearnProgress != null)
                                CodeAutolearnProgress(
                                    _partialCodeAutolearnXml,
                                    new MemoryStream(response.ResultsXml),
                                    _codeAutolearnStartRecipe.ParamId,
                                    100,
                                    (Device as IVSDevice).SchemaResults);
                            if (CodeAutolearnEnds != null)
                                CodeAutolearnEnds(true);
                        }
                        else
                        {
                            if (CodeAutolearnEnds != null)
                                CodeAutolearnEnds(false);
                            DeviceInternalMode = InternalModes.ConfigurationOffline;
                        }
                        break;
                    // Running leaves the collector going, so the next poll asks again.
                    case NetworkServer.Thrift.ReturnType.Running:
                        break;
                    // Any other ReturnType is treated as a failure: it ends the same way as a null
                    // reply, but logs the returned type.
                    default:
                        stopThreadAsync(ThreadTypes.CodeAutoLearnCollector);
                        Logger.log(logLevels.Error, "Code autolearn failure with error {0}!", response.ReturnType.ToString());
                        if (CodeAutolearnErrorEvent != null)
                            CodeAutolearnErrorEvent();
                        DeviceInternalMode = InternalModes.ConfigurationOffline;
                        break;
                }
            }
        }

        /// <summary>
        /// Polling for images and results
        /// </summary>
        private void pollDeviceImagesAndResults()
        {
            lock (this)
            {
                ResultRequest resultRequest = new ResultRequest();
                // A null DeviceInternalMode stops the image collector without asking the device
                // anything.
                if (DeviceInternalMode == null)
                {
                    stopThreadAsync(ThreadTypes.ImagesResultsCollector);
                    Logger.log(logLevels.Error, "Not expected state.");
                    return;
                }

                // ScalingFactor 100 requests the full-size image, and FocusLine -1 requests no
                // focus line. Serial port connections get 10, plus the configured focus line when
                // IsFocusLineNeeded is set. Otherwise the monitor modes use the percentage from
                // _monitorSettings, and every other mode keeps 100.
                resultRequest.ScalingFactor = 100;
                resultRequest.FocusLine = -1;

                if ((Device as IVSDevice).AsSerialPortConnection != null)
                {
                    resultRequest.ScalingFactor = 10;
                    resultRequest.FocusLine = (short)((Device as IVSDevice).AsSerialPortConnection.IsFocusLineNeeded ? (Device as IVSDevice).AsSerialPortConnection.FocusLine : -1);
                }
                else
                if (DeviceInternalMode == InternalModes.MonitorIdle || DeviceInternalMode == InternalModes.MonitorPolling)
                    resultRequest.ScalingFactor = (short)_monitorSettings.PercentScaleFactor;

                // Start has no effect on a stopwatch that is already running. The stopwatch is
                // stopped and restarted only after an OK reply, so Waiting polls and all time
                // since the last delivered frame count toward the next frame interval.
                _frameRateSecondsStopWatch.Start();

                ResultResponse returnValue;
                callOnBaseConfigurationServiceNew<ResultRequest, ResultResponse>(
                    typeof(MatrixService.Client).GetMethod("GetResult"),
                     resultRequest,
                    _timeoutDefaultMs,
                    out returnValue);

                // A null reply, or any ReturnType other than Waiting or OK, stops the collector;
                // Waiting returns and leaves the collector running for the next poll.
                if (returnValue == null)
                {
                    Logger.log(logLevels.Error, "Get result return value is null.");
                    stopThreadAsync(ThreadTypes.ImagesResultsCollector);
                    return;
                }
                else if (returnValue.ReturnType == NetworkServer.Thrift.ReturnType.Waiting)
                {
                    Logger.log(logLevels.Information, "Result not ready!");
                    return;
                }
                else if (returnValue.ReturnType != NetworkServer.Thrift.ReturnType.OK)
                {
                    Logger.log(logLevels.Error, "Unsuccesfull result: {0}", Enum.GetName(typeof(NetworkServer.Thrift.ReturnType), returnValue.ReturnType));
                    stopThreadAsync(ThreadTypes.ImagesResultsCollector);
                    return;
                }

                _frameRateSecondsStopWatch.Stop();

                decimal computedFrameRate = 0;

                try
                {
                    // Frame rate is the reciprocal of the seconds elapsed: 250 ms gives 1 / 0.25 =
                    // 4. At 0 ms the division yields double infinity, whose conversion to decimal
                    // throws OverflowException, so the catch reports 0 instead.
                    computedFrameRate = (decimal)(1d / (_frameRateSecondsStopWatch.ElapsedMilliseconds / 1000d));
                }
                catch (Exception e)
                {
                    computedFrameRate = 0;
                }

                // Restart zeroes the stopwatch and runs it again, so the next measurement begins
                // at this delivered frame.
                _frameRateSecondsStopWatch.Restart();

                // The first image in the list is the one used as the main image, so a null or
                // empty list stops the collector.
                if (returnValue.ImagesResult == null)
                {
                    stopThreadAsync(ThreadTypes.ImagesResultsCollector);
                    Logger.log(logLevels.Error, "Images result list cannot be null.");
                    return;
                }
                else if (returnValue.ImagesResult.Count == 0)
                {
                    stopThreadAsync(ThreadTypes.ImagesResultsCollector);
                    Logger.log(logLevels.Error, "Images result list should contain at least one item.");
                    return;
                }

                Image image = null;
                image = returnValue.ImagesResult.First();

                // The recipe is found in the current job by the AttIndex the device reports. It is
                // used only when the reply's ScalingFactor is not 100, and in that case it must
                // exist, since its cropping region is read.
                IImageAcquisitionRecipeBase iar = Synchronization.CurrentJob.Task.AttBase.Iars.FirstOrDefault(s => s.ParamId == returnValue.AttIndex);
                double scaleX = 1;
                double scaleY = 1;
                // The scale factors map the received image back to the recipe's cropping region.
                // Example: a 1280 by 960 cropping region sent as 128 by 96 gives scaleX = scaleY =
                // 10. The test uses the device's reported ScalingFactor, not the one requested.
                if (returnValue.ScalingFactor != 100)
                {
                    scaleX = (double)iar.CroppingRegion.Width / (double)image.Width;
                    scaleY = (double)iar.CroppingRegion.Height / (double)image.Height;
                }

                // In ConfigurationRecordingImages only the image is delivered, with no phase or
                // tool results, and it is also kept in the recent-images queue.
                if (DeviceInternalMode == InternalModes.ConfigurationRecordingImages)
                {
                    MemoryStream bitmap = bitmapSourceStreamFromImage(image, scaleX, scaleY);

                    if (bitmap == null)
                    {
                        stopThreadAsync(ThreadTypes.ImagesResultsCollector);
                        Logger.log(logLevels.Error, "BitmapSource is null");
                        return;
                    }

                    // One image is added per poll and at most one removed, which holds the queue
                    // at _lastRecordedImagesCount entries once it is full, dropping the oldest
                    // first.
                    _lastRecordedImages.Enqueue(new KeyValuePair<int, MemoryStream>(returnValue.AttIndex, bitmap));

                    if (_lastRecordedImages.Count() > this._lastRecordedImagesCount)
                        _lastRecordedImages.Dequeue();

                    var deviceResult = new DeviceData()
                    {
                        IarId = returnValue.AttIndex,
                        PhaseInfo = null,
                        ImageInfo = new Managers.ImageInfo()
                        {
                            Ppi = returnValue.ImagePpi,
                            FrameRateSeconds = computedFrameRate,
                            FovInfo = new FovInfoData()
                            {
                                HeightMm = returnValue.Fov.HeightMm,
                                WidthMm = returnValue.Fov.WidthMm
                            },
                            ProcessingTimeMs = returnValue.ProcessingTimeMs
                        },
                        IarImage = bitmap,
                        IarImageScaled = (returnValue.ScalingFactor == 100 ? false : true),
                        ImageFocusLine = returnValue.ImageFocusLine == null ? null : new MemoryStream(returnValue.ImageFocusLine),
                        ToolsResults = null,
                        ImagesResult = null,
                        ResultsSchema = (Device as IVSDevice).SchemaResults
                    };

                    // Devices that support GetExtraImage report to the ReceivedNewDataFromDeviceEnhanced
                    // listeners; all others report to ReceivedNewDataFromDevice.
                    if (HasFunctionalityImplemented("GetExtraImage"))
                        DelegatesUtilities.InvokeSyncOnInvocationList<IDeviceData>(ReceivedNewDataFromDeviceEnhanced, deviceResult);
                    else
                        DelegatesUtilities.InvokeSyncOnInvocationList<IDeviceData>(ReceivedNewDataFromDevice, deviceResult);
                }
                else
                {
                    // In every other mode the image is delivered together with its phase, the tool
                    // results and the full image list.
                    MemoryStream bitmap = bitmapSourceStreamFromImage(image, scaleX, scaleY);

                    if (bitmap == null)
                    {
                        stopThreadAsync(ThreadTypes.ImagesResultsCollector);
                        Logger.log(logLevels.Error, "BitmapSource is null");
                        return;
                    }

                    // ImagesResult has already been checked to be non-null and non-empty, so this
                    // list is always built; every image, the first included, is converted with the
                    // same scale.
                    IList<MemoryStream> imagesResult = null;
                    if (returnValue.ImagesResult != null)
                        imagesResult = getBitmapSourceList(returnValue.ImagesResult, scaleX, scaleY);

                    // A missing or zero-length result payload is passed on as a null
                    // ToolsResultsStream, so listeners never receive an empty stream.
                    var toolsResults = returnValue.Result == null ? null : new MemoryStream(returnValue.Result);

                    if (toolsResults != null)
                    {
                        if (toolsResults.Length == 0)
                        {
                            Logger.log(logLevels.Information, "0 bytes results from device");
                            toolsResults = null;
                        }
                    }

                    var deviceResult =
                    new DeviceData()
                    {
                        IarId = returnValue.AttIndex,
                        PhaseInfo = new PhaseInfo()
                        {
                            PhaseId = returnValue.PhaseId
                        },
                        ImageInfo = new Managers.ImageInfo()
                        {
                            Ppi = returnValue.ImagePpi,
                            FrameRateSeconds = computedFrameRate,
                            FovInfo = new FovInfoData()
                            {
                                HeightMm = returnValue.Fov.HeightMm,
                                WidthMm = returnValue.Fov.WidthMm
                            },
                            ProcessingTimeMs = returnValue.ProcessingTimeMs
                        },
                        IarImage = bitmap,
                        IarImageScaled = (returnValue.ScalingFactor == 100 ? false : true),
                        ImageFocusLine = returnValue.ImageFocusLine == null ? null : new MemoryStream(returnValue.ImageFocusLine),
                        ToolsResultsStream = toolsResults,
                        ImagesResult = imagesResult,
                        ResultsSchema = (Device as IVSDevice).SchemaResults,
                    };

                    // The GetExtraImage check is a device call made for each delivered frame, and
                    // its answer picks which event receives the data.
                    if (HasFunctionalityImplemented("GetExtraImage"))
                        DelegatesUtilities.InvokeSyncOnInvocationList<IDeviceData>(ReceivedNewDataFromDeviceEnhanced, deviceResult);
                    else
                        DelegatesUtilities.InvokeSyncOnInvocationList<IDeviceData>(ReceivedNewDataFromDevice, deviceResult);

                }

                Logger.log(logLevels.Information, "Sent images and results.");
            }
        }

        /// <summary>
        /// Asynchronous method to poll for learning progress.
        /// </summary>
        private void pollPhotometryAutoLearn()
        {
            lock (this)
            {
                IARAutolearnPartialResult response;

                // The defaults request a full-size image with no focus line; the focus line is
                // taken from a serial port connection when that connection needs one.
                short scaleFactor = 100;
                short focusLine = -1;

                if ((Device as IVSDevice).AsSerialPortConnection != null)
                    if ((Device as IVSDevice).AsSerialPortConnection.IsFocusLineNeeded)
                        focusLine = (short)(Device as IVSDevice).AsSerialPortConnection.FocusLine;

                bool scaledAcquireImageSupported;
                callOnBaseConfigurationServiceNew<string, bool>(
                    typeof(MatrixService.Client).GetMethod("IsFunctionalityImplemented"),
                    "ScaledAcquireImage",
                    this._timeoutDefaultMs,
                    out scaledAcquireImageSupported);
                // Scale 10 is requested only when the device reports ScaledAcquireImage and sits
                // on a serial port connection; every other case keeps 100.
                if (scaledAcquireImageSupported)
                    scaleFactor = ((this.Device as IVSDevice).AsSerialPortConnection != null ? (short)10 : (short)100);


                // The same scale and focus line are sent with every partial request and with the
                // final result request below, so both scale computations use one factor.
                callOnBaseConfigurationServiceNew<short, short, IARAutolearnPartialResult>(
                typeof(MatrixService.Client).GetMethod("GetNextPhotometryAutolearnPartialResult"),
                 scaleFactor,
                 focusLine,
                 _timeoutDefaultMs,
                 out response);


                // A null reply stops the photometry collector with no log entry and no error
                // event.
                if (response == null)
                {
                    stopThreadAsync(ThreadTypes.PhotoAutoLearnCollector);
                    return;
                }

                double scaleX = 1;
                double scaleY = 1;

                switch (response.ReturnType)
                {
                    // OK carries an intermediate image. Progress is reported as 0 on every such
                    // step, and when scaleFactor is not 100 the image is scaled to
                    // _photometryAutolearnStartRecipe's cropping region before it is sent to
                    // ReceivedNewDataFromDevice.
                    case NetworkServer.Thrift.ReturnType.OK:
                        if (ImageAutolearnProgress != null)
                            ImageAutolearnProgress(0);

                        if (scaleFactor != 100)
                        {
                            scaleX = (double)_photometryAutolearnStartRecipe.CroppingRegion.Width / (double)response.ImageResult.Width;
                            scaleY = (double)_photometryAutolearnStartRecipe.CroppingRegion.Height / (double)response.ImageResult.Height;
                        }

                        DeviceData data = new DeviceData()
                        {
                            IarId = _photometryAutolearnStartRecipe.ParamId,
                            PhaseInfo = null,
                            ImageInfo = null,
                            IarImage = bitmapSourceStreamFromImage(response.ImageResult, scaleX, scaleY),
                            IarImageScaled = (scaleFactor == 100 ? false : true),
                            ImageFocusLine = response.ImageFocusLine == null ? null : new MemoryStream(response.ImageFocusLine),
                            ToolsResults = null,
                            ImagesResult = null,
                            ResultsSchema = (Device as IVSDevice).SchemaResults
                        };
                        DelegatesUtilities.InvokeSyncOnInvocationList<IDeviceData>(ReceivedNewDataFromDevice, data);
                        break;
                    // Completed stops the collector and then fetches the final result with a
                    // second call.
                    case NetworkServer.Thrift.ReturnType.Completed:
                        stopThreadAsync(ThreadTypes.PhotoAutoLearnCollector);

                        NetworkServer.Thrift.PhotometryAutolearnResult photometryAutolearnResult;
                        callOnBaseConfigurationServiceNew<short, short, NetworkServer.Thrift.PhotometryAutolearnResult>(
                        typeof(MatrixService.Client).GetMethod("GetPhotometryAutolearnResult"),
                         scaleFactor,
                         focusLine,
                         _timeoutDefaultMs,
                         out photometryAutolearnResult);

                        if (photometryAutolearnResult == null)
                        {
                            if (ImageAutolearnError != null)
                                ImageAutolearnError();
                            Logger.log(logLevels.Error, "Image autolearn failed.");
                            break;
                        }

                        // Completed and Acquiring are both accepted, but Acquiring yields
                        // IsOptimum false below. A null reply or any other type raises
                        // ImageAutolearnError and delivers nothing.
                        if (photometryAutolearnResult.ReturnType != NetworkServer.Thrift.ReturnType.Completed &&
                            photometryAutolearnResult.ReturnType != NetworkServer.Thrift.ReturnType.Acquiring)
                        {
                            if (ImageAutolearnError != null)
                                ImageAutolearnError();
                            Logger.log(logLevels.Error, "Image autolearn failed.");
                            break;
                        }

                        // The accepted result is stored in _lastPhotometryAutolearnResult before
                        // any event is raised.
                        _lastPhotometryAutolearnResult = photometryAutolearnResult;

                        if (scaleFactor != 100)
                        {
                            scaleX = (double)_photometryAutolearnStartRecipe.CroppingRegion.Width / (double)photometryAutolearnResult.ImageResult.Width;
                            scaleY = (double)_photometryAutolearnStartRecipe.CroppingRegion.Height / (double)photometryAutolearnResult.ImageResult.Height;
                        }
                        // The same MemoryStream instance becomes both FinalImage for
                        // PhotometryAutolearnEnds and IarImage for ReceivedNewDataFromDevice. A
                        // listener that moves its Position or disposes it therefore changes what
                        // the other listener sees.
                        var bitmapAsMemoryStream = bitmapSourceStreamFromImage(photometryAutolearnResult.ImageResult, scaleX, scaleY);
                        Interfaces.Plugin.DeviceInterface.PhotometryAutolearnResult result = new Interfaces.Plugin.DeviceInterface.PhotometryAutolearnResult
                        {
                            IsOptimum = photometryAutolearnResult.ReturnType == NetworkServer.Thrift.ReturnType.Acquiring ? false : true,
                            ExposureTimeUs = photometryAutolearnResult.ExposureTime,
                            Gain = photometryAutolearnResult.Gain,
                            GainIncreasing = photometryAutolearnResult.GainIncreasing,
                            FinalImage = bitmapAsMemoryStream
                        };

                        // The events fire in this order: progress 100, then the end result, then
                        // the image data.
                        if (ImageAutolearnProgress != null)
                            ImageAutolearnProgress(100);

                        if (PhotometryAutolearnEnds != null)
                            PhotometryAutolearnEnds(result);

                        // Unlike the OK step, this data carries Ppi and field of view from the
                        // final result; frame rate and processing time are left unset.
                        var deviceData = new DeviceData()
                        {
                            IarId = _photometryAutolearnStartRecipe.ParamId,
                            PhaseInfo = null,
                            ImageInfo = new Managers.ImageInfo()
                            {
                                Ppi = photometryAutolearnResult.ImagePpi,
                                FovInfo = new FovInfoData()
                                {
                                    HeightMm = photometryAutolearnResult.Fov.HeightMm,
                                    WidthMm = photometryAutolearnResult.Fov.WidthMm
                                }
                            },
                            IarImage = bitmapAsMemoryStream,
                            IarImageScaled = (scaleFactor == 100 ? false : true),
                            ImageFocusLine = photometryAutolearnResult.ImageFocusLine == null ? null : new MemoryStream(photometryAutolearnResult.ImageFocusLine),
                            ToolsResults = null,
                            ImagesResult = null,
                            ResultsSchema = (Device as IVSDevice).SchemaResults
                        };
                        DelegatesUtilities.InvokeSyncOnInvocationList<IDeviceData>(ReceivedNewDataFromDevice, deviceData);

                        Logger.log(logLevels.Information, "Completed!");
                        break;
                    // Cancelled ends the collector without raising ImageAutolearnError, while
                    // Waiting leaves the collector running for the next poll.
                    case NetworkServer.Thrift.ReturnType.Cancelled:
                        stopThreadAsync(ThreadTypes.PhotoAutoLearnCollector);
                        Logger.log(logLevels.Information, "Photometry autoLearn stopped!");
                        break;
                    case NetworkServer.Thrift.ReturnType.Waiting:
                        break;
                    // Any other type stops the collector, logs the error and raises
                    // ImageAutolearnError.
                    default:
                        stopThreadAsync(ThreadTypes.PhotoAutoLearnCollector);
                        Logger.log(logLevels.Error, "Not expected result.");
                        if (ImageAutolearnError != null)
                            ImageAutolearnError();
                        break;
                }
            }
        }
    }
}
