/*
 * Decides from a user's claims whether a folder type may be edited and whether a recipe type may
 * be opened.
 */
using Selratia.Domain.Constants;
using System.Security.Claims;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IEditPermissionMap
    {
        bool HasEditPermission(FolderType folderType, ClaimsPrincipal principal);
        bool HasRecipeOpenPermission(RECIPE_TYPE recipeType, ClaimsPrincipal principal);
    }
}
