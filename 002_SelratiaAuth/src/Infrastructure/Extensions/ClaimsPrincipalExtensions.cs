/*
 * Answers authorization questions from a ClaimsPrincipal's claims. Permission checks match role
 * claims against permission ids, and group checks match group claims. The other helpers pull
 * single values or Guid lists out of the claims through ReadClaim. The boolean and single-value
 * helpers fall back to false, empty or local values for a null principal, while the list helpers
 * and SchemaFromClaims do not. Guid claims are parsed with the Guid constructor, so one malformed
 * value makes a call throw.
 */
using System.Security.Claims;
using Selratia.Framework.Architecture;
using Selratia.Permissions;

namespace Selratia.Auth.Infrastructure.Extensions;

/// <summary>
/// Various extension methods for ClaimsPrincipal
/// </summary>
public static class ClaimsPrincipalExtensions
{
    /// <summary>
    /// ClaimTypes.Role, used by HasColibriPermission, is the same URI as RoleClaimType, so both
    /// paths read the same role claims.
    /// </summary>
    private const string RoleClaimType = "http://schemas.microsoft.com/ws/2008/06/identity/claims/role";
    private const string UserGroupClaimType = "http://schemas.microsoft.com/ws/2008/06/identity/claims/groupsid";
    private const string SchemaClaimType = "http://cyvavo/DbSchemaClaim";
    private const string TimeZoneClaimType = "http://cyvavo.com/claims/timezone";
    private const string ObjectIdClaimType = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/sid";
    private const string UserIdClaimType = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";
    private const string AdClaimType = "http://cyvavo.com/claims/adclaim";

    public static bool IsConnectAllowed(this ClaimsPrincipal claimsPrincipal)
    {
        return claimsPrincipal.HasColibriPermission(Permission.ConnectAllowed);
    }

    /// <summary>
    /// An empty permission list gives false here but true in HasColibriPermissions, because Any and
    /// All differ on empty input.
    /// </summary>
    public static bool HasOneOfColibriPermissions(this ClaimsPrincipal claimsPrincipal, params Permission[] permissions)
    {
        return permissions.Any(claimsPrincipal.HasColibriPermission);
    }

    public static bool HasColibriPermissions(this ClaimsPrincipal claimsPrincipal, params Permission[] permissions)
    {
        return permissions.All(claimsPrincipal.HasColibriPermission);
    }

    public static bool HasColibriPermission(this ClaimsPrincipal claimsPrincipal, Guid permissionId)
    {
        if (claimsPrincipal == null)
            return false;

        // Role values are compared with the id's hyphenated string ignoring case, so uppercase and
        // lowercase Guid claims both match.
        return claimsPrincipal
            .Claims.Any(i =>
                i.Type == ClaimTypes.Role &&
                i.Value.Equals(permissionId.ToString(), StringComparison.InvariantCultureIgnoreCase)
            );
    }

    public static bool HasColibriPermission(this ClaimsPrincipal claimsPrincipal, Permission permission)
    {
        // A null permission or null principal gives false rather than throwing; otherwise the
        // check uses the permission's Oid.
        if (permission is null)
            return false;

        if (claimsPrincipal == null)
            return false;

        return claimsPrincipal.HasColibriPermission(permission.Oid);
    }

    public static bool IsInColibriGroup(this ClaimsPrincipal claimsPrincipal, Guid groupId)
    {
        if (claimsPrincipal == null)
            return false;

        // The group id is rendered in Guid.ToString()'s lowercase hyphenated form before the claim
        // lookup.
        return claimsPrincipal.HasClaim(UserGroupClaimType, groupId.ToString());
    }

    [Obsolete("The schema is per concern")]
    public static string SchemaFromClaims(this ClaimsPrincipal principal)
    {
        // Yields null when no schema claim exists, despite the non-null return type.
        return principal.ReadClaim(SchemaClaimType).FirstOrDefault()!;
    }

    // ReSharper disable once UnusedMember.Global
    public static TimeZoneInfo UserTimezone(this ClaimsPrincipal principal)
    {
        if (principal == null)
            return TimeZoneInfo.Local;

        var tzClaim = principal.ReadClaim(TimeZoneClaimType).FirstOrDefault();
        // A missing or empty claim means the server's local zone. An id the system does not know
        // makes FindSystemTimeZoneById throw.
        return string.IsNullOrEmpty(tzClaim) ? TimeZoneInfo.Local : TimeZoneInfo.FindSystemTimeZoneById(tzClaim);
    }

    public static Guid UserOid(this ClaimsPrincipal principal)
    {
        if (principal == null)
            return Guid.Empty;

        var objectId = principal.ReadClaim(ObjectIdClaimType).FirstOrDefault();
        // A missing sid claim gives Guid.Empty; a present but malformed value throws from the Guid
        // constructor.
        return objectId == null ? Guid.Empty : new Guid(objectId);
    }

    public static IReadOnlyCollection<Guid> PermissionsFromClaims(this ClaimsPrincipal principal)
    {
        Check.ArgumentNullCheck(principal, nameof(principal), nameof(PermissionsFromClaims));

        var claims = new List<Guid>();
        var roleClaims = principal.ReadClaim(RoleClaimType);

        // Exactly one role claim with no hyphen is passed whole to
        // Permission.GetPermissionGuidsFromVector; in every other case each role claim is parsed
        // as a Guid. Example: two claims, or one hyphenated Guid string, take the Guid path, and
        // zero claims give an empty list.
        if (roleClaims is { Count: 1 } && roleClaims.FirstOrDefault() != null && !roleClaims.First().Contains("-"))
            claims.AddRange(Permission.GetPermissionGuidsFromVector(roleClaims.First()));
        else if (roleClaims != null)
            claims = roleClaims!.ToList().ConvertAll(p => new Guid(p));
        else
            throw new Exception("Expected one claim of type 'role'. No permission could be granted.");

        return claims;
    }

    public static string UserId(this ClaimsPrincipal principal)
    {
        if (principal == null)
            return string.Empty;

        return principal.ReadClaim(UserIdClaimType).FirstOrDefault() ?? string.Empty;
    }

    public static bool IsAdLogin(this ClaimsPrincipal claimsPrincipal)
    {
        if (claimsPrincipal == null)
            return false;

        return claimsPrincipal.HasClaim(AdClaimType, "True");
    }

    public static IReadOnlyCollection<Guid> GetCustomUserGroups(this ClaimsPrincipal principal, string claimType)
    {
        var claims = new List<Guid>();
        var groupClaims = principal.ReadClaim(claimType);

        if (groupClaims != null)
            claims = groupClaims.ToList().ConvertAll(p => new Guid(p));

        return claims;
    }

    public static IReadOnlyCollection<Guid> UserGroupsFromClaims(this ClaimsPrincipal principal)
    {
        var claims = new List<Guid>();
        var groupClaims = principal.ReadClaim(UserGroupClaimType);

        // Each group claim must be a Guid string; one malformed value fails the whole call.
        foreach (var groupId in groupClaims)
            claims.Add(new Guid(groupId));
        return claims;
    }

    /// <summary>
    /// Collects the values of every claim with the given type into a new list, in claim order and
    /// including duplicates. The list is empty rather than null when nothing matches.
    /// </summary>
    internal static IReadOnlyCollection<string> ReadClaim(this ClaimsPrincipal principal, string claimsType)
    {
        ArgumentNullException.ThrowIfNull(principal);
        ArgumentNullException.ThrowIfNull(claimsType);

        try
        {
            return principal.Claims
                .Where(c => c.Type == claimsType)
                .Select(c => c.Value)
                .ToList();
        }
        catch (InvalidOperationException ex)
        {
            throw new Exception("Could not read claim '" + claimsType + "' from claims.", ex);
        }
    }
}
