/*
 * Base for web view cores backed by a CefGlue browser. Assigning BrowserProvider registers the
 * core in the shared RamphastosWebViewCoreContainer.WebViewCores list, and the Contains check
 * prevents a second entry. IsRunningIn matches a CefBrowser to its core by identifier. Scheme
 * handlers are registered again when the application model changes, but only once CEF is loaded.
 */
using System;
using ObriLin.Core;
using ObriLin.Core.Threading;
using ObriLin.CefGlue.Core.EmbeddedBrowser;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core
{
    public abstract class RamphastosCefGlueWebViewCore : RamphastosWebViewCore
    {
        private ICefBrowserProvider browserProvider;

        
        protected internal ICefBrowserProvider BrowserProvider 
        {
            get { return browserProvider; }
            set
            {
                browserProvider = value;
                
                if (!RamphastosWebViewCoreContainer.WebViewCores.Contains(this))
                {
                    RamphastosWebViewCoreContainer.WebViewCores.Add(this);
                }
            }
        }
        
        protected RamphastosCefGlueWebViewCore(RamphastosDispatcher currentDispatcher) : base(currentDispatcher)
        {
        }

        protected override void OnApplicationModelChanged()
        {
            if (CefApplication.Loaded)
            {
                RegisterSchemaHandlerFactory();
            }
        }

        public void RegisterSchemaHandlerFactory()
        {
            RamphastosSchemeHandlerFactory.RegisterSchemeHandler();
        }

        internal bool IsRunningIn(CefBrowser browserInstance)
        {
            // A provider whose browser does not exist yet matches nothing; a null BrowserProvider
            // throws NullReferenceException here.
            if (BrowserProvider.Browser == null)
                return false;

            return BrowserProvider.Browser.Identifier == browserInstance.Identifier;
        }

        internal IRamphastosController Controller
        {
            get { return RamphastosController; }
        }
    }
}
