/*
 * Offsets the local clock by a difference measured against a public NTP pool. Each construction
 * starts a background query whose result is written to a static field shared by all instances.
 * Until that query finishes, or if any step fails, the offset keeps its previous value (zero at
 * first). Until then, the time properties return system time plus that offset.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Time;

public class NtpDateTimeAdapter : IDateTimeAdapter
{
    /// <summary>
    /// Milliseconds added to system time. Because the field is static, any instance's measurement
    /// affects every instance.
    /// </summary>
    private static int diff;

    public NtpDateTimeAdapter()
    {
        // The call is not awaited, so the constructor returns before the query completes.
        GetNetworkTimeUtcAsync();
    }

    private static async void GetNetworkTimeUtcAsync()
    {
        await Task.Run(() =>
            {
                try
                {
                    const byte leapIndicator = 0;
                    const byte versionNumber = 3;
                    const byte mode = 3; // Client mode
                    // The first byte packs the leap indicator in bits 6-7, the version in bits 3-5
                    // and the mode in bits 0-2: 0<<6 | 3<<3 | 3 = 27.
                    const byte li_vn_mode = (byte)((leapIndicator << 6) | (versionNumber << 3) | mode);

                    byte[] ntpRequestData = new byte[48]; // NTP request size
                    ntpRequestData[0] = li_vn_mode; // Set first byte

                    IPAddress[] ipAddresses;

                    try
                    {
                        const string ntpServer = "pool.ntp.org";
                        ipAddresses = Dns.GetHostEntry(ntpServer).AddressList;
                    }
                    catch (SocketException)
                    {
                        // Failing name resolution leaves the offset unchanged.
                        return; // exit as operation timedout or computer is not connected to internet.
                    }

                    // Uses the first resolved address and the standard NTP UDP port.
                    var endpoint = new IPEndPoint(ipAddresses[0], 123);
                    var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    try
                    {
                        socket.Connect(endpoint);
                        // A three-second receive timeout bounds the wait, and the reply overwrites
                        // the request buffer in place.
                        socket.ReceiveTimeout = 3000;
                        socket.Send(ntpRequestData);
                        socket.Receive(ntpRequestData);
                        socket.Close();
                    }
                    catch (SocketException)
                    {
                        return;
                    }

                    // We are calculating DateTime from Receive Timestamp in the response.
                    ulong data1 = ntpRequestData[40];
                    ulong data2 = ntpRequestData[41];
                    ulong data3 = ntpRequestData[42];
                    ulong data4 = ntpRequestData[43];
                    ulong time1 = (data1 << 24) | (data2 << 16) | (data3 << 8) | data4; // Long and Unauthenticated

                    ulong data5 = ntpRequestData[44];
                    ulong data6 = ntpRequestData[45];
                    ulong data7 = ntpRequestData[46];
                    ulong data8 = ntpRequestData[47];
                    ulong time2 = (data5 << 24) | (data6 << 16) | (data7 << 8) | data8; // Fractional and Unauthenticated

                    // Bytes 40 to 47 hold whole seconds since 1900 followed by a 32-bit binary
                    // fraction. Dividing the fraction by 2^32 scales it to milliseconds, so a
                    // fraction of 0x80000000 adds 500 ms.
                    ulong milliseconds = (time1 * 1000) + (time2 * 1000 / 0x100000000L);

                    var networkDateTime = new DateTime(1900, 1, 1).AddMilliseconds((long)milliseconds);

                    // Interlocked.Exchange replaces the stored value, so each constructed instance
                    // overwrites the shared static offset with its latest measurement.
                    Interlocked.Exchange(ref diff, (int)(networkDateTime - DateTime.UtcNow).TotalMilliseconds);
                }
                catch (Exception)
                {
                }
            }
        ).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public DateTime UtcNow => DateTime.UtcNow.AddMilliseconds(diff);

    /// <inheritdoc />
    public DateTime Now => DateTime.Now.AddMilliseconds(diff);

    /// <inheritdoc />
    public DateTime Today => Now.Date;
}
