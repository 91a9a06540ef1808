using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Selratia.Framework.WindowsProcess
{
    // used by PdfCreationRunner (and the desktop's PortProvider)
    /// <summary>
    /// Finds local TCP ports that no listener or open connection on this machine uses, so a child
    /// process can be started on one of them.
    /// </summary>
    public static class PortDetector
    {
        /// <summary>
        /// The free ports from startingPort up to 65535, in ascending order. The ports in use are
        /// read once, when the enumeration starts.
        /// </summary>
        public static IEnumerable<int> GetAvailablePorts(int startingPort)
        {
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();

            var usedPorts = new HashSet<int>(
                properties.GetActiveTcpConnections().Select(c => c.LocalEndPoint.Port)
                          .Concat(properties.GetActiveTcpListeners().Select(l => l.Port)));

            for (int port = startingPort; port <= 65535; port++)
            {
                if (!usedPorts.Contains(port))
                {
                    yield return port;
                }
            }
        }
    }
}
