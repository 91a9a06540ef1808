/*
 * A message handler that answers 403 until a license with status 0 and all required permissions is
 * found. After the first success a static flag lets every later request through without checking
 * again.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Licensing.Abstractions;
using Selratia.Permissions;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;


namespace Selratia.Services.Legacy.WebApi
{
	public class RequireColibriLicenseHandler : DelegatingHandler
	{
		private readonly IColibriLoggerSingleton logger;
		private readonly ILicenseManager licenseManager;
		/// <summary>
		/// Static, so one success opens the gate for every instance in the process, and nothing
		/// here sets it back to false.
		/// </summary>
		private static bool hasValidLicense;

		public RequireColibriLicenseHandler(IColibriLoggerSingleton logger, ILicenseManager licenseManager)
		{
			this.logger = logger;
			this.licenseManager = licenseManager;
		}

		protected virtual IList<Permission> RequiredPermissions => new Permission[0];

		protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			if (hasValidLicense)
			{
				return base.SendAsync(request, cancellationToken);
			}

			this.licenseManager.TryGetLicense(out var license);

			// A missing license gives a null status, which also differs from 0, so it is refused
			// the same way; the result of TryGetLicense itself is not used.
			if (license?.LicenseStatus != 0)
			{
				logger.Info("Colibri license required.");
				return CreateForbiddenResponse("Colibri license required. Please use Colibri to install license.");
			}

			// Permissions are checked in order, and the first one that is missing is logged and
			// ends the request.
			foreach (var requiredPermission in RequiredPermissions)
			{
				if (!license.HasPermission(requiredPermission))
				{
					logger.InfoFormat("Permission '{0}' required.", requiredPermission.Name);
					return CreateForbiddenResponse("License is missing required permissions. Please use Colibri to install an appropriate license.");
				}
			}

			hasValidLicense = true;
			return base.SendAsync(request, cancellationToken);
		}

		/// <summary>
		/// Builds the 403 with the reason as its reason phrase and returns it as an already
		/// completed task.
		/// </summary>
		private static Task<HttpResponseMessage> CreateForbiddenResponse(string reason)
		{
			var response = new HttpResponseMessage
			{
				StatusCode = HttpStatusCode.Forbidden,
				ReasonPhrase = reason
			};

			var tcs = new TaskCompletionSource<HttpResponseMessage>();
			tcs.SetResult(response);
			return tcs.Task;
		}
	}
}
