using System;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser.Events
{
    /// <summary>
    /// The browser started or stopped loading; whether it can go back or forward now.
    /// </summary>
    public class LoadingStateChangeEventArgs : EventArgs
    {
        public LoadingStateChangeEventArgs(bool isLoading, bool canGoBack, bool canGoForward)
        {
            IsLoading = isLoading;
            CanGoBack = canGoBack;
            CanGoForward = canGoForward;
        }

        public bool IsLoading { get; private set; }

        public bool CanGoBack { get; private set; }

        public bool CanGoForward { get; private set; }
    }
}
