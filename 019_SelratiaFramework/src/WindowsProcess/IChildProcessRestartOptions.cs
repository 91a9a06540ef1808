namespace Selratia.Framework.WindowsProcess
{
    /// <summary>
    /// A fresh instance is passed to the restart callback on every exit, and ContinueRestarting
    /// starts as true.
    /// </summary>
    public interface IChildProcessRestartOptions
    {
        /// <summary>
        /// Boolean to turn off the restart mechanism if desired.
        /// </summary>
        bool ContinueRestarting { get; set; }
    }
}
