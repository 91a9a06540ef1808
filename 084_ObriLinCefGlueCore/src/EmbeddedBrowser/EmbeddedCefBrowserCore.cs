using System;
using System.Threading;
using ObriLin.CefGlue.Core.EmbeddedBrowser.Events;
using ObriLin.Core.Threading;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser;

/// <summary>
/// The platform-independent core of an embedded browser control. CEF's handlers report to it from
/// CEF's threads; it brings those reports onto the UI thread it was created on, keeps the browser
/// once CEF created it, and raises each report as an event for the control.
/// </summary>
public class EmbeddedCefBrowserCore : ICefBrowserProvider
{
    private readonly int uiThreadId;

    /// <summary>
    /// Must be created on the UI thread that the dispatcher runs.
    /// </summary>
    public EmbeddedCefBrowserCore(IRamphastosDispatcher mainUiDispatcher)
    {
        MainUiDispatcher = mainUiDispatcher ?? throw new ArgumentNullException(nameof(mainUiDispatcher));
        uiThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    public IRamphastosDispatcher MainUiDispatcher { get; }

    /// <summary>
    /// Null before CEF created the browser and after it was closed.
    /// </summary>
    public CefBrowser Browser { get; private set; }

    public event EventHandler<CefBrowser> BrowserCreated;
    public event EventHandler<CefBrowser> BrowserClosing;
    public event EventHandler BrowserClosed;
    public event EventHandler<LoadStartEventArgs> LoadStarted;
    public event EventHandler<LoadEndEventArgs> LoadEnded;
    public event EventHandler<LoadErrorEventArgs> LoadError;
    public event EventHandler<LoadingStateChangeEventArgs> LoadingStateChanged;
    public event EventHandler<DownloadUpdateEventArgs> DownloadUpdated;
    public event EventHandler<BeforePopupEventArgs> BeforePopup;

    /// <summary>
    /// True on any thread other than the UI thread.
    /// </summary>
    public bool InvokeRequireOnUi()
    {
        return Thread.CurrentThread.ManagedThreadId != uiThreadId;
    }

    /// <summary>
    /// Runs the action on the UI thread and waits for it; on the UI thread it runs at once.
    /// </summary>
    public void InvokeIfRequired(Action action)
    {
        if (InvokeRequireOnUi())
        {
            MainUiDispatcher.Invoke(action);
        }
        else
        {
            action();
        }
    }

    public void OnBrowserAfterCreated(CefBrowser browser)
    {
        Browser = browser;
        BrowserCreated?.Invoke(this, browser);
    }

    public void DoClose(CefBrowser browser)
    {
        BrowserClosing?.Invoke(this, browser);
    }

    public void OnBeforeClose()
    {
        Browser = null;
        BrowserClosed?.Invoke(this, EventArgs.Empty);
    }

    public void OnLoadStart(LoadStartEventArgs e) => LoadStarted?.Invoke(this, e);

    public void OnLoadEnd(LoadEndEventArgs e) => LoadEnded?.Invoke(this, e);

    public void OnLoadError(LoadErrorEventArgs e) => LoadError?.Invoke(this, e);

    public void OnLoadingStateChange(LoadingStateChangeEventArgs e) => LoadingStateChanged?.Invoke(this, e);

    /// <summary>
    /// Listeners may set Cancel to stop the download.
    /// </summary>
    public void OnDownloadUpdate(DownloadUpdateEventArgs e) => DownloadUpdated?.Invoke(this, e);

    public void OnBeforePopup(BeforePopupEventArgs e) => BeforePopup?.Invoke(this, e);
}
