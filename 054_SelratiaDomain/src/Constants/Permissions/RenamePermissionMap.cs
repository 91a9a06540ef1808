/*
 * Decides whether a principal may rename a folder of a given type by reusing the injected edit
 * permission map. Color quality folders are the one exception: they are checked against a separate
 * rename permission instead of the edit permission.
 */
using System;
using Selratia.Domain.Interfaces.Domain;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants.Permissions
{
    public class RenamePermissionMap: IRenamePermissionMap
    {
        #region ## Private Fields ##
        private readonly IEditPermissionMap editPermissionMap;
        #endregion ## Private Fields ##


        #region ## Constructors ##
        public RenamePermissionMap(IEditPermissionMap editPermissionMap)
        {
            this.editPermissionMap = editPermissionMap;
        }
        #endregion ## Constructors ##

        #region ## Public Methods ##
        public bool HasRenamePermission(FolderType folderType, ClaimsPrincipal principal)
        {
            if (folderType == null)
            {
                throw new ArgumentNullException(nameof(folderType));
            }

            //All except colorQuality classifications
            if (folderType.Enum == FolderType.FolderTypeEnum.ColorQualityId)
            {
                // A principal can therefore rename color quality folders without edit rights on
                // them, or edit them without being able to rename them.
                return principal.HasColibriPermission(Permission.ColorQualityRename);
            }

            // Every other type gets the same answer as editing, and any exception the edit map
            // throws, such as for QcJobId, reaches the caller unchanged.
            return editPermissionMap.HasEditPermission(folderType, principal );
        }
        #endregion ## Public Methods ##
    }
}
