/*
 * Collects the port numbers of all active TCP listeners on this machine into a set.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace WebAppBridge.Utilities
{
    public class ActivePortLister : IActivePortLister
    {
        public HashSet<int> GetActiveTcpPorts()
        {
            HashSet<int> activePorts = new HashSet<int>();
            var properties = IPGlobalProperties.GetIPGlobalProperties();
            var tcpPorts = properties.GetActiveTcpListeners();
            foreach (var tcpEndpoint in tcpPorts)
            {
                // The set keeps one entry when several listeners share a port, such as IPv4 and
                // IPv6 listeners both on 7500.
                activePorts.Add(tcpEndpoint.Port);
            }
            return activePorts;
        }
    }
}
