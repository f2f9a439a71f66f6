/*
 * Carries a device serial number and a configuration string for an IP change, with a Success flag
 * that starts false and is set by callers afterwards.
 */
namespace Managers
{
    internal class ChangeDeviceIPActivity
    {
        internal ChangeDeviceIPActivity(string serialNumber, string configurationString)
        {
            this.SerialNumber = serialNumber;
            this.ConfigurationString = configurationString;
            this.Success = false;
        }

        internal string SerialNumber { get; private set; }

        internal bool Success { get; set; }

        internal string ConfigurationString { get; private set; }
    }
}
