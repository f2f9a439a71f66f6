using BaseInterfaces.Enums;

namespace Common.Helpers.Converters
{
    /// <summary>
    /// Tells the views whether the job may be edited in the configuration mode the device is in.
    /// </summary>
    public class AdjustabilityConverter
    {
        static AdjustabilityConverter()
        {
            Current = new AdjustabilityConverter();
        }

        private AdjustabilityConverter()
        {
            CurrentConfigurationMode = ConfigurationModes.Offline;
        }

        /// <summary>
        /// The single shared instance.
        /// </summary>
        public static AdjustabilityConverter Current { get; private set; }

        /// <summary>
        /// The configuration mode the views were last told the device is in.
        /// </summary>
        public ConfigurationModes CurrentConfigurationMode { get; set; }

        /// <summary>
        /// True while the device's job is not running (one of the offline modes), so the job may be
        /// edited; false while it runs or is busy.
        /// </summary>
        public bool Mode
        {
            get
            {
                switch (CurrentConfigurationMode)
                {
                    case ConfigurationModes.Offline:
                    case ConfigurationModes.LiveOffline:
                    case ConfigurationModes.ContinuousOffline:
                    case ConfigurationModes.ContinuousLiveOffline:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
