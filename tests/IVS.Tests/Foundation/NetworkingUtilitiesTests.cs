/*
 * Checks the subnet comparison and broadcast calculation on IPv4 addresses, including a missing
 * mask and a mask of the other family.
 */
using System;
using System.Net;
using Utilities;
using Xunit;

namespace IVS.Tests.Foundation
{
    /// <summary>
    /// Subnet rules used when devices are discovered and their addresses are checked.
    /// </summary>
    public class NetworkingUtilitiesTests
    {
        [Fact]
        public void SameNetwork_ComparesTheAddressesUnderTheMask_AndIsFalseWithoutAMask()
        {
            IPAddress mask = IPAddress.Parse("255.255.255.0");

            Assert.True(NetworkingUtilities.SameNetwork(IPAddress.Parse("192.168.3.10"), IPAddress.Parse("192.168.3.250"), mask));
            Assert.False(NetworkingUtilities.SameNetwork(IPAddress.Parse("192.168.3.10"), IPAddress.Parse("192.168.4.10"), mask));
            Assert.True(NetworkingUtilities.SameNetwork(IPAddress.Parse("192.168.3.10"), IPAddress.Parse("192.168.4.10"), IPAddress.Parse("255.255.0.0")));
            // A null mask gives false even for two identical addresses.
            Assert.False(NetworkingUtilities.SameNetwork(IPAddress.Parse("192.168.3.10"), IPAddress.Parse("192.168.3.10"), null));
        }

        [Fact]
        public void GetBroadcastAddress_SetsTheHostBits_AndRejectsAMaskOfAnotherFamily()
        {
            Assert.Equal(IPAddress.Parse("10.1.255.255"), NetworkingUtilities.GetBroadcastAddress(IPAddress.Parse("10.1.2.3"), IPAddress.Parse("255.255.0.0")));
            // An IPv6 mask with an IPv4 address throws ArgumentException instead of giving a
            // result.
            Assert.Throws<ArgumentException>(() => NetworkingUtilities.GetBroadcastAddress(IPAddress.Parse("10.1.2.3"), IPAddress.Parse("ffff:ffff::")));
        }
    }
}
