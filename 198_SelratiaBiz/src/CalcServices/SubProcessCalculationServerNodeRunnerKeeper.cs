/*
 * Holds the child process runner, its status text and the lock object that
 * SubProcessCalculationServerNodeRunner reads and changes during start and stop.
 */
#region namspace

using Selratia.Framework.Synchronization;
using Selratia.Framework.WindowsProcess;

#endregion

namespace Selratia.Biz.CalcServices;

public class SubProcessCalculationServerNodeRunnerKeeper
{
    #region properties

    internal ChildProcessRunner ChildProcessRunner { get; set; }
    internal string Status { get; set; } = "";
    internal readonly LockObject ChildProcessRunnerLockObject = new LockObject();

    #endregion
}
