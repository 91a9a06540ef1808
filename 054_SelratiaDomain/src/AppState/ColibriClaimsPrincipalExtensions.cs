/*
 * Claim helpers that return the first non-empty value among several claim types, build a display
 * name that way, and check a folder type's read-write permission.
 */
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;

namespace Selratia.Domain.AppState
{
    public static class ColibriClaimsPrincipalExtensions
    {
        public static string GetDisplayName(this ClaimsPrincipal claimsPrincipal)
        {
            // Tries "name", then "preferred_username", then the standard name claim, and returns
            // null if none of them has a value.
            return claimsPrincipal.GetClaimValue("name", "preferred_username", ClaimTypes.Name);
        }

        /// <summary>
        /// Claim names are tried in the given order, and an empty value is skipped just like a
        /// missing claim; a null principal throws ArgumentNullException.
        /// </summary>
        public static string GetClaimValue(this ClaimsPrincipal claimsPrincipal, params string[] claimNames)
        {
            ArgumentNullException.ThrowIfNull(claimsPrincipal, nameof(claimsPrincipal));

            foreach (var claimName in claimNames)
            {
                var claimValue = claimsPrincipal.FindFirst(claimName)?.Value;
                if (!string.IsNullOrEmpty(claimValue))
                {
                    return claimValue;
                }
            }

            return null;
        }

        public static bool HasColibriPermissionForFolderType(this ClaimsPrincipal claimsPrincipal, FolderType folderType)
        {
            return claimsPrincipal.HasColibriPermission(folderType.FolderReadWritePermission);
        }
    }
}
