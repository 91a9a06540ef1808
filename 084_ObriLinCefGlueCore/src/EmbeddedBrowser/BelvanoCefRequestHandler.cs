/*
 * Checks each navigation before CEF performs it and returns one shared resource-request handler
 * for every resource request. When a controller is registered for the browser, a navigation
 * outside the application is cancelled unless one of two things holds. Either it is a mailto link
 * and mailto is allowed, or cross-domain requests are enabled and the application model accepts
 * the URL. Without a registered controller, an application URL is reported to the first web view's
 * application model and the browser is closed.
 */
using ObriLin.Core;
using ObriLin.Core.Logging;
using Uri = System.Uri;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser;

/// <summary>
/// Implementation of <see cref="Xilium.CefGlue.CefRequestHandler"/>
/// Checks before browsing which url is called.
/// </summary>
internal class BelvanoCefRequestHandler : Xilium.CefGlue.CefRequestHandler
{
	private readonly BelvanoResourceRequestHandler resourceRequestHandler;
	private readonly IRamphastosLogger logger = RamphastosLogging.GetLogger<BelvanoCefRequestHandler>();

	public BelvanoCefRequestHandler()
	{
		this.resourceRequestHandler = new BelvanoResourceRequestHandler();
	}

	protected override bool OnBeforeBrowse(Xilium.CefGlue.CefBrowser browser, Xilium.CefGlue.CefFrame frame,
	                                       Xilium.CefGlue.CefRequest request, bool userGesture, bool isRedirect)
	{
		var controller = RamphastosWebViewCoreContainer.GetController(browser);

		if (controller is not null)
		{
			if (!controller.IsApplicationRequest(request.Url))
			{
				if (IsMailToUrl(request))
				{
					if (!RamphastosCefGlueConfig.AllowMailto)
					{
						// Returning true cancels the navigation in CEF.
						return true;
					}

					//else => execute default impl. to open mail app
				}
				else if (!RamphastosCefGlueConfig.AllowCrossDomainRequest ||
				         !controller.WindowModel.ApplicationModel.IsUrlAllowed(
				                                                               request.Url)) // always allowed when no filter applied.
				{
					return true;
				}

				//else => execute default impl. to handle the request
			}
		}
		else
		{
			// A browser without its own controller falls back to the controller of the first web
			// view core.
			var controller2 = RamphastosWebViewCoreContainer.WebViewCores[0].Controller;

			if (controller2.IsApplicationRequest(request.Url))
			{
				try
				{
					controller2.WindowModel.ApplicationModel.OnBackToApplicationRequest(request.Url);
				}
				catch (Exception e)
				{
					// Exceptions from the application model callback are logged and not rethrown,
					// so the browser is still closed afterwards.
					this.logger.Error("Exception while execution user code for OnBackToApplicationRequest on application-model",
					                  e);
				}

				browser.GetHost()
				       .CloseBrowser(true);
				return true;
			}
		}

		return base.OnBeforeBrowse(browser, frame, request, userGesture, isRedirect);
	}

	protected override Xilium.CefGlue.CefResourceRequestHandler GetResourceRequestHandler(
		Xilium.CefGlue.CefBrowser browser, Xilium.CefGlue.CefFrame frame, Xilium.CefGlue.CefRequest request,
		bool isNavigation, bool isDownload, string requestInitiator,
		ref bool disableDefaultHandling)
	{
		return this.resourceRequestHandler;
	}


	internal static bool IsMailToUrl(Xilium.CefGlue.CefRequest request)
	{
		// Parsing with System.Uri means a string that is not an absolute URI throws here instead
		// of returning false.
		var uri = new Uri(request.Url);

		return uri.Scheme == Uri.UriSchemeMailto;
	}
}
