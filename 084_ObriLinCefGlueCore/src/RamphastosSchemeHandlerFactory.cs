/*
 * Registers one factory for both http and https, so every browser request passes through Create,
 * which picks the resource handler to serve it. A request from a browser with no registered
 * controller gets no custom handler. Application URLs get the full resource handler, URLs whose
 * authority can be rewritten get the API-call handler, and allowed cross-domain URLs get no custom
 * handler when the configuration permits them. Any other URL is logged as an error and then either
 * answered empty or rejected by an exception, depending on the configured strategy.
 */
using ObriLin.Core.Configuration;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Logging;
using System;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core
{
	/// <summary>
	/// A scheme handler factory for the Ramphastos Framework.
	/// </summary>
	internal sealed class RamphastosSchemeHandlerFactory : CefSchemeHandlerFactory
	{
		/// <summary>
		/// The logger instance.
		/// </summary>
		private readonly IRamphastosLogger logger = RamphastosLogging.GetLogger<RamphastosSchemeHandlerFactory>();

		/// <summary>
		/// Registers the scheme handler.
		/// </summary>
		internal static void RegisterSchemeHandler()
		{
			var factory = new RamphastosSchemeHandlerFactory();
			// The empty domain name makes the factory match every host of the scheme.
			CefRuntime.RegisterSchemeHandlerFactory("http", "", factory);
			CefRuntime.RegisterSchemeHandlerFactory("https", "", factory);
		}

		protected override CefResourceHandler Create(CefBrowser browser, CefFrame frame, string schemeName, CefRequest request)
		{
			if (browser == null)
			{
				return default(CefResourceHandler);
			}

			var ramphastosController = RamphastosWebViewCoreContainer.GetController(browser);
			if (ramphastosController == null)
			{
				if (request.Url.EndsWith("ramphastos/CefGlueBridge/updateHasFocus"))
				{
					// Avoid logging error messages if the browser is already removed.
					return null;
				}

				if (logger.IsDebugEnabled())
				{
					logger.Debug($"Executing external request: {request.Url}");
				}

				return default(CefResourceHandler);
			}

			var applicationUrl = ramphastosController.WindowModel.ApplicationModel.ApplicationUrl.ToString();
			// This is checked before the authority rewrite, so an application URL never reaches
			// the API-call handler.
			if (ramphastosController.IsApplicationRequest(request.Url))
			{
				return new RamphastosCefResourceHandler(applicationUrl, ramphastosController);
			}
			// The rewritten newUrl is not used here; only whether the authority can be rewritten
			// decides the handler.
			if (ramphastosController.WindowModel.ApplicationModel.TryManipulateAuthority(request.Url, out var newUrl))
			{
				return new RamphastosApiCallCefResourceHandler(applicationUrl, ramphastosController);
			}
			if (RamphastosCefGlueConfig.AllowCrossDomainRequest &&
			    ramphastosController.WindowModel.ApplicationModel.IsUrlAllowed(request.Url))
			{
				return null;
			}
			logger.Error($"An illegal Cross-Domain-Request was encountered with the url: {request.Url}");
			// Any strategy other than EmptyString or Throw ends in the InvalidOperationException
			// below.
			if (RamphastosCefGlueConfig.CrossDomainRequestStrategy == CrossDomainExceptionStrategy.EmptyString)
			{
				return new RamphastosCefEmptyResourceHandler(applicationUrl, ramphastosController);
			}
			if (RamphastosCefGlueConfig.CrossDomainRequestStrategy == CrossDomainExceptionStrategy.Throw)
			{
				throw new IllegalCrossDomainException(request.Url);
			}
			throw new InvalidOperationException($"Unsupported cross domain request strategy: {RamphastosCefGlueConfig.CrossDomainRequestStrategy}");
		}
	}
}
