/*
 * Decides from a user's claims whether items of a given folder type may be renamed.
 */
using Selratia.Domain.Constants;
using System.Security.Claims;

namespace Selratia.Domain.Interfaces.Domain;

public interface IRenamePermissionMap
{
    bool HasRenamePermission(FolderType folderType, ClaimsPrincipal principal);
}
