// Stand-in for Xilium.CefGlue: the client and its browser handlers. Their base methods do what
// CefGlue's do by default: no handler, nothing handled, default behaviour kept.
using System.IO;

namespace Xilium.CefGlue
{
    public abstract class CefClient
    {
        protected virtual CefLifeSpanHandler GetLifeSpanHandler() => null;
        protected virtual CefDisplayHandler GetDisplayHandler() => null;
        protected virtual CefLoadHandler GetLoadHandler() => null;
        protected virtual CefContextMenuHandler GetContextMenuHandler() => null;
        protected virtual CefRequestHandler GetRequestHandler() => null;
        protected virtual CefDownloadHandler GetDownloadHandler() => null;
        protected virtual bool OnProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message) => false;
    }

    public abstract class CefLifeSpanHandler
    {
        protected virtual void OnAfterCreated(CefBrowser browser)
        {
        }

        protected virtual bool DoClose(CefBrowser browser) => false;

        protected virtual void OnBeforeClose(CefBrowser browser)
        {
        }

        protected virtual bool OnBeforePopup(CefBrowser browser, CefFrame frame, string targetUrl, string targetFrameName,
            CefWindowOpenDisposition targetDisposition, bool userGesture, CefPopupFeatures popupFeatures, CefWindowInfo windowInfo,
            ref CefClient client, CefBrowserSettings settings, ref CefDictionaryValue extraInfo, ref bool noJavascriptAccess) => false;
    }

    public abstract class CefDisplayHandler
    {
        protected virtual bool OnConsoleMessage(CefBrowser browser, CefLogSeverity level, string message, string source, int line) => false;
    }

    public abstract class CefLoadHandler
    {
        protected virtual void OnLoadStart(CefBrowser browser, CefFrame frame, CefTransitionType transitionType)
        {
        }

        protected virtual void OnLoadEnd(CefBrowser browser, CefFrame frame, int httpStatusCode)
        {
        }

        protected virtual void OnLoadError(CefBrowser browser, CefFrame frame, CefErrorCode errorCode, string errorText, string failedUrl)
        {
        }

        protected virtual void OnLoadingStateChange(CefBrowser browser, bool isLoading, bool canGoBack, bool canGoForward)
        {
        }
    }

    public abstract class CefContextMenuHandler
    {
        protected virtual void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model)
        {
        }
    }

    public abstract class CefDownloadHandler
    {
        protected virtual void OnBeforeDownload(CefBrowser browser, CefDownloadItem downloadItem, string suggestedName, CefBeforeDownloadCallback callback)
        {
        }

        protected virtual void OnDownloadUpdated(CefBrowser browser, CefDownloadItem downloadItem, CefDownloadItemCallback callback)
        {
        }
    }

    public abstract class CefRequestHandler
    {
        protected virtual bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool userGesture, bool isRedirect) => false;

        protected virtual CefResourceRequestHandler GetResourceRequestHandler(CefBrowser browser, CefFrame frame, CefRequest request,
            bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling) => null;
    }

    public abstract class CefResourceRequestHandler
    {
        protected virtual CefCookieAccessFilter GetCookieAccessFilter(CefBrowser browser, CefFrame frame, CefRequest request) => null;

        protected virtual void OnProtocolExecution(CefBrowser browser, CefFrame frame, CefRequest request, ref bool allowOSExecution)
        {
        }

        protected virtual CefReturnValue OnBeforeResourceLoad(CefBrowser browser, CefFrame frame, CefRequest request, CefCallback callback) => CefReturnValue.Continue;
    }

    /// <summary>
    /// Empty here; CefGlue's CefCookieAccessFilter has overridable CanSendCookie and CanSaveCookie
    /// methods.
    /// </summary>
    public abstract class CefCookieAccessFilter
    {
    }

    public abstract class CefSchemeHandlerFactory
    {
        protected abstract CefResourceHandler Create(CefBrowser browser, CefFrame frame, string schemeName, CefRequest request);
    }

    /// <summary>
    /// Answers one request: Open (or the older ProcessRequest) decides, then headers and body are
    /// read.
    /// </summary>
    public abstract class CefResourceHandler
    {
        protected virtual bool Open(CefRequest request, out bool handleRequest, CefCallback callback)
        {
            handleRequest = false;
            return false;
        }

        [System.Obsolete("Use Open.")]
        protected virtual bool ProcessRequest(CefRequest request, CefCallback callback) => false;

        protected abstract void GetResponseHeaders(CefResponse response, out long responseLength, out string redirectUrl);

        protected virtual bool Skip(long bytesToSkip, out long bytesSkipped, CefResourceSkipCallback callback)
        {
            bytesSkipped = -2;
            return false;
        }

        protected virtual bool Read(Stream response, int bytesToRead, out int bytesRead, CefResourceReadCallback callback)
        {
            bytesRead = -2;
            return false;
        }

        [System.Obsolete("Use Read.")]
        protected virtual bool ReadResponse(Stream response, int bytesToRead, out int bytesRead, CefCallback callback)
        {
            bytesRead = 0;
            return false;
        }

        protected abstract void Cancel();
    }

    public enum CefReturnValue
    {
        Cancel = 0,
        Continue = 1,
        ContinueAsync = 2,
    }

    public enum CefWindowOpenDisposition
    {
        Unknown,
        CurrentTab,
        SingletonTab,
        NewForegroundTab,
        NewBackgroundTab,
        NewPopup,
        NewWindow,
        SaveToDisk,
        OffTheRecord,
        IgnoreAction,
    }

    /// <summary>
    /// CefGlue's enum has more members than this, including flag bits that qualify these source
    /// values.
    /// </summary>
    public enum CefTransitionType
    {
        Link = 0,
        Explicit = 1,
        AutoSubframe = 3,
        ManualSubframe = 4,
        FormSubmit = 7,
        Reload = 8,
    }

    /// <summary>
    /// Holds only three of Chromium's net error codes, with the same numbers Chromium uses;
    /// CefGlue's enum lists many more.
    /// </summary>
    public enum CefErrorCode
    {
        None = 0,
        Failed = -2,
        Aborted = -3,
    }

    public enum CefTerminationStatus
    {
        AbnormalTermination,
        ProcessWasKilled,
        ProcessCrashed,
        OutOfMemory,
    }

    public sealed class CefPopupFeatures
    {
    }

    public sealed class CefWindowInfo
    {
    }

    public sealed class CefBrowserSettings
    {
    }

    /// <summary>
    /// Empty here, like the three classes above; in CefGlue these carry data, such as the browser
    /// settings' fields and the menu's clicked position, link URL and selected text.
    /// </summary>
    public sealed class CefContextMenuParams
    {
    }
}
