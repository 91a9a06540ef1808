/*
 * Wraps one operating-system process started from a ChildProcessPreparation. The constructor
 * builds the StartInfo, hooks the stdout and stderr handlers and registers the instance with the
 * runner, which disposes it at once if the runner is already disposed. It also hooks Exited to an
 * auto-restart callback when one is configured. Start launches the process, begins asynchronous
 * line reading and adds it to the runner's job object. Dispose removes the handlers, kills the
 * process and disposes it.
 */
namespace Selratia.Framework.WindowsProcess
{
    using System;
    using System.Diagnostics;

    public class ChildProcessAbstraction : IChildProcess
    {
        /// <summary>
        /// Owned by this instance; Kill and Dispose are called on it only from Dispose.
        /// </summary>
        private readonly Process process;
        private readonly ChildProcessRunner childProcessRunner;
        /// <summary>
        /// Handler attached to process.Exited when auto-restart is configured; null otherwise, or
        /// once it has been detached.
        /// </summary>
        private EventHandler processAutomaticReStarter;
        /// <summary>
        /// Checked once without the lock as a fast path and again inside the lock, so the kill and
        /// dispose steps run at most once.
        /// </summary>
        private bool disposed;
        private DataReceivedEventHandler stdOutDataReceivedEventHandler;
        private DataReceivedEventHandler stdErrorDataReceivedEventHandler;

        public void Dispose()
        {
            if (disposed)
                return;

            lock (this) // Guards against concurrent disposal of the process so that no exceptions are raised
            {
                if (!disposed)
                {
                    // Handlers are removed before Kill, so the exit caused by disposal does not
                    // trigger a restart and no more output callbacks run.
                    UnRegisterStdOutError();
                    UnRegisterAutomaticRestart();
                    try
                    {
                        // see https://docs.microsoft.com/de-de/dotnet/api/system.diagnostics.process.kill
                        process.Kill();
                        // Waits at most one second. Disposal continues even if the process has not
                        // exited by then.
                        process.WaitForExit(1000);
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                    process?.Dispose();
                    disposed = true;
                }
            }

            // Repeated calls do nothing, because each unregister method nulls the fields it
            // checks.
            UnRegisterAutomaticRestart();
            UnRegisterStdOutError();
        }

        public bool IsRunning
        {
            get
            {
                try
                {
                    // Process.Id throws if the process was never started, and GetProcessById
                    // throws if no process has that id; both cases map to false.
                    return !Process.GetProcessById(process.Id).HasExited;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Set by the preparation after port detection or a restart; null otherwise.
        /// </summary>
        public int? Port { get; internal set; }

        public ChildProcessAbstraction(ChildProcessPreparation childProcessPreparation)
        {
            process = new Process();
            childProcessRunner = childProcessPreparation.ChildProcessRunner;

            process.StartInfo = new ProcessStartInfo();
            process.StartInfo.FileName = childProcessPreparation.ExecutablePath;
            // UseShellExecute must be false for the stream redirection that RegisterStdOutError
            // may switch on.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.Arguments = childProcessPreparation.Arguments;

            if (childProcessPreparation.ExecutionDirectory != null)
                process.StartInfo.WorkingDirectory = childProcessPreparation.ExecutionDirectory;

            // Must run before Start, because the redirect flags are read from StartInfo when the
            // process launches.
            RegisterStdOutError(childProcessPreparation);

            // Registration happens before Start. If the runner is already disposed, this object is
            // disposed here and never tracked.
            childProcessRunner.RegisterChildProcessAbstraction(this);
            
            EnableAutomaticRestartIfNeeded(childProcessPreparation);
        }

        private void RegisterStdOutError(ChildProcessPreparation childProcessPreparation)
        {
            // EnableRaisingEvents is switched on only when at least one handler was supplied.
            if (childProcessPreparation.StdOutDataReceivedEventHandler != null ||
                childProcessPreparation.StdErrorDataReceivedEventHandler != null)
            {
                if (childProcessPreparation.StdOutDataReceivedEventHandler != null)
                {
                    stdOutDataReceivedEventHandler = childProcessPreparation.StdOutDataReceivedEventHandler;
                    process.OutputDataReceived += stdOutDataReceivedEventHandler;
                    process.StartInfo.RedirectStandardOutput = true;
                }

                if (childProcessPreparation.StdErrorDataReceivedEventHandler != null)
                {
                    stdErrorDataReceivedEventHandler = childProcessPreparation.StdErrorDataReceivedEventHandler;
                    process.ErrorDataReceived += stdErrorDataReceivedEventHandler;
                    process.StartInfo.RedirectStandardError = true;
                }

                process.EnableRaisingEvents = true;
            }
        }

        internal void UnRegisterStdOutError()
        {
            if (stdOutDataReceivedEventHandler != null || stdErrorDataReceivedEventHandler != null)
            {
                if (stdOutDataReceivedEventHandler != null)
                {
                    process.OutputDataReceived -= stdOutDataReceivedEventHandler;
                    stdOutDataReceivedEventHandler = null;
                }
                if (stdErrorDataReceivedEventHandler != null)
                {
                    process.ErrorDataReceived -= stdErrorDataReceivedEventHandler;
                    stdErrorDataReceivedEventHandler = null;
                }

                process.StartInfo.RedirectStandardOutput = false;
                process.StartInfo.RedirectStandardInput = false;
            }
        }

        private void EnableAutomaticRestartIfNeeded(ChildProcessPreparation childProcessPreparation)
        {
            // ReSharper disable once InvertIf
            if (childProcessPreparation.CustomAutoRestartAction != null)
            {
                // Runs on exit: stops output reading, then gives the custom action a fresh options
                // object whose ContinueRestarting defaults to true. When it stays true, a new
                // process is started with the same Port; otherwise this handler is detached.
                processAutomaticReStarter = (sender, args) =>
                {
                   UnRegisterStdOutError();

                    var restartOptions = new ChildProcessRestartOptions();

                    // ReSharper disable once PossibleNullReferenceException	=> we check before that Is not null
                    childProcessPreparation.CustomAutoRestartAction.Invoke(restartOptions);

                    if (restartOptions.ContinueRestarting)
                    {
                        // TriggerRestart creates a new ChildProcessAbstraction and points the
                        // mapper at it; this instance stays in the runner's queue.
                        childProcessPreparation.TriggerRestart(Port); // Start the child process again.
                        return;
                    }

                    UnRegisterAutomaticRestart();
                };

                // Process.Exited is raised only while EnableRaisingEvents is true.
                process.EnableRaisingEvents = true;
                process.Exited += processAutomaticReStarter;
            }
        }

        private void UnRegisterAutomaticRestart()
        {
            if (processAutomaticReStarter != null)
            {
                process.Exited -= processAutomaticReStarter;
                processAutomaticReStarter = null;
                process.EnableRaisingEvents = false;
            }
        }

        public void Start()
        {
            process.Start();

            // The handler fields are non-null only when the matching stream was redirected, and
            // BeginOutputReadLine and BeginErrorReadLine require that.
            if (stdOutDataReceivedEventHandler != null)
                process.BeginOutputReadLine();
            if (stdErrorDataReceivedEventHandler != null)
                process.BeginErrorReadLine();
            // process.Handle is only available after the process has started, so the job
            // registration comes last.
            childProcessRunner.TryRegisterWin32JobWatch(process);
        }
    }
}
