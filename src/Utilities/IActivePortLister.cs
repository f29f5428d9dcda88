/*
 * Abstracts the lookup of active TCP listener ports, which PortFinder takes in its constructor.
 */
using System.Collections.Generic;

namespace WebAppBridge.Utilities
{
    public interface IActivePortLister
    {
        HashSet<int> GetActiveTcpPorts();
    }
}
