/*
 * Runs liquid-lens recalibration polling and factory-default restore for a Matrix device through
 * Thrift calls on its configuration service. Each call of pollLqlRecalibration fetches the current
 * recalibration result, sends any in-progress or final image to ReceivedNewDataFromDevice, and on
 * finish, error or an unexpected status stops the LQLRecalibrationCollector thread and sets the
 * internal mode back to ConfigurationOffline. It reads _startLqlRecalibrationRecipe, so that
 * recipe must be set before polling starts. Every public and polling entry point locks on the
 * instance itself, so these calls never overlap one another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Security.Cryptography;
using ApplicationDiagnostics;
using BaseInterfaces;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects.Devices;
using Managers.DeviceCommunicationInterface.Base;
using Managers.DevicesManager;
using Managers.LiquidLensRecalibration;
using Microsoft.Win32;
using NetworkServer;
using NetworkServer.Thrift;
using Newtonsoft.Json;
using Thrift.Protocol;
using Thrift.Transport;
using Utilities;

namespace NetworkCore.Client
{
    /// <summary>
    /// Implements the device communications for a Matrix device via TCP/IP.
    /// </summary>
    internal partial class ThriftMatrixClient : IDeviceCommunicationInterface, Managers.ILqlRecalibrationAPI, Managers.IRestoreFactoryDefaultsAPI
    {

        /// <summary>
        /// Tracks the client's current activity on the device; code in this file sets it back to
        /// ConfigurationOffline when recalibration ends, and reads it to gate factory restore.
        /// </summary>
        private enum InternalModes
        {
            ConfigurationOffline = 0,
            ConfigurationRun,
            ConfigurationLiveRun,
            ConfigurationLiveOffline,
            ConfigurationContinuousOffline,
            ConfigurationContinuousLiveOffline,
            ConfigurationNetAutoset,
            ConfigurationCodeAutolearn,
            ConfigurationImageAutolearn,
            ConfigurationDPMAutolearn,
            ConfigurationRecordingImages,
            ConfigurationLQLRecalibration,
            MonitorIdle,
            MonitorPolling,
            // Outside every internal mode: the only state, besides no session, in which backup and restore run.
            None
        }

        /// <summary>
        /// Names the background collector threads that stopThreadAsync can stop; this file stops
        /// only LQLRecalibrationCollector.
        /// </summary>
        private enum ThreadTypes
        {
            ImagesResultsCollector,
            PhotoAutoLearnCollector,
            FocusAutoLearnCollector,
            CodeAutoLearnCollector,
            ClusterTableCollector,
            StatisticsDiagnosticsCollector,
            NetAutosetCollector,
            DPMAutoLearnCollector,
            LiveOfflineCollector,
            ContinuousOfflineCollector,
            ContinuousLiveOfflineCollector,
            LQLRecalibrationCollector
        }

        #region private members
        /// <summary>
        /// One polling pass: it picks a scale factor, fetches one recalibration result and acts on
        /// its status, so progress is tracked only by repeated calls.
        /// </summary>
        private void pollLqlRecalibration()
        
        {
            lock (this)
            {
                // 100 is the unscaled scale factor. Any other value marks the image as scaled, and
                // the width and height ratios below are computed only in that case.
                short scaleFactor = 100;
                // The capability check is repeated on every pass, so the scale factor follows what
                // the device reports at that moment.
                this.callOnBaseConfigurationServiceNew(
                    typeof(MatrixService.Client).GetMethod(nameof(MatrixService.Client.IsFunctionalityImplemented)),
                    "ScaledAcquireImage", _timeoutDefaultMs, out bool isSupported, false, true);
                if (isSupported)
                {
                    // A serial link gets scale factor 10 only when the device reports
                    // ScaledAcquireImage support. Otherwise the request stays at 100, so the image
                    // is treated as unscaled.
                    scaleFactor = (Device as IVSDevice).AsSerialPortConnection != null ? (short)10 : (short)100;
                }

                this
                    .callOnBaseConfigurationServiceNew(
                        typeof(MatrixService.Client).GetMethod(nameof(MatrixService.Client.GetLqlRecalibrationResult)),
                        scaleFactor, _timeoutDefaultMs, out LqlRecalibrationResult recalibrationResult,
                        false, true);

                // A null result stops the collector thread but, unlike the error status, raises no
                // error event and leaves DeviceInternalMode unchanged.
                if (recalibrationResult == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, $"Lql recalibration result is null.");
                    this.stopThreadAsync(ThreadTypes.LQLRecalibrationCollector);
                    return;
                }

                // Indicates the ratio of scale down for the image while IAR image was acquired.
                var widthScale = 1d;
                var heightScale = 1d;

                // Only ErrorOccurred, Finished and the default branch end the session; InProgress
                // leaves the thread running for the next pass.
                switch (recalibrationResult.Status)
                {
                    case LqlRecalibrationStatus.ErrorOccurred:
                        _diagnostics.Logger.log(logLevels.Error, $"Lql recalibration error.");
                        this.stopThreadAsync(ThreadTypes.LQLRecalibrationCollector);
                        DelegatesUtilities.InvokeSyncOnInvocationList(EventOnLqlRecalibrationError);
                        this.DeviceInternalMode = InternalModes.ConfigurationOffline;
                        break;
                    case LqlRecalibrationStatus.InProgress:
                        // An in-progress result may carry no image; then nothing is forwarded and
                        // the pass just returns.
                        if (recalibrationResult.ImageResult != null)
                        {
                            // The ratios are the cropping region size over the returned image
                            // size. For example, a 1280 by 960 region returned as a 128 by 96
                            // image gives widthScale and heightScale of 10; at scale factor 100
                            // both stay 1.
                            if (scaleFactor != 100)
                            {
                                widthScale = (double) this._startLqlRecalibrationRecipe.CroppingRegion.Width /
                                             recalibrationResult.ImageResult.Width;
                                heightScale = (double) this._startLqlRecalibrationRecipe.CroppingRegion.Height /
                                              recalibrationResult.ImageResult.Height;
                            }

                            // An image with empty raw data raises no ReceivedNewDataFromDevice
                            // event.
                            if (recalibrationResult.ImageResult.RawData.Length != 0)
                            {
                                var imageData = new DeviceData
                                {
                                    IarId       = this._startLqlRecalibrationRecipe.ParamId,
                                    PhaseInfo   = null,
                                    ImageInfo   = null,
                                    IarImage    = bitmapSourceStreamFromImage(recalibrationResult.ImageResult, widthScale, heightScale),
                                    IarImageScaled = scaleFactor != 100,
                                    ImageFocusLine = null,
                                    ToolsResults   = null,
                                    ImagesResult   = null,
                                    ResultsSchema  = (Device as IVSDevice).SchemaResults
                                };
                                DelegatesUtilities.InvokeSyncOnInvocationList(ReceivedNewDataFromDevice, imageData);
                            }
                        }

                        break;
                    case LqlRecalibrationStatus.Finished:
                        // The thread stop is requested before listeners are told, and the stopped
                        // event fires before the final image is forwarded, so listeners see the
                        // result first.
                        this.stopThreadAsync(ThreadTypes.LQLRecalibrationCollector);

                        // Distances go into the Partial part and standard deviations into the
                        // Final part of the result handed to EventOnLqlRecalibrationStopped.
                        var lqlRecalibrationResult = new LiquidLensRecalibrationResult();
                        lqlRecalibrationResult.Partial.PerceivedReadingDistanceMm =
                            recalibrationResult.PerceivedReadingDistanceMm;
                        lqlRecalibrationResult.Partial.ReadingDistanceMm = recalibrationResult.ReadingDistanceMm;
                        lqlRecalibrationResult.Final.PerceivedReadingDistanceSd =
                            recalibrationResult.PerceivedReadingDistanceSd;
                        lqlRecalibrationResult.Final.ReadingDistanceAfterRecalibrationSd =
                            recalibrationResult.ReadingDistanceAfterRecalibrationSd;
                        lqlRecalibrationResult.Final.ReadingDistanceSd =
                            recalibrationResult.ReadingDistanceSd;
                        DelegatesUtilities.InvokeSyncOnInvocationList(EventOnLqlRecalibrationStopped, lqlRecalibrationResult);

                        // The final image is forwarded only if present and non-empty, scaled the
                        // same way as in-progress images.
                        if (recalibrationResult.ImageResult != null && recalibrationResult.ImageResult.RawData.Length != 0)
                        {
                            if (scaleFactor != 100)
                            {
                                widthScale = (double)this._startLqlRecalibrationRecipe.CroppingRegion.Width /
                                             recalibrationResult.ImageResult.Width;
                                heightScale = (double)this._startLqlRecalibrationRecipe.CroppingRegion.Height /
                                              recalibrationResult.ImageResult.Height;
                            }

                            var imageData = new DeviceData
                            {
                                IarId          = this._startLqlRecalibrationRecipe.ParamId,
                                PhaseInfo      = null,
                                ImageInfo      = null,
                                IarImage       = bitmapSourceStreamFromImage(recalibrationResult.ImageResult, widthScale,
                                    heightScale),
                                IarImageScaled = scaleFactor != 100,
                                ImageFocusLine = null,
                                ToolsResults   = null,
                                ImagesResult   = null,
                                ResultsSchema  = (Device as IVSDevice).SchemaResults
                            };
                            DelegatesUtilities.InvokeSyncOnInvocationList(ReceivedNewDataFromDevice, imageData);
                        }

                        // The mode goes back to ConfigurationOffline only after the event and the
                        // image have been delivered.
                        this.DeviceInternalMode = InternalModes.ConfigurationOffline;
                        break;
                    // Any other status is logged as unexpected and ends the session like an error,
                    // but raises no error event.
                    default:
                        _diagnostics.Logger.log(logLevels.Error, $"Lql recalibration not expected result.");
                        this.stopThreadAsync(ThreadTypes.LQLRecalibrationCollector);
                        this.DeviceInternalMode = InternalModes.ConfigurationOffline;
                        break;
                }
            }
        }
        #endregion private members


        /// <summary>
        /// Reads the device's allowed minimum and maximum liquid-lens correction under the instance
        /// lock and copies both into a new info object.
        /// </summary>
        public LiquidLensCorrectionInfo GetLiquidLensCorrectionInfo()
        {
            lock (this)
            {
                this.callOnBaseConfigurationServiceNew(
                    typeof(MatrixService.Client).GetMethod(nameof(MatrixService.Client.GetMinMaxLqlCorrection)),
                    _timeoutDefaultMs, out MinMaxLqlCorrection minMaxCorrection,
                    false, true);

                return new LiquidLensCorrectionInfo
                {
                    MaxCorrection = minMaxCorrection.MaxCorrection,
                    MinCorrection = minMaxCorrection.MinCorrection
                };
            }
        }

        /// <summary>
        /// Wraps one stream as the only entry, named "Dummy", of a zip archive.
        /// </summary>
        private static MemoryStream memoryStreamToZipFile(MemoryStream m)
        {
            return CompressionUtilities.CompressStreamsToZipStream(new Dictionary<string, MemoryStream>
                                                          {
                                                            {"Dummy", m}
                                                          });
        }

        /// <summary>
        /// Returns the stream of the first archive entry, so it reverses memoryStreamToZipFile for
        /// a single-entry archive; First throws if the archive has no entries.
        /// </summary>
        private static MemoryStream zipFileToMemoryStream(MemoryStream m)
        {
            return CompressionUtilities.Unzip(m).First().Value;
        }

        public void RestoreFactoryDefaults()
        {
            lock (this)
            {
                // Only a null mode or ConfigurationOffline passes; any other mode is logged and
                // rejected with NotImplementedException before the device is called.
                if (this.DeviceInternalMode != null && this.DeviceInternalMode != InternalModes.ConfigurationOffline)
                {
                    _diagnostics.Logger.log(logLevels.Error, $"Internal mode: {DeviceInternalMode}");
                    throw new NotImplementedException();
                }
                // Asks the device to restore its default system settings.
                this.callOnBaseConfigurationServiceNew(
                    typeof(MatrixService.Client).GetMethod(nameof(MatrixService.Client.RestoreDefaults)),
                    RestoreDefaultsEnum.DefaultSystemSettings,
                    _timeoutDefaultMs, out ReturnType returnType, true, true);

                // Any return other than Success is logged and thrown as NotImplementedException,
                // so callers see a failed restore as an exception.
                if (returnType != ReturnType.Success)
                {
                    _diagnostics.Logger.log(logLevels.Error, $"Restore factory defaults failed.");
                    throw new NotImplementedException();
                }
            }
        }
    }
}
