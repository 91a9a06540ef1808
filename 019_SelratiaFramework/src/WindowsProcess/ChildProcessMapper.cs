/*
 * Stable IChildProcess handed to callers. It forwards to the most recently started process, so an
 * automatic restart swaps the process underneath without callers needing a new reference.
 */
namespace Selratia.Framework.WindowsProcess
{
    public class ChildProcessMapper : IChildProcess
    {
        private IChildProcess currentChildProcess;

        public void Dispose()
        {
            currentChildProcess.Dispose();
        }

        /// <summary>
        /// False until a process has been set.
        /// </summary>
        public bool IsRunning => currentChildProcess != null && currentChildProcess.IsRunning;

        public int? Port => currentChildProcess?.Port;

        /// <summary>
        /// Called after each start, including restarts, so it replaces the previous target.
        /// </summary>
        public void SetCurrentChildProcess(ChildProcessAbstraction childProcessAbstraction)
        {
            currentChildProcess = childProcessAbstraction;
        }
    }
}
