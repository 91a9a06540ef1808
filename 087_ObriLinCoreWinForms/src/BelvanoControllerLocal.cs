/*
 * Builds a controller that keeps one execution-context info object across the controllers of a
 * window and runs every command under it. The static constructor runs the UI-thread timer setup
 * when the config flag is on. A new controller either inherits the previous controller's info or
 * fetches the global one, makes it current and hooks its change event to the timer trigger.
 */
namespace ObriLin.Core.WinForms
{
using System.Threading;
using System.Threading.Tasks;

using ObriLin.Core;
using ObriLin.Core.Threading;

public sealed class BelvanoControllerLocal<T> : RamphastosController<T>
     where T : ObriLin.Core.Sync.RamphastosSyncClient, new()
{
    /// <summary>
    /// Each distinct T runs this once, so Init may be called several times; after the first call it
    /// returns early.
    /// </summary>
    static BelvanoControllerLocal()
    {
        if (RamphastosConfig.TryUpdateMainExecutionContextPrincipal)
        {
            WinFormsMainThreadGrabThreadInformation.Init();
        }
    }

    public BelvanoControllerLocal(
        RamphastosWindowModel windowModel, IRamphastosViewClient belvanoViewClient,
        IRamphastosController previousController, bool loadingFromSession = false)
        : base(windowModel, belvanoViewClient, loadingFromSession)
    {
        // The cast yields null when there is no previous controller or when it is a controller
        // over a different T, and either case takes the fresh-info branch.
        var previousControllerLocal = previousController as BelvanoControllerLocal<T>;
        if (previousControllerLocal != null)
        {
            // Reused info still carries the handler hooked when it was first fetched, so no new
            // subscription is made here.
            this.ExecutionContextInfo = previousControllerLocal.ExecutionContextInfo;
        }
        else
        {
            this.ExecutionContextInfo = WinFormsMainThreadGrabThreadInformation.GetGlobalExecutionContextInfo();
            RamphastosExecutionContext.SetExecutionContextData(this.ExecutionContextInfo);
            if (RamphastosConfig.TryUpdateMainExecutionContextPrincipal)
            {
                this.ExecutionContextInfo.ThreadInformationChanged += TriggerGrabThreadInformation;
            }
        }
    }

    private void TriggerGrabThreadInformation(object sender)
    {
        WinFormsMainThreadGrabThreadInformation.TriggerGrabThreadInformation();
    }

    public override Task ExecuteCommand(
        string commandId,
        object parameters,
        IRamphastosParser parser,
        CancellationToken cancellationToken = default(CancellationToken),
        TaskScheduler scheduler = null,
        RamphastosExecutionContextInfo defaultExecutionContextInfo = null)
    {
        // The defaultExecutionContextInfo argument is not forwarded; commands run under this
        // controller's ExecutionContextInfo.
        return base.ExecuteCommand(
            commandId,
            parameters,
            parser,
            cancellationToken: cancellationToken,
            scheduler: scheduler,
            executionContextInfoParam: this.ExecutionContextInfo);
    }
}
}
