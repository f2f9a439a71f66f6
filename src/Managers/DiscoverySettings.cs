using System;
using System.Collections.Generic;
using System.Net;
using Common.Enums;

namespace Managers
{
    /// <summary>
    /// Store the discovery settings that will be applied to the polling service and the serial port server.
    /// </summary>
    public class DiscoverySettings : ICloneable
    {
        public bool PollingEnabled { get; set; }

        public bool SerialDiscoveryEnabled { get; set; }

        public SerialDataBits SerialDataBitsSelected { get; set; }

        public SerialStopBits SerialStopBitsSelected { get; set; }

        public SerialParity SerialParitySelected { get; set; }

        public List<SerialBaudRate> SerialBaudRatesSelected { get; set; }

        /// <summary>
        /// Where the find and configuration requests are sent: the broadcast address by default,
        /// or one device's (or this machine's) address.
        /// </summary>
        public IPAddress DiscoveryAddress { get; set; } = IPAddress.Broadcast;

        /// <summary>
        /// A shallow copy: SerialBaudRatesSelected is the same List instance, so editing the
        /// clone's list also changes the original's.
        /// </summary>
        public object Clone()
        {
            return new DiscoverySettings
            {
                PollingEnabled = this.PollingEnabled,
                SerialDiscoveryEnabled = this.SerialDiscoveryEnabled,
                SerialDataBitsSelected = this.SerialDataBitsSelected,
                SerialStopBitsSelected = this.SerialStopBitsSelected,
                SerialParitySelected = this.SerialParitySelected,
                SerialBaudRatesSelected = this.SerialBaudRatesSelected,
                DiscoveryAddress = this.DiscoveryAddress
            };
        }
    }
}
