/*
 * Routes CEF life-span callbacks for an embedded browser into EmbeddedCefBrowserCore, moving each
 * call onto the UI thread where needed. Browser creation, close requests and the final close are
 * forwarded directly. Popups go through a decision chain. They are refused outright when
 * RamphastosCefGlueConfig.AllowPopup is off. They become a new application window when the target
 * lies under the origin window's ApplicationUrl. Otherwise they go to the core's BeforePopup
 * handling, whose results are copied back into CEF's ref parameters.
 */
using ObriLin.CefGlue.Core.EmbeddedBrowser.Events;
using ObriLin.Core;
using ObriLin.Core.Logging;
using System;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser
{
    internal class BelvanoLifeSpanHandler : CefLifeSpanHandler
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(BelvanoLifeSpanHandler));
        private readonly EmbeddedCefBrowserCore embeddedCefBrowserCore;

        public BelvanoLifeSpanHandler(EmbeddedCefBrowserCore core)
        {
            embeddedCefBrowserCore = core;
        }

        protected override void OnAfterCreated(CefBrowser browser)
        {
            base.OnAfterCreated(browser);

            embeddedCefBrowserCore.InvokeIfRequired(() => embeddedCefBrowserCore.OnBrowserAfterCreated(browser));
        }

        protected override bool DoClose(CefBrowser browser)
        {
            embeddedCefBrowserCore.InvokeIfRequired(() => embeddedCefBrowserCore.DoClose(browser));

            // Allows the close. For windowed browsers this will result in the OS close
            // event being sent.
            return false;
        }

        /// <summary>
        /// Off the UI thread, the close notification is posted through MainUiDispatcher.BeginInvoke
        /// rather than InvokeIfRequired; on the UI thread, OnBeforeClose runs directly.
        /// </summary>
        protected override void OnBeforeClose(CefBrowser browser)
        {
            if (embeddedCefBrowserCore.InvokeRequireOnUi())
            {
                embeddedCefBrowserCore.MainUiDispatcher.BeginInvoke(embeddedCefBrowserCore.OnBeforeClose);
            }
            else
            {
                embeddedCefBrowserCore.OnBeforeClose();
            }
        }

        protected override bool OnBeforePopup(
            CefBrowser browser,
            CefFrame frame,
            string targetUrl,
            string targetFrameName,
            CefWindowOpenDisposition targetDisposition,
            bool userGesture,
            CefPopupFeatures popupFeatures,
            CefWindowInfo windowInfo,
            ref CefClient client,
            CefBrowserSettings settings,
            ref CefDictionaryValue extraInfo,
            ref bool noJavascriptAccess)
        {
            if (!RamphastosCefGlueConfig.AllowPopup)
            {
                Logger.Debug("Request to open pop-up was stopped. Set BelvanoCefGlueConfig.AllowPopup to true if you want to allow opening pop-ups.");
                // Returning true cancels the popup in CEF, so with AllowPopup off nothing below
                // runs and no BeforePopup event is raised.
                return true;
            }

            try
            {
                var belvanoCefClient = client as BelvanoCefClient;

                if (belvanoCefClient is not null)
                {
                    var originWindowModel = belvanoCefClient.TryGetWindowModel();

                    if (originWindowModel is not null)
                    {
                        if (RamphastosCefGlueConfig.AllowManipulatePopupAuthority)
                        {
                            Logger.Debug("Check for potential URL authority manipulation.");

                            // On success targetUrl itself is replaced, so the rewritten URL is
                            // used both by the prefix check below and by the event arguments built
                            // after the try block.
                            if (originWindowModel.ApplicationModel.TryManipulateAuthority(targetUrl, out var manipulatedUrl))
                            {
                                targetUrl = manipulatedUrl;
                            }
                        }

                        var appUrl = originWindowModel.ApplicationModel.ApplicationUrl.ToString();

                        // The prefix match is ordinal, so case and culture matter. A target
                        // outside the application URL, a client that is not a BelvanoCefClient, or
                        // a missing window model all skip to the generic event path.
                        if (targetUrl.StartsWith(appUrl, StringComparison.Ordinal))
                        {
                            Logger.Debug("Triggering new window.");

                            // The route is whatever follows the application URL: for an appUrl of
                            // 20 characters and a target made of it followed by 'settings', route
                            // is 'settings'.
                            var route = targetUrl[appUrl.Length..];

                            embeddedCefBrowserCore.InvokeIfRequired(() =>
                            {
                                RamphastosWindowModel newModel = originWindowModel.CreateNewWindowModel(Guid.NewGuid().ToString());
                                originWindowModel.ShowNewWindow(newModel, route);
                            });

                            // Cancel popup.
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception here is logged, and the popup then falls through to the generic
                // BeforePopup path instead of failing the callback.
                Logger.Error("Exception while trying to open new window.", ex);
            }

            var beforePopupEventArgs = new BeforePopupEventArgs(frame, targetUrl, targetFrameName, popupFeatures, windowInfo, client, settings, noJavascriptAccess);
            embeddedCefBrowserCore.InvokeIfRequired(() => embeddedCefBrowserCore.OnBeforePopup(beforePopupEventArgs));

            // Client and NoJavascriptAccess are read back after InvokeIfRequired returns, so only
            // changes a handler has made by then reach CEF; Handled becomes the return value, with
            // true cancelling the popup.
            client = beforePopupEventArgs.Client;
            noJavascriptAccess = beforePopupEventArgs.NoJavascriptAccess;

            return beforePopupEventArgs.Handled;
        }
    }
}
