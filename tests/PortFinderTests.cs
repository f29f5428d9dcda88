/*
 * Checks PortFinder against a fake lister that reports a fixed set of taken ports, so the expected
 * results don't depend on the machine's real TCP ports.
 */
using System.Collections.Generic;
using System.Linq;

using WebAppBridge.Utilities;
using Xunit;

namespace WebAppBridge.Tests
{
    public class PortFinderTests
    {
        private class TakenPorts : IActivePortLister
        {
            private readonly HashSet<int> ports;

            internal TakenPorts(params int[] ports) => this.ports = new HashSet<int>(ports);

            public HashSet<int> GetActiveTcpPorts() => ports;
        }

        [Fact]
        public void SkipsTakenPorts()
        {
            // 7500 and 7501 are taken, so 7502 is returned; 7503 being taken never matters.
            Assert.Equal(7502, new PortFinder(new TakenPorts(7500, 7501, 7503)).GetNextAvailablePort(7500));
        }

        [Fact]
        public void LooksBelowTheStartWhenEveryPortAboveIsTaken()
        {
            // Range(65528, 8) minus 65528 marks 65529 through 65535 as taken, so nothing from
            // 65530 upward is free and the search must find 65528 below the start.
            var taken = new TakenPorts(Enumerable.Range(65528, 8).Where(port => port != 65528).ToArray());
            Assert.Equal(65528, new PortFinder(taken).GetNextAvailablePort(65530));
        }
    }
}
