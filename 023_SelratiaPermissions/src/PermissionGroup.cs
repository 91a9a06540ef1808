/*
 * Builds a fixed catalogue of named permission groups, each a set of permission id strings taken
 * from members of Permission, and answers lookups over that catalogue. Every group is a static
 * readonly field built by the private constructor, which registers the new group in a shared
 * name-keyed dictionary while the type initializes; the static constructor then records a few
 * links between groups once all of them exist. Callers fetch one group by its exact name or take a
 * list of all of them. They can also ask for the union of ids over every group, or for the ids
 * that Permission defines but no group contains. Those unions, and the full id set they rest on,
 * are worked out on the first request and then kept in static fields.
 */
#nullable disable
using System.Collections.Generic;
using System;
using System.Linq;


namespace Selratia.Permissions
{
    /// <summary>
    /// Instances exist only as the static fields of this class, because the constructor is private
    /// and is called nowhere else. No Equals or GetHashCode override is declared, so two groups are
    /// equal only when they are the same object; the HashSet of linked groups relies on that. Names
    /// must be unique: a second group with a name already in the dictionary makes Dictionary.Add
    /// throw during type initialization, and the whole type then fails to load with a
    /// TypeInitializationException.
    /// </summary>
    public class PermissionGroup
    {
        #region Fields

        /// <summary>
        /// Display text and dictionary key in one. ToString returns it and GetPermissionGroupByName
        /// matches it exactly, so changing this string changes the key every caller has to pass.
        /// Several names differ from their field names in spacing or case, for example the field
        /// Ralletec is registered as "RALLETEC".
        /// </summary>
        private readonly string name;
        /// <summary>
        /// Stored as given and exposed through LicenseRowNumber; no code in this class reads it for
        /// any decision. The groups pass 0, 1, 2 or 3, and many groups share each value, so it
        /// cannot serve as a key.
        /// </summary>
        private readonly int licenseRowNumber;
        /// <summary>
        /// Id strings of the group. The set handed to the constructor is kept as is, and the
        /// Permissions property returns this same instance rather than a copy. A change made
        /// through that property is therefore seen by every later reader of the group, and by
        /// GetAllGroupedPermissions only if that method has not yet built its cache.
        /// </summary>
        private readonly ISet<string> permissions;
        /// <summary>
        /// Groups linked to this one through AddDependingFromGroup. The constructor creates it
        /// empty, so it is never null, even for the groups that get no link. Only the static
        /// constructor adds to it, and only ColorMatch, ColorantsetManager and BatchCalculator
        /// receive an entry.
        /// </summary>
        private readonly HashSet<PermissionGroup> dependingFromGroups;
        /// <summary>
        /// Cache behind GetAllGroupedPermissions. Null means not computed yet; after the first call
        /// it holds the union and later calls return that same set.
        /// </summary>
        private static HashSet<string> allGroupedPermissions = null;
        /// <summary>
        /// Cache behind GetAllNotGroupedPermissions, built from the two other caches on first use.
        /// Null until then.
        /// </summary>
        private static HashSet<string> allNotGroupedPermissions = null;
        /// <summary>
        /// Cache behind GetAllPermissions, filled from Permission.GetAllPermissions the first time
        /// it is asked for. Null until then.
        /// </summary>
        private static HashSet<string> allPermissions = null;
        /// <summary>
        /// This field has to be declared above every group field. Static field initializers run in
        /// textual order, and each group constructor calls Add on this dictionary. If this
        /// initializer came after a group field, that group's constructor would find the field
        /// still null, throw NullReferenceException, and break type initialization. Keys use the
        /// default string comparer, which is ordinal and case-sensitive.
        /// </summary>
        private static readonly IDictionary<string, PermissionGroup> AllPermissionGroups = new Dictionary<string, PermissionGroup>();

        #endregion

        #region PermissionGroups

        /// <summary>
        /// Each group field below is created in declaration order during type initialization. The
        /// constructor registers the group under its name as a side effect, so declaring a field is
        /// all it takes to make a group visible to GetAllPermissionGroups and to the cached unions.
        /// The helper methods called here use only Permission members and other helpers, never a
        /// group field, so they work even though the rest of this type is still initializing.
        /// </summary>
        public static readonly PermissionGroup Administration = new PermissionGroup("Administration", 1, GetAdministrationPermissions());
        /// <summary>
        /// Every id in the basic administration list also appears in the Administration list. It
        /// keeps 4 of the 9 ids: AdminDbAllowed, ChangeCalculationModeAllowed, CreateDbAllowed and
        /// ChangeLogView. It drops the AdminGroup, AdminRole and AdminUser ids,
        /// EditCustomPropertiesAllowed and RootFolderAccess.
        /// </summary>
        public static readonly PermissionGroup BasicAdministration = new PermissionGroup("Basic Administration", 1, GetAdministrationBasicPermissions());
        /// <summary>
        /// The ColorSpec list covers catalog, standard, standard template, substrate and report
        /// template ids, plus the six SampleStatus ids and UploadSampleToSpectro. Several of these
        /// ids also sit in other groups; GetAllGroupedPermissions counts each such id once.
        /// </summary>
        public static readonly PermissionGroup ColorSpec = new PermissionGroup("ColorSpec", 1, GetColorSpecPermissions());
        /// <summary>
        /// Every id in the basic ColorSpec list is also in the ColorSpec list. The basic list
        /// leaves out, among others, the catalog, standard template and substrate ids and
        /// AdminCatalogAllowed.
        /// </summary>
        public static readonly PermissionGroup BasicColorSpec = new PermissionGroup("Basic ColorSpec", 1, GetColorSpecBasicPermissions());
        /// <summary>
        /// The static constructor links DefaultBasic to this group. In turn, ColorantsetManager and
        /// BatchCalculator get this group as their link, which makes ColorMatch the only group that
        /// is both linked to and linked from.
        /// </summary>
        public static readonly PermissionGroup ColorMatch = new PermissionGroup("ColorMatch", 1, GetMatchingPermissions());
        /// <summary>
        /// Every id of the basic matching list also appears in the full matching list built by
        /// GetMatchingPermissions. The basic list omits, for example, the CmTemplate ids, the cost
        /// and tint strength editing ids, and the InkMatch ids.
        /// </summary>
        public static readonly PermissionGroup BasicColorMatch = new PermissionGroup("Basic ColorMatch", 1, GetMatchingBasicPermissions());
        /// <summary>
        /// Built by GetMatchingBasicPlusPermissions, which unions one extra id with a fresh copy of
        /// the basic matching list. This group and BasicColorMatch therefore hold separate set
        /// instances.
        /// </summary>
        public static readonly PermissionGroup BasicPlusColorMatch = new PermissionGroup("Basic Plus ColorMatch", 1, GetMatchingBasicPlusPermissions());
        /// <summary>
        /// The full QC list, whose ids come from GetQcPermissions. It shares the report template
        /// ids with ColorSpec, ColorMatch and ColorViewer.
        /// </summary>
        public static readonly PermissionGroup ColorQualityC = new PermissionGroup("ColorQuality C", 1, GetQcPermissions());
        /// <summary>
        /// Every id in the basic QC list is also in the full QC list. The basic list leaves out the
        /// QC template ids, the advanced job report, LightEditor, ChangeDefaultLightAllowed,
        /// UploadSampleToSpectro and DataAnalyticsViewUse, among others.
        /// </summary>
        public static readonly PermissionGroup BasicColorQualityC = new PermissionGroup("Basic ColorQuality C", 1, GetQcBasicPermissions());
        /// <summary>
        /// GetEvaluationPermissions copies the basic evaluation ids into a new set. Evaluation and
        /// BasicEvaluation therefore list the same three ids but hold different set objects, and
        /// changing one group's set leaves the other untouched.
        /// </summary>
        public static readonly PermissionGroup Evaluation = new PermissionGroup("Evaluation", 1, GetEvaluationPermissions());
        /// <summary>
        /// Three ids: EvaluationUsageAllowed, EvaluationPaintTemplateEdit and
        /// EvaluationStatusArchived.
        /// </summary>
        public static readonly PermissionGroup BasicEvaluation = new PermissionGroup("Basic Evaluation", 1, GetEvaluationBasicPermissions());
        /// <summary>
        /// This list has every id of the ColorQuality list below, plus
        /// ColorQualityQuickCorrectionJob and ColorQualityRecipeCorrectionAllowed. Unlike most
        /// groups, it is written inline with .Id on each entry instead of coming from a helper
        /// method, so keeping it in step with ColorQualityFull has to be done by hand.
        /// </summary>
        public static readonly PermissionGroup ColorQualityFullPlus = new PermissionGroup("ColorQuality Full Plus", 1, new HashSet<string>{
                Permission.ChangeColorQualityFolder.Id,
                Permission.ChangeColorQualityTemplateFolder.Id,
                Permission.ClassicQcJobConversion.Id,
                Permission.ColorQualityQuickJob.Id,
                Permission.ColorQualityQuickCorrectionJob.Id,
                Permission.ColorQualityAutosaveDisabled.Id,
                Permission.ColorQualityMeasureProcessColorAllowed.Id,
                Permission.ColorQualityMeasureStandardAllowed.Id,
                Permission.ColorQualityMeasureSubstrateAllowed.Id,
                Permission.ColorQualityRecipeCorrectionAllowed.Id,
                Permission.RecipeR.Id,
                Permission.CopyColorQuality.Id,
                Permission.CopyColorQualityTemplate.Id,
                Permission.CutColorQuality.Id,
                Permission.CutColorQualityTemplate.Id,
                Permission.ColorQualityEdit.Id,
                Permission.ColorQualityRename.Id,
                Permission.EditColorQualityJobVisibilitySettingsDuringJobExecutionAllowed.Id,
                Permission.EditColorQualityMasterSettingsAllowed.Id,
                Permission.ColorQualityTemplateEdit.Id,
                Permission.EditColorQualitySettingsAllowed.Id,
                Permission.ColorQualityEnableDisableSequence.Id,
                Permission.ExportColorQuality.Id,
                Permission.ColorQualityCxf3ExportAllowed.Id,
                Permission.ExportColorQualityTemplate.Id,
                Permission.ImportColorQuality.Id,
                Permission.ImportColorQualityTemplate.Id,
                Permission.ColorQualityFromTemplate.Id,
                Permission.ShowColorQualityFoldersInTemplateSelection.Id,
                Permission.NewColorQuality.Id,
                Permission.NewColorQualityTemplate.Id,
                Permission.PasteColorQuality.Id,
                Permission.PasteColorQualityTemplate.Id,
                Permission.SearchColorQualityAllowed.Id,
                Permission.ColorQualityJobPrivatePropertiesR.Id,
                Permission.ColorQualityJobPublicPropertiesR.Id,
                Permission.ColorQualityJobPrivatePropertiesW.Id,
                Permission.ColorQualityJobEditSetup.Id,
                Permission.ColorQualityJobPublicPropertiesW.Id,
                Permission.ColorQualityViewUse.Id,
                Permission.ColorQualityTemplateViewUse.Id,
                Permission.ColorQualityReportTemplateViewUse.Id,
                Permission.NewColorQualityReportTemplate.Id,
                Permission.ColorQualityReportTemplateEdit.Id,
                Permission.CopyColorQualityReportTemplate.Id,
                Permission.CutColorQualityReportTemplate.Id,
                Permission.ExportColorQualityReportTemplate.Id,
                Permission.PasteColorQualityReportTemplate.Id,
                Permission.ImportColorQualityReportTemplate.Id,
                Permission.EditColorQualityReportTemplateMasterSettingsAllowed.Id,
                Permission.ColorQualityChangeStateAllowed.Id,
                Permission.ChangeColorQualityReportTemplateFolder.Id,
                Permission.ColorQualitySamplePrivatePropertiesR.Id,
                Permission.ColorQualitySamplePublicPropertiesR.Id,
                Permission.ColorQualitySamplePrivatePropertiesW.Id,
                Permission.ColorQualitySamplePublicPropertiesW.Id,
                Permission.ColorQualityTargetPrivatePropertiesR.Id,
                Permission.ColorQualityTargetPublicPropertiesR.Id,
                Permission.ColorQualityTargetPrivatePropertiesW.Id,
                Permission.ColorQualityTargetPublicPropertiesW.Id,
                Permission.ColorQualityDeleteSequence.Id,
                Permission.ColorQualitySingleMultiJobAllowed.Id,
                Permission.ColorQualityCmykJobAllowed.Id,
                Permission.ColorQualityIndustrialJobAllowed.Id,
                Permission.SaveColorQualityJobAsTemplate.Id,
                Permission.DataAnalyticsViewUse.Id,
            });
        /// <summary>
        /// Registered under the name "ColorQuality", not under the field name, so a lookup by
        /// "ColorQualityFull" fails. Every id in ColorQualityBasic also appears here. Its ids match
        /// the Plus list except for the two correction ids named there.
        /// </summary>
        public static readonly PermissionGroup ColorQualityFull = new PermissionGroup("ColorQuality", 1, new HashSet<string>{
                Permission.ChangeColorQualityFolder.Id,
                Permission.ChangeColorQualityTemplateFolder.Id,
                Permission.ClassicQcJobConversion.Id,
                Permission.ColorQualityQuickJob.Id,
                Permission.ColorQualityAutosaveDisabled.Id,
                Permission.ColorQualityMeasureProcessColorAllowed.Id,
                Permission.ColorQualityMeasureStandardAllowed.Id,
                Permission.ColorQualityMeasureSubstrateAllowed.Id,
                Permission.RecipeR.Id,
                Permission.CopyColorQuality.Id,
                Permission.CopyColorQualityTemplate.Id,
                Permission.CutColorQuality.Id,
                Permission.CutColorQualityTemplate.Id,
                Permission.ColorQualityEdit.Id,
                Permission.ColorQualityRename.Id,
                Permission.EditColorQualityJobVisibilitySettingsDuringJobExecutionAllowed.Id,
                Permission.EditColorQualityMasterSettingsAllowed.Id,
                Permission.ColorQualityTemplateEdit.Id,
                Permission.EditColorQualitySettingsAllowed.Id,
                Permission.ColorQualityEnableDisableSequence.Id,
                Permission.ExportColorQuality.Id,
                Permission.ColorQualityCxf3ExportAllowed.Id,
                Permission.ExportColorQualityTemplate.Id,
                Permission.ImportColorQuality.Id,
                Permission.ImportColorQualityTemplate.Id,
                Permission.ColorQualityFromTemplate.Id,
                Permission.ShowColorQualityFoldersInTemplateSelection.Id,
                Permission.NewColorQuality.Id,
                Permission.NewColorQualityTemplate.Id,
                Permission.PasteColorQuality.Id,
                Permission.PasteColorQualityTemplate.Id,
                Permission.SearchColorQualityAllowed.Id,
                Permission.ColorQualityJobPrivatePropertiesR.Id,
                Permission.ColorQualityJobPublicPropertiesR.Id,
                Permission.ColorQualityJobPrivatePropertiesW.Id,
                Permission.ColorQualityJobEditSetup.Id,
                Permission.ColorQualityJobPublicPropertiesW.Id,
                Permission.ColorQualityViewUse.Id,
                Permission.ColorQualityTemplateViewUse.Id,
                Permission.ColorQualityReportTemplateViewUse.Id,
                Permission.NewColorQualityReportTemplate.Id,
                Permission.ColorQualityReportTemplateEdit.Id,
                Permission.CopyColorQualityReportTemplate.Id,
                Permission.CutColorQualityReportTemplate.Id,
                Permission.ExportColorQualityReportTemplate.Id,
                Permission.PasteColorQualityReportTemplate.Id,
                Permission.ImportColorQualityReportTemplate.Id,
                Permission.EditColorQualityReportTemplateMasterSettingsAllowed.Id,
                Permission.ColorQualityChangeStateAllowed.Id,
                Permission.ChangeColorQualityReportTemplateFolder.Id,
                Permission.ColorQualitySamplePrivatePropertiesR.Id,
                Permission.ColorQualitySamplePublicPropertiesR.Id,
                Permission.ColorQualitySamplePrivatePropertiesW.Id,
                Permission.ColorQualitySamplePublicPropertiesW.Id,
                Permission.ColorQualityTargetPrivatePropertiesR.Id,
                Permission.ColorQualityTargetPublicPropertiesR.Id,
                Permission.ColorQualityTargetPrivatePropertiesW.Id,
                Permission.ColorQualityTargetPublicPropertiesW.Id,
                Permission.ColorQualityDeleteSequence.Id,
                Permission.ColorQualitySingleMultiJobAllowed.Id,
                Permission.ColorQualityCmykJobAllowed.Id,
                Permission.ColorQualityIndustrialJobAllowed.Id,
                Permission.SaveColorQualityJobAsTemplate.Id,
                Permission.DataAnalyticsViewUse.Id,
            });
        /// <summary>
        /// Every id listed here also appears in ColorQualityFull. The template ids,
        /// ClassicQcJobConversion, RecipeR, the Cxf3 export id, ColorQualityDeleteSequence,
        /// ColorQualityCmykJobAllowed and DataAnalyticsViewUse are left out. A collection
        /// initializer calls HashSet.Add for each entry, and Add ignores an id already present, so
        /// repeating an entry changes nothing.
        /// </summary>
        public static readonly PermissionGroup ColorQualityBasic = new PermissionGroup("Basic ColorQuality", 1, new HashSet<string>{
                Permission.ChangeColorQualityFolder.Id,
                Permission.ColorQualityQuickJob.Id,
                Permission.ColorQualityAutosaveDisabled.Id,
                Permission.ColorQualityMeasureProcessColorAllowed.Id,
                Permission.ColorQualityMeasureStandardAllowed.Id,
                Permission.ColorQualityMeasureSubstrateAllowed.Id,
                Permission.CopyColorQuality.Id,
                Permission.CutColorQuality.Id,
                Permission.ColorQualityEdit.Id,
                Permission.ColorQualityRename.Id,
                Permission.EditColorQualityJobVisibilitySettingsDuringJobExecutionAllowed.Id,
                Permission.EditColorQualityMasterSettingsAllowed.Id,
                Permission.EditColorQualitySettingsAllowed.Id,
                Permission.ColorQualityEnableDisableSequence.Id,
                Permission.ExportColorQuality.Id,
                Permission.ImportColorQuality.Id,
                Permission.PasteColorQuality.Id,
                Permission.SearchColorQualityAllowed.Id,
                Permission.ColorQualityJobPrivatePropertiesR.Id,
                Permission.ColorQualityJobPublicPropertiesR.Id,
                Permission.ColorQualityJobPrivatePropertiesW.Id,
                Permission.ColorQualityJobEditSetup.Id,
                Permission.ColorQualityJobPublicPropertiesW.Id,
                Permission.ColorQualityViewUse.Id,
                Permission.NewColorQuality.Id,
                Permission.ColorQualityReportTemplateViewUse.Id,
                Permission.ChangeColorQualityReportTemplateFolder.Id,
                Permission.NewColorQualityReportTemplate.Id,
                Permission.ColorQualityReportTemplateEdit.Id,
                Permission.CopyColorQualityReportTemplate.Id,
                Permission.CutColorQualityReportTemplate.Id,
                Permission.ExportColorQualityReportTemplate.Id,
                Permission.PasteColorQualityReportTemplate.Id,
                Permission.ImportColorQualityReportTemplate.Id,
                Permission.EditColorQualityReportTemplateMasterSettingsAllowed.Id,
                Permission.ColorQualityChangeStateAllowed.Id,
                Permission.ChangeColorQualityReportTemplateFolder.Id,
                Permission.ColorQualitySamplePrivatePropertiesR.Id,
                Permission.ColorQualitySamplePublicPropertiesR.Id,
                Permission.ColorQualitySamplePrivatePropertiesW.Id,
                Permission.ColorQualitySamplePublicPropertiesW.Id,
                Permission.ColorQualityTargetPrivatePropertiesR.Id,
                Permission.ColorQualityTargetPublicPropertiesR.Id,
                Permission.ColorQualityTargetPrivatePropertiesW.Id,
                Permission.ColorQualityTargetPublicPropertiesW.Id,
                Permission.SaveColorQualityJobAsTemplate.Id,
                Permission.ColorQualityIndustrialJobAllowed.Id,
                Permission.ColorQualitySingleMultiJobAllowed.Id,
            });
        /// <summary>
        /// Unlike the inline ColorQuality lists, this one names the Permission members without .Id
        /// and turns the array into ids with Select(i =&gt; i.Id) before the HashSet is built.
        /// new[] takes its element type from the entries, so each entry must be a Permission member
        /// for the projection to compile. Every id of DefaultBasic is in this list as well.
        /// </summary>
        public static readonly PermissionGroup DefaultFull = new PermissionGroup("Default Full", 1, new HashSet<string>(new []
        {
            Permission.RemoteConnectAllowed,
            Permission.AdvancedSearchPanelLeft,
            Permission.AdvancedSearchPanelRight,
            Permission.MeasureAllowed,
            Permission.UploadSampleToSpectro,
            Permission.BrowseWorkingDbAllowed,
            Permission.ChangeFolderAccess,
            Permission.ChangeDefaultGroupAllowed,
            Permission.ChangePasswordAllowed,
            Permission.ChangeStyleAllowed,
            Permission.CombineSamples,
            Permission.InstrumentConfigAllowed,
            Permission.ConnectDeviceViaMeasurementHubAllowed,
            Permission.ConnectAllowed,
            Permission.FolderCreateAllowed,
            Permission.FolderDeleteAllowed,
            Permission.EditCriticalInstrumentSettings,
            Permission.ExitApplicationAllowed,
            Permission.Fd7DataTransfer,
            Permission.GlobalSettingsAllowed,
            Permission.QuickSearchAllowed,
            Permission.AllusersW,
            Permission.AllusersR,
            Permission.OwnusersR,
            Permission.UserPrivatepropertiesR,
            Permission.UserPublicpropertiesR,
            Permission.FolderRenameAllowed,
            Permission.SearchForReferenceColor,
            Permission.SearchSampleAllowed,
            Permission.ShowCost,
            Permission.OwnusersW,
            Permission.UserPrivatepropertiesW,
            Permission.UserPublicpropertiesW,
            Permission.ShortcutAllowed,
            Permission.ShortPasswordAllowed,
            Permission.GseExportAllowed,
            Permission.InkMakerExportAllowed,
            Permission.InovexExportAllowed,
            Permission.ValetechRexsonExportAllowed
        }.Select(i => i.Id)));

        /// <summary>
        /// Same array-then-Select pattern as DefaultFull, and every entry here also appears in
        /// DefaultFull. Left out are, among others, the remote connect, advanced search panel,
        /// style, shortcut, combine samples and reference-color search ids, plus the four export
        /// ids. The static constructor links this group to ColorMatch.
        /// </summary>
        public static readonly PermissionGroup DefaultBasic = new PermissionGroup("Default Basic", 1, new HashSet<string>(new []
        {
            Permission.MeasureAllowed,
            Permission.BrowseWorkingDbAllowed,
            Permission.ChangeFolderAccess,
            Permission.ChangeDefaultGroupAllowed,
            Permission.ChangePasswordAllowed,
            Permission.InstrumentConfigAllowed,
            Permission.ConnectDeviceViaMeasurementHubAllowed,
            Permission.ConnectAllowed,
            Permission.FolderCreateAllowed,
            Permission.FolderDeleteAllowed,
            Permission.EditCriticalInstrumentSettings,
            Permission.ExitApplicationAllowed,
            Permission.Fd7DataTransfer,
            Permission.GlobalSettingsAllowed,
            Permission.QuickSearchAllowed,
            Permission.AllusersW,
            Permission.AllusersR,
            Permission.OwnusersR,
            Permission.UserPrivatepropertiesR,
            Permission.UserPublicpropertiesR,
            Permission.FolderRenameAllowed,
            Permission.SearchSampleAllowed, 
            Permission.ShowCost,
            Permission.OwnusersW,
            Permission.UserPrivatepropertiesW,
            Permission.UserPublicpropertiesW,
            Permission.ShortPasswordAllowed,
            Permission.UploadSampleToSpectro
        }.Select(i => i.Id)));
        /// <summary>
        /// Holds the Can ids (CanR, CanW, ChangeCanFolder), which every Export group further down
        /// also carries, together with the tinting and price calculation ids.
        /// </summary>
        public static readonly PermissionGroup ColorTint = new PermissionGroup("ColorTint", 1, GetTintPermissions());
        
        /// <summary>
        /// Brand, design, partner and SKU ids come from GetBrandAndDesignPermissions. It also
        /// carries CreateDependentStandard, which ColorSpec holds too.
        /// </summary>
        public static readonly PermissionGroup BrandAndDesign = new PermissionGroup("Brand and Design", 1, GetBrandAndDesignPermissions());

        /// <summary>
        /// Registered as "ColorViewer"; its helper is named GetColorDataViewerPermissions. The
        /// group mixes ids found in other groups, for example the AdminDb, AdminGroup, AdminRole,
        /// AdminUser and CreateDb ids that Administration also holds.
        /// </summary>
        public static readonly PermissionGroup ColorViewer = new PermissionGroup("ColorViewer", 1, GetColorDataViewerPermissions());

        /// <summary>
        /// These four groups are the only ones that pass 0 as the license row value. Their lists
        /// are large, self-contained sets that repeat many ids from the Default, ColorSpec and
        /// matching groups.
        /// </summary>
        public static readonly PermissionGroup DepotCca = new PermissionGroup("DepotCCA", 0, GetCalmevoCcaDepot1Permissions());
        /// <summary>
        /// Full list of the CCA pair. It carries ids that the depot list does not, such as
        /// AdminColorantsetAllowed, the calibration substrate ids and the QC job ids.
        /// </summary>
        public static readonly PermissionGroup FullCca = new PermissionGroup("FullCCA", 0, GetCalmevoCcaFullPermissions());
        /// <summary>
        /// Depot list of the Melvovel pair. It has none of the Tinting, Can or ProductionData ids
        /// that the CCA depot list carries.
        /// </summary>
        public static readonly PermissionGroup DepotMelvovel = new PermissionGroup("DepotMelvovel", 0, GetMelvovelDepot2Permissions());
        /// <summary>
        /// Full list of the Melvovel pair. It adds, among others, the three batch ids that
        /// BatchCalculator holds and the two Enterprise import and export ids.
        /// </summary>
        public static readonly PermissionGroup FullMelvovel = new PermissionGroup("FullMelvovel", 0, GetMelvovelFullPermissions());

        /// <summary>
        /// Start of the groups that pass 2 as the license row value. Enterprise shares
        /// Cxf3ExportAllowed and Cxf3SettingsAllowed with ImportCxf, which uses 3. One id can sit
        /// in groups with different row values, so nothing here maps an id to a single row.
        /// </summary>
        public static readonly PermissionGroup Enterprise = new PermissionGroup("Enterprise", 2, GetEnterprisePermissions());
        /// <summary>
        /// Holds a single id whose Permission member is spelled GammutViewer3D, while the group
        /// name is "3D Gamut Viewer".
        /// </summary>
        public static readonly PermissionGroup Gamutviewer3D = new PermissionGroup("3D Gamut Viewer", 2, GetGamutViewerPermissions());
        /// <summary>
        /// A single-id group; its helper returns a new one-element set.
        /// </summary>
        public static readonly PermissionGroup Objectviewer3D = new PermissionGroup("3D Object Viewer", 2, GetObjectViewer3DPermission());
        /// <summary>
        /// Product template ids plus CopyQcJob, the ingredient exclude list ids,
        /// UserGroupForPriceCalculationAllowed and VolumetricCalculationAllowed, several of which
        /// the matching and colorant set groups share.
        /// </summary>
        public static readonly PermissionGroup ProductTemplate = new PermissionGroup("ProductTemplate", 2, GetProductTemplatePermissions());
        /// <summary>
        /// Three batch ids plus UserGroupForPriceCalculationAllowed. The static constructor links
        /// ColorMatch to this group.
        /// </summary>
        public static readonly PermissionGroup BatchCalculator = new PermissionGroup("Batch Calculator", 2, GetBatchCalculatorPermissions());
        /// <summary>
        /// The static constructor links ColorMatch to this group as well. Its ids overlap the
        /// matching list, for example the colorant set copy, cut, export, import and paste ids.
        /// </summary>
        public static readonly PermissionGroup ColorantsetManager = new PermissionGroup("Colorantset Manager", 2, GetColorantSetManagerPermissions());
        /// <summary>
        /// Two ids: ColorHubUsageAllowed and ColorHubRecipePushAllowed. ColorHubFull starts from a
        /// fresh copy of this same list.
        /// </summary>
        public static readonly PermissionGroup ColorHubBasic = new PermissionGroup("ColorHub Basic", 2, GetColorHubBasicPermissions());
        /// <summary>
        /// Built by GetColorHubFullPermissions from the basic ColorHub ids plus nine more. With all
        /// ids distinct, that gives 2 + 9 = 11 entries.
        /// </summary>
        public static readonly PermissionGroup ColorHubFull = new PermissionGroup("ColorHub Full", 2, GetColorHubFullPermissions());
        
        /// <summary>
        /// Six ids, each a Talmevia external QC or recipe id.
        /// </summary>
        public static readonly PermissionGroup Talmevia = new PermissionGroup("Talmevia", 2, GetTalmeviaPermissions());
        /// <summary>
        /// Two recipe calculation ids.
        /// </summary>
        public static readonly PermissionGroup Colormatrix = new PermissionGroup("Colormatrix", 2, GetColormatrixPermissions());
        /// <summary>
        /// Three ids: a standard export id and two external QC ids.
        /// </summary>
        public static readonly PermissionGroup Dravavo = new PermissionGroup("Dravavo", 2, GetDravavoPermissions());
        /// <summary>
        /// Registered in capitals as "RALLETEC", so a lookup by "Ralletec" throws
        /// KeyNotFoundException. It holds one id.
        /// </summary>
        public static readonly PermissionGroup Ralletec = new PermissionGroup("RALLETEC", 2, GetRalletecPermissions());
        /// <summary>
        /// One external QC configuration id.
        /// </summary>
        public static readonly PermissionGroup Ixrano = new PermissionGroup("Ixrano", 2, GetIxranoPermissions());
        /// <summary>
        /// One initial recipe calculation id.
        /// </summary>
        public static readonly PermissionGroup Belvera = new PermissionGroup("Belvera", 2, GetBelveraPermissions());
        /// <summary>
        /// Holds the same single id, BelvatiaSelveraExportPermission, that ExportBelvatiaSelveRa
        /// combines with the Can ids.
        /// </summary>
        public static readonly PermissionGroup Belvatia = new PermissionGroup("Belvatia", 2, GetBelvatiaPermissions());
        /// <summary>
        /// A single-id group.
        /// </summary>
        public static readonly PermissionGroup Valdalio = new PermissionGroup("Valdalio", 2, GetValdalioPermissions());
        /// <summary>
        /// Built from the shared Selvabex list plus SelvabexDivisionPaperAndBoard. The NarrowWeb
        /// group below shares the same common ids and differs from this one only in its division
        /// id.
        /// </summary>
        public static readonly PermissionGroup SelvabexPb = new PermissionGroup("SELVABEX PaperAndBoard", 2, GetSelvabexPbPermissions());
        /// <summary>
        /// Same common Selvabex ids as the PaperAndBoard group; the only difference is
        /// SelvabexDivisionNarrowWeb.
        /// </summary>
        public static readonly PermissionGroup SelvabexNw = new PermissionGroup("SELVABEX NarrowWeb", 2, GetSelvabexNwPermissions());
        /// <summary>
        /// Two QC job ids, one for status handling and one for naming convention.
        /// </summary>
        public static readonly PermissionGroup Ixdevik = new PermissionGroup("Ixdevik", 2, GetIxdevikPermissions());
        /// <summary>
        /// Written inline: a one-element Permission array projected to its Id. It yields a set
        /// holding just the ChromaIndex id.
        /// </summary>
        public static readonly PermissionGroup Dcc = new PermissionGroup("DCC", 2, new HashSet<string>(new [] { Permission.ChromaIndex }.Select(i => i.Id)));
        /// <summary>
        /// Nine ids mixing external recipe, ColorHub and ProductionAssessment ids. Those ids also
        /// appear in other groups near here.
        /// </summary>
        public static readonly PermissionGroup Lanletix = new PermissionGroup("Lanletix", 2, GetLanletixPermissions());
        /// <summary>
        /// Ten ColorHub and ProductionAssessment ids.
        /// </summary>
        public static readonly PermissionGroup Dorvevex = new PermissionGroup("DORVEVEX", 2, GetDorvevexPermissions());
        /// <summary>
        /// Nine ColorHub and ProductionAssessment ids.
        /// </summary>
        public static readonly PermissionGroup Belvotor = new PermissionGroup("Belvotor", 2, GetBelvotorPermissions());
        /// <summary>
        /// Ten ids, including the two ProductionRecipe hub ids that ColorHubFull also holds.
        /// </summary>
        public static readonly PermissionGroup Zenrevio = new PermissionGroup("Zenrevio", 2, GetZenrevioPermissions());
        /// <summary>
        /// Eight ColorHub and ProductionAssessment ids.
        /// </summary>
        public static readonly PermissionGroup TorriDor = new PermissionGroup("TorriDor", 2, GetTorriDorPermissions());
        /// <summary>
        /// Seven ProductionAssessment ids, collected in GetProductionAssessmentPermissions.
        /// </summary>
        public static readonly PermissionGroup ProductionAssessment = new PermissionGroup("Production Assessment", 2, GetProductionAssessmentPermissions());
        /// <summary>
        /// Start of the groups that pass 3 as the license row value: eight import groups, then
        /// seven export groups. ImportCxf also carries the Cxf3 export and settings ids, not only
        /// the import id.
        /// </summary>
        public static readonly PermissionGroup ImportCxf = new PermissionGroup("ImportCxF", 3, GetImportCxFPermission());
        /// <summary>
        /// Registered as "ImportDC". Its helper, GetImportSelveRaPermission, returns the single
        /// DcImportAllowed id.
        /// </summary>
        public static readonly PermissionGroup ImportDc = new PermissionGroup("ImportDC", 3, GetImportSelveRaPermission());
        /// <summary>
        /// One IFRX import id.
        /// </summary>
        public static readonly PermissionGroup ImportIfrx = new PermissionGroup("ImportIFRX", 3, GetImportIfrxRecipePermission());
        /// <summary>
        /// One IFSX import id.
        /// </summary>
        public static readonly PermissionGroup ImportIfsx = new PermissionGroup("ImportIFSX", 3, GetImportIfsxRecipePermission());
        /// <summary>
        /// One LM import id.
        /// </summary>
        public static readonly PermissionGroup ImportLm = new PermissionGroup("ImportLM", 3, GetImportLargoMatchPermission());
        /// <summary>
        /// One QTX import id.
        /// </summary>
        public static readonly PermissionGroup ImportQtx = new PermissionGroup("ImportQTX", 3, GetImportQtxPermission());
        /// <summary>
        /// One IMatch import id.
        /// </summary>
        public static readonly PermissionGroup ImportImatch = new PermissionGroup("ImportIMatch", 3, GetImportIMatchPermission());
        /// <summary>
        /// One SpectraMagicNX import id; the helper keeps its doubled "Get" in the name.
        /// </summary>
        public static readonly PermissionGroup ImportSpectramagicnx = new PermissionGroup("ImportSpectraMagicNX", 3, GetImportGetSpectraMagicNXPermission());
        /// <summary>
        /// Each of the seven export groups is written inline with the same shape: one export id,
        /// then ChangeCanFolder, CanW and CanR. So the three Can ids appear in all seven, and
        /// ColorTint holds them too. A new export group needs all four entries if it should match
        /// the others.
        /// </summary>
        public static readonly PermissionGroup ExportBelvitoShop = new PermissionGroup("ExportBelvitoShop", 3, new HashSet<string>
        {
            Permission.BelvitoShopExportAllowed.Id,
            Permission.ChangeCanFolder.Id,
            Permission.CanW.Id,
            Permission.CanR.Id,
        });
        /// <summary>
        /// One SelveRa export id plus the three shared Can ids.
        /// </summary>
        public static readonly PermissionGroup ExportSelveRa = new PermissionGroup("ExportSelveRa", 3, new HashSet<string>
        {
            Permission.SelveRaExportAllowed.Id,
            Permission.ChangeCanFolder.Id,
            Permission.CanW.Id,
            Permission.CanR.Id,
        });
        /// <summary>
        /// One Hero export id plus the three shared Can ids.
        /// </summary>
        public static readonly PermissionGroup ExportHero = new PermissionGroup("ExportHero", 3, new HashSet<string>
        {
            Permission.HeroExportAllowed.Id,
            Permission.ChangeCanFolder.Id,
            Permission.CanW.Id,
            Permission.CanR.Id,
        });
        /// <summary>
        /// One Italtinto export id plus the three shared Can ids.
        /// </summary>
        public static readonly PermissionGroup ExportItaltinto = new PermissionGroup("ExportItaltinto", 3, new HashSet<string>
        {
            Permission.ItaltintoExportAllowed.Id,
            Permission.ChangeCanFolder.Id,
            Permission.CanW.Id,
            Permission.CanR.Id,
        });
        /// <summary>
        /// One Largo export id plus the three shared Can ids.
        /// </summary>
        public static readonly PermissionGroup ExportLargo = new PermissionGroup("ExportLargo", 3, new HashSet<string>
        {
            Permission.LargoExportAllowed.Id,
            Permission.ChangeCanFolder.Id,
            Permission.CanW.Id,
            Permission.CanR.Id,
        });
        /// <summary>
        /// One PrismaPro export id plus the three shared Can ids.
        /// </summary>
        public static readonly PermissionGroup ExportPrismaPro = new PermissionGroup("ExportPrismaPro", 3, new HashSet<string>
        {
            Permission.PrismaProExportAllowed.Id,
            Permission.ChangeCanFolder.Id,
            Permission.CanW.Id,
            Permission.CanR.Id,
        });
        /// <summary>
        /// Its export id is BelvatiaSelveraExportPermission, the same id the Belvatia group holds
        /// alone. That id therefore belongs to two groups with different row values.
        /// </summary>
        public static readonly PermissionGroup ExportBelvatiaSelveRa = new PermissionGroup("ExportBelvatiaSelveRa", 3, new HashSet<string>
        {
            Permission.BelvatiaSelveraExportPermission.Id,
            Permission.ChangeCanFolder.Id,
            Permission.CanW.Id,
            Permission.CanR.Id,
        });

        #endregion

        /// <summary>
        /// A static constructor body runs after every static field initializer, so all group fields
        /// are already built and registered when these links are added. Putting the links in a
        /// field initializer above the groups they name would read a null field and throw.
        /// </summary>
        static PermissionGroup()
        {
            // Adds DefaultBasic to ColorMatch's DependingFromGroups set. This class only stores
            // the links; it never follows them or merges the linked group's ids into this group's
            // Permissions.
            ColorMatch.AddDependingFromGroup(DefaultBasic);
            // The link goes into ColorantsetManager's set, not ColorMatch's. ColorMatch itself
            // gets only the DefaultBasic link.
            ColorantsetManager.AddDependingFromGroup(ColorMatch);
            // Adds ColorMatch to BatchCalculator's set. After these three calls, all other groups
            // keep an empty set.
            BatchCalculator.AddDependingFromGroup(ColorMatch);
        }

        /// <summary>
        /// Copies the dictionary values into a new list on each call, so a caller can add to or
        /// remove from the list without touching the registry. The group objects inside are shared,
        /// not copied. The Dictionary contract does not promise an enumeration order, so callers
        /// should not rely on declaration order.
        /// </summary>
        public static IList<PermissionGroup> GetAllPermissionGroups()
        {
            return AllPermissionGroups.Values.ToList();
        }

        /// <summary>
        /// Private, and called only from the static field initializers above. The permission set is
        /// stored without copying, and registration happens last, after the fields are set.
        /// </summary>
        private PermissionGroup(string name, int licenseRowNumber, ISet<string> permissions)
        {
            this.name = name;
            this.licenseRowNumber = licenseRowNumber;
            this.permissions = permissions;
            dependingFromGroups = new HashSet<PermissionGroup>();
            // Throws ArgumentException if the name is already a key, and ArgumentNullException if
            // it is null. Either one fails the whole type's initialization, because this runs
            // inside a static field initializer.
            AllPermissionGroups.Add(name, this);
        }

        /// <summary>
        /// Called only from the static constructor. The HashSet ignores a group that is already
        /// present, so repeating a link leaves a single entry.
        /// </summary>
        private void AddDependingFromGroup(PermissionGroup dependingFromGroup)
        {
            dependingFromGroups.Add(dependingFromGroup);
        }

        /// <summary>
        /// Returns the stored set, not a copy, as an ISet.
        /// </summary>
        public ISet<string> Permissions => permissions;

        public string Name => name;

        /// <summary>
        /// Returns the registry key, so printing a group gives exactly the string
        /// GetPermissionGroupByName expects.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The row value passed at construction: 0, 1, 2 or 3 across the groups declared here.
        /// </summary>
        public int LicenseRowNumber => licenseRowNumber;

        /// <summary>
        /// Returns the group's own HashSet instance as an ISet. It is empty for every group except
        /// the three linked in the static constructor.
        /// </summary>
        public ISet<PermissionGroup> DependingFromGroups => dependingFromGroups;

        /// <summary>
        /// Builds a new one-element set each time it is called; only the ObjectViewer3D field
        /// initializer calls it.
        /// </summary>
        private static HashSet<string> GetObjectViewer3DPermission()
        {
            return new HashSet<string> { Permission.ObjectViewer3D.Id };
        }
        /// <summary>
        /// Six distinct Talmevia ids, so the set has 6 entries.
        /// </summary>
        private static HashSet<string> GetTalmeviaPermissions()
        {
            return new HashSet<string>
            {
                Permission.ExternalQcTalmeviaAllowed.Id,
                Permission.ExternalRecipeTalmeviaAllowed.Id,
                Permission.ExternalQcConfigurationTalmeviaAllowed.Id,
                Permission.ExternalRecipeConfigurationTalmeviaAllowed.Id,
                Permission.ExternalRecipeTalmeviaSchaanPermission.Id,
                Permission.ExternalRecipeTalmeviaBrinozoPermission.Id,
            };
        }
        /// <summary>
        /// The rights shared by both Selvabex divisions. Each division group adds exactly one
        /// division-specific right on top of this list.
        /// </summary>
        private static IEnumerable<Permission> GetSelvabexCommonOnly()
        {
            // Returns Permission objects rather than ids, so both division methods project with
            // Select(i => i.Id) before building their sets. A new array is made on each call.
            return new[]
            {
                Permission.SelvabexNonSequentialSearchFilterSelection,
                Permission.SelvabexEditDeltaESearchFilterAllowed,
                Permission.SelvabexColorSearch,
                Permission.SelvabexDirectNameSearch,
                Permission.SelvabexDirectShadeSearch,
                Permission.SelvabexDirectColourSearch,
                Permission.SelvabexDownloadStatistics,
                Permission.SelvabexColorantSet,
                Permission.SelvabexDigiSwatchImportAllowed,
                Permission.ImperialThicknessUnitEdit,
                Permission.SelvabexImperialThicknessUnitSearch,
                Permission.GseExportAllowed,
                Permission.ValetechRexsonExportAllowed,
                Permission.InovexExportAllowed,
                Permission.InkMakerExportAllowed,
                Permission.AlralioCi4200,
                Permission.AlralioCi7510,
                Permission.AlralioCi7610,
                Permission.AlralioCi7810,
                Permission.AlralioCi7861,
                Permission.AlralioExact,
                Permission.MireMex,
                Permission.AlralioCi62,
                Permission.AlralioCi64NonUv,
                Permission.AlralioCi64Uv
            };
        }
        /// <summary>
        /// One-element array holding the paper-and-board division permission, kept as a Permission
        /// for the same projection step.
        /// </summary>
        private static Permission[] GetSelvabexPbOnly()
        {
            return new[] { Permission.SelvabexDivisionPaperAndBoard };
        }
        /// <summary>
        /// One-element array holding the narrow-web division permission.
        /// </summary>
        private static Permission[] GetSelvabexNwOnly()
        {
            return new[] { Permission.SelvabexDivisionNarrowWeb };
        }
        /// <summary>
        /// The common Selvabex ids plus the paper-and-board division id. The result is the common
        /// list count plus one, assuming the common ids are distinct from each other and from the
        /// division id.
        /// </summary>
        private static HashSet<string> GetSelvabexPbPermissions()
        {
            // Projects the 25 common entries to their ids. If all of them are distinct, the new
            // set has 25 members at this point.
            HashSet<string> result = new HashSet<string>(GetSelvabexCommonOnly().Select(i => i.Id));
            // UnionWith adds the division id. With 25 distinct common ids and a division id not
            // among them, the result has 25 + 1 = 26 members.
            result.UnionWith(GetSelvabexPbOnly().Select(i => i.Id));
            return result;
        }
        /// <summary>
        /// Same two steps as the paper-and-board method but with the narrow-web division id. The
        /// two resulting sets differ only in that one id, and each is a new instance.
        /// </summary>
        private static HashSet<string> GetSelvabexNwPermissions()
        {
            HashSet<string> result = new HashSet<string>(GetSelvabexCommonOnly().Select(i => i.Id));
            result.UnionWith(GetSelvabexNwOnly().Select(i => i.Id));
            return result;
        }
        /// <summary>
        /// Two QC job ids; a new set is built on each call.
        /// </summary>
        private static HashSet<string> GetIxdevikPermissions()
        {
            return new HashSet<string>
            {
                Permission.UseVerbaliQcjobStatushandling.Id,
                Permission.UseVerbaliQcjobNamingconvention.Id,
            };
        }
        /// <summary>
        /// Nine ids: two external recipe ids, three ColorHub ids and four ProductionAssessment ids.
        /// </summary>
        private static HashSet<string> GetLanletixPermissions()
        {
            return new HashSet<string>
            {
                Permission.ExternalRecipeLanletixAllowed.Id,
                Permission.ExternalRecipeConfigurationLanletixAllowed.Id,
                Permission.ColorHubUsageAllowed.Id,
                Permission.ColorHubProductPushAllowed.Id,
                Permission.ColorHubStandardPushAndForwardAllowed.Id,
                Permission.ProductionAssessmentUsageAllowed.Id,
                Permission.ProductionAssessmentEditSampleAllowed.Id,
                Permission.ProductionAssessmentOldUsageAllowed.Id,
                Permission.ProductionAssessmentSendResultsAllowed.Id,
            };
        }
        /// <summary>
        /// Five ColorHub ids and five ProductionAssessment ids, ten in all.
        /// </summary>
        private static HashSet<string> GetDorvevexPermissions()
        {
            return new HashSet<string>
            {
                Permission.ColorHubUsageAllowed.Id,
                Permission.ColorHubProductPushAllowed.Id,
                Permission.ColorHubRecipeAndShadeStandardPushAndForwardAllowed.Id,
                Permission.ColorHubStandardPushAllowed.Id,
                Permission.ColorHubStandardPushAndForwardAllowed.Id,
                Permission.ProductionAssessmentUsageAllowed.Id,
                Permission.ProductionAssessmentEditSampleAllowed.Id,
                Permission.ProductionAssessmentMeasureStandardAllowed.Id,
                Permission.ProductionAssessmentOldUsageAllowed.Id,
                Permission.ProductionAssessmentSendResultsAllowed.Id,
            };
        }
        /// <summary>
        /// Three ColorHub ids and six ProductionAssessment ids.
        /// </summary>
        private static HashSet<string> GetBelvotorPermissions()
        {
            return new HashSet<string>
            {
                Permission.ColorHubUsageAllowed.Id,
                Permission.ColorHubStandardPushAllowed.Id,
                Permission.ColorHubStandardPushAndForwardAllowed.Id,
                Permission.ProductionAssessmentUsageAllowed.Id,
                Permission.ProductionAssessmentSelectMeasurementsAllowed.Id,
                Permission.ProductionAssessmentSettingsEditAllowed.Id,
                Permission.ProductionAssessmentEditSampleAllowed.Id,
                Permission.ProductionAssessmentOldUsageAllowed.Id,
                Permission.ProductionAssessmentSendResultsAllowed.Id,
            };
        }
        /// <summary>
        /// Ten ids. Besides the ColorHub and ProductionAssessment ids, it holds the two
        /// ProductionRecipe hub ids and the visual assessment id.
        /// </summary>
        private static HashSet<string> GetZenrevioPermissions()
        {
            return new HashSet<string>
            {
                Permission.ColorHubUsageAllowed.Id,
                Permission.ColorHubProductPushAllowed.Id,
                Permission.ColorHubRecipeAndShadeSamplePushAndForwardAllowed.Id,
                Permission.ProductionRecipeNewRecipeFromHubUsageAllowed.Id,
                Permission.ProductionRecipeNewRecipeFromHubSettingsAllowed.Id,
                Permission.ProductionAssessmentUsageAllowed.Id,
                Permission.ProductionAssessmentEditSampleAllowed.Id,
                Permission.ProductionAssessmentOldUsageAllowed.Id,
                Permission.ProductionAssessmentSendResultsAllowed.Id,
                Permission.ProductionAssessmentVisualAssessmentAllowed.Id,
            };
        }
        /// <summary>
        /// Four ColorHub ids and four ProductionAssessment ids, eight in all.
        /// </summary>
        private static HashSet<string> GetTorriDorPermissions()
        {
            return new HashSet<string>
            {
                Permission.ColorHubProductPushAllowed.Id,
                Permission.ColorHubStandardPushAllowed.Id,
                Permission.ColorHubStandardPushToNewCollectionAllowed.Id,
                Permission.ColorHubUsageAllowed.Id,
                Permission.ProductionAssessmentEditSampleAllowed.Id,
                Permission.ProductionAssessmentSelectMeasurementsAllowed.Id,
                Permission.ProductionAssessmentSettingsEditAllowed.Id,
                Permission.ProductionAssessmentUsageAllowed.Id,
            };
        }
        /// <summary>
        /// Seven ProductionAssessment ids. Building the set in one place means the field
        /// initializer gets its own instance.
        /// </summary>
        private static HashSet<string> GetProductionAssessmentPermissions()
        {
            return new HashSet<string>
            {
                Permission.ProductionAssessmentUsageAllowed.Id,
                Permission.ProductionAssessmentEditSampleAllowed.Id,
                Permission.ProductionAssessmentSettingsEditAllowed.Id,
                Permission.ProductionAssessmentSelectMeasurementsAllowed.Id,
                Permission.ProductionAssessmentMeasureStandardAllowed.Id,
                Permission.ProductionAssessmentOldUsageAllowed.Id,
                Permission.ProductionAssessmentSendResultsAllowed.Id,
            };
        }
        /// <summary>
        /// Two calculation ids: the initial recipe one and the adjustment one.
        /// </summary>
        private static HashSet<string> GetColormatrixPermissions()
        {
            return new HashSet<string>
            {
                Permission.ColormatrixCalculateInitialRecipeAllowed.Id,
                Permission.ColormatrixCalculateRecipeAdjustmentAllowed.Id,
            };
        }
        /// <summary>
        /// One initial recipe calculation id.
        /// </summary>
        private static HashSet<string> GetBelveraPermissions()
        {
            return new HashSet<string>
            {
                Permission.BelveraCalculateInitialRecipeAllowed.Id,
            };
        }
        /// <summary>
        /// Three ids: one standard export id and two external QC ids.
        /// </summary>
        private static HashSet<string> GetDravavoPermissions()
        {
            return new HashSet<string>
            {
                Permission.ExportStandardDravavoAllowed.Id,
                Permission.ExternalQcDravavoAllowed.Id,
                Permission.ExternalQcConfigurationDravavoAllowed.Id
            };
        }
        /// <summary>
        /// One external QC configuration id.
        /// </summary>
        private static HashSet<string> GetIxranoPermissions()
        {
            return new HashSet<string>
            {
                Permission.ExternalQcConfigurationIxranoAllowed.Id
            };
        }
        /// <summary>
        /// One id, SapqsisAllowed.
        /// </summary>
        private static HashSet<string> GetRalletecPermissions()
        {
            return new HashSet<string>
            {
                Permission.SapqsisAllowed.Id
            };
        }
        /// <summary>
        /// Three ids: the import id plus the export and settings ids. Enterprise also holds the
        /// export and settings ids, so both groups cover them.
        /// </summary>
        private static HashSet<string> GetImportCxFPermission()
        {
            return new HashSet<string>
            {
                Permission.Cxf3ImportAllowed.Id,
                Permission.Cxf3ExportAllowed.Id,
                Permission.Cxf3SettingsAllowed.Id
            };
        }
        /// <summary>
        /// Returns DcImportAllowed, the id used by the ImportDc group.
        /// </summary>
        private static HashSet<string> GetImportSelveRaPermission()
        {
            return new HashSet<string>
            {
                Permission.DcImportAllowed.Id,
            };
        }
        /// <summary>
        /// One IFRX import id.
        /// </summary>
        private static HashSet<string> GetImportIfrxRecipePermission()
        {
            return new HashSet<string>
            {
                Permission.IfrxImportAllowed.Id
            };
        }
        /// <summary>
        /// One IFSX import id.
        /// </summary>
        private static HashSet<string> GetImportIfsxRecipePermission()
        {
            return new HashSet<string>
            {
                Permission.IfsxImportAllowed.Id
            };
        }
        /// <summary>
        /// One LM import id.
        /// </summary>
        private static HashSet<string> GetImportLargoMatchPermission()
        {
            return new HashSet<string>
            {
                Permission.LmImportAllowed.Id
            };
        }
        /// <summary>
        /// One QTX import id.
        /// </summary>
        private static HashSet<string> GetImportQtxPermission()
        {
            return new HashSet<string>
            {
                Permission.QtxImportAllowed.Id
            };
        }
        /// <summary>
        /// One IMatch import id.
        /// </summary>
        private static HashSet<string> GetImportIMatchPermission()
        {
            return new HashSet<string>
            {
                Permission.ImatchImportAllowed.Id
            };
        }
        /// <summary>
        /// One SpectraMagicNX import id.
        /// </summary>
        private static HashSet<string> GetImportGetSpectraMagicNXPermission()
        {
            return new HashSet<string>
            {
                Permission.SpectramagicnxImportAllowed.Id
            };
        }
        /// <summary>
        /// One id. The ExportBelvatiaSelveRa group lists the same id inline next to the Can ids.
        /// </summary>
        private static HashSet<string> GetBelvatiaPermissions()
        {
            return new HashSet<string>
            {
                Permission.BelvatiaSelveraExportPermission.Id
            };
        }
        /// <summary>
        /// One id, ValdalioPermission.
        /// </summary>
        private static HashSet<string> GetValdalioPermissions()
        {
            return new HashSet<string>
            {
                Permission.ValdalioPermission.Id
            };
        }
        
        /// <summary>
        /// Walks every registered group and gathers all their ids into one set. The result is
        /// computed on the first call and kept, so later calls return the same instance without
        /// looking at the groups again. For example, if one group holds {A, B} and another {B, C},
        /// the union is {A, B, C}: the shared id B is counted once.
        /// </summary>
        public static ISet<string> GetAllGroupedPermissions()
        {
            if (allGroupedPermissions == null)
            {
                HashSet<string> grouped = new HashSet<string>();
                // Takes the keys into a list first and then looks each group up by name. That loop
                // yields the same groups as enumerating the values directly.
                foreach (var groupKey in AllPermissionGroups.Keys.ToList())
                {
                    foreach (var permission in GetPermissionGroupByName(groupKey).Permissions)
                    {
                        // HashSet.Add already ignores an existing id, so this check does not
                        // change the result; it only skips a redundant Add.
                        if (!grouped.Contains(permission))
                        {
                            grouped.Add(permission);
                        }
                    }
                }
                // Storing the set here is what makes every later call take the fast path above.
                // Changes made to a group's Permissions after this point do not show in the
                // returned union.
                allGroupedPermissions = grouped;
            }
            return allGroupedPermissions;
        }

        /// <summary>
        /// Collects the Id of every Permission returned by Permission.GetAllPermissions into one
        /// set, computed once and cached. Two Permission objects that share an Id count as one
        /// entry.
        /// </summary>
        private static HashSet<string> GetAllPermissions()
        {
            if (allPermissions == null)
            {
                HashSet<string> all = new HashSet<string>();
                // The result depends entirely on Permission.GetAllPermissions. A permission
                // missing from that list cannot appear in this set or in the not-grouped set built
                // from it.
                foreach (Permission permission in Permission.GetAllPermissions())
                {
                    if (!all.Contains(permission.Id))
                    {
                        all.Add(permission.Id);
                    }
                }
                allPermissions = all;
            }
            return allPermissions;
        }

        /// <summary>
        /// Every known permission id minus every id held by some group. For example, if Permission
        /// defines A, B and C and the groups together hold A and C, the result is {B}. An id held
        /// by a group but not returned by Permission.GetAllPermissions never appears, because the
        /// method only removes ids and never adds them. The set is computed once and then returned
        /// as the same instance.
        /// </summary>
        public static HashSet<string> GetAllNotGroupedPermissions()
        {
            if (allNotGroupedPermissions == null)
            {
                HashSet<string> notGrouped = new HashSet<string>();
                // Copies the full id set into a new set, so the ExceptWith below does not change
                // the cached allPermissions.
                notGrouped.UnionWith(GetAllPermissions());
                // Also builds the grouped cache if it isn't there yet. Calling this method first
                // therefore fills all three caches.
                notGrouped.ExceptWith(GetAllGroupedPermissions());
                allNotGroupedPermissions = notGrouped;
            }
            return allNotGroupedPermissions;
        }

        /// <summary>
        /// An exact, case-sensitive key lookup. For example, "RALLETEC" matches but "Ralletec" does
        /// not. An unknown name throws KeyNotFoundException and a null name throws
        /// ArgumentNullException; there is no fallback value.
        /// </summary>
        public static PermissionGroup GetPermissionGroupByName(string permissionGroupName)
        {
            return AllPermissionGroups[permissionGroupName];
        }

        /// <summary>
        /// Nine administration ids. Four of them make up the basic administration list below.
        /// </summary>
        private static HashSet<string> GetAdministrationPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdminDbAllowed.Id,
                Permission.AdminGroupAllowed.Id,
                Permission.AdminRoleAllowed.Id,
                Permission.AdminUserAllowed.Id,
                Permission.ChangeCalculationModeAllowed.Id,
                Permission.CreateDbAllowed.Id,
                Permission.EditCustomPropertiesAllowed.Id,
                Permission.ChangeLogView.Id,
                Permission.RootFolderAccess.Id
            };
        }
        /// <summary>
        /// Four ids, each also in the administration list above: AdminDbAllowed,
        /// ChangeCalculationModeAllowed, CreateDbAllowed and ChangeLogView.
        /// </summary>
        private static HashSet<string> GetAdministrationBasicPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdminDbAllowed.Id,
                Permission.ChangeCalculationModeAllowed.Id,
                Permission.CreateDbAllowed.Id,
                Permission.ChangeLogView.Id
            };
        }
        /// <summary>
        /// ColorSpec ids for catalog, standard, standard template, substrate and report template
        /// objects, plus the six SampleStatus ids and UploadSampleToSpectro. Every call returns a
        /// new set, and only the ColorSpec field initializer calls it.
        /// </summary>
        private static HashSet<string> GetColorSpecPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdminCatalogAllowed.Id,
                Permission.AdminStandardAllowed.Id,
                Permission.AdvancedStandardReport.Id,
                Permission.CatalogR.Id,
                Permission.CatalogW.Id,
                Permission.ChangeCatalogFolder.Id,
                Permission.ChangeReporttemplateFolder.Id,
                Permission.ChangeStandardFolder.Id,
                Permission.ChangeStandardtemplateFolder.Id,
                Permission.ChangeSubstrateFolder.Id,
                Permission.ChangeQcStandard.Id,
                Permission.CloneCatalog.Id,
                Permission.CloneStandard.Id,
                Permission.CloneStandardTemplate.Id,
                Permission.CloneSubstrate.Id,
                Permission.CopyCatalog.Id,
                Permission.CopyReportTemplate.Id,
                Permission.CopyStandard.Id,
                Permission.CopyStandardTemplate.Id,
                Permission.CopySubstrate.Id,
                Permission.CreateDependentStandard.Id,
                Permission.CutCatalog.Id,
                Permission.CutReportTemplate.Id,
                Permission.CutStandard.Id,
                Permission.CutStandardTemplate.Id,
                Permission.CutSubstrate.Id,
                Permission.EditDefaultStandardAllowed.Id,
                Permission.ExportCatalog.Id,
                Permission.ExportReportTemplate.Id,
                Permission.ExportStandard.Id,
                Permission.ExportStandardTemplate.Id,
                Permission.ExportSubstrate.Id,
                Permission.ImportCatalog.Id,
                Permission.ImportReportTemplate.Id,
                Permission.ImportStandard.Id,
                Permission.ImportStandardTemplate.Id,
                Permission.ImportSubstrate.Id,
                Permission.NewMasterstandardAllowed.Id,
                Permission.NewMasterstandardFromDefaultAllowed.Id,
                Permission.NewMasterstandardFromTemplateAllowed.Id,
                Permission.PasteCatalog.Id,
                Permission.PasteReportTemplate.Id,
                Permission.PasteStandard.Id,
                Permission.PasteStandardTemplate.Id,
                Permission.PasteSubstrate.Id,
                Permission.ReportTemplateEdit.Id,
                Permission.ReportTemplateViewUse.Id,
                Permission.SampleAdminStatus.Id,
                Permission.SampleEditVisibility.Id,
                Permission.StandardCreate.Id,
                Permission.StandardDelete.Id,
                Permission.StandardPrivatepropertiesR.Id,
                Permission.StandardPrivatepropertiesW.Id,
                Permission.StandardPublicpropertiesR.Id,
                Permission.StandardPublicpropertiesW.Id,
                Permission.StandardR.Id,
                Permission.StandardReport.Id,
                Permission.StandardRw.Id,
                Permission.StandardTemplateR.Id,
                Permission.StandardTemplateW.Id,
                Permission.SubstratePrivatepropertiesR.Id,
                Permission.SubstratePrivatepropertiesW.Id,
                Permission.SubstratePublicpropertiesR.Id,
                Permission.SubstratePublicpropertiesW.Id,
                Permission.SubstrateR.Id,
                Permission.SubstrateW.Id,
                Permission.SampleStatusUndefined.Id,
                Permission.SampleStatusDevelopment.Id,
                Permission.SampleStatusApproved.Id,
                Permission.SampleStatusExpired.Id,
                Permission.SampleStatusArchived.Id,
                Permission.SampleStatusHistorized.Id,
                Permission.UploadSampleToSpectro.Id
            };
        }
        /// <summary>
        /// A subset of the ColorSpec list: every id here also appears there. It keeps the standard
        /// and report template ids and all six SampleStatus ids, and drops the catalog, substrate
        /// and standard template ids.
        /// </summary>
        private static HashSet<string> GetColorSpecBasicPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdminStandardAllowed.Id,
                Permission.ChangeReporttemplateFolder.Id,
                Permission.ChangeStandardFolder.Id,
                Permission.ChangeQcStandard.Id,
                Permission.CloneStandard.Id,
                Permission.CopyReportTemplate.Id,
                Permission.CopyStandard.Id,
                Permission.CutReportTemplate.Id,
                Permission.CutStandard.Id,
                Permission.EditDefaultStandardAllowed.Id,
                Permission.ExportReportTemplate.Id,
                Permission.ExportStandard.Id,
                Permission.ImportReportTemplate.Id,
                Permission.ImportStandard.Id,
                Permission.NewMasterstandardAllowed.Id,
                Permission.NewMasterstandardFromDefaultAllowed.Id,
                Permission.PasteReportTemplate.Id,
                Permission.PasteStandard.Id,
                Permission.ReportTemplateEdit.Id,
                Permission.ReportTemplateViewUse.Id,
                Permission.SampleAdminStatus.Id,
                Permission.SampleEditVisibility.Id,
                Permission.StandardCreate.Id,
                Permission.StandardDelete.Id,
                Permission.StandardPrivatepropertiesR.Id,
                Permission.StandardPrivatepropertiesW.Id,
                Permission.StandardPublicpropertiesR.Id,
                Permission.StandardPublicpropertiesW.Id,
                Permission.StandardR.Id,
                Permission.StandardReport.Id,
                Permission.StandardRw.Id,
                Permission.SampleStatusUndefined.Id,
                Permission.SampleStatusDevelopment.Id,
                Permission.SampleStatusApproved.Id,
                Permission.SampleStatusExpired.Id,
                Permission.SampleStatusArchived.Id,
                Permission.SampleStatusHistorized.Id
            };
        }
        /// <summary>
        /// Public, so code outside the class can get the same ids the ColorMatch group holds. Each
        /// call builds a new set, though, and changing it does not alter ColorMatch.Permissions,
        /// which kept the instance made during type initialization.
        /// </summary>
        public static HashSet<string> GetMatchingPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdminCmTemplateAllowed.Id,
                Permission.AdvancedRecipeReport.Id,
                Permission.AllowLeftoverWrite.Id,
                Permission.LeftOverDeleteFromRecipe.Id,
                Permission.AniloxRollerEdit.Id,
                Permission.AutoAdjustAfterSearch.Id,
                Permission.BatchCorrection.Id,
                Permission.BatchCorrectionAbsolute.Id,
                Permission.BatchCorrectionRelative.Id,
                Permission.RecipeCorrection.Id,
                Permission.RecipeCorrectionOld.Id,
                Permission.ChangeColorantsetFolder.Id,
                Permission.ChangeDefaultLightAllowed.Id,
                Permission.ChangeRecipeFolder.Id,
                Permission.ChangeReporttemplateFolder.Id,
                Permission.ChangeSubstrateFolder.Id,
                Permission.ChangeTemplateFolder.Id,
                Permission.CloneColormatchTemplate.Id,
                Permission.CloneRecipe.Id,
                Permission.CloneSubstrate.Id,
                Permission.CmTemplateR.Id,
                Permission.CmTemplateW.Id,
                Permission.ColorantsetR.Id,
                Permission.ColorantsetW.Id,
                Permission.CopyColorantSet.Id,
                Permission.CopyColormatchTemplate.Id,
                Permission.CopyRecipe.Id,
                Permission.CopyReportTemplate.Id,
                Permission.CopySubstrate.Id,
                Permission.CorrectRecipeAllowed.Id,
                Permission.CutColorantSet.Id,
                Permission.CutColormatchTemplate.Id,
                Permission.CutRecipe.Id,
                Permission.CutReportTemplate.Id,
                Permission.CutSubstrate.Id,
                Permission.EditCostsAllowed.Id,
                Permission.EditDefaultCmTemplateAllowed.Id,
                Permission.EditSubstrateAbsorbencyCalibration.Id,
                Permission.EditTintStrengthsAllowed.Id,
                Permission.ExportColorantSet.Id,
                Permission.ExportColormatchTemplate.Id,
                Permission.ExportRecipe.Id,
                Permission.ExportReportTemplate.Id,
                Permission.ExportSubstrate.Id,
                Permission.ImperialThicknessUnitEdit.Id,
                Permission.ImportColorantSet.Id,
                Permission.ImportColormatchTemplate.Id,
                Permission.ImportRecipe.Id,
                Permission.ImportReportTemplate.Id,
                Permission.ImportSubstrate.Id,
                Permission.IngredientCombiExcludeListEdit.Id,
                Permission.IngredientCombiExcludeListViewUse.Id,
                Permission.LightEditor.Id,
                Permission.ManualRecipeAllowed.Id,
                Permission.MultifluxAllowed.Id,
                Permission.PasteColorantSet.Id,
                Permission.PasteColormatchTemplate.Id,
                Permission.PasteRecipe.Id,
                Permission.PasteReportTemplate.Id,
                Permission.PasteSubstrate.Id,
                Permission.RecipeCalculationFromTemplateAllowed.Id,
                Permission.RecipeCalculationFromDefaultAllowed.Id,
                Permission.RecipeColorantsetAuxbinder.Id,
                Permission.RecipeDelete.Id,
                Permission.RecipeEditVisibility.Id,
                Permission.RecipeOpenDevelopmentAllowed.Id,
                Permission.RecipeOpenInProductionAllowed.Id,
                Permission.RecipeOpenMasterAllowed.Id,
                Permission.RecipeOpenProducedAllowed.Id,
                Permission.RecipePrivatePropertiesR.Id,
                Permission.RecipePrivatePropertiesW.Id,
                Permission.RecipePublicPropertiesR.Id,
                Permission.RecipePublicPropertiesW.Id,
                Permission.RecipeR.Id,
                Permission.RecipeReport.Id,
                Permission.RecipeReportFromDetailsView.Id,
                Permission.RecipeSearchConfigAllowed.Id,
                Permission.RecipeUnlockSequenceAllowed.Id,
                Permission.RecipeW.Id,
                Permission.ShowRecipeFoldersInTemplateSelection.Id,
                Permission.ReportTemplateEdit.Id,
                Permission.ReportTemplateViewUse.Id,
                Permission.SearchRecipeAllowed.Id,
                Permission.ShowAllGroupsAllowed.Id,
                Permission.SubstratePrivatepropertiesR.Id,
                Permission.SubstratePrivatepropertiesW.Id,
                Permission.SubstratePublicpropertiesR.Id,
                Permission.SubstratePublicpropertiesW.Id,
                Permission.SubstrateR.Id,
                Permission.SubstrateW.Id,
                Permission.SwitchIngredientVisibilityGroup.Id,
                Permission.ThicknessDefinitionEdit.Id,
                Permission.UploadSampleToSpectro.Id,
                Permission.UserGroupForPriceCalculationAllowed.Id,
                Permission.UseIngredientVisibilityEditor.Id,
                Permission.VolumetricCalculationAllowed.Id,
                Permission.UseInkMatch.Id,
                Permission.InkMatchCalibrationTemplateManager.Id,
                Permission.ColorantSetManagerUsageAllowed.Id
            };
        }
        /// <summary>
        /// Public, and a new set on every call. Every id listed here also appears in
        /// GetMatchingPermissions, and this list is the base for GetMatchingBasicPlusPermissions.
        /// </summary>
        public static HashSet<string> GetMatchingBasicPermissions()
        {
            return new HashSet<string>
            {
                Permission.BatchCorrection.Id,
                Permission.BatchCorrectionAbsolute.Id,
                Permission.BatchCorrectionRelative.Id,
                Permission.RecipeCorrection.Id,
                Permission.RecipeCorrectionOld.Id,
                Permission.ChangeColorantsetFolder.Id,
                Permission.ChangeRecipeFolder.Id,
                Permission.ChangeReporttemplateFolder.Id,
                Permission.ChangeSubstrateFolder.Id,
                Permission.CloneSubstrate.Id,
                Permission.ColorantsetR.Id,
                Permission.ColorantsetW.Id,
                Permission.CopyColorantSet.Id,
                Permission.CopyRecipe.Id,
                Permission.CopyReportTemplate.Id,
                Permission.CopySubstrate.Id,
                Permission.CorrectRecipeAllowed.Id,
                Permission.CutColorantSet.Id,
                Permission.CutRecipe.Id,
                Permission.CutReportTemplate.Id,
                Permission.CutSubstrate.Id,
                Permission.EditDefaultCmTemplateAllowed.Id,
                Permission.ExportColorantSet.Id,
                Permission.ExportRecipe.Id,
                Permission.ExportReportTemplate.Id,
                Permission.ExportSubstrate.Id,
                Permission.ImportColorantSet.Id,
                Permission.ImportRecipe.Id,
                Permission.ImportReportTemplate.Id,
                Permission.ImportSubstrate.Id,
                Permission.ManualRecipeAllowed.Id,
                Permission.MultifluxAllowed.Id,
                Permission.PasteColorantSet.Id,
                Permission.PasteRecipe.Id,
                Permission.PasteReportTemplate.Id,
                Permission.PasteSubstrate.Id,
                Permission.RecipeCalculationFromDefaultAllowed.Id,
                Permission.RecipeDelete.Id,
                Permission.RecipeOpenDevelopmentAllowed.Id,
                Permission.RecipeOpenInProductionAllowed.Id,
                Permission.RecipeOpenMasterAllowed.Id,
                Permission.RecipeOpenProducedAllowed.Id,
                Permission.RecipePrivatePropertiesR.Id,
                Permission.RecipePrivatePropertiesW.Id,
                Permission.RecipePublicPropertiesR.Id,
                Permission.RecipePublicPropertiesW.Id,
                Permission.RecipeR.Id,
                Permission.RecipeReport.Id,
                Permission.RecipeUnlockSequenceAllowed.Id,
                Permission.RecipeW.Id,
                Permission.ReportTemplateEdit.Id,
                Permission.ReportTemplateViewUse.Id,
                Permission.ShowRecipeFoldersInTemplateSelection.Id,
                Permission.SearchRecipeAllowed.Id,
                Permission.SubstratePrivatepropertiesR.Id,
                Permission.SubstratePrivatepropertiesW.Id,
                Permission.SubstratePublicpropertiesR.Id,
                Permission.SubstratePublicpropertiesW.Id,
                Permission.SubstrateR.Id,
                Permission.SubstrateW.Id
            };
        }
        /// <summary>
        /// Starts from a one-id set and unions in the basic matching list. HashSet ignores ids
        /// already present, so the result holds at most one more id than the basic list.
        /// </summary>
        public static HashSet<string> GetMatchingBasicPlusPermissions()
        {
            HashSet<string> result = new HashSet<string>
            {
                Permission.ManualRecipeAllowed.Id
            };
            // GetMatchingBasicPermissions builds a new set here, so this result shares no instance
            // with BasicColorMatch.
            result.UnionWith(GetMatchingBasicPermissions());
            return result;
        }
        /// <summary>
        /// Returns a new set containing a copy of the three basic evaluation ids.
        /// </summary>
        public static HashSet<string> GetEvaluationPermissions()
        {
            HashSet<string> result = new HashSet<string>();
            result.UnionWith(GetEvaluationBasicPermissions());
            return result;
        }
        /// <summary>
        /// Three evaluation ids; a new set on each call.
        /// </summary>
        public static HashSet<string> GetEvaluationBasicPermissions()
        {
            return new HashSet<string>
            {
                Permission.EvaluationUsageAllowed.Id,
                Permission.EvaluationPaintTemplateEdit.Id,
                Permission.EvaluationStatusArchived.Id
            };
        }
        /// <summary>
        /// The full QC ids: job, QC template and report template ids, the five JobStatus ids, and
        /// shared ids such as LightEditor, ChangeQcStandard and UploadSampleToSpectro.
        /// </summary>
        private static HashSet<string> GetQcPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdvancedJobReport.Id,
                Permission.ChangeDefaultLightAllowed.Id,
                Permission.ChangeQcjobsFolder.Id,
                Permission.ChangeQcmethodFolder.Id,
                Permission.ChangeQcStandard.Id,
                Permission.ChangeReporttemplateFolder.Id,
                Permission.CloneQcJob.Id,
                Permission.CloneQcTemplate.Id,
                Permission.CopyQcJob.Id,
                Permission.CopyQcTemplate.Id,
                Permission.CopyReportTemplate.Id,
                Permission.CutQcJob.Id,
                Permission.CutQcTemplate.Id,
                Permission.CutReportTemplate.Id,
                Permission.EditDefaultQcTemplateAllowed.Id,
                Permission.ExportQcJob.Id,
                Permission.ExportQcTemplate.Id,
                Permission.ExportReportTemplate.Id,
                Permission.ImportQcJob.Id,
                Permission.ImportQcTemplate.Id,
                Permission.ImportReportTemplate.Id,
                Permission.JobAccessrightsR.Id,
                Permission.JobAdminStatus.Id,
                Permission.JobCreateFromDefault.Id,
                Permission.JobCreateFromTemplate.Id,
                Permission.ShowQcJobInTemplateSelection.Id,
                Permission.JobDelete.Id,
                Permission.JobEdit.Id,
                Permission.JobEditVisibility.Id,
                Permission.JobPrivatepropertiesR.Id,
                Permission.JobPrivatepropertiesW.Id,
                Permission.JobPublicpropertiesR.Id,
                Permission.JobPublicpropertiesW.Id,
                Permission.JobQc.Id,
                Permission.JobReport.Id,
                Permission.JobView.Id,
                Permission.LightEditor.Id,
                Permission.PasteQcJob.Id,
                Permission.PasteQcTemplate.Id,
                Permission.PasteReportTemplate.Id,
                Permission.QcTemplateR.Id,
                Permission.QcTemplateW.Id,
                Permission.ReportTemplateEdit.Id,
                Permission.ReportTemplateViewUse.Id,
                Permission.SampleCreate.Id,
                Permission.SamplePrivatepropertiesR.Id,
                Permission.SamplePrivatepropertiesW.Id,
                Permission.SamplePublicpropertiesR.Id,
                Permission.SamplePublicpropertiesW.Id,
                Permission.StandardLimitsR.Id,
                Permission.StandardLimitsW.Id,
                Permission.SearchQcJobsAllowed.Id,
                Permission.UploadSampleToSpectro.Id,
                Permission.WriteQcResultAllowed.Id,
                Permission.JobStatusUndefined.Id,
                Permission.JobStatusCreation.Id,
                Permission.JobStatusInProgress.Id,
                Permission.JobStatusCompleted.Id,
                Permission.JobStatusArchived.Id,
                Permission.DataAnalyticsViewUse.Id
            };
        }
        /// <summary>
        /// A subset of the QC list: every id here also appears there. It keeps the job and report
        /// template ids and the five JobStatus ids.
        /// </summary>
        private static HashSet<string> GetQcBasicPermissions()
        {
            return new HashSet<string>
            {
                Permission.ChangeQcjobsFolder.Id,
                Permission.ChangeQcStandard.Id,
                Permission.ChangeReporttemplateFolder.Id,
                Permission.CopyQcJob.Id,
                Permission.CopyReportTemplate.Id,
                Permission.CutQcJob.Id,
                Permission.CutReportTemplate.Id,
                Permission.EditDefaultQcTemplateAllowed.Id,
                Permission.ExportQcJob.Id,
                Permission.ExportReportTemplate.Id,
                Permission.ImportQcJob.Id,
                Permission.ImportReportTemplate.Id,
                Permission.JobAccessrightsR.Id,
                Permission.JobAdminStatus.Id,
                Permission.JobCreateFromDefault.Id,
                Permission.JobDelete.Id,
                Permission.JobEdit.Id,
                Permission.JobPrivatepropertiesR.Id,
                Permission.JobPrivatepropertiesW.Id,
                Permission.JobPublicpropertiesR.Id,
                Permission.JobPublicpropertiesW.Id,
                Permission.JobQc.Id,
                Permission.JobReport.Id,
                Permission.JobView.Id,
                Permission.PasteQcJob.Id,
                Permission.PasteReportTemplate.Id,
                Permission.ReportTemplateEdit.Id,
                Permission.ReportTemplateViewUse.Id,
                Permission.SampleCreate.Id,
                Permission.SamplePrivatepropertiesR.Id,
                Permission.SamplePrivatepropertiesW.Id,
                Permission.SamplePublicpropertiesR.Id,
                Permission.SamplePublicpropertiesW.Id,
                Permission.StandardLimitsR.Id,
                Permission.StandardLimitsW.Id,
                Permission.WriteQcResultAllowed.Id,
                Permission.JobStatusUndefined.Id,
                Permission.JobStatusCreation.Id,
                Permission.JobStatusInProgress.Id,
                Permission.JobStatusCompleted.Id,
                Permission.JobStatusArchived.Id
            };
        }
        /// <summary>
        /// Can, tinting, recipe and price calculation ids. This is the only helper here that
        /// returns the PriceCalculation edit ids.
        /// </summary>
        private static HashSet<string> GetTintPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdvancedRecipeReport.Id,
                Permission.AutoAdjustAfterSearch.Id,
                Permission.CanR.Id,
                Permission.CanW.Id,
                Permission.ChangeCanFolder.Id,
                Permission.ChangeProducedFolder.Id,
                Permission.ChangeRecipeFolder.Id,
                Permission.ColorantsetR.Id,
                Permission.ColorantsetW.Id,
                Permission.CopyCan.Id,
                Permission.CopyReportTemplate.Id,
                Permission.CutCan.Id,
                Permission.CutReportTemplate.Id,
                Permission.DispenserConfigAllowed.Id,
                Permission.ExportCan.Id,
                Permission.ExportReportTemplate.Id,
                Permission.ImportCan.Id,
                Permission.ImportReportTemplate.Id,
                Permission.ImportRecipe.Id,
                Permission.LabelConfigurationAllowed.Id,
                Permission.PasteCan.Id,
                Permission.PasteReportTemplate.Id,
                Permission.ProductionDataR.Id,
                Permission.ProductionDataW.Id,
                Permission.RecipeDelete.Id,
                Permission.RecipeOpenDevelopmentAllowed.Id,
                Permission.RecipeOpenInProductionAllowed.Id,
                Permission.RecipeOpenMasterAllowed.Id,
                Permission.RecipeOpenProducedAllowed.Id,
                Permission.RecipePrivatePropertiesR.Id,
                Permission.RecipePrivatePropertiesW.Id,
                Permission.RecipePublicPropertiesR.Id,
                Permission.RecipePublicPropertiesW.Id,
                Permission.RecipeR.Id,
                Permission.RecipeSearchConfigAllowed.Id,
                Permission.RecipeW.Id,
                Permission.ShowRecipeFoldersInTemplateSelection.Id,
                Permission.ReportTemplateViewUse.Id,
                Permission.SearchRecipeAllowed.Id,
                Permission.TintingAllowed.Id,
                Permission.TintingDevelopmentAllowed.Id,
                Permission.TintingManualDispenseAllowed.Id,
                Permission.TintingChangeCansMatchingOptionsAllowed.Id,
                Permission.UseBalances.Id,
                Permission.UserGroupForPriceCalculationAllowed.Id,
                Permission.PriceCalculationEditDealerMargin.Id,
                Permission.PriceCalculationEditAllDealerMargins.Id,
                Permission.PriceCalculationEditPriceList.Id,
                Permission.PriceCalculationEditCanPrices.Id,
                Permission.PriceCalculationEditPrices.Id,
                Permission.PriceCalculationEditPriceGroups.Id,
                Permission.PriceCalculationEdit.Id,
                Permission.PriceCalculationCalculate.Id,
                Permission.PriceCalculationViewPurchasePrice.Id
            };
        }
        /// <summary>
        /// Colorant set and calibration substrate ids plus a few ids that the matching list also
        /// holds, such as AniloxRollerEdit and VolumetricCalculationAllowed.
        /// </summary>
        private static HashSet<string> GetColorantSetManagerPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdminColorantsetAllowed.Id,
                Permission.AllowLeftoverWrite.Id,
                Permission.LeftOverDeleteFromRecipe.Id,
                Permission.AniloxRollerEdit.Id,
                Permission.CalculateAllOpticalData.Id,
                Permission.CalibrationSubstrateR.Id,
                Permission.CalibrationSubstrateW.Id,
                Permission.ChangeCalibrationsubstrateFolder.Id,
                Permission.ChangeColorantsetFolder.Id,
                Permission.CloneCalibrationSubstrate.Id,
                Permission.ColorantsetR.Id,
                Permission.ColorantsetW.Id,
                Permission.CopyCalibrationSubstrate.Id,
                Permission.CopyColorantSet.Id,
                Permission.CutCalibrationSubstrate.Id,
                Permission.CutColorantSet.Id,
                Permission.EditSubstrateAbsorbencyCalibration.Id,
                Permission.ExportCalibrationSubstrate.Id,
                Permission.ExportColorantSet.Id,
                Permission.ImperialThicknessUnitEdit.Id,
                Permission.ImportCalibrationSubstrate.Id,
                Permission.ImportColorantSet.Id,
                Permission.PasteCalibrationSubstrate.Id,
                Permission.PasteColorantSet.Id,
                Permission.VolumetricCalculationAllowed.Id
            };
        }
        /// <summary>
        /// Four ids: three batch ids and UserGroupForPriceCalculationAllowed. MelvovelFull also
        /// lists the three batch ids.
        /// </summary>
        private static HashSet<string> GetBatchCalculatorPermissions()
        {
            return new HashSet<string>
            {
                Permission.BatchRecipeAllowed.Id,
                Permission.BatchUpdateAllowed.Id,
                Permission.SaveBatchRecipeResultToFileAllowed.Id,
                Permission.UserGroupForPriceCalculationAllowed.Id,
            };
        }
        /// <summary>
        /// Product template ids plus several shared ones, among them CopyQcJob and the two
        /// ingredient exclude list ids.
        /// </summary>
        private static HashSet<string> GetProductTemplatePermissions()
        {
            return new HashSet<string>
            {
                Permission.ChangeProductTemplateFolder.Id,
                Permission.CopyProductTemplate.Id,
                Permission.CopyQcJob.Id,
                Permission.CutProductTemplate.Id,
                Permission.ExportProductTemplate.Id,
                Permission.ImportProductTemplate.Id,
                Permission.IngredientCombiExcludeListEdit.Id,
                Permission.IngredientCombiExcludeListViewUse.Id,
                Permission.PasteProductTemplate.Id,
                Permission.ProductTemplateEdit.Id,
                Permission.ProductTemplateLocalCalculationAllowed.Id,
                Permission.ProductTemplateRemoteCalculationAllowed.Id,
                Permission.ProductTemplateViewUse.Id,
                Permission.UserGroupForPriceCalculationAllowed.Id,
                Permission.VolumetricCalculationAllowed.Id
            };
        }
        /// <summary>
        /// One id, kept under the member name GammutViewer3D as it stands.
        /// </summary>
        private static HashSet<string> GetGamutViewerPermissions()
        {
            return new HashSet<string>
            {
                Permission.GammutViewer3D.Id
            };
        }
        /// <summary>
        /// Five ids: the Cxf3 export and settings ids, the Cxf export id, and the two Enterprise
        /// import and export ids.
        /// </summary>
        private static HashSet<string> GetEnterprisePermissions()
        {
            return new HashSet<string>
            {
                Permission.Cxf3ExportAllowed.Id,
                Permission.CxfExportAllowed.Id,
                Permission.Cxf3SettingsAllowed.Id,
                Permission.EnterpriseExport.Id,
                Permission.EnterpriseImport.Id
            };
        }
        /// <summary>
        /// Brand, design, partner and SKU ids, plus SampleApprove, CreateDependentStandard and
        /// NewColorQualityFromBrandItem.
        /// </summary>
        private static HashSet<string> GetBrandAndDesignPermissions()
        {
            return new HashSet<string>
            {
                Permission.BrandCreate.Id,
                Permission.BrandDelete.Id,
                Permission.BrandEdit.Id,
                Permission.BrandPrivatepropertiesR.Id,
                Permission.BrandPrivatepropertiesW.Id,
                Permission.BrandPublicpropertiesR.Id,
                Permission.BrandPublicpropertiesW.Id,
                Permission.BrandView.Id,
                Permission.ChangeBrandFolder.Id,
                Permission.CnwColibriLink.Id,
                Permission.ColorFeasibilityAllowed.Id,
                Permission.CopyBrand.Id,
                Permission.CutBrand.Id,
                Permission.DesignCreate.Id,
                Permission.DesignDelete.Id,
                Permission.DesignEdit.Id,
                Permission.DesignView.Id,
                Permission.ExportBrand.Id,
                Permission.ImportBrand.Id,
                Permission.PartnerCreate.Id,
                Permission.PartnerDelete.Id,
                Permission.PartnerEdit.Id,
                Permission.PartnerPrivatepropertiesR.Id,
                Permission.PartnerPrivatepropertiesW.Id,
                Permission.PartnerPublicpropertiesR.Id,
                Permission.PartnerPublicpropertiesW.Id,
                Permission.PartnerView.Id,
                Permission.PasteBrand.Id,
                Permission.SampleApprove.Id,
                Permission.SkuPublicPropertiesR.Id,
                Permission.SkuPublicPropertiesW.Id,
                Permission.SkuPrivatePropertiesR.Id,
                Permission.SkuPrivatePropertiesW.Id,
                Permission.StandardRecipeR.Id,
                Permission.StandardRecipeW.Id,
                Permission.CreateDependentStandard.Id,
                Permission.NewColorQualityFromBrandItem.Id
            };
        }
        /// <summary>
        /// Two ids. It is called both for the ColorHubBasic field and from
        /// GetColorHubFullPermissions, and each call returns a new set.
        /// </summary>
        private static HashSet<string> GetColorHubBasicPermissions()
        {
            return new HashSet<string>
            {
                Permission.ColorHubUsageAllowed.Id,
                Permission.ColorHubRecipePushAllowed.Id
            };
        }
        /// <summary>
        /// Public. It starts with an empty set, copies in the basic ColorHub ids, then adds nine
        /// more one by one. Adding an id already present has no effect, so the result has 11 ids
        /// when all of them are distinct.
        /// </summary>
        public static HashSet<string> GetColorHubFullPermissions()
        {
            HashSet<string> permissions = new HashSet<string>();
            HashSet<string> basicPermissions = GetColorHubBasicPermissions();
            // UnionWith copies the members, so the set from GetColorHubBasicPermissions is only
            // read here and is not stored anywhere.
            permissions.UnionWith(basicPermissions);
            // These Add calls cover the product, standard and recipe push ids, the two
            // ProductionRecipe hub ids and ColorHubSelectShadeAllowed.
            permissions.Add(Permission.ColorHubProductPushAllowed.Id);
            permissions.Add(Permission.ColorHubStandardPushAllowed.Id);
            permissions.Add(Permission.ColorHubStandardPushAndForwardAllowed.Id);
            permissions.Add(Permission.ColorHubStandardPushToNewCollectionAllowed.Id);
            permissions.Add(Permission.ColorHubRecipePushAndForwardAllowed.Id);
            permissions.Add(Permission.ColorHubRecipePushAndAssignAllowed.Id);
            permissions.Add(Permission.ProductionRecipeNewRecipeFromHubUsageAllowed.Id);
            permissions.Add(Permission.ProductionRecipeNewRecipeFromHubSettingsAllowed.Id);
            permissions.Add(Permission.ColorHubSelectShadeAllowed.Id);
            return permissions;
        }
        /// <summary>
        /// Mostly ids that other groups also hold, including the AdminDb, AdminGroup, AdminRole and
        /// AdminUser ids, CreateDbAllowed, and several user and folder ids found in DefaultFull.
        /// </summary>
        private static HashSet<string> GetColorDataViewerPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdminDbAllowed.Id,
                Permission.AdminGroupAllowed.Id,
                Permission.AdminRoleAllowed.Id,
                Permission.AdminUserAllowed.Id,
                Permission.AdvancedJobReport.Id,
                Permission.AdvancedRecipeReport.Id,
                Permission.AdvancedStandardReport.Id,
                Permission.AllusersR.Id,
                Permission.AllusersW.Id,
                Permission.BrowseWorkingDbAllowed.Id,
                Permission.CatalogR.Id,
                Permission.ChangeDefaultGroupAllowed.Id,
                Permission.ChangePasswordAllowed.Id,
                Permission.ChangeReporttemplateFolder.Id,
                Permission.ConnectAllowed.Id,
                Permission.CorrectRecipeAllowed.Id,
                Permission.CreateDbAllowed.Id,
                Permission.CutReportTemplate.Id,
                Permission.ExitApplicationAllowed.Id,
                Permission.FolderCreateAllowed.Id,
                Permission.FolderDeleteAllowed.Id,
                Permission.FolderRenameAllowed.Id,
                Permission.JobPrivatepropertiesR.Id,
                Permission.JobPublicpropertiesR.Id,
                Permission.JobReport.Id,
                Permission.JobView.Id,
                Permission.OwnusersR.Id,
                Permission.OwnusersW.Id,
                Permission.RecipeOpenDevelopmentAllowed.Id,
                Permission.RecipeOpenInProductionAllowed.Id,
                Permission.RecipeOpenMasterAllowed.Id,
                Permission.RecipeOpenProducedAllowed.Id,
                Permission.RecipePrivatePropertiesR.Id,
                Permission.RecipePublicPropertiesR.Id,
                Permission.RecipeR.Id,
                Permission.RecipeReport.Id,
                Permission.RecipeReportFromDetailsView.Id,
                Permission.RecipeSearchConfigAllowed.Id,
                Permission.RemoteConnectAllowed.Id,
                Permission.ReportTemplateEdit.Id,
                Permission.ReportTemplateViewUse.Id,
                Permission.SamplePrivatepropertiesR.Id,
                Permission.SamplePublicpropertiesR.Id,
                Permission.SearchRecipeAllowed.Id,
                Permission.SearchSampleAllowed.Id,
                Permission.ShowCost.Id,
                Permission.StandardLimitsR.Id,
                Permission.StandardPrivatepropertiesR.Id,
                Permission.StandardPublicpropertiesR.Id,
                Permission.StandardR.Id,
                Permission.StandardReport.Id,
                Permission.SubstratePrivatepropertiesR.Id,
                Permission.SubstratePublicpropertiesR.Id,
                Permission.SubstrateR.Id,
                Permission.UserPrivatepropertiesR.Id,
                Permission.UserPublicpropertiesR.Id
            };
        }
        /// <summary>
        /// A self-contained list for the CCA depot group. It repeats ids from the Default,
        /// ColorSpec, matching and tint lists instead of combining those helpers, so a change to
        /// one of those lists does not reach it.
        /// </summary>
        private static HashSet<string> GetCalmevoCcaDepot1Permissions()
        {
            return new HashSet<string>
            {
                Permission.AdminCatalogAllowed.Id,
                Permission.AdminCmTemplateAllowed.Id,
                Permission.AdminDbAllowed.Id,
                Permission.AdminGroupAllowed.Id,
                Permission.AdminRoleAllowed.Id,
                Permission.AdminStandardAllowed.Id,
                Permission.AdminUserAllowed.Id,
                Permission.AllowLeftoverWrite.Id,
                Permission.LeftOverDeleteFromRecipe.Id,
                Permission.AllusersR.Id,
                Permission.AllusersW.Id,
                Permission.AutoAdjustAfterSearch.Id,
                Permission.BrowseWorkingDbAllowed.Id,
                Permission.CanR.Id,
                Permission.CanW.Id,
                Permission.CatalogR.Id,
                Permission.CatalogW.Id,
                Permission.ChangeCalculationModeAllowed.Id,
                Permission.ChangeCanFolder.Id,
                Permission.ChangeCatalogFolder.Id,
                Permission.ChangeColorantsetFolder.Id,
                Permission.ChangeDefaultGroupAllowed.Id,
                Permission.ChangeDefaultLightAllowed.Id,
                Permission.ChangeFolderAccess.Id,
                Permission.ChangePasswordAllowed.Id,
                Permission.ChangeProducedFolder.Id,
                Permission.ChangeRecipeFolder.Id,
                Permission.ChangeStandardFolder.Id,
                Permission.ChangeSubstrateFolder.Id,
                Permission.ChangeTemplateFolder.Id,
                Permission.CmTemplateR.Id,
                Permission.CmTemplateW.Id,
                Permission.ColorantsetR.Id,
                Permission.ColorantsetW.Id,
                Permission.CombineSamples.Id,
                Permission.ConnectAllowed.Id,
                Permission.CorrectRecipeAllowed.Id,
                Permission.CreateDbAllowed.Id,
                Permission.DispenserConfigAllowed.Id,
                Permission.EditCriticalInstrumentSettings.Id,
                Permission.EditDefaultCmTemplateAllowed.Id,
                Permission.EditDefaultStandardAllowed.Id,
                Permission.ExitApplicationAllowed.Id,
                Permission.FolderCreateAllowed.Id,
                Permission.FolderDeleteAllowed.Id,
                Permission.FolderRenameAllowed.Id,
                Permission.InstrumentConfigAllowed.Id,
                Permission.ManualRecipeAllowed.Id,
                Permission.MeasureAllowed.Id,
                Permission.MultifluxAllowed.Id,
                Permission.NewMasterstandardAllowed.Id,
                Permission.NewMasterstandardFromDefaultAllowed.Id,
                Permission.OwnusersR.Id,
                Permission.OwnusersW.Id,
                Permission.ProductionDataR.Id,
                Permission.ProductionDataW.Id,
                Permission.RecipeCalculationFromTemplateAllowed.Id,
                Permission.RecipeCalculationFromDefaultAllowed.Id,
                Permission.RecipeColorantsetAuxbinder.Id,
                Permission.RecipeDelete.Id,
                Permission.RecipeOpenMasterAllowed.Id,
                Permission.RecipeR.Id,
                Permission.RecipeSearchConfigAllowed.Id,
                Permission.RecipeUnlockSequenceAllowed.Id,
                Permission.RecipeW.Id,
                Permission.ShowRecipeFoldersInTemplateSelection.Id,
                Permission.SearchForReferenceColor.Id,
                Permission.SearchRecipeAllowed.Id,
                Permission.SearchSampleAllowed.Id,
                Permission.ShowCost.Id,
                Permission.StandardCreate.Id,
                Permission.StandardDelete.Id,
                Permission.StandardPrivatepropertiesR.Id,
                Permission.StandardPrivatepropertiesW.Id,
                Permission.StandardPublicpropertiesR.Id,
                Permission.StandardPublicpropertiesW.Id,
                Permission.StandardR.Id,
                Permission.StandardRw.Id,
                Permission.SubstratePrivatepropertiesR.Id,
                Permission.SubstratePrivatepropertiesW.Id,
                Permission.SubstratePublicpropertiesR.Id,
                Permission.SubstratePublicpropertiesW.Id,
                Permission.SubstrateR.Id,
                Permission.SubstrateW.Id,
                Permission.TintingAllowed.Id,
                Permission.TintingDevelopmentAllowed.Id,
                Permission.TintingManualDispenseAllowed.Id,
                Permission.TintingChangeCansMatchingOptionsAllowed.Id,
                Permission.UseBalances.Id,
                Permission.UserPrivatepropertiesR.Id,
                Permission.UserPrivatepropertiesW.Id,
                Permission.UserPublicpropertiesR.Id,
                Permission.UserPublicpropertiesW.Id
            };
        }
        /// <summary>
        /// Also written out in full rather than built from the depot list. Compared with the depot
        /// list, it carries further ids such as AdminColorantsetAllowed, the calibration substrate
        /// ids, the QC job and QC template ids, SampleApprove and WriteQcResultAllowed.
        /// </summary>
        private static HashSet<string> GetCalmevoCcaFullPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdminCatalogAllowed.Id,
                Permission.AdminCmTemplateAllowed.Id,
                Permission.AdminColorantsetAllowed.Id,
                Permission.AdminDbAllowed.Id,
                Permission.AdminGroupAllowed.Id,
                Permission.AdminRoleAllowed.Id,
                Permission.AdminStandardAllowed.Id,
                Permission.AdminUserAllowed.Id,
                Permission.AllowLeftoverWrite.Id,
                Permission.LeftOverDeleteFromRecipe.Id,
                Permission.AllusersR.Id,
                Permission.AllusersW.Id,
                Permission.AutoAdjustAfterSearch.Id,
                Permission.BrowseWorkingDbAllowed.Id,
                Permission.CalibrationSubstrateR.Id,
                Permission.CalibrationSubstrateW.Id,
                Permission.CanR.Id,
                Permission.CanW.Id,
                Permission.CatalogR.Id,
                Permission.CatalogW.Id,
                Permission.ChangeCalculationModeAllowed.Id,
                Permission.ChangeCalibrationsubstrateFolder.Id,
                Permission.ChangeCanFolder.Id,
                Permission.ChangeCatalogFolder.Id,
                Permission.ChangeColorantsetFolder.Id,
                Permission.ChangeDefaultGroupAllowed.Id,
                Permission.ChangeDefaultLightAllowed.Id,
                Permission.ChangeFolderAccess.Id,
                Permission.ChangePasswordAllowed.Id,
                Permission.ChangeProducedFolder.Id,
                Permission.ChangeQcjobsFolder.Id,
                Permission.ChangeQcmethodFolder.Id,
                Permission.ChangeRecipeFolder.Id,
                Permission.ChangeStandardFolder.Id,
                Permission.ChangeSubstrateFolder.Id,
                Permission.ChangeTemplateFolder.Id,
                Permission.CmTemplateR.Id,
                Permission.CmTemplateW.Id,
                Permission.ColorantsetR.Id,
                Permission.ColorantsetW.Id,
                Permission.CombineSamples.Id,
                Permission.ConnectAllowed.Id,
                Permission.CorrectRecipeAllowed.Id,
                Permission.CreateDbAllowed.Id,
                Permission.DispenserConfigAllowed.Id,
                Permission.EditCriticalInstrumentSettings.Id,
                Permission.EditDefaultCmTemplateAllowed.Id,
                Permission.EditDefaultQcTemplateAllowed.Id,
                Permission.EditDefaultStandardAllowed.Id,
                Permission.ExitApplicationAllowed.Id,
                Permission.FolderCreateAllowed.Id,
                Permission.FolderDeleteAllowed.Id,
                Permission.FolderRenameAllowed.Id,
                Permission.InstrumentConfigAllowed.Id,
                Permission.JobAccessrightsR.Id,
                Permission.JobAdminStatus.Id,
                Permission.JobCreateFromDefault.Id,
                Permission.JobCreateFromTemplate.Id,
                Permission.ShowQcJobInTemplateSelection.Id,
                Permission.JobDelete.Id,
                Permission.JobEdit.Id,
                Permission.JobEditVisibility.Id,
                Permission.JobPrivatepropertiesR.Id,
                Permission.JobPrivatepropertiesW.Id,
                Permission.JobPublicpropertiesR.Id,
                Permission.JobPublicpropertiesW.Id,
                Permission.JobQc.Id,
                Permission.JobView.Id,
                Permission.LightEditor.Id,
                Permission.ManualRecipeAllowed.Id,
                Permission.MeasureAllowed.Id,
                Permission.MultifluxAllowed.Id,
                Permission.NewMasterstandardAllowed.Id,
                Permission.NewMasterstandardFromDefaultAllowed.Id,
                Permission.OwnusersR.Id,
                Permission.OwnusersW.Id,
                Permission.ProductionDataR.Id,
                Permission.ProductionDataW.Id,
                Permission.QcTemplateR.Id,
                Permission.QcTemplateW.Id,
                Permission.RecipeCalculationFromTemplateAllowed.Id,
                Permission.RecipeCalculationFromDefaultAllowed.Id,
                Permission.RecipeColorantsetAuxbinder.Id,
                Permission.RecipeDelete.Id,
                Permission.RecipeOpenMasterAllowed.Id,
                Permission.RecipeR.Id,
                Permission.RecipeSearchConfigAllowed.Id,
                Permission.RecipeUnlockSequenceAllowed.Id,
                Permission.RecipeW.Id,
                Permission.ShowRecipeFoldersInTemplateSelection.Id,
                Permission.SampleApprove.Id,
                Permission.SampleCreate.Id,
                Permission.SamplePrivatepropertiesR.Id,
                Permission.SamplePrivatepropertiesW.Id,
                Permission.SamplePublicpropertiesR.Id,
                Permission.SamplePublicpropertiesW.Id,
                Permission.SearchForReferenceColor.Id,
                Permission.SearchRecipeAllowed.Id,
                Permission.SearchSampleAllowed.Id,
                Permission.ShowCost.Id,
                Permission.StandardCreate.Id,
                Permission.StandardDelete.Id,
                Permission.StandardLimitsR.Id,
                Permission.StandardLimitsW.Id,
                Permission.StandardPrivatepropertiesR.Id,
                Permission.StandardPrivatepropertiesW.Id,
                Permission.StandardPublicpropertiesR.Id,
                Permission.StandardPublicpropertiesW.Id,
                Permission.StandardR.Id,
                Permission.StandardRw.Id,
                Permission.SubstratePrivatepropertiesR.Id,
                Permission.SubstratePrivatepropertiesW.Id,
                Permission.SubstratePublicpropertiesR.Id,
                Permission.SubstratePublicpropertiesW.Id,
                Permission.SubstrateR.Id,
                Permission.SubstrateW.Id,
                Permission.TintingAllowed.Id,
                Permission.TintingDevelopmentAllowed.Id,
                Permission.TintingManualDispenseAllowed.Id,
                Permission.TintingChangeCansMatchingOptionsAllowed.Id,
                Permission.UseBalances.Id,
                Permission.UserPrivatepropertiesR.Id,
                Permission.UserPrivatepropertiesW.Id,
                Permission.UserPublicpropertiesR.Id,
                Permission.UserPublicpropertiesW.Id,
                Permission.WriteQcResultAllowed.Id
            };
        }
        /// <summary>
        /// A self-contained list like the CCA depot one, but without the Can, Tinting,
        /// ProductionData, dispenser and balance ids.
        /// </summary>
        private static HashSet<string> GetMelvovelDepot2Permissions()
        {
            return new HashSet<string>
            {
                Permission.AdminCatalogAllowed.Id,
                Permission.AdminCmTemplateAllowed.Id,
                Permission.AdminDbAllowed.Id,
                Permission.AdminGroupAllowed.Id,
                Permission.AdminRoleAllowed.Id,
                Permission.AdminStandardAllowed.Id,
                Permission.AdminUserAllowed.Id,
                Permission.AllowLeftoverWrite.Id,
                Permission.LeftOverDeleteFromRecipe.Id,
                Permission.AllusersR.Id,
                Permission.AllusersW.Id,
                Permission.BrowseWorkingDbAllowed.Id,
                Permission.CatalogR.Id,
                Permission.CatalogW.Id,
                Permission.ChangeCalculationModeAllowed.Id,
                Permission.ChangeCatalogFolder.Id,
                Permission.ChangeColorantsetFolder.Id,
                Permission.ChangeDefaultGroupAllowed.Id,
                Permission.ChangeDefaultLightAllowed.Id,
                Permission.ChangeFolderAccess.Id,
                Permission.ChangePasswordAllowed.Id,
                Permission.ChangeRecipeFolder.Id,
                Permission.ChangeStandardFolder.Id,
                Permission.ChangeSubstrateFolder.Id,
                Permission.ChangeTemplateFolder.Id,
                Permission.CmTemplateR.Id,
                Permission.CmTemplateW.Id,
                Permission.ColorantsetR.Id,
                Permission.ColorantsetW.Id,
                Permission.CombineSamples.Id,
                Permission.ConnectAllowed.Id,
                Permission.CorrectRecipeAllowed.Id,
                Permission.CreateDbAllowed.Id,
                Permission.EditCriticalInstrumentSettings.Id,
                Permission.EditDefaultCmTemplateAllowed.Id,
                Permission.EditDefaultStandardAllowed.Id,
                Permission.ExitApplicationAllowed.Id,
                Permission.FolderCreateAllowed.Id,
                Permission.FolderDeleteAllowed.Id,
                Permission.FolderRenameAllowed.Id,
                Permission.InstrumentConfigAllowed.Id,
                Permission.ManualRecipeAllowed.Id,
                Permission.MeasureAllowed.Id,
                Permission.MultifluxAllowed.Id,
                Permission.NewMasterstandardAllowed.Id,
                Permission.NewMasterstandardFromDefaultAllowed.Id,
                Permission.OwnusersR.Id,
                Permission.OwnusersW.Id,
                Permission.RecipeCalculationFromTemplateAllowed.Id,
                Permission.RecipeCalculationFromDefaultAllowed.Id,
                Permission.RecipeColorantsetAuxbinder.Id,
                Permission.RecipeDelete.Id,
                Permission.RecipeOpenMasterAllowed.Id,
                Permission.RecipeR.Id,
                Permission.RecipeUnlockSequenceAllowed.Id,
                Permission.RecipeW.Id,
                Permission.ShowRecipeFoldersInTemplateSelection.Id,
                Permission.SearchForReferenceColor.Id,
                Permission.SearchRecipeAllowed.Id,
                Permission.SearchSampleAllowed.Id,
                Permission.ShowCost.Id,
                Permission.StandardCreate.Id,
                Permission.StandardDelete.Id,
                Permission.StandardPrivatepropertiesR.Id,
                Permission.StandardPrivatepropertiesW.Id,
                Permission.StandardPublicpropertiesR.Id,
                Permission.StandardPublicpropertiesW.Id,
                Permission.StandardR.Id,
                Permission.StandardRw.Id,
                Permission.SubstratePrivatepropertiesR.Id,
                Permission.SubstratePrivatepropertiesW.Id,
                Permission.SubstratePublicpropertiesR.Id,
                Permission.SubstratePublicpropertiesW.Id,
                Permission.SubstrateR.Id,
                Permission.SubstrateW.Id,
                Permission.UserPrivatepropertiesR.Id,
                Permission.UserPrivatepropertiesW.Id,
                Permission.UserPublicpropertiesR.Id,
                Permission.UserPublicpropertiesW.Id
            };
        }
        /// <summary>
        /// Written out in full. Beyond the Melvovel depot list, it includes the three batch ids,
        /// the two Enterprise ids, RemoteConnectAllowed, AdminColorantsetAllowed and the
        /// calibration substrate ids.
        /// </summary>
        private static HashSet<string> GetMelvovelFullPermissions()
        {
            return new HashSet<string>
            {
                Permission.AdminCatalogAllowed.Id,
                Permission.AdminCmTemplateAllowed.Id,
                Permission.AdminColorantsetAllowed.Id,
                Permission.AdminDbAllowed.Id,
                Permission.AdminGroupAllowed.Id,
                Permission.AdminRoleAllowed.Id,
                Permission.AdminStandardAllowed.Id,
                Permission.AdminUserAllowed.Id,
                Permission.AllowLeftoverWrite.Id,
                Permission.LeftOverDeleteFromRecipe.Id,
                Permission.AllusersR.Id,
                Permission.AllusersW.Id,
                Permission.BatchRecipeAllowed.Id,
                Permission.BatchUpdateAllowed.Id,
                Permission.BrowseWorkingDbAllowed.Id,
                Permission.CalibrationSubstrateR.Id,
                Permission.CalibrationSubstrateW.Id,
                Permission.CatalogR.Id,
                Permission.CatalogW.Id,
                Permission.ChangeCalculationModeAllowed.Id,
                Permission.ChangeCalibrationsubstrateFolder.Id,
                Permission.ChangeCatalogFolder.Id,
                Permission.ChangeColorantsetFolder.Id,
                Permission.ChangeDefaultGroupAllowed.Id,
                Permission.ChangeDefaultLightAllowed.Id,
                Permission.ChangeFolderAccess.Id,
                Permission.ChangePasswordAllowed.Id,
                Permission.ChangeRecipeFolder.Id,
                Permission.ChangeStandardFolder.Id,
                Permission.ChangeSubstrateFolder.Id,
                Permission.ChangeTemplateFolder.Id,
                Permission.CmTemplateR.Id,
                Permission.CmTemplateW.Id,
                Permission.ColorantsetR.Id,
                Permission.ColorantsetW.Id,
                Permission.CombineSamples.Id,
                Permission.ConnectAllowed.Id,
                Permission.CorrectRecipeAllowed.Id,
                Permission.CreateDbAllowed.Id,
                Permission.EditCriticalInstrumentSettings.Id,
                Permission.EditDefaultCmTemplateAllowed.Id,
                Permission.EditDefaultStandardAllowed.Id,
                Permission.EnterpriseExport.Id,
                Permission.EnterpriseImport.Id,
                Permission.ExitApplicationAllowed.Id,
                Permission.FolderCreateAllowed.Id,
                Permission.FolderDeleteAllowed.Id,
                Permission.FolderRenameAllowed.Id,
                Permission.InstrumentConfigAllowed.Id,
                Permission.ManualRecipeAllowed.Id,
                Permission.MeasureAllowed.Id,
                Permission.MultifluxAllowed.Id,
                Permission.NewMasterstandardAllowed.Id,
                Permission.NewMasterstandardFromDefaultAllowed.Id,
                Permission.OwnusersR.Id,
                Permission.OwnusersW.Id,
                Permission.RecipeCalculationFromTemplateAllowed.Id,
                Permission.RecipeCalculationFromDefaultAllowed.Id,
                Permission.RecipeColorantsetAuxbinder.Id,
                Permission.RecipeDelete.Id,
                Permission.RecipeOpenMasterAllowed.Id,
                Permission.RecipeR.Id,
                Permission.RecipeUnlockSequenceAllowed.Id,
                Permission.RecipeW.Id,
                Permission.ShowRecipeFoldersInTemplateSelection.Id,
                Permission.RemoteConnectAllowed.Id,
                Permission.SaveBatchRecipeResultToFileAllowed.Id,
                Permission.SearchForReferenceColor.Id,
                Permission.SearchRecipeAllowed.Id,
                Permission.SearchSampleAllowed.Id,
                Permission.ShowCost.Id,
                Permission.StandardCreate.Id,
                Permission.StandardDelete.Id,
                Permission.StandardPrivatepropertiesR.Id,
                Permission.StandardPrivatepropertiesW.Id,
                Permission.StandardPublicpropertiesR.Id,
                Permission.StandardPublicpropertiesW.Id,
                Permission.StandardR.Id,
                Permission.StandardRw.Id,
                Permission.SubstratePrivatepropertiesR.Id,
                Permission.SubstratePrivatepropertiesW.Id,
                Permission.SubstratePublicpropertiesR.Id,
                Permission.SubstratePublicpropertiesW.Id,
                Permission.SubstrateR.Id,
                Permission.SubstrateW.Id,
                Permission.UserPrivatepropertiesR.Id,
                Permission.UserPrivatepropertiesW.Id,
                Permission.UserPublicpropertiesR.Id,
                Permission.UserPublicpropertiesW.Id
            };
        }
    }
}
