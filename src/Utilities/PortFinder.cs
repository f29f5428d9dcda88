/*
 * Chooses a TCP port that no active listener uses, searching upward from a start port and then
 * downward below it.
 */
using System.Net;

namespace WebAppBridge.Utilities
{
    public class PortFinder
    {
        private IActivePortLister activePortLister;

        public PortFinder(IActivePortLister? activePortLister = null)
        {
            if (activePortLister == null)
                this.activePortLister = new ActivePortLister();
            else
                this.activePortLister = activePortLister;
        }

        public int GetNextAvailablePort(int startingPort)
        {
            int port = startingPort;
            var activePorts = activePortLister.GetActiveTcpPorts();

            // With start 7500 and listeners on 7500 and 7501, the result is 7502.
            while (activePorts.Contains(port))
            {
                port += 1;
            }

            if (port > IPEndPoint.MaxPort)
            {
                // Past the highest port, the search goes down from one below the start; a result
                // of -1 means no free port was found.
                port = startingPort - 1;

                while (activePorts.Contains(port))
                {
                    port -= 1;
                }

                if (port < 0)
                    return -1;
            }

            return port;
        }
    }
}
