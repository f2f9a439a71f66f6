/*
 * Switches the device link between session modes. Each switch stops the collector threads of the
 * old mode, starts those of the new one and records DeviceInternalMode, which the net autoset
 * calls check before acting. Net autoset and the cluster, statistics and autoset polls call the
 * device's MatrixService through callOnBaseConfigurationServiceNew and pass the answers to the
 * listeners of their events. Every public method and every poll here takes the lock on this
 * client, so they never interleave with one another; the lock is reentrant, which lets
 * SetMonitorSettings call ChangeDeviceMonitorSessionMode. Images travel as the device's raw 8-bit
 * grey pixels, turned into BMP streams for listeners and built from bitmaps the other way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using DomainObjects.Devices;
using Managers;
using Managers.DevicesManager;
using NetworkServer.Thrift;
using Utilities;

namespace NetworkCore.Client
{
    /// <summary>
    /// The modes of the sessions and the collectors they run, the terminal stream, and the images
    /// exchanged with the device.
    /// </summary>
    internal partial class ThriftMatrixClient
    {
        /// <summary>
        /// The collectors that a configuration mode runs.
        /// </summary>
        private static readonly ThreadTypes[] CONFIGURATION_MODE_COLLECTORS =
        {
            ThreadTypes.ImagesResultsCollector, ThreadTypes.LiveOfflineCollector,
            ThreadTypes.ContinuousOfflineCollector, ThreadTypes.ContinuousLiveOfflineCollector
        };

        /// <summary>
        /// The cluster table last polled, to tell when the topology changes.
        /// </summary>
        private string _lastClusterTopology;

        private ILogger Logger
        {
            get { return _diagnostics.Logger; }
        }

        #region Session modes

        /// <summary>
        /// Switches a configuration session between offline and the run modes: the collector of
        /// the new mode polls the device's images and results. Modes entered by their own start
        /// calls (autolearn, recording, net autoset, recalibration) are left by their own stop
        /// calls, so the mode cannot change from them here.
        /// </summary>
        public bool ChangeDeviceConfigurationSessionMode(IImageAcquisitionRecipeBase recipe, ConfigurationModes configurationMode, IEnumerable<IImageAcquisitionRecipeBase> recipies = null)
        {
            // The lock is held across stopping and starting collectors, so no other mode change or
            // poll of this client runs between the stop and the new DeviceInternalMode.
            lock (this)
            {
                // Only a configuration session already in one of the six run or offline modes may
                // switch. From net autoset, for instance, the call logs and returns false without
                // touching any collector.
                if (ServiceType != ConnectionModes.Configuration || !isRunOrOffline(DeviceInternalMode))
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    return false;
                }

                // Each running collector of the old mode is stopped and waited for before anything
                // new starts. Going from Run to LiveOffline, for example, stops
                // ImagesResultsCollector and then starts LiveOfflineCollector.
                foreach (ThreadTypes collector in CONFIGURATION_MODE_COLLECTORS.Where(isCollectorRunning))
                {
                    stopThreadSynch(collector);
                }

                // In each case the recipe fields are set before the collector starts, and
                // DeviceInternalMode is set only after startThread.
                switch (configurationMode)
                {
                    case ConfigurationModes.Offline:
                        DeviceInternalMode = InternalModes.ConfigurationOffline;
                        return true;
                    case ConfigurationModes.Run:
                        startThread(ThreadTypes.ImagesResultsCollector);
                        DeviceInternalMode = InternalModes.ConfigurationRun;
                        return true;
                    case ConfigurationModes.LiveRun:
                        startThread(ThreadTypes.ImagesResultsCollector);
                        DeviceInternalMode = InternalModes.ConfigurationLiveRun;
                        return true;
                    case ConfigurationModes.LiveOffline:
                        _liveOfflineRecipe = recipe;
                        startThread(ThreadTypes.LiveOfflineCollector);
                        DeviceInternalMode = InternalModes.ConfigurationLiveOffline;
                        return true;
                    case ConfigurationModes.ContinuousOffline:
                        // Its collector has the device process each cycle without handing anything
                        // over; the cycle's image and results are collected from the device as in Run.
                        _continuousLiveOfflineRecipies = recipies;
                        startThread(ThreadTypes.ContinuousOfflineCollector);
                        startThread(ThreadTypes.ImagesResultsCollector);
                        DeviceInternalMode = InternalModes.ConfigurationContinuousOffline;
                        return true;
                    case ConfigurationModes.ContinuousLiveOffline:
                        // This takes the same recipe list as ContinuousOffline, but
                        // ImagesResultsCollector is not started: only
                        // ContinuousLiveOfflineCollector runs.
                        _continuousLiveOfflineRecipies = recipies;
                        startThread(ThreadTypes.ContinuousLiveOfflineCollector);
                        DeviceInternalMode = InternalModes.ConfigurationContinuousLiveOffline;
                        return true;
                    // An unknown mode leaves the session offline, with its collectors already
                    // stopped above, and reports false.
                    default:
                        DeviceInternalMode = InternalModes.ConfigurationOffline;
                        return false;
                }
            }
        }

        /// <summary>
        /// Polling runs the collectors the monitor settings enable; Idle stops them.
        /// </summary>
        public bool ChangeDeviceMonitorSessionMode(MonitorModes monitorMode, MonitorSettings monitorSettings)
        {
            lock (this)
            {
                // Outside a monitor session the call fails before the settings are stored.
                if (ServiceType != ConnectionModes.Monitor)
                {
                    _diagnostics.Logger.log(logLevels.Error, "No monitor session.");
                    return false;
                }

                // The settings are kept even when the switch is to Idle.
                _monitorSettings = monitorSettings;
                // Both monitor collectors are stopped and waited for, so any call here restarts
                // them with the new settings.
                foreach (ThreadTypes collector in new[] { ThreadTypes.ImagesResultsCollector, ThreadTypes.StatisticsDiagnosticsCollector }.Where(isCollectorRunning))
                {
                    stopThreadSynch(collector);
                }

                // Any mode other than Polling counts as idle.
                if (monitorMode != MonitorModes.Polling)
                {
                    DeviceInternalMode = InternalModes.MonitorIdle;
                    return true;
                }

                if (monitorSettings.ImagesAndResultsTransferEnabled)
                {
                    startThread(ThreadTypes.ImagesResultsCollector);
                }
                if (monitorSettings.StatisticsDiagnosticsTransferEnabled)
                {
                    // A poll timeout of zero or less keeps the collector's current interval. A
                    // positive one, say 2000, makes the collector run every 2000 ms.
                    if (monitorSettings.StatisticsDiagnosticsPollTimeout > 0)
                    {
                        _workInfos[ThreadTypes.StatisticsDiagnosticsCollector].SleepTime = (int)monitorSettings.StatisticsDiagnosticsPollTimeout;
                    }
                    startThread(ThreadTypes.StatisticsDiagnosticsCollector);
                }
                // Polling is recorded even when neither transfer is enabled and no collector runs.
                DeviceInternalMode = InternalModes.MonitorPolling;
                return true;
            }
        }

        /// <summary>
        /// New settings apply at once to a polling monitor session.
        /// </summary>
        public bool SetMonitorSettings(MonitorSettings settings)
        {
            lock (this)
            {
                // A polling session restarts its collectors through the mode change, which takes
                // this same lock again on the same thread.
                if (DeviceInternalMode == InternalModes.MonitorPolling)
                {
                    return ChangeDeviceMonitorSessionMode(MonitorModes.Polling, settings);
                }
                // Otherwise the settings are only stored, and no collector is touched.
                _monitorSettings = settings;
                return true;
            }
        }

        /// <summary>
        /// A null mode matches none of these and yields false.
        /// </summary>
        private static bool isRunOrOffline(InternalModes? mode)
        {
            return mode == InternalModes.ConfigurationOffline || mode == InternalModes.ConfigurationRun
                || mode == InternalModes.ConfigurationLiveRun || mode == InternalModes.ConfigurationLiveOffline
                || mode == InternalModes.ConfigurationContinuousOffline || mode == InternalModes.ConfigurationContinuousLiveOffline;
        }

        #endregion

        #region Net autoset

        public bool StartNetAutoset()
        {
            lock (this)
            {
                // Net autoset starts only from ConfigurationOffline. A wrong mode throws, where
                // the session mode changes return false.
                if (DeviceInternalMode != InternalModes.ConfigurationOffline)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new InvalidOperationException("Internal mode: " + DeviceInternalMode);
                }
                bool started;
                // The device's answer decides. When it refuses, no collector starts and the mode
                // stays offline.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("StartNetAutoset"), _timeoutDefaultMs, out started);
                if (!started)
                {
                    return false;
                }
                startThread(ThreadTypes.NetAutosetCollector);
                DeviceInternalMode = InternalModes.ConfigurationNetAutoset;
                return true;
            }
        }

        public bool AbortNetAutoset()
        {
            lock (this)
            {
                if (DeviceInternalMode != InternalModes.ConfigurationNetAutoset)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Internal mode: " + DeviceInternalMode);
                    throw new InvalidOperationException("Internal mode: " + DeviceInternalMode);
                }
                // The progress collector is told to stop, without waiting, before the device is
                // asked to abort.
                stopThreadAsync(ThreadTypes.NetAutosetCollector);
                bool aborted;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("AbortNetAutoset"), _timeoutDefaultMs, out aborted);
                // Offline is set even when the device reports that the abort failed; the caller
                // learns this only from the returned value.
                DeviceInternalMode = InternalModes.ConfigurationOffline;
                return aborted;
            }
        }

        /// <summary>
        /// Reports the progress in percent; at 100 the autoset has ended.
        /// </summary>
        private void pollNetAutoset()
        {
            lock (this)
            {
                short progress;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("NetAutosetProgress"), _timeoutDefaultMs, out progress);
                // Every poll reports its progress, the final one included. At 100 or more the
                // collector stops, the session returns offline, and NetAutosetEnd follows that
                // last progress event.
                DelegatesUtilities.InvokeSyncOnInvocationList(NetAutosetProgress, (int)progress);
                if (progress >= 100)
                {
                    stopThreadAsync(ThreadTypes.NetAutosetCollector);
                    DeviceInternalMode = InternalModes.ConfigurationOffline;
                    DelegatesUtilities.InvokeSyncOnInvocationList(NetAutosetEnd);
                }
            }
        }

        #endregion

        #region Cluster table, statistics and diagnostics

        /// <summary>
        /// A master's slaves take the Detected flags and serial numbers of the device's cluster
        /// table (by net address), an undetected one its expected serial number (which the cluster
        /// setup's Apply keeps); the ClusterTopologyRefreshed listeners are told when the table or
        /// a slave's detection changes.
        /// </summary>
        private void pollClusterTable()
        {
            lock (this)
            {
                ClusterTable table;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetClusterTable"), _timeoutDefaultMs, out table);
                // A table without a slave list counts as empty, so every slave then reads as
                // undetected.
                List<ClusterSlaveDevice> devices = table.ClusterDevices ?? new List<ClusterSlaveDevice>();
                // The table is compared through the concatenated ToString text of master and
                // slaves; a null master adds nothing.
                string topology = (table.Master == null ? "" : table.Master.ToString())
                    + string.Concat(devices.Select(slave => slave.ToString()));
                bool detectionChanged = false;
                // Only a device acting as master has slaves to update. Any other device skips the
                // loop but still tracks the topology text.
                var master = (Device as IVSDevice).AsMaster as Managers.Devices.IVSMaster;
                foreach (Managers.Devices.IVSSlave slave in master == null ? new Managers.Devices.IVSSlave[0] : master.ClusterSlaves.OfType<Managers.Devices.IVSSlave>())
                {
                    // A slave matches the first table entry that is Detected and has its cluster
                    // reading point net address. An entry at that address with Detected false does
                    // not count.
                    ClusterSlaveDevice detected = devices.FirstOrDefault(device => device.Detected && device.Netaddress == slave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress);
                    // With no match the slave takes its expected serial number, so while it stays
                    // undetected later polls find nothing changed.
                    string serialNumber = detected == null ? slave.Theorical.ExpectedSerialNumber : detected.SerialNumber;
                    // A slave is written, and counted as changed, only when its detection or
                    // serial number differs from what it already holds.
                    if (slave.IsDetected != (detected != null) || slave.DetectedSerialNumber != serialNumber)
                    {
                        slave.IsDetected = detected != null;
                        slave.DetectedSerialNumber = serialNumber;
                        detectionChanged = true;
                    }
                }
                // On the first poll the previous topology is null, so only a detection change
                // fires the event. After that, a detection change or a different topology text
                // fires it, at most once per poll.
                if (detectionChanged || (_lastClusterTopology != null && topology != _lastClusterTopology))
                {
                    DelegatesUtilities.InvokeSyncOnInvocationList(ClusterTopologyRefreshed);
                }
                // The text is stored after every poll, so each comparison is with the poll just
                // before.
                _lastClusterTopology = topology;
            }
        }

        private void pollStatisticsDiagnostics()
        {
            lock (this)
            {
                byte[] statistics;
                byte[] diagnostics;
                // Statistics are fetched before diagnostics, and both reach the listeners together
                // in one event.
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetStatistics"), _timeoutDefaultMs, out statistics);
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetDiagnostics"), _timeoutDefaultMs, out diagnostics);
                DelegatesUtilities.InvokeSyncOnInvocationList<IStatisticsDiagnosticsData>(ReceivedNewStatisticsDiagnosticsDataFromDevice, new StatisticsDiagnosticsData
                {
                    StatisticsStream = fromDeviceFile(statistics),
                    DiagnosticsStream = fromDeviceFile(diagnostics)
                });
            }
        }

        #endregion

        #region Terminal

        /// <summary>
        /// The device's terminal, a text stream on TERMINAL_PORT; false when it does not answer.
        /// </summary>
        public bool OpenTerminalStream(out Stream terminalStream)
        {
            lock (this)
            {
                terminalStream = null;
                // Any earlier terminal connection is closed first, so the client holds at most
                // one.
                closeTerminalConnection();
                try
                {
                    _terminalClient = new TcpClient();
                    // The terminal uses the main online endpoint's address with its own port.
                    _terminalClient.Connect(_mainOnlineDeviceEndPoint.Address, TERMINAL_PORT);
                    // The stream belongs to the TcpClient kept in _terminalClient, and closing
                    // that client ends the stream.
                    terminalStream = _terminalClient.GetStream();
                    return true;
                }
                catch (SocketException ex)
                {
                    // A failed connect is logged, the half-opened client is dropped, and the call
                    // reports false with a null stream. Exceptions other than SocketException pass
                    // to the caller.
                    _diagnostics.Logger.log(logLevels.Error, "Cannot open terminal: " + ex.Message);
                    closeTerminalConnection();
                    return false;
                }
            }
        }

        #endregion

        #region Images

        /// <summary>
        /// Decodes the image the device holds as extra image (the one last acquired or set) and,
        /// with sendResult, hands the results to the ReceivedNewDataFromDevice listeners on the
        /// given image (their result image); with sendImage they bring the device's own image as
        /// a new one, else none: they are the results of an image already shown.
        /// </summary>
        public void GetResultOnExtraImage(IImageAcquisitionRecipeBase recipe, MemoryStream lastExtraImageBitmapMemoryStream, bool sendResult = true, bool serialScaled = true, bool sendImage = false)
        {
            lock (this)
            {
                var vsDevice = Device as IVSDevice;
                // A factor other than 100 marks the results as scaled and has the device image
                // stretched back to the cropping region.
                var request = new ResultRequest() { ScalingFactor = 100, FocusLine = -1 };
                // The smaller factor 10 is requested only when scaling is wanted, the device is
                // linked over a serial port, and it reports the ScaledAcquireImage functionality.
                if (serialScaled && vsDevice.AsSerialPortConnection != null && HasFunctionalityImplemented("ScaledAcquireImage"))
                {
                    request.ScalingFactor = 10;
                }

                ResultResponse response;
                callOnBaseConfigurationServiceNew(typeof(MatrixService.Client).GetMethod("GetResultOnExtraImage"), request, recipe.ParamId, TIMEOUT_GETRESULTONEXTRAIMAGE_MS, _timeoutGetResultOnExtraImageMs, out response);
                // Any answer other than OK is logged and thrown, even with sendResult false, so
                // listeners get no results from a failed call.
                if (response.ReturnType != ReturnType.OK)
                {
                    _diagnostics.Logger.log(logLevels.Error, "GetResultOnExtraImage returned " + response.ReturnType);
                    throw new InvalidOperationException("GetResultOnExtraImage returned " + response.ReturnType);
                }
                // With sendResult false the call only has the device compute results on its extra
                // image.
                if (!sendResult)
                {
                    return;
                }

                MemoryStream image = lastExtraImageBitmapMemoryStream;
                // The device's image replaces the given stream only with sendImage and only when
                // the response carries at least one image; the first image is used.
                if (sendImage && response.ImagesResult != null && response.ImagesResult.Count > 0)
                {
                    Image deviceImage = response.ImagesResult.First();
                    // At full scale the resolution stays at 96 dpi. When scaled, each axis
                    // multiplier is the cropping size over the received size: a 1280-wide region
                    // sent as 128 pixels gives 10, so the image shows as wide as the region. A
                    // device image without its pixels yields a null stream.
                    image = request.ScalingFactor == 100 ? bitmapSourceStreamFromImage(deviceImage, 1, 1) : bitmapSourceStreamFromImage(deviceImage,
                        (double)recipe.CroppingRegion.Width / deviceImage.Width, (double)recipe.CroppingRegion.Height / deviceImage.Height);
                }
                var deviceData = new DeviceData()
                {
                    IarId = recipe.ParamId,
                    PhaseInfo = new PhaseInfo() { PhaseId = response.PhaseId },
                    ImageInfo = new Managers.ImageInfo()
                    {
                        Ppi = response.ImagePpi,
                        FovInfo = new Managers.FovInfoData() { HeightMm = response.Fov.HeightMm, WidthMm = response.Fov.WidthMm },
                        ProcessingTimeMs = response.ProcessingTimeMs
                    },
                    IarImage = sendImage ? image : null,
                    IarImageScaled = request.ScalingFactor != 100,
                    ImageFocusLine = null,
                    ToolsResultsStream = response.Result == null || response.Result.Length == 0 ? null : new MemoryStream(response.Result),
                    ImagesResult = new List<MemoryStream> { image },
                    ResultsSchema = vsDevice.SchemaResults
                };
                DelegatesUtilities.InvokeSyncOnInvocationList<IDeviceData>(ReceivedNewDataFromDevice, deviceData);
            }
        }

        /// <summary>
        /// The device's 8-bit grey image as a BMP stream. Its resolution is 96 dpi divided by the
        /// multipliers, so an image scaled down on the device shows at the size of its cropping
        /// region. Null for an image without its pixels.
        /// </summary>
        private MemoryStream bitmapSourceStreamFromImage(Image image, double multiplier_width, double multiplier_height)
        {
            // Missing pixels, fewer bytes than Width times Height, or a non-positive size give
            // null rather than a partial image.
            if (image == null || image.RawData == null || image.RawData.Length < image.Width * image.Height || image.Width <= 0 || image.Height <= 0)
            {
                return null;
            }
            // These are the BMP file header (14 bytes), the BITMAPINFOHEADER (40 bytes) and a
            // 256-entry palette of 4 bytes each, 1078 bytes in all before the pixels.
            const int HEADERS = 14 + 40 + 256 * 4;
            // This is about 3779.5 pixels per metre, the BMP unit for 96 dpi.
            const double PIXELS_PER_METER_AT_96_DPI = 96 / 0.0254;
            // Each BMP row is padded to a multiple of 4 bytes: width 10 gives a stride of 12 and 2
            // padding bytes per row.
            int stride = (image.Width + 3) / 4 * 4;
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write((byte)'B');
            writer.Write((byte)'M');
            // The file size is the headers plus the padded rows; a 10x2 image gives 1078 + 24 =
            // 1102.
            writer.Write(HEADERS + stride * image.Height);
            writer.Write(0);
            // The pixel data starts right after the headers and the palette.
            writer.Write(HEADERS);
            writer.Write(40);
            writer.Write(image.Width);
            // A negative height stores the rows top-down, as the device sends them.
            writer.Write(-image.Height);
            // The header declares one plane, 8 bits per pixel, no compression, and then the size
            // of the pixel data.
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write(0);
            writer.Write(stride * image.Height);
            // The resolution is divided by the multipliers: 1 keeps 3780 pixels per metre, and 10
            // gives 378.
            writer.Write((int)Math.Round(PIXELS_PER_METER_AT_96_DPI / multiplier_width));
            writer.Write((int)Math.Round(PIXELS_PER_METER_AT_96_DPI / multiplier_height));
            // The header declares that 256 palette colours are used and that all of them are
            // important (0).
            writer.Write(256);
            writer.Write(0);
            // Entry i holds blue, green and red all equal to i with a zero reserved byte, so pixel
            // value i shows as grey level i.
            for (int grey = 0; grey < 256; grey++)
            {
                writer.Write((byte)grey);
                writer.Write((byte)grey);
                writer.Write((byte)grey);
                writer.Write((byte)0);
            }
            var padding = new byte[stride - image.Width];
            // Rows are copied one by one from the tightly packed raw data, each followed by
            // padding up to the stride.
            for (int row = 0; row < image.Height; row++)
            {
                writer.Write(image.RawData, row * image.Width, image.Width);
                writer.Write(padding);
            }
            // Disposing the writer would close the stream, so the writer is only flushed. The
            // position is rewound so readers start at the BMP header.
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// A picture as the device's 8-bit grey image.
        /// </summary>
        private static Image imageFromBitmapSource(BitmapSource bitmapSource)
        {
            // Any pixel format is converted to Gray8, one byte per pixel.
            var grey = new FormatConvertedBitmap(bitmapSource, PixelFormats.Gray8, null, 0);
            var rawData = new byte[grey.PixelWidth * grey.PixelHeight];
            // The stride equals the width because Gray8 has one byte per pixel. The rows come out
            // packed without padding, the RawData layout that bitmapSourceStreamFromImage reads.
            grey.CopyPixels(rawData, grey.PixelWidth, 0);
            return new Image() { Width = grey.PixelWidth, Height = grey.PixelHeight, RawData = rawData };
        }

        #endregion
    }
}
