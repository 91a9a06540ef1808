/*
 * Hands a pop-up request to event listeners as one object. The request details are set once in the
 * constructor. Client, NoJavascriptAccess and Handled keep public setters, so a listener's choice
 * stays on the same object for whoever raised the event.
 */
using System;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser.Events
{
    /// <summary>
    /// A page wants to open a pop-up. Listeners may swap the client, forbid script access, or set
    /// Handled to stop the pop-up.
    /// </summary>
    public class BeforePopupEventArgs : EventArgs
    {
        public BeforePopupEventArgs(CefFrame frame, string targetUrl, string targetFrameName, CefPopupFeatures popupFeatures,
            CefWindowInfo windowInfo, CefClient client, CefBrowserSettings settings, bool noJavascriptAccess)
        {
            Frame = frame;
            TargetUrl = targetUrl;
            TargetFrameName = targetFrameName;
            PopupFeatures = popupFeatures;
            WindowInfo = windowInfo;
            Client = client;
            Settings = settings;
            NoJavascriptAccess = noJavascriptAccess;
        }

        public CefFrame Frame { get; private set; }

        public string TargetUrl { get; private set; }

        public string TargetFrameName { get; private set; }

        public CefPopupFeatures PopupFeatures { get; private set; }

        public CefWindowInfo WindowInfo { get; private set; }

        public CefBrowserSettings Settings { get; private set; }

        public CefClient Client { get; set; }

        public bool NoJavascriptAccess { get; set; }

        /// <summary>
        /// False unless a listener sets it, because the constructor never assigns it.
        /// </summary>
        public bool Handled { get; set; }
    }
}
