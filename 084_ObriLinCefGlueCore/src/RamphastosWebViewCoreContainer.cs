using System.Collections.Generic;
using ObriLin.Core;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core
{
	/// <summary>
	/// Contains the created web view cores.
	/// </summary>
	internal static class RamphastosWebViewCoreContainer
	{
		/// <summary>
		/// Provides readonly access to the <see cref="CefGlueRamphastosWebView"/> instances created. This instances can
		/// provide more information about the running instance.
		/// </summary>
		internal static List<RamphastosCefGlueWebViewCore> WebViewCores => PrivateWebViewCores;

		/// <summary>
		/// Returns the <see cref="IRamphastosController"/> bound to the specified browser if the browser is owned by a
		/// Ramphastos-Instance.
		/// </summary>
		/// <param name="browser">The browser instance.</param>
		/// <returns>The <see cref="IRamphastosController"/>.</returns>
		internal static IRamphastosController GetController(CefBrowser browser)
		{
			// This is a linear scan; the first core whose IsRunningIn matches the browser is
			// returned.
			foreach (var webViewCore in WebViewCores)
			{
				if (webViewCore.IsRunningIn(browser))
				{
					return webViewCore.Controller;
				}
			}

			// Null means the browser is not owned by Ramphastos, and the caller treats the request
			// as external.
			return null;
		}

		/// <summary>
		/// List of all created <see cref="CefGlueRamphastosWebView"/> instances.
		/// </summary>
		private static readonly List<RamphastosCefGlueWebViewCore> PrivateWebViewCores = new List<RamphastosCefGlueWebViewCore>();
	}
}
