/*
 * Maps a folder type or a recipe type to the one permission a user needs to edit folders of that
 * type or to open recipes of that type, then asks the claims principal whether it holds that
 * permission. Each supported folder type leads to exactly one permission check, so the result
 * comes straight from the principal. Folder types with no editable folder of their own throw
 * exceptions instead of returning false. Recipe types with no open permission return false.
 */
using System;
using System.Security.Claims;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants.Permissions
{
    public class EditPermissionMap: IEditPermissionMap
    {

        #region ## Public Methods ##
        /// <summary>
        /// Rejects a null folder type before the switch, because reading folderType.Enum on null
        /// would fail less clearly.
        /// </summary>
        public bool HasEditPermission(FolderType folderType, ClaimsPrincipal principal)
        {
            if (folderType == null)
            {
                throw new ArgumentNullException(nameof(folderType));
            }

            // Cases are grouped by outcome: a permission check returns at once, while every other
            // listed value throws a specific exception.
            switch (folderType.Enum)
            {
                case FolderType.FolderTypeEnum.BackingId:
                    return principal.HasColibriPermission(Permission.SubstrateW);

                case FolderType.FolderTypeEnum.CatalogId:
                    return principal.HasColibriPermission(Permission.CatalogW);

                case FolderType.FolderTypeEnum.StandardId:
                    return principal.HasColibriPermission(Permission.StandardRw);

                case FolderType.FolderTypeEnum.ResultId:
                    return principal.HasColibriPermission(Permission.RecipeW);

                case FolderType.FolderTypeEnum.TemplateId:
                    return principal.HasColibriPermission(Permission.CmTemplateW);

                case FolderType.FolderTypeEnum.CalibrationBackingId:
                    return principal.HasColibriPermission(Permission.CalibrationSubstrateW);

                case FolderType.FolderTypeEnum.BrandId:
                    return principal.HasColibriPermission(Permission.BrandEdit);

                case FolderType.FolderTypeEnum.CanId:
                    return principal.HasColibriPermission(Permission.CanW);

                case FolderType.FolderTypeEnum.ProductionDataId:
                    return principal.HasColibriPermission(Permission.ProductionDataW);

                case FolderType.FolderTypeEnum.QcTemplateFolderId:
                    return principal.HasColibriPermission(Permission.QcTemplateW);

                case FolderType.FolderTypeEnum.ColorantSetId:
                    return principal.HasColibriPermission(Permission.ColorantsetW);

                case FolderType.FolderTypeEnum.QcJobFolderId:
                    return principal.HasColibriPermission(Permission.JobEdit);

                case FolderType.FolderTypeEnum.StandardTemplateId:
                    return principal.HasColibriPermission(Permission.StandardTemplateW);

                case FolderType.FolderTypeEnum.ReportTemplateId:
                    return principal.HasColibriPermission(Permission.ReportTemplateEdit);

                case FolderType.FolderTypeEnum.ProductTemplateId:
                    return principal.HasColibriPermission(Permission.ProductTemplateEdit);

                case FolderType.FolderTypeEnum.ColorQualityId:
                    return principal.HasColibriPermission(Permission.ColorQualityEdit);

                case FolderType.FolderTypeEnum.ColorQualityTemplateId:
                    return principal.HasColibriPermission(Permission.ColorQualityTemplateEdit);

                case FolderType.FolderTypeEnum.ColorQualityReportTemplateId:
                    return principal.HasColibriPermission(Permission.ColorQualityReportTemplateEdit);

                // Item-level QC types are refused with an InvalidOperationException, so callers
                // must pass the folder type (QcJobFolderId or QcTemplateFolderId) to get an
                // answer.
                case FolderType.FolderTypeEnum.QcJobId:
                case FolderType.FolderTypeEnum.QcTemplateId:
                    //Should have not been called (use matching folder type (QcJobFolderId/ QcTemplateFolderId)
                    throw new InvalidOperationException("FolderType mismatch!");

                // These types have no edit rule at all, and the exception message carries the
                // type's DisplayName so the failing type is visible.
                case FolderType.FolderTypeEnum.UnknownId:
                case FolderType.FolderTypeEnum.CalibrationId:
                case FolderType.FolderTypeEnum.SpectroMeterId:
                case FolderType.FolderTypeEnum.DesignId:
                    //Not supported
                    throw new NotSupportedException(folderType.DisplayName);
            }

            // Reached only by an enum value that no case lists, such as a member added to
            // FolderTypeEnum later, so every new type must get a case here.
            throw new ArgumentOutOfRangeException(nameof(FolderType.Enum));
        }

        /// <summary>
        /// Unlike HasEditPermission, this switch answers false for some types instead of throwing,
        /// and has no null check because RECIPE_TYPE is used directly in the switch.
        /// </summary>
        public bool HasRecipeOpenPermission(RECIPE_TYPE recipeType, ClaimsPrincipal principal)
        {
            switch (recipeType)
            {
                case RECIPE_TYPE.DEVELOPMENT:
                    return principal.HasColibriPermission(Permission.RecipeOpenDevelopmentAllowed);
                case RECIPE_TYPE.MASTER:
                    return principal.HasColibriPermission(Permission.RecipeOpenMasterAllowed);
                case RECIPE_TYPE.PRODUCED:
                    return principal.HasColibriPermission(Permission.RecipeOpenProducedAllowed);
                // UNKNOWN and QC recipes can never be opened through this check, whatever claims
                // the principal holds.
                case RECIPE_TYPE.UNKNOWN:
                case RECIPE_TYPE.QC:
                    return false;
                case RECIPE_TYPE.INPRODUCTION:
                    return principal.HasColibriPermission(Permission.RecipeOpenInProductionAllowed);
                // Only a value outside the listed RECIPE_TYPE members gets here, and the exception
                // reports that value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(recipeType), recipeType, null);
            }
        }
        #endregion ## Public Methods ##

    }
}
