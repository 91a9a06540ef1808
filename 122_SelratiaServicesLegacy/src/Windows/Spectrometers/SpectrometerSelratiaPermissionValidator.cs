/*
 * Answers spectrometer permission checks from the claims principal of the current user.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

namespace Selratia.Services.Legacy.Windows.Spectrometers
{
	public class SpectrometerSelratiaPermissionValidator : ISpectrometerColibriPermissionValidator
	{
		private IColibriClaimsPrincipalProvider claimsPrincipalProvider;
		public SpectrometerSelratiaPermissionValidator (IColibriClaimsPrincipalProvider claimsPrincipalProvider)
		{
			this.claimsPrincipalProvider = claimsPrincipalProvider;
		}

		public bool HasColibriPermission (Permission permission)
		{
			// The principal is read on every call, so the answer follows whoever is logged in at
			// that moment.
			var result = claimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(permission);
			return result;
		}
	}
}
