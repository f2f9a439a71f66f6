using System;
using System.Linq;
using System.Net;

namespace Utilities
{
    /// <summary>
    /// IPv4 and IPv6 helpers for working out broadcast addresses and subnet membership.
    /// </summary>
    public static class NetworkingUtilities
    {
        public static IPAddress GetBroadcastAddress(IPAddress address, IPAddress mask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = mask.GetAddressBytes();

            // The address and the mask must be the same family. Mixing IPv4 and IPv6 throws.
            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new System.ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
            }
            return new IPAddress(broadcastAddress);
        }


        /// <summary>
        /// Returns true if the two IPs are in the same network for the given network mask.
        /// </summary>
        /// <param name="ip1"></param>
        /// <param name="ip2"></param>
        /// <param name="networkMask"></param>
        /// <returns></returns>
        public static bool SameNetwork(IPAddress ip1, IPAddress ip2, IPAddress networkMask)
        {
            // ips that were not assigned yet were assigned a mask of 0.0.0.0 => broadcast address is also 0.0.0.0
            if (networkMask == null) return false;

            var bAddress1 = NetworkingUtilities.GetBroadcastAddress(ip1, networkMask);
            var bAddress2 = NetworkingUtilities.GetBroadcastAddress(ip2, networkMask);

            // if all union coordinates have the same value, than these ips belong to the same network group.
            for (int i = 0; i < bAddress1.GetAddressBytes().Count(); i++)
            {
                if (bAddress1.GetAddressBytes()[i] != bAddress2.GetAddressBytes()[i])
                    return false;
            }
            return true;
        }
    }
}
