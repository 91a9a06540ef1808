/*
 * Answers whether the current user may use a custom property type, based on the four permissions
 * the type carries for public and private read and write. Each check goes through
 * HasColibriPermission. That method treats a missing permission as granted and otherwise asks the
 * claims principal of a newly resolved scoped provider.
 */
namespace Selratia.Services.Permissions;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Permissions;

public class PermissionService : IPermissionService
{
	private bool HasColibriPermission(Permission permission)
	{
		// A null permission means the property type sets no restriction for that kind of access,
		// so access is granted.
		if (permission == null)
		{
			return true;
		}

		// The provider is resolved from the container on every call rather than kept in a field.
		var colibriClaimsPrincipalProvider = DiContainer.CreateScoped<IColibriClaimsPrincipalProvider>();
		return colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(permission);
	}

	/// <summary>
	/// True when any one of the four checks passes. Evaluation stops at the first one granted, so a
	/// type without a public read permission returns true without looking at the claims at all.
	/// </summary>
	public bool HasCustomPropertyTypePermission(ICustomPropertiesType customPropertiesType)
	{
		return HasCustomPropertyTypePublicReadPermission(customPropertiesType)
		       || HasCustomPropertyTypePublicWritePermission(customPropertiesType)
		       || HasCustomPropertyTypePrivateReadPermission(customPropertiesType)
		       || HasCustomPropertyTypePrivateWritePermission(customPropertiesType);
	}

	public bool HasCustomPropertyTypePublicReadPermission(ICustomPropertiesType customPropertiesType)
	{
		return this.HasColibriPermission(customPropertiesType.PublicReadPermission);
	}

	public bool HasCustomPropertyTypePrivateReadPermission(ICustomPropertiesType customPropertiesType)
	{
		return this.HasColibriPermission(customPropertiesType.PrivateReadPermission);
	}

	public bool HasCustomPropertyTypePublicWritePermission(ICustomPropertiesType customPropertiesType)
	{
		return this.HasColibriPermission(customPropertiesType.PublicWritePermission);
	}

	public bool HasCustomPropertyTypePrivateWritePermission(ICustomPropertiesType customPropertiesType)
	{
		return this.HasColibriPermission(customPropertiesType.PrivateWritePermission);
	}
}
