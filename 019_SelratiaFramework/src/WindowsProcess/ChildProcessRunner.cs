/*
 * Owns the lifetime of every child process created through it. It queues each
 * ChildProcessAbstraction and, when possible, adds each process to a Win32 job object, so children
 * can be cleaned up if this process ends. Dispose marks the runner disposed, disposes every queued
 * process and then the job. The retry helpers repeat a start function while it times out.
 */
using System.Collections.Concurrent;
using System.Diagnostics;

namespace Selratia.Framework.WindowsProcess
{
    using System;
    using System.Threading.Tasks;

    public class ChildProcessRunner : IDisposable
    {
        /// <summary>
        /// Entries are never dequeued, so processes replaced by restarts stay here and are disposed
        /// again on Dispose.
        /// </summary>
        private readonly ConcurrentQueue<ChildProcessAbstraction> childProcessAbstractions =
            new ConcurrentQueue<ChildProcessAbstraction>();

        public const double DefaultPortDetectionTimeout = 5;
        public const string DefaultAutoPortSelectionArgument = "--automatic-port-selection";
        /// <summary>
        /// Null when job creation failed; every use goes through ?. so the runner still works
        /// without it.
        /// </summary>
        private readonly Win32Job win32Job;
        internal bool Disposed { get; private set; }

        public ChildProcessRunner()
        {
            try
            {
                win32Job = new Win32Job();
            }
            catch (Exception ex)
            {
                Trace.TraceWarning(
                    $"Failed to initialize Win32 job object for child process cleanup. Child processes may not be terminated automatically if this process exits abnormally. Error: {ex}");
                win32Job = null;
            }
        }

        public IPreparedChildProcessInfo PrepareChildProcess(string executablePath, string workingDirectory = null)
        {
            return new ChildProcessPreparation(executablePath, workingDirectory, this);
        }

        public void Dispose()
        {
            // Set first, so a later registration disposes its process at once and TriggerRestart
            // stops instead of starting new processes.
            Disposed = true;
            foreach (var childProcessAbstraction in childProcessAbstractions)
                childProcessAbstraction.Dispose();
            win32Job?.Dispose();
        }

        public void RegisterChildProcessAbstraction(ChildProcessAbstraction childProcessAbstraction)
        {
            if (Disposed)
            {
                childProcessAbstraction.Dispose();
                return;
            }

            childProcessAbstractions.Enqueue(childProcessAbstraction);
        }

        public void TryRegisterWin32JobWatch(Process process)
        {
            // The process must already be started, because Handle is read here.
            this.win32Job?.AddProcess(process.Handle);
        }

        /// <summary>
        /// Only TimeoutException leads to another attempt; any other exception escapes at once.
        /// With 3 attempts that all time out, func runs 3 times and then a plain Exception is
        /// thrown; 0 attempts throws without calling func.
        /// </summary>
        public async Task<IChildProcess> WithRetryAsync(int numberOfAttempts, Func<ChildProcessRunner, Task<IChildProcess>> func)
        {
            for (int i = 0; i < numberOfAttempts; i++)
            {
                try
                {
                    return await func(this);
                }
                catch (TimeoutException)
                {
                }
            }

            throw new Exception($"Failed to start child process. Giving up after {numberOfAttempts} attempts.");
        }

        /// <summary>
        /// Synchronous twin of WithRetryAsync, with the same attempt counting and exception rules.
        /// </summary>
        public IChildProcess WithRetry(int numberOfAttempts, Func<ChildProcessRunner, IChildProcess> func)
        {
            for (int i = 0; i < numberOfAttempts; i++)
            {
                try
                {
                    return func(this);
                }
                catch (TimeoutException)
                {
                }
            }

            throw new Exception($"Failed to start child process. Giving up after {numberOfAttempts} attempts.");
        }
    }
}
