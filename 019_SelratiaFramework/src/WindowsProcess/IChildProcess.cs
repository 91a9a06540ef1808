namespace Selratia.Framework.WindowsProcess
{
    /// <summary>
    /// Handle to a started child. Port stays null until port detection has succeeded.
    /// </summary>
    public interface IChildProcess : System.IDisposable
    {
        bool IsRunning { get; }
        int? Port { get; }
    }
    
    /// <summary>
    /// First stage of the fluent setup, returned by ChildProcessRunner.PrepareChildProcess.
    /// </summary>
    public interface IPreparedChildProcessInfo
    {
        IChildProcessReadyForStart WithArguments(params string[] args);
        /// <summary>
        /// For the e2e test: simulates a start failure by throwing an exception of type T when func returns true
        /// </summary>
        IChildProcessReadyForStart SimulateFailure<T>(System.Func<bool> func) where T:System.Exception;
    }

    /// <summary>
    /// Defaults here are bound by the static type. Calls through this interface use its 5, not the
    /// value of ChildProcessRunner.DefaultPortDetectionTimeout.
    /// </summary>
    public interface IChildProcessReadyForStart : IPreparedChildProcessInfo
    {
        /// <summary>
        /// Returns once the process is launched, without waiting for any output.
        /// </summary>
        IChildProcess Start();

        /// <summary>
        /// Will read the Port from the child process generated output before returning.
        /// This way e.g. we can communicate with Desktop process, that is running shortly after the child process.
        /// Default timeout is 5 seconds.
        /// </summary>
        IChildProcess StartWithPortDetection(double timeoutInSeconds = 5, System.Action<string> failureAction = null);
        
        System.Threading.Tasks.Task<IChildProcess> StartWithPortDetectionAsync(double timeoutInSeconds = 5, System.Action<string> onFailure = null);
        
        /// <summary>
        /// Custom action is used to trigger the retry-mechanism, where you could exit with the EnvironmentManager.RestartForSelf() e.g.
        /// After receiving the exit code. Useful for special cases where you need to handle the exit codes and not always restart.
        /// </summary>
        IChildProcessReadyForStart RestartAutomatically(System.Action<IChildProcessRestartOptions> func);

        /// <summary>
        /// Register a custom event handler for the standard output (stdout)
        /// </summary>
        IChildProcessOnlyStart WithStdOutReader(System.Diagnostics.DataReceivedEventHandler eventHandler);
        /// <summary>
        /// Register a custom event handler for the standard error (stderr)
        /// </summary>
        IChildProcessOnlyStart WithStdErrorReader(System.Diagnostics.DataReceivedEventHandler eventHandler);
    }

    /// <summary>
    /// Reached after setting a stdout or stderr reader. Only a plain Start follows, because port
    /// detection installs its own readers.
    /// </summary>
    public interface IChildProcessOnlyStart
    {
        IChildProcess Start();
    }
}
