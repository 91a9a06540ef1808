/*
 * Per-request CEF hooks that single out mail-to requests using
 * BelvanoCefRequestHandler.IsMailToUrl. Such a request is cancelled as a resource load, and OS
 * protocol execution is allowed for it while refused for every other request. No cookie access
 * filter is supplied, since GetCookieAccessFilter returns null.
 */
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser
{
    internal class BelvanoResourceRequestHandler : CefResourceRequestHandler
    {
        protected override CefCookieAccessFilter GetCookieAccessFilter(
            CefBrowser browser,
            CefFrame frame,
            CefRequest request)
        {
            return null;
        }

        protected override void OnProtocolExecution(
            CefBrowser browser,
            CefFrame frame,
            CefRequest request,
            ref bool allowOSExecution)
        {
            allowOSExecution = BelvanoCefRequestHandler.IsMailToUrl(request);
        }

        protected override CefReturnValue OnBeforeResourceLoad(
            CefBrowser browser,
            CefFrame frame,
            CefRequest request,
            CefCallback callback)
        {
            if (BelvanoCefRequestHandler.IsMailToUrl(request))
            {
                return CefReturnValue.Cancel;
            }

            return CefReturnValue.Continue;
        }
    }
}
