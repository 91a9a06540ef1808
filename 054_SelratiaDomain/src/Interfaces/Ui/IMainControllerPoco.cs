/*
 * Declares the main controller's entry points, each named To followed by a target. Three calling
 * shapes recur: a Guid identifying the object to open, an optional showInTaskbar flag that
 * defaults to false, or no arguments; ToChangePassword also takes a user id string. Most members
 * return void. The three advanced report editors and ToUpgradeDatabase return bool, and
 * ToCreateDatabaseSlim returns a read-only database connection. Several targets are declared
 * twice, once with a Guid and once without, so callers pick the form by whether they already hold
 * an identifier.
 */
using System;

namespace Selratia.Domain.Interfaces.Ui
{
    public interface IMainControllerPoco
    {
        /// <summary>
        /// Guid overload of the parameterless ToNewRecipeCalculation further down; a caller that
        /// already holds a template oid uses this form.
        /// </summary>
        void ToNewRecipeCalculation(Guid templateOid);
        void ToEditQcJob(Guid jobOid);
        void ToEditSample(Guid sampleOid);
        /// <summary>
        /// Returns bool, unlike most members, and the interface does not fix what true means, so
        /// check the implementation before relying on the result.
        /// </summary>
        bool ToEditAdvancedJobReport(Guid reportSettingsOid);
        bool ToEditAdvancedRecipeReport(Guid reportSettingsOid);
        bool ToEditAdvancedStandardReport(Guid reportSettingsOid);
        void ToCorrectRecipeWithLoading(Guid resultOid);
        void ToEditColorantSet(Guid colorantSetOid);
        /// <summary>
        /// Paired with ToCanEdit(bool) further down; the argument type decides which of the two a
        /// call reaches.
        /// </summary>
        void ToCanEdit(Guid canOid);

        void ToStartupConnect();
        void ToNewRecipeCalculation();
        void ToNewRecipeCalculationFromDefault();
        void ToHelp();
        /// <summary>
        /// The default false is compiled into each call site. Changing it here takes effect only
        /// after callers are recompiled. Calls made through this interface use this default even if
        /// the implementation declares a different one.
        /// </summary>
        void ToRegistration(bool showInTaskbar = false);
        void ToAboutBox(bool showInTaskbar = false);
        void ToNewSubstrate(bool showInTaskbar = false);
        void ToEditSubstrate(bool showInTaskbar = false);
        void ToEditCatalog(bool showInTaskbar = false);
        void ToNewMasterStandard(bool showInTaskbar = false);
        void ToNewStandardFromTemplate(bool showInTaskbar = false);
        void ToNewMeasurement(bool showInTaskbar = false);
        void ToEditStandard(bool showInTaskbar = false);
        void ToNewStandardTemplate(bool showInTaskbar = false);
        void ToEditStandardTemplate(bool showInTaskbar = false);
        void ToNewStandardReportTemplate(bool showInTaskbar = false);
        void ToEditStandardReportTemplate(bool showInTaskbar = false);
        /// <summary>
        /// Takes no taskbar flag, unlike ToEditAdvancedStandardReportTemplate.
        /// </summary>
        void ToNewAdvancedStandardReportTemplate();
        void ToEditAdvancedStandardReportTemplate(bool showInTaskbar = false);
        void ToGamutViewer();
        void ToObjectViewer3D();
        void ToFileConversion();
        void ToExportTools();
        void ToMelvatiaExport();
        void ToBalanceConfiguration();
        /// <summary>
        /// The only member with a string parameter; userId comes before the optional flag, so every
        /// call must supply it.
        /// </summary>
        void ToChangePassword(string userId, bool showInTaskbar = false);
        void ToChangeDefaultGroup(bool showInTaskbar = false);
        void ToUserAdmin(bool showInTaskbar = false);
        void ToGroupAdmin(bool showInTaskbar = false);
        void ToRoleAdmin(bool showInTaskbar = false);
        void ToDBAdmin(bool showInTaskbar = false);
        void ToEditCosts(bool showInTaskbar = false);
        void ToEditTintStrengths(bool showInTaskbar = false);
        void ToEditCustomProperties();
        void ToExportImportSettings(bool showInTaskbar = false);
        void ToPrintOptions(bool showInTaskbar = false);
        void ToRecipeSearchConfiguration(bool showInTaskbar = false);
        void ToDefaultStandardSettings(bool showInTaskbar = false);
        void ToQcSettings(bool showInTaskbar = false);
        void ToEditDefaultCMTemplate();
        /// <summary>
        /// Overloaded by the parameterless ToEditCMTemplate below; passing a result oid selects
        /// this form.
        /// </summary>
        void ToEditCMTemplate(Guid resultOID);
        void ToExternalQCConfigurationTalmevia();
        void ToExternalRecipeConfigurationTalmevia();
        void ToExternalRecipeConfigurationLanletix();
        void ToExternalQcConfigurationIxrano();
        void ToExternalQCConfigurationDravavo();
        void ToNewColorantSet();
        void ToEditColorantSet();
        void ToNewCalibrationSubstrate(bool showInTaskbar = false);
        void ToEditCalibrationSubstrate(bool showInTaskbar = false);
        void ToExternalRecipeTalmevia();
        void ToExternalRecipeLanletix();
        void ToExtendedSearch(bool showInTaskbar = false);
        void ToNewCMTemplate();
        void ToEditCMTemplate();
        void ToNewProductTemplate();
        void ToEditProductTemplate(bool showInTaskbar = false);
        void ToBatchRecipeCalculation(bool showInTaskbar = false);
        void ToBatchRecipeUpdate(bool showInTaskbar = false);
        void ToBatchCalculationMonitor();
        void ToProductTemplateCalculation(bool showInTaskbar = false);
        void ToNewRecipeReportTemplate(bool showInTaskbar = false);
        void ToEditRecipeReportTemplate(bool showInTaskbar = false);
        void ToNewAdvancedRecipeReportTemplate();
        void ToEditAdvancedRecipeReportTemplate(bool showInTaskbar = false);
        void ToNewQCJobFromTemplate(bool showInTaskbar = false);
        void ToNewQCTemplate(bool showInTaskbar = false);
        void ToEditQCTemplate(bool showInTaskbar = false);
        /// <summary>
        /// Casing differs from ToEditQcJob(Guid), and C# is case-sensitive, so these are separate
        /// members rather than overloads.
        /// </summary>
        void ToEditQCJob();
        void ToExternalQcJob();
        void ToExternalQCTalmevia();
        void ToExternalQCDravavo();
        void ToNewJobReportTemplate(bool showInTaskbar = false);
        void ToEditJobReportTemplate(bool showInTaskbar = false);
        void ToNewAdvancedJobReportTemplate();
        void ToEditAdvancedJobReportTemplate(bool showInTaskbar = false);
        void ToDispenserSiteConfig();
        void ToDispenserMaintenance(bool showInTaskbar = false);
        void ToCanNew();
        /// <summary>
        /// A call with no argument, ToCanEdit(), binds here because the flag is optional; a Guid
        /// argument binds to the other overload.
        /// </summary>
        void ToCanEdit(bool showInTaskbar = false); // Duplicate names
        void ToDispenserLabelConfig();
        void ToSetPriceUserGroup(bool showInTaskbar = false);
        void ToDispenserMachineConfig(bool showInTaskbar = false);
        void ToDispenserSaveSettings(bool showInTaskbar = false);
        void ToDispenserLocalSettings(bool showInTaskbar = false);
        void ToCanDefaults();
        void ToTinting(bool showInTaskbar = false);
        void ToManualTinting(bool showInTaskbar = false);
        void ToCorrectRecipe();
        void ToInstrumentConfiguration();
        void ToQCLight(bool showInTaskbar = false);
        void ToSelveRaImport();
        void ToImportCxF();
        void ToImportCxF3();
        void ToLargoMatchImport();
        void ToLargoRFLImport();
        void ToQTXImport(bool showInTaskbar = false);
        void ToIMatchImport();
        void ToSpectraMagicImport();
        /// <summary>
        /// The Standard, Recipe and Qc open variants each take one template Guid and no taskbar
        /// flag.
        /// </summary>
        void ToOpenStandardReportTemplate(Guid oid);
        void ToOpenRecipeReportTemplate(Guid oid);
        void ToOpenQcReportTemplate(Guid oid);
        void ToCreateDatabase();
        /// <summary>
        /// Unlike ToCreateDatabase, returns a read-only connection interface instead of void.
        /// </summary>
        Interfaces.Persistence.IReadonlyColibriDbConnection ToCreateDatabaseSlim();
        /// <summary>
        /// Returns bool; callers can branch on the outcome.
        /// </summary>
        bool ToUpgradeDatabase();
        void ToBrowseWorkingDB();
        void ToLogin();
        void ToEditGroupAccess(Guid folderOid);
        void ToEditThicknessDefinitions();
        void ToResetUI();
        void ToEditVisibility();
        void ToInstrumentDataTransferTools();
    }
}
