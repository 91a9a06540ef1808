namespace Selratia.Services.Permissions;

using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;

/// <summary>
///   Provides methods to check for colibri permissions.
/// </summary>
public class PermissionCheck
{
	/// <summary>
	///   This checks whether the current user has the desired permission.
	/// </summary>
	/// <param name="permission">The permission</param>
	/// <returns>
	///   Returns <i>true</i> if the permission is given.<br/>
	///   Always returns <i>true</i> in design mode.
	/// </returns>
	public bool HasPermission(string permission)
	{
		// Throws a FormatException if the string is not a GUID.
		return HasPermission(Permission.GetPermissionItemByOid(Guid.Parse(permission)));
	}

	/// <summary>
	///   This checks whether the current user has the desired permission.
	/// </summary>
	/// <param name="permission">The permission</param>
	/// <returns>
	///   Returns <i>true</i> if the permission is given.<br/>
	///   Always returns <i>true</i> in design mode.
	/// </returns>
	public bool HasPermission(Permission permission)
	{
		// In the designer the user is never checked, so controls bound to permissions render
		// normally.
		if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
		{
			return true;
		}

		try
		{
			var colibriClaimsPrincipalProvider = DiContainer.CreateScoped<IColibriClaimsPrincipalProvider>();
			return colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(permission);
		}
		catch
		{
			// Any failure while resolving the principal denies the permission, because design mode
			// already returned above.
			return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
		}
	}
}
