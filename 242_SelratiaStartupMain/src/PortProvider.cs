/*
 * Hands out ports from a concurrent queue that the static constructor fills once with at most 1000
 * ports from PortDetector; each port is dequeued only once.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Selratia.Framework.WindowsProcess;

namespace Selratia.Startup.Main;

public static class PortProvider
{
    private static readonly ConcurrentQueue<int> availablePorts;

    static PortProvider()
    {
        availablePorts = new ConcurrentQueue<int>();
        var nowUtc = DateTime.UtcNow;
        // The seed is milliseconds plus 1000 times seconds, so 12 s 345 ms gives 12345; Next then
        // picks a start value from 1000 to 8999.
        var randomStatic = new Random(nowUtc.Millisecond + 1000 * nowUtc.Second);
        var res = PortDetector.GetAvailablePorts(randomStatic.Next(1000, 9000)).Take(1000).ToArray();

        foreach (var port in res)
        {
            availablePorts.Enqueue(port);
        }
    }

    public static int GetNextAvailablePort()
    {
        if (availablePorts.TryDequeue(out var r))
        {
            return r;
        }

        // An empty queue gets one retry after 200 ms before the exception.
        Thread.Sleep(200);
        if (availablePorts.TryDequeue(out var r2))
        {
            return r2;
        }

        throw new Exception("Could not get port");
    }
}
