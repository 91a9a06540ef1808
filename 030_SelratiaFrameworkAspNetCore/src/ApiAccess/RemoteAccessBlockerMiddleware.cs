/*
 * Rejects requests whose remote address is not loopback with status 403 and passes loopback
 * requests on to the next middleware.
 */
using Microsoft.AspNetCore.Http;
using System.Net;
using System.Threading.Tasks;

namespace Selratia.Framework.AspNetCore.ApiAccess
{
	public class RemoteAccessBlockerMiddleware
	{
		private readonly RequestDelegate next;

		public RemoteAccessBlockerMiddleware(RequestDelegate next)
		{
			this.next = next;
		}

		public async Task InvokeAsync(HttpContext context)
		{
			var remoteIpAddress = context.Connection.RemoteIpAddress;

			// A null remote address skips the check, so the request proceeds.
			if (remoteIpAddress != null && IsRemoteAccess(remoteIpAddress))
			{
				// Returning without calling next ends the pipeline here.
				context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
				return;
			}

			await next.Invoke(context);
		}

		public static bool IsRemoteAccess(IPAddress ipAddress) => IPAddress.IsLoopback(ipAddress) == false;

	}
}
