/*
 * Forwards CEF page-load callbacks to EmbeddedCefBrowserCore, wrapping each in an event-args
 * object and running the core's handler through InvokeIfRequired so it reaches the UI thread when
 * called from elsewhere. The browser argument is never passed on, and OnLoadStart drops the
 * transition type, keeping only the frame.
 */
using ObriLin.CefGlue.Core.EmbeddedBrowser.Events;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser
{
    internal sealed class BelvanoLoadHandler : CefLoadHandler
    {
        private readonly EmbeddedCefBrowserCore core;

        public BelvanoLoadHandler(EmbeddedCefBrowserCore embeddedCefBrowserCore)
        {
            core = embeddedCefBrowserCore;
        }

        protected override void OnLoadEnd(CefBrowser browser, CefFrame frame, int httpStatusCode)
        {
            // The HTTP status code is passed through unchanged from CEF.
            core.InvokeIfRequired(() => core.OnLoadEnd(new LoadEndEventArgs(frame, httpStatusCode)));
        }

        protected override void OnLoadError(CefBrowser browser, CefFrame frame, CefErrorCode errorCode, string errorText, string failedUrl)
        {
            core.InvokeIfRequired(() => core.OnLoadError(new LoadErrorEventArgs(frame, errorCode, errorText, failedUrl)));
        }

        protected override void OnLoadStart(CefBrowser browser, CefFrame frame, CefTransitionType transitionType)
        {
            core.InvokeIfRequired(() => core.OnLoadStart(new LoadStartEventArgs(frame)));
        }

        protected override void OnLoadingStateChange(CefBrowser browser, bool isLoading, bool canGoBack, bool canGoForward)
        {
            core.InvokeIfRequired(() => core.OnLoadingStateChange(new LoadingStateChangeEventArgs(isLoading, canGoBack, canGoForward)));
        }
    }
}
