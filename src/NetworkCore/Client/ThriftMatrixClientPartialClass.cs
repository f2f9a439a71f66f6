using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ApplicationDiagnostics;
using BaseInterfaces;
using Common.Interfaces;
using Common.Interfaces.Device;
using DomainObjects.Devices;
using Managers.DeviceCommunicationInterface.Base;
using Managers.DevicesManager;
using NetworkServer.Thrift;
using Utilities;

namespace NetworkCore.Client
{
    internal partial class ThriftMatrixClient : Managers.DeviceCommunicationInterface.Base.IDeviceCommunicationInterface, Managers.ILqlRecalibrationAPI, Managers.IRestoreFactoryDefaultsAPI
    {
        /// <summary>
        /// Publishes the caller's bitmap together with the device's focus line pixels as a new data
        /// item. It returns quietly, with no remote call, when the device has no serial port
        /// connection or that connection does not need a focus line.
        /// </summary>
        public void GetExtraImageLine(IImageAcquisitionRecipeBase recipe, System.IO.MemoryStream lastExtraImageBitmapMemoryStream)
        {
            lock (this)
            {
                var vsDevice = Device as IVSDevice;
                if (vsDevice.AsSerialPortConnection == null ||
                   !vsDevice.AsSerialPortConnection.IsFocusLineNeeded)
                {
                    return;
                }
                // The configured focus line index is narrowed to short and passed as the only
                // argument of the remote GetExtraImageLine call.
                var focusLine = (short)vsDevice.AsSerialPortConnection.FocusLine;
                byte[] result;
                // Uses _timeoutGetResultOnExtraImageMs rather than the default timeout.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetExtraImageLine"), args: focusLine, timeout_ms: _timeoutGetResultOnExtraImageMs, outParamMarshaller: out result);
                // An empty byte array counts as a failure: it is logged and thrown, and nothing is
                // published.
                if (!result.Any())
                {
                    Diagnostics.Logger.log(logLevels.Error, "GetExtraImageLine returned empty line");
                    throw new InvalidOperationException("GetExtraImageLine returned empty line");
                }
                // The caller's stream is the only entry in ImagesResult and is also IarImage, so
                // both fields share one stream.
                var imagesResult = new List<MemoryStream>();
                imagesResult.Insert(0, lastExtraImageBitmapMemoryStream);
                // IarImageScaled is always true here, and ImageFocusLine wraps the raw bytes
                // returned by the device.
                var dd = new DeviceData()
                {
                    IarId = recipe.ParamId,
                    PhaseInfo = null,
                    ImageInfo = null,
                    IarImage = lastExtraImageBitmapMemoryStream,
                    IarImageScaled = true,
                    ImageFocusLine = new MemoryStream(result),
                    ToolsResultsStream = null,
                    ImagesResult = imagesResult,
                    ResultsSchema = vsDevice.SchemaResults
                };
                // Subscribers run synchronously on this thread while the instance lock is still
                // held.
                DelegatesUtilities.InvokeSyncOnInvocationList(ReceivedNewDataFromDevice, dd);
            }
        }
        /// <summary>
        /// Converts each image with the same width and height multipliers. Images for which
        /// bitmapSourceStreamFromImage returns null are dropped, so the list can be shorter than
        /// the input, and empty input gives an empty list.
        /// </summary>
        List<System.IO.MemoryStream> getBitmapSourceList(List<Image> images, double multiplier_width, double multiplier_height)
        {
            List<System.IO.MemoryStream> bitmapSourceList = new List<System.IO.MemoryStream>();
            foreach (var image in images)
            {
                var bitmapSource = bitmapSourceStreamFromImage(image, multiplier_width, multiplier_height);
                if (bitmapSource != null)
                {
                    bitmapSourceList.Add(bitmapSource);
                }
            }
            return bitmapSourceList;
        }
        /// <summary>
        /// Begins a photometry autolearn session. The mode must be ConfigurationOffline and info
        /// must be non-null, or it logs and throws. The recipe, the info and a snapshot of the
        /// current job are stored for PhotometryAutolearnEnd, and the mode switches only after the
        /// device accepts the start and the collector thread is launched.
        /// </summary>
        public void PhotometryAutolearnStart(IImageAcquisitionRecipeBase recipe, int maxExposureTimeUs, Managers.IPhotometryAutolearnInfo info)
        {
            lock (this)
            {
                if (DeviceInternalMode != InternalModes.ConfigurationOffline)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new InvalidOperationException("Internal mode: " + DeviceInternalMode);
                }
                if(info == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Info is null");
                    throw new InvalidOperationException("Info is null");
                }

                // These fields are written before the remote start, so a start that fails still
                // leaves them overwritten, while the mode stays ConfigurationOffline.
                _photometryAutolearnStartRecipe = recipe;
                _lastPhotometryAutolearnInfo = info;
                // The snapshot is taken before autolearn changes anything on the device.
                // PhotometryAutolearnEnd later loads it as the base document to patch.
                _jobSerializedBeforeImageAutolearn = getCurrentJob();
                if (_jobSerializedBeforeImageAutolearn == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "_jobSerializedBeforeImageAutolearn is null");
                    throw new InvalidOperationException("_jobSerializedBeforeImageAutolearn is null");
                }
                ReturnType result;
                // Passes the recipe's ParamId and the maximum exposure time in microseconds to
                // StartPhotometryAutolearn.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StartPhotometryAutolearn"),
                    recipe.ParamId, maxExposureTimeUs, _timeoutDefaultMs, out result);

                if (result != ReturnType.success)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Start result is not success: " + result);
                    throw new InvalidOperationException("Start result is not success: " + result);
                }

                // The collector is started before the mode changes, so an exception from
                // startThread leaves the client in ConfigurationOffline.
                startThread(ThreadTypes.PhotoAutoLearnCollector, false);
                DeviceInternalMode = InternalModes.ConfigurationImageAutolearn;
            }
        }
        /// <summary>
        /// Same sequence as PhotometryAutolearnStart but with no info or exposure limit. It stores
        /// the focus recipe and the job snapshot, starts focus autolearn on the device, launches
        /// the focus collector, and then enters ConfigurationImageAutolearn.
        /// </summary>
        public void FocusAutolearnStart(IImageAcquisitionRecipeBase recipe)
        {
            lock (this)
            {
                if (DeviceInternalMode != InternalModes.ConfigurationOffline)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new InvalidOperationException("Internal mode: " + DeviceInternalMode);
                }

                _focusAutolearnStartRecipe = recipe;
                // FocusAutolearnEnd reads this shared snapshot field, the same one the photometry
                // session uses.
                _jobSerializedBeforeImageAutolearn = getCurrentJob();
                if (_jobSerializedBeforeImageAutolearn == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "_jobSerializedBeforeImageAutolearn is null");
                    throw new InvalidOperationException("_jobSerializedBeforeImageAutolearn is null");
                }
                ReturnType result;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StartFocusAutolearn"), args: recipe.ParamId, timeout_ms: _timeoutDefaultMs, outParamMarshaller: out result);

                if (result != ReturnType.success)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Focus autolearn failed to start.");
                    throw new InvalidOperationException("Focus autolearn failed to start.");
                }

                startThread(ThreadTypes.FocusAutoLearnCollector, false);
                DeviceInternalMode = InternalModes.ConfigurationImageAutolearn;
            }
        }
        /// <summary>
        /// Call after last Photometry Autolearn event
        /// <para>
        /// Keep result</para>
        /// <para>Finished</para>
        /// </summary>
        public void PhotometryAutolearnEnd(bool keepResult, out System.IO.MemoryStream newJobIfNeeded)
        {
            // newJobIfNeeded stays null unless keepResult is true. In every branch that completes,
            // the mode returns to ConfigurationOffline. The collector thread is not stopped here.
            lock (this)
            {
                newJobIfNeeded = null;
                if (DeviceInternalMode != InternalModes.ConfigurationImageAutolearn)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new InvalidOperationException("Internal mode: " + DeviceInternalMode);
                }

                if (keepResult)
                {
                    // Patches the pre-autolearn snapshot instead of reading the job back from the
                    // device, so only the five photometry values of the chosen recipe change.
                    var xmlPhotoAutoLearn = new XmlDocument();
                    // Keeps the original whitespace so the saved job differs from the snapshot
                    // only in the edited values.
                    xmlPhotoAutoLearn.PreserveWhitespace = true;
                    xmlPhotoAutoLearn.Load(_jobSerializedBeforeImageAutolearn);
                    // The recipe is matched on its paramId attribute. For example, ParamId 3 gives
                    // /job/task/att/imageacquisitionsettings/imageacquisitionrecipe[@paramId='3'].
                    var xPathToRecipe = "/job/task/att/imageacquisitionsettings/imageacquisitionrecipe[@paramId='" + _photometryAutolearnStartRecipe.ParamId + "']";
                    var recipeNode = xmlPhotoAutoLearn.SelectSingleNode(xPathToRecipe);
                    // Exposure time, gain and gain increasing are written into the first
                    // croppingregion only, taken from _lastPhotometryAutolearnResult.
                    var valueNode = recipeNode.SelectSingleNode("./croppingregion[1]/exposuretime/value");
                    valueNode.InnerText = _lastPhotometryAutolearnResult.ExposureTime.ToString();
                    valueNode = recipeNode.SelectSingleNode("./croppingregion[1]/gain/value");
                    valueNode.InnerText = _lastPhotometryAutolearnResult.Gain.ToString();
                    valueNode = recipeNode.SelectSingleNode("./croppingregion[1]/gainincreasing/value");
                    valueNode.InnerText = _lastPhotometryAutolearnResult.GainIncreasing.ToString();
                    // This check comes after three values have already been written. If it throws,
                    // the method exits before the mode reset and the client stays in
                    // ConfigurationImageAutolearn.
                    if (_lastPhotometryAutolearnInfo == null) throw new InvalidOperationException("Photometry autolearn info is null");
                    valueNode = recipeNode.SelectSingleNode("./croppingregion[1]/coderesolution/value");
                    // XmlConvert writes code resolution and line speed in the culture-invariant
                    // XML form, while the values above use ToString.
                    valueNode.InnerText = System.Xml.XmlConvert.ToString(_lastPhotometryAutolearnInfo.CodeResolution);
                    valueNode = recipeNode.SelectSingleNode("./croppingregion[1]/linespeed/value");
                    valueNode.InnerText = System.Xml.XmlConvert.ToString(_lastPhotometryAutolearnInfo.LineSpeed);

                    var resultStream = new System.IO.MemoryStream();
                    // After Save the stream position sits at the end, so a caller must rewind it
                    // before reading. ToArray is not affected by the position.
                    xmlPhotoAutoLearn.Save(resultStream);
                    newJobIfNeeded = resultStream;

                }
                DeviceInternalMode = InternalModes.ConfigurationOffline;
            }
        }
        /// <summary>
        /// Call after last Focus Autolearn event
        /// <para>
        /// Keep result</para>
        /// <para>Finished</para>
        /// </summary>
        public void FocusAutolearnEnd(bool keepResult, out System.IO.MemoryStream newJobIfNeeded)
        {
            // Counterpart of PhotometryAutolearnEnd for focus: when keepResult is true it writes
            // _lastFocusAutolearnResult.FocusLevel into the recipe's focuslevel value and returns
            // the patched snapshot, otherwise it returns null. Either way the mode goes back to
            // ConfigurationOffline.
            lock (this)
            {
                newJobIfNeeded = null;
                if (DeviceInternalMode != InternalModes.ConfigurationImageAutolearn)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new InvalidOperationException("Internal mode: " + DeviceInternalMode);
                }
                if (keepResult)
                {
                    var xmlPhotoAutoLearn = new XmlDocument();
                    xmlPhotoAutoLearn.PreserveWhitespace = true;
                    xmlPhotoAutoLearn.Load(_jobSerializedBeforeImageAutolearn);
                    var xPathToRecipe = "/job/task/att/imageacquisitionsettings/imageacquisitionrecipe[@paramId='" + _focusAutolearnStartRecipe.ParamId + "']";
                    var recipeNode = xmlPhotoAutoLearn.SelectSingleNode(xPathToRecipe);
                    // A recipe ParamId missing from the snapshot throws here and leaves the mode
                    // in ConfigurationImageAutolearn.
                    if (recipeNode == null) throw new InvalidOperationException("Recipe not found: " + xPathToRecipe);
                    var valueNode = recipeNode.SelectSingleNode("./focuslevel/value");
                    valueNode.InnerText = _lastFocusAutolearnResult.FocusLevel.ToString();

                    var resultStream = new System.IO.MemoryStream();
                    xmlPhotoAutoLearn.Save(resultStream);
                    newJobIfNeeded = resultStream;
                }
                DeviceInternalMode = InternalModes.ConfigurationOffline;
            }
        }
        /// <summary>
        /// Aborts whichever image autolearn is running without producing a job. For each running
        /// collector it first joins the thread, then tells the device to stop. A failed remote stop
        /// is only logged, and the mode returns to ConfigurationOffline in any case.
        /// </summary>
        public void ImageAutolearnStop()
        {
            lock (this)
            {
                if (DeviceInternalMode != InternalModes.ConfigurationImageAutolearn)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new InvalidOperationException("Internal mode: " + DeviceInternalMode);
                }
                // The two kinds of session share one mode value, so the running collector thread
                // is what tells photometry from focus.
                if (isCollectorRunning(ThreadTypes.PhotoAutoLearnCollector))
                {
                    stopThreadSynch(ThreadTypes.PhotoAutoLearnCollector);
                    ReturnType result;
                    callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StopPhotometryAutolearn"), timeout_ms: _timeoutDefaultMs, outParamMarshaller: out result);
                    if (result != ReturnType.success)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "StopPhotometryAutolearn failed: " + result);
                    }
                }
                if (isCollectorRunning(ThreadTypes.FocusAutoLearnCollector))
                {
                    stopThreadSynch(ThreadTypes.FocusAutoLearnCollector);
                    ReturnType result;
                    callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StopFocusAutolearn"), timeout_ms: _timeoutDefaultMs, outParamMarshaller: out result);
                    if (result != ReturnType.success)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "StopFocusAutolearn failed: " + result);
                    }
                }
                DeviceInternalMode = InternalModes.ConfigurationOffline;
            }
        }
        /// <summary>
        /// True only between a successful photometry or focus start and the matching End or
        /// ImageAutolearnStop.
        /// </summary>
        public bool ImageAutolearnPending
        {
            get
            {
                lock (this)
                    return DeviceInternalMode == InternalModes.ConfigurationImageAutolearn;
            }
        }


        /// <summary>
        /// Begins code autolearn on a region of interest. A wrong mode throws, but a null roi or
        /// recipe, a null serialized ROI, a null current job, or a device refusal each return
        /// false. It returns true only once the device has started and the collector is running.
        /// </summary>
        public bool CodeAutolearnStart(IImageAcquisitionRecipeBase recipe, IRoiBase roi)
        {
            lock (this)
            {
                if (DeviceInternalMode != InternalModes.ConfigurationOffline)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new InvalidOperationException("Internal mode: " + DeviceInternalMode);
                }

                if (roi == null)
                    return false;

                if (recipe == null) return false;

                // Stored before any of the checks below, so it is overwritten even when the method
                // later returns false.
                _codeAutolearnStartRecipe = recipe;
                bool retVal = false;
                var serializedRoi = roi.Serialize();
                // All three symbology families are searched by default.
                bool include1D = true;
                bool include2D = true;
                var includePostal = true;
                // For a device whose FamilyName contains "M120" and whose ModelName is longer than
                // six characters with '1' at index 4, only 1D codes are searched. The length test
                // keeps the index read inside the string.
                if (((IIVSModel)Device).FamilyName.Contains("M120") && ((IIVSModel)Device).ModelName.Length > 6 && ((IIVSModel)Device).ModelName[4] == '1')
                {
                    include2D = false;
                    includePostal = false;
                }

                if (serializedRoi == null)
                {
                    Diagnostics.Logger.log(logLevels.Error, "Stream is null.");
                    return retVal;
                }
                // The ROI and the current job are written to verbose log files only. The job is
                // not kept, unlike the image autolearn snapshot.
                Diagnostics.Logger.logFile(logLevels.Verbose, "LastCodeAutolearnRoiStream.xml", serializedRoi.ToArray());
                var currentJob = getCurrentJob();
                if (currentJob == null)
                {
                    return retVal;
                }
                Diagnostics.Logger.logFile(logLevels.Verbose, "LastDeviceConfigurationBeforeCodeAutolearnStart.xml", currentJob.ToArray());

                // The mode is set before the device call and set back to ConfigurationOffline if
                // the start fails, so a false return leaves the client as it found it.
                DeviceInternalMode = InternalModes.ConfigurationCodeAutolearn;
                if (!(codeAutolearnStart(include1D, include2D, includePostal, recipe.ParamId, serializedRoi)))
                {
                    DeviceInternalMode = InternalModes.ConfigurationOffline;
                    return retVal;
                }
                retVal = true;
                return retVal;
            }
        }
        /// <summary>
        /// Builds the start parameters, sends them to StartCodeAutolearnWithImage with a null
        /// image, and launches the collector only on success. The lock is re-entrant, so taking it
        /// again under CodeAutolearnStart's lock does not block.
        /// </summary>
        private bool codeAutolearnStart(bool include1D, bool include2D, bool includePostal, int iarID, MemoryStream serializedRoi)
        {
            lock (this)
            {
                var codeAutolearnStartParameters = new StartCodeAutolearnParameters()
                {
                    Include1D = include1D,
                    Include2D = include2D,
                    IncludePostal = includePostal,
                    IarId = iarID
                };
                // ToArray copies the whole buffer whatever the stream's position is.
                codeAutolearnStartParameters.XmlRoi = serializedRoi.ToArray();
                // Cleared before each start so the null-or-empty test in CodeAutolearnStop
                // reflects only this session.
                _partialCodeAutolearnXml = null;

                ReturnType result;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StartCodeAutolearnWithImage"),
                    codeAutolearnStartParameters, (Image)null, _timeoutDefaultMs, out result);
                if (result != ReturnType.success)
                {
                    return false;
                }
                startThread(ThreadTypes.CodeAutoLearnCollector, false);
                return true;
            }
        }
        /// <summary>
        /// Restarts the code autolearn collector and raises CodeAutolearnNextEvent, without
        /// checking the mode. Any exception is logged and not rethrown. retVal is set before the
        /// event, so a throwing handler still yields true.
        /// </summary>
        public bool CodeAutolearnNext()
        {
            bool retVal;
            lock (this)
            {
                retVal = false;
                try
                {
                    startThread(ThreadTypes.CodeAutoLearnCollector, false);
                    retVal = true;
                    if (CodeAutolearnNextEvent != null)
                    {
                        CodeAutolearnNextEvent();
                    }
                }
                catch (Exception ex)
                {
                    Diagnostics.Logger.log(logLevels.Error, "ClientManager: ", ex.ToString());
                }
            }
            return retVal;
        }
        /// <summary>
        /// Stop Collector
        /// </summary>
        public bool CodeAutolearnStop(out bool needEnd)
        {
            // Stops the code autolearn collector without waiting for it, then asks the device to
            // stop. needEnd reports whether CodeAutolearnEnd must follow, and the return value
            // reports whether the remote stop succeeded.
            lock (this)
            {
                needEnd = true;
                var retVal = true;

                if (DeviceInternalMode != InternalModes.ConfigurationCodeAutolearn)
                {
                    // Unlike the other mode checks, this one throws without logging.
                    throw new InvalidOperationException("Status is not code autolearn.");
                }
                stopThreadAsync(ThreadTypes.CodeAutoLearnCollector);
                ReturnType result;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StopCodeAutolearn"), timeout_ms: _timeoutDefaultMs, outParamMarshaller: out result);
                // A failed stop raises CodeAutolearnStopEvent with false but does not return
                // early. The event is raised again with true below, so handlers see false and then
                // true.
                if (result != ReturnType.success)
                {
                    if (CodeAutolearnStopEvent != null)
                    {
                        CodeAutolearnStopEvent(false);
                    }
                    Diagnostics.Logger.log(logLevels.Error, "Cannot stop code autolearn.");
                    retVal = false;
                }
                // With no partial XML, null or zero length, there is nothing to end: needEnd
                // becomes false and the mode returns to ConfigurationOffline. Otherwise the mode
                // stays ConfigurationCodeAutolearn so CodeAutolearnEnd can still run.
                if (_partialCodeAutolearnXml == null)
                {
                    needEnd = false;
                    DeviceInternalMode = InternalModes.ConfigurationOffline;
                }
                else if (_partialCodeAutolearnXml.Length == 0)
                {
                    needEnd = false;
                    DeviceInternalMode = InternalModes.ConfigurationOffline;
                }
                if (CodeAutolearnStopEvent != null)
                {
                    CodeAutolearnStopEvent(true);
                }
                return retVal;
            }
        }
        /// <summary>
        /// Saves code autolearn configuration fragment to the device or discards it
        /// </summary>
        public void CodeAutolearnEnd(enumCodeAutolearnEndModes endModes, out System.IO.MemoryStream newJob)
        {
            // Finishes code autolearn on the device with the given end mode and returns the job
            // the device reports. On a failed end it raises CodeAutolearnErrorEvent, leaves newJob
            // null and still returns to ConfigurationOffline.
            lock (this)
            {
                newJob = null;
                if (DeviceInternalMode != InternalModes.ConfigurationCodeAutolearn)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Status is not code autolearn.");
                    throw new InvalidOperationException("Status is not code autolearn.");
                }

                EndCodeAutolearnResult autolearnResult;
                // The local end-mode enum is cast straight to the Thrift enum, so their numeric
                // values must match.
                var endCodeAutolearnParameters = new EndCodeAutolearnParameters() { EndMode = (CodeAutolearnEndMode)endModes };
                // Uses _timeoutCodeAutolearnEnd_ms, not the default timeout.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("EndCodeAutolearn"),
                    args: endCodeAutolearnParameters, timeout_ms: _timeoutCodeAutolearnEnd_ms, outParamMarshaller: out autolearnResult);

                if (autolearnResult.ReturnType != ReturnType.success)
                {
                    Diagnostics.Logger.log(logLevels.Error, "EndCodeAutolearn returned: " + autolearnResult.ReturnType);
                    if (CodeAutolearnErrorEvent != null)
                    {
                        CodeAutolearnErrorEvent();
                    }
                    DeviceInternalMode = InternalModes.ConfigurationOffline;
                    return;
                }

                bool compressionSupported;
                // Whether the device supports FileCompression decides how XmlJob is turned into a
                // stream below.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("IsFunctionalityImplemented"),
                    args: "FileCompression", timeout_ms: _timeoutDefaultMs, outParamMarshaller: out compressionSupported);

                MemoryStream job = null;

                // A zero-length XmlJob is never passed to zipFileToMemoryStream. It becomes an
                // empty stream, so newJob is non-null but empty.
                if (autolearnResult.XmlJob.Length > 0 && compressionSupported)
                {
                    job = zipFileToMemoryStream(new MemoryStream(autolearnResult.XmlJob));
                }
                else
                {
                    job = new MemoryStream(autolearnResult.XmlJob);
                }

                _diagnostics.Logger.logFile(logLevels.Information, "ConfigurationOnDeviceAfterCodeAutolearn.xml", job.ToArray());
                newJob = job;
                DeviceInternalMode = InternalModes.ConfigurationOffline;
            }
        }

        /// <summary>
        /// Asks the device for an extra image at full scale, or at scale 10 when scaled acquisition
        /// is supported, serialScaled is true and a serial port connection exists. It returns the
        /// converted bitmap stream without publishing it, and throws when the result is not
        /// success.
        /// </summary>
        public System.IO.MemoryStream GetExtraImage(IImageAcquisitionRecipeBase recipe, bool serialScaled = true)
        {
            lock (this)
            {
                short scale = 100;

                // Ignore scaling settings in Code Autolearn launcher view and use MAXIMUM
                // Ignore scaling settings in Photo Autolearn launcher view and use MAXIMUM
                // Ignore scaling settings in Focus Autolearn launcher view and use MAXIMUM
                bool scaleSupported;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("IsFunctionalityImplemented"),
                    args: "ScaledAcquireImage", timeout_ms: _timeoutDefaultMs, outParamMarshaller: out scaleSupported);

                if (scaleSupported)
                {
                    if (serialScaled)
                    {
                        // Without a serial port connection the scale stays 100 even when scaling
                        // is supported and requested.
                        scale = ((Device as IVSDevice).AsSerialPortConnection != null) ? (short)10 : (short)100;
                    }
                }

                GetExtraImageResult res;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetExtraImage"),
                    args: scale, timeout_ms: TIMEOUT_ACQUIREIMAGE_MS, outParamMarshaller: out res);

                if (res.ReturnType != ReturnType.success)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Result is not success");
                    throw new InvalidOperationException("Result is not success");
                }

                double multiplier_width = 1;
                double multiplier_height = 1;

                // scale is always 10 or 100 here. At 10 the multipliers map the reduced image back
                // to the recipe's cropping region size. For example, a 2000x1000 region returned
                // as 200x100 gives multipliers of 10 and 10.
                if (scale != 100)
                {
                    multiplier_width = (double)recipe.CroppingRegion.Width / (double)res.Image.Width;
                    multiplier_height = (double)recipe.CroppingRegion.Height / (double)res.Image.Height;
                }

                return bitmapSourceStreamFromImage(res.Image, multiplier_width: multiplier_width, multiplier_height: multiplier_height);
            }
        }
        /// <param name="recipe">One can set the CroppingRegion to shorter one</param>
        public System.IO.MemoryStream AcquireImage(IImageAcquisitionRecipeBase recipe, bool serialScaled = true, bool sendResult = true)
        {
            // Acquires one image with the given recipe, using the same scale rule as GetExtraImage
            // plus an optional focus line. It returns the converted bitmap and, when sendResult is
            // true, also publishes it with the image's PPI and field of view.
            lock (this)
            {
                short scale = 100;

                // Ignore scaling settings in Code Autolearn launcher view and use MAXIMUM
                // Ignore scaling settings in Photo Autolearn launcher view and use MAXIMUM
                // Ignore scaling settings in Focus Autolearn launcher view and use MAXIMUM
                bool scaleSupported;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("IsFunctionalityImplemented"),
                    args: "ScaledAcquireImage", timeout_ms: _timeoutDefaultMs, outParamMarshaller: out scaleSupported);

                // -1 is sent when there is no serial port connection or that connection does not
                // need a focus line. Otherwise the configured line index is sent.
                short focusLine = -1;
                var vsDevice = Device as IVSDevice;
                if (vsDevice.AsSerialPortConnection != null && vsDevice.AsSerialPortConnection.IsFocusLineNeeded)
                {
                    focusLine = (short)vsDevice.AsSerialPortConnection.FocusLine;
                }

                if (scaleSupported)
                {
                    if (serialScaled)
                    {
                        scale = ((Device as IVSDevice).AsSerialPortConnection != null) ? (short)10 : (short)100;
                    }
                }

                AcquireImageResult res;
                // The arguments are passed by position: recipe ParamId, scale, focus line, then
                // timeout and the out result.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("AcquireImage"), recipe.ParamId, scale, focusLine, TIMEOUT_ACQUIREIMAGE_MS, out res);


                if (res.ReturnType != ReturnType.success)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Result is not success.");
                    throw new InvalidOperationException("Result is not success.");
                }

                double multiplier_width = 1;
                double multiplier_height = 1;

                // The multipliers follow the same rule as in GetExtraImage.
                if (scale != 100)
                {
                    multiplier_width = (double)recipe.CroppingRegion.Width / (double)res.Image.Width;
                    multiplier_height = (double)recipe.CroppingRegion.Height / (double)res.Image.Height;
                }

                // The returned stream is the same object placed in IarImage and ImagesResult, so
                // the caller and subscribers share it.
                var iBitmapsource = bitmapSourceStreamFromImage(res.Image, multiplier_width: multiplier_width, multiplier_height: multiplier_height);

                if (sendResult)
                {
                    var imagesResult = new List<MemoryStream>();

                    imagesResult.Insert(0, iBitmapsource);

                    // IarImageScaled is true only when scale is not 100. A null focus line from
                    // the device stays null instead of becoming an empty stream.
                    var dd = new DeviceData()
                    {
                        IarId = recipe.ParamId,
                        PhaseInfo = null,
                        ImageInfo = new Managers.ImageInfo()
                        {
                            Ppi = res.ImagePpi,
                            FovInfo = new Managers.FovInfoData()
                            {
                                HeightMm = res.Fov.HeightMm,
                                WidthMm = res.Fov.WidthMm
                            }
                        },
                        IarImage = iBitmapsource,
                        IarImageScaled = (scale == 100) ? false : true,

                        ImageFocusLine = res.ImageFocusLine == null ? null : new MemoryStream(res.ImageFocusLine),

                        ToolsResults = null,
                        ImagesResult = imagesResult,
                        ResultsSchema = vsDevice.SchemaResults
                    };
                    DelegatesUtilities.InvokeSyncOnInvocationList(ReceivedNewDataFromDevice, dd);
                }
                return iBitmapsource;
            }
        }
        #region Vision device commands
        /// <summary>
        /// Reset device and apply the configuration from Cyclone Device XMl to the device
        /// </summary>
        public void Reset()
        {
            // Sends Reset with noEventsCancel set and suppressNotifications cleared, and throws
            // with the result when it is not success.
            lock (this)
            {
                ReturnType result;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("Reset"), timeout_ms: _timeoutDefaultMs, outParamMarshaller: out result, noEventsCancel: true, suppressNotifications: false);
                if (result != ReturnType.success)
                {
                    throw new InvalidOperationException("Reset failed: " + result);
                }
            }
        }
        /// <summary>
        /// Reset slave device and apply the configuration from Cyclone Device XMl to the slave device
        /// </summary>
        public void ResetSlave(IClusterIdentifier clusterIndentifier)
        {
            // Checks that the device implements ResetSlave, throwing NotSupportedException if not.
            // It then resets the slave at the cluster's reading point network address using
            // _timeoutDefaultSlaveCallMs, and throws when the result is not success.
            lock (this)
            {
                ReturnType result;
                bool resetSlaveSupported;

                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("IsFunctionalityImplemented"),
                    args: "ResetSlave", timeout_ms: _timeoutDefaultMs, outParamMarshaller: out resetSlaveSupported);

                if (!resetSlaveSupported)
                {
                    throw new NotSupportedException("ResetSlave is not supported by the device.");
                }
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("ResetSlave"),
                    args: clusterIndentifier.ClusterReadingPointNetAddress, timeout_ms: _timeoutDefaultSlaveCallMs, outParamMarshaller: out result, noEventsCancel: true, suppressNotifications: false);

                if (result != ReturnType.success)
                {
                    throw new InvalidOperationException("ResetSlave failed: " + result);
                }
            }
        }
        #endregion
    }
}
