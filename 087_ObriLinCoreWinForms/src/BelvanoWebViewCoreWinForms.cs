/*
 * Creates the controller for each new window model of a WinForms web view and picks the cached or
 * uncached JSON diff-patch sync client from configuration. It passes itself as the view client and
 * hands on the previous controller so that controller's context info can be kept.
 */
using ObriLin.Core.Sync.JsonDiffPatch;
using ObriLin.Core.Threading;
namespace ObriLin.Core.WinForms
{
    public abstract class BelvanoWebViewCoreWinForms : RamphastosWebViewCore
    {
        protected BelvanoWebViewCoreWinForms(RamphastosDispatcher currentDispatcher)
          : base(currentDispatcher)
        {
        }

        protected override IRamphastosController CreateNewController(
            RamphastosWindowModel newWindowModel, IRamphastosController previousController)
        {
            // If this flag changes between windows, the new controller has a different T, so it
            // cannot reuse the previous controller's info.
            if (RamphastosConfig.UseDiffPatchCache)
            {
                return new BelvanoControllerLocal<JsonDiffPatchCachedSyncClient>(
                                  newWindowModel, this, previousController);
            }
            else
            {
                return new BelvanoControllerLocal<JsonDiffPatchSyncClient>(
                                  newWindowModel, this, previousController);
            }
        }
    }
}
