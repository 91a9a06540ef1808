/*
 * Supplies CEF with one render-process handler and one browser-process handler, each created once
 * per app instance and returned on every request.
 */
using ObriLin.CefGlue.Core.EmbeddedBrowser;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core
{
    public sealed class RamphastosCefApp : CefApp
    {
        private readonly RamphastosRenderProcessHandler renderProcessHandler =
              new RamphastosRenderProcessHandler();

        private readonly RamphastosBrowserProcessHandler browserProcessHandler =
              new RamphastosBrowserProcessHandler();

        /// <summary>
        /// Empty override: the command line is passed on without added or removed switches.
        /// </summary>
        protected override void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
        }
        
        protected override CefRenderProcessHandler GetRenderProcessHandler()
        {
            return renderProcessHandler;
        }
        
        protected override CefBrowserProcessHandler GetBrowserProcessHandler()
        {
            return browserProcessHandler;
        }
    }
}
