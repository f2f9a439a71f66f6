namespace Managers
{
    /// <summary>
    /// Progress of a running DPM autolearn, as the device reports it.
    /// </summary>
    public class DPMAutolearnProgressInfo
    {
        /// <summary>
        /// Percentage of the autolearn done (0-100).
        /// </summary>
        public int Progress { get; set; }
    }
}
