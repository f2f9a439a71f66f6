namespace Managers
{
    /// <summary>
    /// Settings for how the monitor receives data from a device.
    /// </summary>
    public class MonitorSettings
    {
        /// <summary>
        /// Scaling factor as a percentage (0-100)
        /// </summary>
        public byte PercentScaleFactor { get; set; }

        /// <summary>
        /// Enable transfering images and results from device to monitor.
        /// </summary>
        public bool ImagesAndResultsTransferEnabled { get; set; }

        /// <summary>
        /// Enable transfering diagnostics and statistics from device to monitor.
        /// </summary>
        public bool StatisticsDiagnosticsTransferEnabled { get; set; }

        /// <summary>
        /// Diagnostics and statistics polling timeout for monitor in ms.
        /// </summary>
        public uint StatisticsDiagnosticsPollTimeout { get; set; }
    }
}
