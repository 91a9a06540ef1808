/*
 * Registers the loopback-only request filter in the application's middleware pipeline and returns
 * the builder for chaining.
 */
using Microsoft.AspNetCore.Builder;

namespace Selratia.Framework.AspNetCore.ApiAccess
{
	public static class AspNetBuilderExtension
	{
		public static IApplicationBuilder UseRemoteAccessBlocker(this IApplicationBuilder app)
		{
			app.UseMiddleware<RemoteAccessBlockerMiddleware>();
			return app;
		}
	}
}
