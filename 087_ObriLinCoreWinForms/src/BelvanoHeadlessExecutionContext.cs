/*
 * Provides an execution context for work without a window, seeded from the global info. Its
 * constructor stores a capture of the current .NET ExecutionContext in the current context data
 * and makes that data current. On dispose it writes the thread's principal and cultures back into
 * that info before the base cleanup.
 */
using System.Threading;

using ObriLin.Core.Threading;

namespace ObriLin.Core.WinForms
{
    public class BelvanoHeadlessExecutionContext : RamphastosExecutionContext
    {
        private RamphastosExecutionContextInfo contextInfo;

        public BelvanoHeadlessExecutionContext()
          : base(WinFormsMainThreadGrabThreadInformation.GetGlobalExecutionContextInfo())
        {
            this.contextInfo = RamphastosExecutionContext.GetExecutionContextData();
            // The capture reflects the constructing thread at this moment.
            this.contextInfo.SetExecutionContext(ExecutionContext.Capture());
            RamphastosExecutionContext.SetExecutionContextData(this.contextInfo);
            if (RamphastosConfig.TryUpdateMainExecutionContextPrincipal)
            {
                // When the info raises ThreadInformationChanged, the UI-thread timer is started so
                // the main thread can copy the values.
                this.contextInfo.ThreadInformationChanged += TriggerGrabThreadInformation;
            }
        }

        private void TriggerGrabThreadInformation(object sender)
        {
            WinFormsMainThreadGrabThreadInformation.TriggerGrabThreadInformation();
        }

        private void TakePrincipalAndCulture()
        {
            this.contextInfo.UpdateThreadInformation(
                      Thread.CurrentPrincipal,
                      Thread.CurrentThread.CurrentCulture, Thread.CurrentThread.CurrentUICulture);
        }

        public sealed override void Dispose()
        {
            // Takes the disposing thread's principal, culture and UI culture before the base
            // cleanup runs.
            this.TakePrincipalAndCulture();
            base.Dispose();
        }
    }
}
