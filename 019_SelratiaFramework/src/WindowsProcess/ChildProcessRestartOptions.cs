/*
 * Options passed to the auto-restart callback; ContinueRestarting starts true, so a restart
 * happens unless the callback clears it.
 */
namespace Selratia.Framework.WindowsProcess
{
    public class ChildProcessRestartOptions : IChildProcessRestartOptions
    {
        public bool ContinueRestarting { get; set; }

        public ChildProcessRestartOptions()
        {
            this.ContinueRestarting = true;
        }
    }
}
