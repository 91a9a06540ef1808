/*
 * Application type for the sub-process whose early platform hook is overridden to do nothing.
 */
using Xilium.CefGlue;
using ObriLin.CefGlue.Core.EmbeddedBrowser;

namespace ObriLin.CefGlue.SubProcess
{
    internal class CefApplicationSubProcess : CefApplication
    {
        protected override void PlatformEarlyStage()
        {
        }
    }
}
