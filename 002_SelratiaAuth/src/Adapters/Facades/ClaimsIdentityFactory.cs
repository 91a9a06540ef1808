/*
 * Builds a ClaimsIdentity for a user, granting only permissions that the license manager also
 * lists. The DTO overload flattens every group's roles into permission Guids and keeps only those
 * parsed from the license list. It also defaults the timezone to the local one when empty, maps
 * groups by Oid and turns the permissions into uppercase strings. It then hands off to the
 * detailed overload, which adds name, AD flag, optional Guid claims, timezone, custom groups,
 * group sids, role claims, schema and language. Every claim value passes through CreateClaim,
 * which turns null into an empty string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using Selratia.Licensing.Abstractions;

namespace Selratia.Auth.Adapters.Facades;

public class ClaimsIdentityFactory : IClaimsIdentityFactory
{
    private readonly ILicenseManager _licenseManager;

    public ClaimsIdentityFactory(ILicenseManager licenseManager)
    {
        _licenseManager = licenseManager;
    }

    public ClaimsIdentity CreateClaimsIdentity(ColibriUserDto user, string schema, string timezoneId = "", CancellationToken ct = default)
    {

        var listLicensePermissions = new List<Guid>();            
        // new Guid(string) throws FormatException if any licensed permission string is not a valid
        // Guid, so one malformed license entry fails the whole call.
        foreach (string permission in _licenseManager.GetLicensePermissions())
        {
            listLicensePermissions.Add(new Guid(permission));
        }

        var userPermissions = user.ColibriUserGroups
            .SelectMany(g => g.Roles)
            .SelectMany(r => r.PermissionOid)
            .ToArray();

        // Intersect returns distinct values, so a permission granted by several roles yields one
        // entry; with roles granting {A, B, A} and license {A, C}, the result is [A].
        var filteredPermissionList = new ReadOnlyCollection<Guid>(userPermissions).Intersect(listLicensePermissions).ToList(); // Only Add Custom Permissions if they are ALSO in the Licensing

        if (string.IsNullOrEmpty(timezoneId)) {
            timezoneId = TimeZoneInfo.Local.Id;
        }

        var userGroups = new Dictionary<Guid, string>();
        // Dictionary.Add throws ArgumentException if two groups share the same Oid.
        foreach (var g in user.ColibriUserGroups)
        {
            userGroups.Add(g.Oid, g.Name);
        }
        
        // Guid.ToString gives lowercase hyphenated text, uppercased here; the detailed overload
        // compares permissions case-insensitively, so this casing only affects the emitted claim
        // value.
        var permissions = new HashSet<string>(filteredPermissionList.Select(i => i.ToString().ToUpper()));

        // A DTO-based identity is always marked as not created from AD and gets no custom group
        // claims.
        return CreateClaimsIdentity(user.Name, schema, userGroups, permissions, user.Oid, false, null, timezoneId, user.IsoLanguageCode, user.FolderAccessDefaultGroup, ct, user.InkMatchDefaultGroup, user.EvaluationDefaultGroup);
    }

    public ClaimsIdentity CreateClaimsIdentity(string username, string schema, IDictionary<Guid, string> userGroups, ISet<string> permissions, Guid? colibriUserOid, bool createFromAd, IList<Tuple<IDictionary<Guid, string>, string>> customUserGroups, string timezoneId, string isoLanguageCode, Guid? folderAccessDefaultGroup, CancellationToken ct = default, Guid? inkMatchDefaultGroup = null, Guid? evaluationDefaultGroup = null)
    {
        // These are the standard authentication, name and role claim type URIs; they match
        // ClaimTypes.Name and ClaimTypes.Role, so Identity.Name and IsInRole read the claims added
        // below.
        var identity = new ClaimsIdentity(
            "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/authentication",
            "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name",
            "http://schemas.microsoft.com/ws/2008/06/identity/claims/role");

        identity.AddClaim(CreateClaim(ClaimTypes.GivenName, username ?? string.Empty));
        identity.AddClaim(CreateClaim(ClaimTypes.Name, username ?? string.Empty));

        // bool.ToString yields "True" or "False".
        identity.AddClaim(CreateClaim("http://cyvavo.com/claims/adclaim", createFromAd.ToString()));

        if (colibriUserOid.HasValue) {
            // A nullable Guid with a value formats like the Guid itself, in lowercase hyphenated
            // form.
            identity.AddClaim(CreateClaim(ClaimTypes.Sid, colibriUserOid.ToString()));
        }
        
        if (folderAccessDefaultGroup.HasValue) {
            identity.AddClaim(CreateClaim("http://cyvavo.com/claims/folderaccessdefaultgroup", folderAccessDefaultGroup.ToString()));
        }
        
        if (inkMatchDefaultGroup.HasValue) {
            identity.AddClaim(CreateClaim("http://cyvavo.com/claims/inkmatchdefaultgroup", inkMatchDefaultGroup.ToString()));
        }

        if (evaluationDefaultGroup.HasValue) {
            identity.AddClaim(CreateClaim("http://cyvavo.com/claims/evaluationdefaultgroup", evaluationDefaultGroup.ToString()));
        }

        // Repeats the timezone default because callers may use this overload directly.
        if (string.IsNullOrEmpty(timezoneId)) {
            timezoneId = TimeZoneInfo.Local.Id;
        }

        // Add Tiemzone Claim
        identity.AddClaim(CreateClaim("http://cyvavo.com/claims/timezone", timezoneId));

        // Add Custom User Groups
        if (customUserGroups != null)
        {
            foreach (var customUserGroup in customUserGroups)
            {
                var type = customUserGroup.Item2;
                foreach (var customUserGroupItem in customUserGroup.Item1)
                {
                    // Only each key's Guid text is emitted under the tuple's claim type; the
                    // dictionary's string values are not used.
                    identity.AddClaim(CreateClaim(type, string.Format(CultureInfo.InvariantCulture, customUserGroupItem.Key.ToString())));
                }
            }
        }

        // Add User Groups
        foreach (var userGroup in userGroups)
        {
            // Group sid claims carry only the Oid; group names are not added.
            identity.AddClaim(CreateClaim(ClaimTypes.GroupSid, userGroup.Key.ToString()));
        }

        // Add Permissions
        foreach (var permission in permissions.Intersect(_licenseManager.GetLicensePermissions(), StringComparer.OrdinalIgnoreCase).ToList())
        {
            identity.AddClaim(CreateClaim(ClaimTypes.Role, permission));
        }

        identity.AddClaim(CreateDbSchemaClaim(schema));

        if (!string.IsNullOrWhiteSpace(isoLanguageCode)) {
            var languageClaim = CreateClaim("http://cyvavo.com/claims/language", isoLanguageCode);
            identity.AddClaim(languageClaim);
        }

        return identity;
    }

    /// <summary>
    /// Public, so the same schema claim type can be created outside CreateClaimsIdentity.
    /// </summary>
    public Claim CreateDbSchemaClaim(string dbSchema)
    {
        return CreateClaim("http://cyvavo/DbSchemaClaim", dbSchema);
    }

    private Claim CreateClaim(string type, string value)
    {
        // Claim's constructor throws on a null value, so null and empty both become "".
        return new Claim(type, string.IsNullOrEmpty(value) ? "" : value);
    }
}
