/*
 * Answers whether the current user may paste, import, copy, export, cut or link-copy clipboard
 * content for a folder of a given kind. Each check switches on the folder kind, then tests the
 * clipboard type: either the kind's domain type itself, or a FolderWrapper whose content type is
 * that domain type. Only when the type matches does it get an IUserState from the object factory
 * and ask its principal about the kind's permissions. Import and export reuse the paste and copy
 * tables, adding one extra permission through a flag. Refused kinds are logged and answered with
 * false.
 */
using System;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;

namespace Selratia.Domain.Constants.Permissions
{
    /// <summary>
    /// Holds no state besides the two injected services, and caches no results, so every answer is
    /// worked out again from the user state at call time.
    /// </summary>
    public class ClipboardPermissionMap : IClipboardPermissionMap
    {
        /// <summary>
        /// Used only to record why a folder kind was refused; every branch that logs also returns
        /// false.
        /// </summary>
        private readonly IColibriLogger log;

        /// <summary>
        /// Asked for an IUserState inside every permission check rather than once in the
        /// constructor, so this class keeps no user state of its own.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        /// <summary>
        /// Only stores the services; no user state is read during construction.
        /// </summary>
        public ClipboardPermissionMap(IColibriLogger log, IObjectFactory objectFactory)
        {
            this.log = log;
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// True when the outer type is FolderWrapper or derives from it, and the wrapped content
        /// type is the expected domain type or derives from it. Type.IsAssignableFrom returns false
        /// for a null argument, so a null contentType or a null outer type fails this test.
        /// Example: outer FolderWrapper with content Standard, checked against Standard, gives
        /// true; the same outer type with content Recipe gives false.
        /// </summary>
        private static bool IsFolderWrapperAssignableFrom(Type outerType, Type expectedContentType, Type contentType)
            => typeof(FolderWrapper).IsAssignableFrom(outerType) && expectedContentType.IsAssignableFrom(contentType);

        /// <summary>
        /// Asks the current principal about the given permissions, optionally with one more
        /// appended. When checkAdditionalPermission is false, the extra permission is ignored
        /// entirely. When it is true, the extra goes last: (StandardRw, PasteStandard) plus
        /// ImportStandard becomes (StandardRw, PasteStandard, ImportStandard). This flag lets
        /// import share the paste table and export share the copy table.
        /// </summary>
        private bool HasColibriPermissions(Permission additionalPermission, bool checkAdditionalPermission, params Permission[] permissions)
        {
            // Fetched on every call, so the check uses whatever user state the factory supplies at
            // that moment.
            var userState = objectFactory.Create<IUserState>();

            if (!checkAdditionalPermission)
                return userState.Principal.HasColibriPermissions(permissions);

            // Array.Resize allocates a new array one slot longer, copies the old items and points
            // the local parameter at it, so the caller's array is left unchanged; the new last
            // slot is filled on the next line.
            Array.Resize(ref permissions, permissions.Length + 1);
            permissions[permissions.Length - 1] = additionalPermission;

            return userState.Principal.HasColibriPermissions(permissions);
        }

        /// <summary>
        /// Import is paste plus the kind's Import permission; the folder and type rules are
        /// identical.
        /// </summary>
        public bool HasImportPermission(FolderType folderType, Type type, Type contentType)
            => HasPastePermission(folderType, type, contentType, true);

        /// <summary>
        /// Plain paste: the Import permission named in each case is passed along but never checked.
        /// </summary>
        public bool HasPastePermission(FolderType folderType, Type type, Type contentType)
            => HasPastePermission(folderType, type, contentType, false);

        /// <summary>
        /// Each supported kind has two branches. If the clipboard type is the domain item itself,
        /// only the item's write right and the kind's Paste right are needed. Otherwise the type
        /// must be a FolderWrapper around that item, and the kind's folder Change right plus
        /// FolderCreateAllowed are also required. A wrapped paste therefore asks for four
        /// permissions, or five on import. A type that matches neither branch returns false without
        /// querying the user.
        /// </summary>
        private bool HasPastePermission(FolderType folderType, Type type, Type contentType, bool import)
        {
            switch (folderType.Enum)
            {
                case FolderType.FolderTypeEnum.StandardId:
                    {
                        // Example: a Standard pasted into a standard folder asks for StandardRw
                        // and PasteStandard; with import set, ImportStandard is appended as a
                        // third.
                        if (typeof(Standard).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportStandard, import, Permission.StandardRw, Permission.PasteStandard);

                        // The && short-circuits, so when the wrapper test fails no user state is
                        // created and the result is false.
                        return IsFolderWrapperAssignableFrom(type, typeof(Standard), contentType)
                            && HasColibriPermissions(Permission.ImportStandard, import, Permission.StandardRw, Permission.PasteStandard, Permission.ChangeStandardFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.QcJobFolderId:
                    {
                        // Any type deriving from JobBase passes the type test here; the QC job
                        // permissions alone decide the result.
                        if (typeof(JobBase).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportQcJob, import, Permission.JobEdit, Permission.PasteQcJob);

                        return IsFolderWrapperAssignableFrom(type, typeof(JobBase), contentType)
                            && HasColibriPermissions(Permission.ImportQcJob, import, Permission.JobEdit, Permission.PasteQcJob, Permission.ChangeQcjobsFolder, Permission.FolderCreateAllowed);
                    }

                // Standard-template folders accept the same Standard type as standard folders, so
                // the folder kind, not the item type, chooses which permission family is checked.
                case FolderType.FolderTypeEnum.StandardTemplateId:
                    {
                        if (typeof(Standard).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportStandardTemplate, import, Permission.StandardTemplateW, Permission.PasteStandardTemplate);

                        return IsFolderWrapperAssignableFrom(type, typeof(Standard), contentType)
                            && HasColibriPermissions(Permission.ImportStandardTemplate, import, Permission.StandardTemplateW, Permission.PasteStandardTemplate, Permission.ChangeStandardtemplateFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.ReportTemplateId:
                    {
                        // Report template folders hold ReportSettings items, directly or wrapped,
                        // under the report template edit and paste rights.
                        if (typeof(ReportSettings).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportReportTemplate, import, Permission.ReportTemplateEdit, Permission.PasteReportTemplate);

                        return IsFolderWrapperAssignableFrom(type, typeof(ReportSettings), contentType)
                            && HasColibriPermissions(Permission.ImportReportTemplate, import, Permission.ReportTemplateEdit, Permission.PasteReportTemplate, Permission.ChangeReporttemplateFolder, Permission.FolderCreateAllowed);
                    }

                // Color-quality folders and the color-quality-template folders below share the
                // ColorQuality type and differ only in their edit, paste and folder permissions.
                case FolderType.FolderTypeEnum.ColorQualityId:
                    {
                        if (typeof(ColorQuality).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportColorQuality, import, Permission.ColorQualityEdit, Permission.PasteColorQuality);

                        return IsFolderWrapperAssignableFrom(type, typeof(ColorQuality), contentType)
                            && HasColibriPermissions(Permission.ImportColorQuality, import, Permission.ColorQualityEdit, Permission.PasteColorQuality, Permission.ChangeColorQualityFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.ColorQualityTemplateId:
                    {
                        if (typeof(ColorQuality).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportColorQualityTemplate, import, Permission.ColorQualityTemplateEdit, Permission.PasteColorQualityTemplate);

                        return IsFolderWrapperAssignableFrom(type, typeof(ColorQuality), contentType)
                            && HasColibriPermissions(Permission.ImportColorQualityTemplate, import, Permission.ColorQualityTemplateEdit, Permission.PasteColorQualityTemplate, Permission.ChangeColorQualityTemplateFolder, Permission.FolderCreateAllowed);
                    }

                // Result folders accept either a Result or a Recipe, directly or wrapped, and both
                // are checked against the recipe permissions. Copy and cut below test only Recipe
                // for this kind.
                case FolderType.FolderTypeEnum.ResultId:
                    {
                        if (typeof(Result).IsAssignableFrom(type) || typeof(Recipe).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportRecipe, import, Permission.RecipeW, Permission.PasteRecipe);

                        // Either wrapped content type is enough; the folder rights checked are the
                        // same for both.
                        return (IsFolderWrapperAssignableFrom(type, typeof(Result), contentType) || IsFolderWrapperAssignableFrom(type, typeof(Recipe), contentType))
                            && HasColibriPermissions(Permission.ImportRecipe, import, Permission.RecipeW, Permission.PasteRecipe, Permission.ChangeRecipeFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.TemplateId:
                    {
                        // Template folders test only Recipe, so a Result is refused here unless
                        // its type derives from Recipe.
                        if (typeof(Recipe).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportColormatchTemplate, import, Permission.CmTemplateW, Permission.PasteColormatchTemplate);

                        return IsFolderWrapperAssignableFrom(type, typeof(Recipe), contentType)
                            && HasColibriPermissions(Permission.ImportColormatchTemplate, import, Permission.CmTemplateW, Permission.PasteColormatchTemplate, Permission.ChangeTemplateFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.QcTemplateFolderId:
                    {
                        if (typeof(JobBase).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportQcTemplate, import, Permission.QcTemplateW, Permission.PasteQcTemplate);

                        return IsFolderWrapperAssignableFrom(type, typeof(JobBase), contentType)
                            && HasColibriPermissions(Permission.ImportQcTemplate, import, Permission.QcTemplateW, Permission.PasteQcTemplate, Permission.ChangeQcmethodFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.CatalogId:
                    {
                        // Catalog folders also take Standard items, but they check catalog rights
                        // rather than standard rights.
                        if (typeof(Standard).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportCatalog, import, Permission.CatalogW, Permission.PasteCatalog);

                        return IsFolderWrapperAssignableFrom(type, typeof(Standard), contentType)
                            && HasColibriPermissions(Permission.ImportCatalog, import, Permission.CatalogW, Permission.PasteCatalog, Permission.ChangeCatalogFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.ColorantSetId:
                    {
                        // Colorant-set folders hold ColorantSet items, directly or wrapped, under
                        // colorant-set rights.
                        if (typeof(ColorantSet).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportColorantSet, import, Permission.ColorantsetW, Permission.PasteColorantSet);

                        return IsFolderWrapperAssignableFrom(type, typeof(ColorantSet), contentType)
                            && HasColibriPermissions(Permission.ImportColorantSet, import, Permission.ColorantsetW, Permission.PasteColorantSet, Permission.ChangeColorantsetFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.BackingId:
                    {
                        // Backing folders and the calibration-backing folders below both hold
                        // Substrate items, each with its own substrate permission family.
                        if (typeof(Substrate).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportSubstrate, import, Permission.SubstrateW, Permission.PasteSubstrate);

                        return IsFolderWrapperAssignableFrom(type, typeof(Substrate), contentType)
                            && HasColibriPermissions(Permission.ImportSubstrate, import, Permission.SubstrateW, Permission.PasteSubstrate, Permission.ChangeSubstrateFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.CalibrationBackingId:
                    {
                        if (typeof(Substrate).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportCalibrationSubstrate, import, Permission.CalibrationSubstrateW, Permission.PasteCalibrationSubstrate);

                        return IsFolderWrapperAssignableFrom(type, typeof(Substrate), contentType)
                            && HasColibriPermissions(Permission.ImportCalibrationSubstrate, import, Permission.CalibrationSubstrateW, Permission.PasteCalibrationSubstrate, Permission.ChangeCalibrationsubstrateFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.ProductTemplateId:
                    {
                        // Product template folders use the edit right as their write requirement.
                        if (typeof(ProductTemplate).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportProductTemplate, import, Permission.ProductTemplateEdit, Permission.PasteProductTemplate);

                        return IsFolderWrapperAssignableFrom(type, typeof(ProductTemplate), contentType)
                            && HasColibriPermissions(Permission.ImportProductTemplate, import, Permission.ProductTemplateEdit, Permission.PasteProductTemplate, Permission.ChangeProductTemplateFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.CanId:
                    {
                        // Can folders hold CanData items, directly or wrapped, under the can write
                        // and paste rights.
                        if (typeof(CanData).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportCan, import, Permission.CanW, Permission.PasteCan);

                        return IsFolderWrapperAssignableFrom(type, typeof(CanData), contentType)
                            && HasColibriPermissions(Permission.ImportCan, import, Permission.CanW, Permission.PasteCan, Permission.ChangeCanFolder, Permission.FolderCreateAllowed);
                    }

                case FolderType.FolderTypeEnum.ColorQualityReportTemplateId:
                    {
                        // Color-quality report template folders hold ColorQualityReportTemplate
                        // items under their own edit, paste and folder rights.
                        if (typeof(ColorQualityReportTemplate).IsAssignableFrom(type))
                            return HasColibriPermissions(Permission.ImportColorQualityReportTemplate, import, Permission.ColorQualityReportTemplateEdit, Permission.PasteColorQualityReportTemplate);

                        return IsFolderWrapperAssignableFrom(type, typeof(ColorQualityReportTemplate), contentType)
                            && HasColibriPermissions(Permission.ImportColorQualityReportTemplate, import, Permission.ColorQualityReportTemplateEdit, Permission.PasteColorQualityReportTemplate, Permission.ChangeColorQualityReportTemplateFolder, Permission.FolderCreateAllowed);
                    }

                // Refused with an info log; the QcJobFolderId and QcTemplateFolderId kinds above
                // are the QC kinds that accept pastes.
                case FolderType.FolderTypeEnum.QcJobId:
                case FolderType.FolderTypeEnum.QcTemplateId:
                    log.Info("This folder type is not for folders, but for QcJobs");
                    return false;

                // Kinds with no clipboard support: the call is logged and refused without looking
                // at the type or the user.
                case FolderType.FolderTypeEnum.UnknownId:
                case FolderType.FolderTypeEnum.CalibrationId:
                case FolderType.FolderTypeEnum.BrandId:
                case FolderType.FolderTypeEnum.ProductionDataId:
                case FolderType.FolderTypeEnum.SpectroMeterId:
                case FolderType.FolderTypeEnum.DesignId:
                    log.Info("This type can not be pasted");
                    return false;

                // Any enum value without a case lands here and is refused, so a folder kind needs
                // its own case before it can accept pastes.
                default:
                    log.Info("Paste is not implemented for this type");
                    return false;
            }
        }

        /// <summary>
        /// Export is gated twice: first the folder kind must be in the list in
        /// HasExportPermissionInternal, then the copy table must pass with the kind's Export
        /// permission appended.
        /// </summary>
        public bool HasExportPermission(FolderType folderType, Type type, Type contentType)
            => HasExportPermissionInternal(folderType, type, contentType);

        /// <summary>
        /// Copy asks only for read-type rights plus the Copy right; it needs no folder change or
        /// create permission, even for wrapped folders.
        /// </summary>
        public bool HasCopyPermission(FolderType folderType, Type type, Type contentType)
            => HasCopyPermissionInternal(folderType, type, contentType);

        /// <summary>
        /// Only the twelve folder kinds listed here may be exported. Any other kind returns false
        /// without reaching the switch, so nothing is logged for it, even where
        /// HasCopyExportPermission has a case for that kind.
        /// </summary>
        private bool HasExportPermissionInternal(FolderType folderType, Type type, Type contentType)
        {
            if (folderType == FolderType.ColorQuality ||
                folderType == FolderType.ColorQualityTemplate ||
                folderType == FolderType.ProductTemplate ||
                folderType == FolderType.ColorQualityReportTemplate ||
                folderType == FolderType.Standard ||
                folderType == FolderType.Backing ||
                folderType == FolderType.CalibrationBacking ||
                folderType == FolderType.Result ||
                folderType == FolderType.ReportTemplate ||
                folderType == FolderType.QcJobFolder ||
                folderType == FolderType.QcTemplateFolder ||
                folderType == FolderType.Template)
                return HasCopyExportPermission(folderType, type, contentType, true);

            // Unlike the refusals inside the switch, this path writes nothing to the log.
            return false;
        }

        /// <summary>
        /// Copy uses the copy/export table with the Export permission ignored.
        /// </summary>
        private bool HasCopyPermissionInternal(FolderType folderType, Type type, Type contentType)
            => HasCopyExportPermission(folderType, type, contentType, false);

        /// <summary>
        /// Unlike paste, each kind has a single branch: the item type itself and a FolderWrapper
        /// around it are accepted alike. Both need the same base right plus the kind's Copy right,
        /// so copying a wrapped folder needs no folder permissions. Example: copying from a
        /// standard folder asks for StandardR and CopyStandard; exporting adds ExportStandard as a
        /// third.
        /// </summary>
        private bool HasCopyExportPermission(FolderType folderType, Type type, Type contentType, bool export)
        {
            switch (folderType.Enum)
            {
                case FolderType.FolderTypeEnum.StandardId:
                    {
                        return (typeof(Standard).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Standard), contentType))
                        && HasColibriPermissions(Permission.ExportStandard, export, Permission.StandardR, Permission.CopyStandard);
                    }
                case FolderType.FolderTypeEnum.QcJobFolderId:
                    {
                        // The QC job folders here and the QC template folders below both use
                        // JobView as the base right; only their Copy and Export permissions tell
                        // them apart.
                        return (typeof(JobBase).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(JobBase), contentType))
                        && HasColibriPermissions(Permission.ExportQcJob, export, Permission.JobView, Permission.CopyQcJob);
                    }
                case FolderType.FolderTypeEnum.StandardTemplateId:
                    {
                        return (typeof(Standard).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Standard), contentType))
                        && HasColibriPermissions(Permission.ExportStandardTemplate, export, Permission.StandardTemplateR, Permission.CopyStandardTemplate);
                    }
                case FolderType.FolderTypeEnum.ReportTemplateId:
                    {
                        return (typeof(ReportSettings).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ReportSettings), contentType))
                        && HasColibriPermissions(Permission.ExportReportTemplate, export, Permission.ReportTemplateViewUse, Permission.CopyReportTemplate);
                    }
                case FolderType.FolderTypeEnum.ColorQualityId:
                    {
                        // Like the color-quality-template, product template and color-quality
                        // report template cases, this checks an edit right rather than a read
                        // right, so copying these kinds needs edit access.
                        return (typeof(ColorQuality).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ColorQuality), contentType))
                        && HasColibriPermissions(Permission.ExportColorQuality, export, Permission.ColorQualityEdit, Permission.CopyColorQuality);
                    }
                case FolderType.FolderTypeEnum.ColorQualityTemplateId:
                    {
                        return (typeof(ColorQuality).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ColorQuality), contentType))
                        && HasColibriPermissions(Permission.ExportColorQualityTemplate, export, Permission.ColorQualityTemplateEdit, Permission.CopyColorQualityTemplate);
                    }
                case FolderType.FolderTypeEnum.ResultId:
                    {
                        // Only Recipe is tested for result folders here, whereas paste also
                        // accepts Result directly.
                        return (typeof(Recipe).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Recipe), contentType))
                        && HasColibriPermissions(Permission.ExportRecipe, export, Permission.RecipeR, Permission.CopyRecipe);
                    }
                case FolderType.FolderTypeEnum.TemplateId:
                    {
                        return (typeof(Recipe).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Recipe), contentType))
                        && HasColibriPermissions(Permission.ExportColormatchTemplate, export, Permission.CmTemplateR, Permission.CopyColormatchTemplate);
                    }
                case FolderType.FolderTypeEnum.QcTemplateFolderId:
                    {
                        return (typeof(JobBase).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(JobBase), contentType))
                        && HasColibriPermissions(Permission.ExportQcTemplate, export, Permission.JobView, Permission.CopyQcTemplate);
                    }
                case FolderType.FolderTypeEnum.CatalogId:
                    {
                        // Catalog folders check Standard items against catalog read and copy
                        // rights.
                        return (typeof(Standard).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Standard), contentType))
                        && HasColibriPermissions(Permission.ExportCatalog, export, Permission.CatalogR, Permission.CopyCatalog);
                    }
                case FolderType.FolderTypeEnum.ColorantSetId:
                    {
                        return (typeof(ColorantSet).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ColorantSet), contentType))
                        && HasColibriPermissions(Permission.ExportColorantSet, export, Permission.ColorantsetR, Permission.CopyColorantSet);
                    }
                case FolderType.FolderTypeEnum.BackingId:
                    {
                        return (typeof(Substrate).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Substrate), contentType))
                        && HasColibriPermissions(Permission.ExportSubstrate, export, Permission.SubstrateR, Permission.CopySubstrate);
                    }
                case FolderType.FolderTypeEnum.CalibrationBackingId:
                    {
                        // The calibration-backing kind uses its own substrate read right, separate
                        // from the one the backing kind above uses.
                        return (typeof(Substrate).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Substrate), contentType))
                        && HasColibriPermissions(Permission.ExportCalibrationSubstrate, export, Permission.CalibrationSubstrateR, Permission.CopyCalibrationSubstrate);
                    }
                case FolderType.FolderTypeEnum.ProductTemplateId:
                    {
                        return (typeof(ProductTemplate).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ProductTemplate), contentType))
                        && HasColibriPermissions(Permission.ExportProductTemplate, export, Permission.ProductTemplateEdit, Permission.CopyProductTemplate);
                    }
                case FolderType.FolderTypeEnum.CanId:
                    {
                        // The can kind uses its write right CanW as the base right for both copy
                        // and export.
                        return (typeof(CanData).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(CanData), contentType))
                        && HasColibriPermissions(Permission.ExportCan, export, Permission.CanW, Permission.CopyCan);
                    }
                case FolderType.FolderTypeEnum.ColorQualityReportTemplateId:
                    {
                        return (typeof(ColorQualityReportTemplate).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ColorQualityReportTemplate), contentType))
                        && HasColibriPermissions(Permission.ExportColorQualityReportTemplate, export, Permission.ColorQualityReportTemplateEdit, Permission.CopyColorQualityReportTemplate);
                    }
                // Refused with an info log, as in paste.
                case FolderType.FolderTypeEnum.QcJobId:
                case FolderType.FolderTypeEnum.QcTemplateId:
                    log.Info("This folder type is not for folders, but for QcJobs");
                    return false;
                case FolderType.FolderTypeEnum.UnknownId:
                case FolderType.FolderTypeEnum.CalibrationId:
                case FolderType.FolderTypeEnum.BrandId:
                case FolderType.FolderTypeEnum.ProductionDataId:
                case FolderType.FolderTypeEnum.SpectroMeterId:
                case FolderType.FolderTypeEnum.DesignId:
                    // The logged verb follows the flag, so the message names export or copy to
                    // match the caller.
                    string action = export ? "exported" : "copied";
                    log.Info("This type can not be " + action);
                    return false;
                // Any enum value without a case is refused here, for copy and export alike.
                default:
                    log.Info("Not implemented for this type");
                    return false;
            }
        }

        /// <summary>
        /// Cut uses the same type checks and base rights as copy, together with the kind's Cut
        /// permission. There is no import or export variant, so the principal is queried directly
        /// instead of going through HasColibriPermissions.
        /// </summary>
        public bool HasCutPermission(FolderType folderType, Type type, Type contentType)
        {
            // Each case returns false straight away when the type test fails, because the &&
            // short-circuits before any user state is created.
            switch (folderType.Enum)
            {
                case FolderType.FolderTypeEnum.StandardId:
                    {
                        // A new IUserState is created for each check, matching the behaviour of
                        // HasColibriPermissions.
                        return (typeof(Standard).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Standard), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.StandardR, Permission.CutStandard);
                    }
                case FolderType.FolderTypeEnum.QcJobFolderId:
                    {
                        return (typeof(JobBase).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(JobBase), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.JobView, Permission.CutQcJob);
                    }
                case FolderType.FolderTypeEnum.StandardTemplateId:
                    {
                        return (typeof(Standard).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Standard), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.StandardTemplateR, Permission.CutStandardTemplate);
                    }
                case FolderType.FolderTypeEnum.ReportTemplateId:
                    {
                        return (typeof(ReportSettings).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ReportSettings), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.ReportTemplateViewUse, Permission.CutReportTemplate);
                    }
                case FolderType.FolderTypeEnum.ColorQualityId:
                    {
                        return (typeof(ColorQuality).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ColorQuality), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.ColorQualityEdit, Permission.CutColorQuality);
                    }
                case FolderType.FolderTypeEnum.ColorQualityTemplateId:
                    {
                        return (typeof(ColorQuality).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ColorQuality), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.ColorQualityTemplateEdit, Permission.CutColorQualityTemplate);
                    }
                case FolderType.FolderTypeEnum.ResultId:
                    {
                        // As in copy, result folders accept only Recipe here.
                        return (typeof(Recipe).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Recipe), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.RecipeR, Permission.CutRecipe);
                    }
                case FolderType.FolderTypeEnum.TemplateId:
                    {
                        return (typeof(Recipe).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Recipe), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.CmTemplateR, Permission.CutColormatchTemplate);
                    }
                case FolderType.FolderTypeEnum.QcTemplateFolderId:
                    {
                        // QC template folders also use JobView as the base right, paired with
                        // their own Cut permission.
                        return (typeof(JobBase).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(JobBase), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.JobView, Permission.CutQcTemplate);
                    }
                case FolderType.FolderTypeEnum.CatalogId:
                    {
                        return (typeof(Standard).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Standard), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.CatalogR, Permission.CutCatalog);
                    }
                case FolderType.FolderTypeEnum.ColorantSetId:
                    {
                        return (typeof(ColorantSet).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ColorantSet), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.ColorantsetR, Permission.CutColorantSet);
                    }
                case FolderType.FolderTypeEnum.BackingId:
                    {
                        return (typeof(Substrate).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Substrate), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.SubstrateR, Permission.CutSubstrate);
                    }
                case FolderType.FolderTypeEnum.CalibrationBackingId:
                    {
                        return (typeof(Substrate).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(Substrate), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.CalibrationSubstrateR, Permission.CutCalibrationSubstrate);
                    }
                case FolderType.FolderTypeEnum.ProductTemplateId:
                    {
                        return (typeof(ProductTemplate).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ProductTemplate), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.ProductTemplateEdit, Permission.CutProductTemplate);
                    }
                case FolderType.FolderTypeEnum.CanId:
                    {
                        // Cut from can folders uses CanW as the base right, as copy does.
                        return (typeof(CanData).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(CanData), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.CanW, Permission.CutCan);
                    }
                case FolderType.FolderTypeEnum.ColorQualityReportTemplateId:
                    {
                        // Color-quality report template folders need the edit right to cut,
                        // matching copy.
                        return (typeof(ColorQualityReportTemplate).IsAssignableFrom(type) || IsFolderWrapperAssignableFrom(type, typeof(ColorQualityReportTemplate), contentType))
                        && objectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permission.ColorQualityReportTemplateEdit, Permission.CutColorQualityReportTemplate);
                    }
                // Refused with an info log, as in paste and copy.
                case FolderType.FolderTypeEnum.QcJobId:
                case FolderType.FolderTypeEnum.QcTemplateId:
                    log.Info("This folder type is not for folders, but for QcJobs");
                    return false;
                // These kinds cannot be cut; the call is logged and refused without checking the
                // type or the user.
                case FolderType.FolderTypeEnum.UnknownId:
                case FolderType.FolderTypeEnum.CalibrationId:
                case FolderType.FolderTypeEnum.BrandId:
                case FolderType.FolderTypeEnum.ProductionDataId:
                case FolderType.FolderTypeEnum.SpectroMeterId:
                case FolderType.FolderTypeEnum.DesignId:
                    log.Info("This type can not be cut");
                    return false;
                // Any enum value without a case is refused, so a new folder kind needs its own
                // case before cut is allowed.
                default:
                    log.Info("Not implemented for this type");
                    return false;
            }
        }

        /// <summary>
        /// Decided by folder kind alone: type and contentType are ignored and no permission is
        /// queried, so the answer is the same for every user.
        /// </summary>
        public bool HasLinkCopyPermission(FolderType folderType, Type type, Type contentType)
        {
            // Only standard folders allow link copy; every other kind, including the catalog and
            // standard-template kinds that also hold Standard items, returns false.
            return folderType == FolderType.Standard;
        }
    }
}
