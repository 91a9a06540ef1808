using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Selratia.Framework.Architecture
{
    /// <summary>
    /// Finds this machine's IP address (the first IPv4 address of its host name) for usage records.
    /// A failed lookup is reported through the exception instead of being thrown.
    /// </summary>
    public static class IpAddressGetter
    {
        public static Tuple<string, Exception?> GetIpAddress()
        {
            try
            {
                var addresses = Dns.GetHostAddresses(Dns.GetHostName());
                var address = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)
                              ?? addresses.FirstOrDefault();
                return Tuple.Create<string, Exception?>(address?.ToString() ?? string.Empty, null);
            }
            catch (Exception ex)
            {
                return Tuple.Create<string, Exception?>(string.Empty, ex);
            }
        }
    }
}
