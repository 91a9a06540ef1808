/*
 * Holds the running flag, status strings, token sources and lock that
 * InProcessCalculationServerNodeRunner reads and writes, so this state lives apart from any single
 * runner.
 */
using Selratia.Framework.Synchronization;

namespace Selratia.Biz.CalcServices;

public class InProcessCalculationServerNodeRunnerKeeper
{
    internal bool AreServerAndNodeRunning { get; set; }

    internal string CurrentServerStatusString { get; set; } = "";

    internal string CurrentNodeStatusString { get; set; } = "";

    /// <summary>
    /// Initial sources exist only to be cancelled and disposed by the first start.
    /// </summary>
    internal CancellationTokenSource CancellationTokenSourceServer = new();
    internal CancellationTokenSource CancellationTokenSourceNode = new();
    internal readonly LockObject ServerNodeLockObject = new();

    public InProcessCalculationServerNodeRunnerKeeper()
    {
    }
}
