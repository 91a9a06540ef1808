/*
 * Implements the IMainControllerPoco navigation interface with bodies that do nothing, so code
 * holding that interface can call any of its To… methods without opening a window or touching
 * state. The void methods return at once and ignore every argument, including each showInTaskbar
 * flag. The four bool methods (the three advanced report editors and ToUpgradeDatabase) always
 * return false, and ToCreateDatabaseSlim returns null. The class keeps no fields, so instances
 * share no state and calls may come in any order, repeatedly or from several callers.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Ui;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.DiBindings;

/// <summary>
/// There are no fields and no constructor logic, so one instance can be reused by any number of
/// callers; each member below finishes without side effects.
/// </summary>
public class DummyMainController : IMainControllerPoco
{
    /// <summary>
    /// This overload takes a template id and ignores it, so Guid.Empty behaves like any other
    /// value; the parameterless overload further down is just as empty.
    /// </summary>
    public void ToNewRecipeCalculation(Guid templateOid)
    {
        
    }

    public void ToEditQcJob(Guid jobOid)
    {
        
    }

    public void ToEditSample(Guid sampleOid)
    {
    }

    /// <summary>
    /// It returns false without reading the settings id, so a caller that branches on this result
    /// takes its false path for every id.
    /// </summary>
    public bool ToEditAdvancedJobReport(Guid reportSettingsOid)
    {
        return false;
    }

    /// <summary>
    /// Like the job report variant above, this returns a constant false whatever id is passed.
    /// </summary>
    public bool ToEditAdvancedRecipeReport(Guid reportSettingsOid)
    {
        return false;
    }

    /// <summary>
    /// Same constant false; none of the three advanced report editors looks at its argument.
    /// </summary>
    public bool ToEditAdvancedStandardReport(Guid reportSettingsOid)
    {
        return false;
    }

    /// <summary>
    /// The result id is ignored, so no recipe is loaded and nothing is corrected.
    /// </summary>
    public void ToCorrectRecipeWithLoading(Guid resultOid)
    {
    }

    /// <summary>
    /// This Guid overload of ToEditColorantSet pairs with the parameterless one further down;
    /// neither selects a colorant set.
    /// </summary>
    public void ToEditColorantSet(Guid colorantSetOid)
    {
        
    }

    /// <summary>
    /// This Guid overload of ToCanEdit pairs with the bool overload further down; both are empty,
    /// so no can is chosen by either path.
    /// </summary>
    public void ToCanEdit(Guid canOid)
    {
        
    }


    public void ToStartupConnect()
    {
        
    }

    public void ToNewRecipeCalculation()
    {
        
    }

    public void ToNewRecipeCalculationFromDefault()
    {
        
    }

    public void ToHelp()
    {
        
    }

    /// <summary>
    /// The default of false on showInTaskbar here and on the other methods only applies to callers
    /// using this class type directly. Callers going through the interface get the interface's
    /// default, but the body never reads the value, so passing true changes nothing.
    /// </summary>
    public void ToRegistration(bool showInTaskbar = false)
    {
    }

    public void ToAboutBox(bool showInTaskbar = false)
    {
    }

    public void ToNewSubstrate(bool showInTaskbar = false)
    {
        
    }

    public void ToEditSubstrate(bool showInTaskbar = false)
    {
        
    }

    public void ToEditCatalog(bool showInTaskbar = false)
    {
        
    }

    public void ToNewMasterStandard(bool showInTaskbar = false)
    {
        
    }

    public void ToNewStandardFromTemplate(bool showInTaskbar = false)
    {
        
    }

    public void ToNewMeasurement(bool showInTaskbar = false)
    {
        
    }

    public void ToEditStandard(bool showInTaskbar = false)
    {
        
    }

    public void ToNewStandardTemplate(bool showInTaskbar = false)
    {
        
    }

    public void ToEditStandardTemplate(bool showInTaskbar = false)
    {
        
    }

    public void ToNewStandardReportTemplate(bool showInTaskbar = false)
    {
        
    }

    public void ToEditStandardReportTemplate(bool showInTaskbar = false)
    {
        
    }

    /// <summary>
    /// Unlike its Edit counterpart, this New method takes no taskbar flag; the same holds for the
    /// advanced recipe and job report template pairs below.
    /// </summary>
    public void ToNewAdvancedStandardReportTemplate()
    {
        
    }

    public void ToEditAdvancedStandardReportTemplate(bool showInTaskbar = false)
    {
        
    }

    public void ToGamutViewer()
    {
        
    }

    public void ToObjectViewer3D()
    {
        
    }

    public void ToFileConversion()
    {
        
    }

    public void ToExportTools()
    {
        
    }

    public void ToMelvatiaExport()
    {
        
    }

    public void ToBalanceConfiguration()
    {
    }

    /// <summary>
    /// The user id string is never read, so null or an empty string is accepted without any check.
    /// </summary>
    public void ToChangePassword(string userId, bool showInTaskbar = false)
    {
        
    }

    public void ToChangeDefaultGroup(bool showInTaskbar = false)
    {
        
    }

    public void ToUserAdmin(bool showInTaskbar = false)
    {
        
    }

    public void ToGroupAdmin(bool showInTaskbar = false)
    {
        
    }

    public void ToRoleAdmin(bool showInTaskbar = false)
    {
        
    }

    public void ToDBAdmin(bool showInTaskbar = false)
    {
        
    }

    public void ToEditCosts(bool showInTaskbar = false)
    {
        
    }

    public void ToEditTintStrengths(bool showInTaskbar = false)
    {
        
    }

    public void ToEditCustomProperties()
    {
        
    }

    public void ToExportImportSettings(bool showInTaskbar = false)
    {
        
    }

    public void ToPrintOptions(bool showInTaskbar = false)
    {
        
    }

    public void ToRecipeSearchConfiguration(bool showInTaskbar = false)
    {
        
    }

    public void ToDefaultStandardSettings(bool showInTaskbar = false)
    {
    }

    public void ToQcSettings(bool showInTaskbar = false)
    {
    }

    public void ToEditDefaultCMTemplate()
    {
    }

    /// <summary>
    /// This overload is keyed by a result id; the parameterless ToEditCMTemplate further down is
    /// the other overload and is empty too.
    /// </summary>
    public void ToEditCMTemplate(Guid resultOID)
    {
    }

    public void ToExternalQCConfigurationTalmevia()
    {
    }

    public void ToExternalRecipeConfigurationTalmevia()
    {
    }

    public void ToExternalRecipeConfigurationLanletix()
    {
    }

    public void ToExternalQcConfigurationIxrano()
    {
    }

    public void ToExternalQCConfigurationDravavo()
    {
    }

    public void ToNewColorantSet()
    {
        
    }

    /// <summary>
    /// The parameterless overload of ToEditColorantSet does nothing, exactly like the Guid overload
    /// above.
    /// </summary>
    public void ToEditColorantSet()
    {
        
    }

    public void ToNewCalibrationSubstrate(bool showInTaskbar = false)
    {
        
    }

    public void ToEditCalibrationSubstrate(bool showInTaskbar = false)
    {
        
    }

    public void ToExternalRecipeTalmevia()
    {
        
    }

    public void ToExternalRecipeLanletix()
    {
        
    }

    public void ToExtendedSearch(bool showInTaskbar = false)
    {
        
    }

    public void ToNewCMTemplate()
    {
    }

    public void ToEditCMTemplate()
    {
    }

    public void ToNewProductTemplate()
    {
    }

    public void ToEditProductTemplate(bool showInTaskbar = false)
    {
        
    }

    public void ToBatchRecipeCalculation(bool showInTaskbar = false)
    {
        
    }

    public void ToBatchRecipeUpdate(bool showInTaskbar = false)
    {
    }

    public void ToBatchCalculationMonitor()
    {
    }

    public void ToProductTemplateCalculation(bool showInTaskbar = false)
    {
    }

    public void ToNewRecipeReportTemplate(bool showInTaskbar = false)
    {
    }

    public void ToEditRecipeReportTemplate(bool showInTaskbar = false)
    {
    }

    public void ToNewAdvancedRecipeReportTemplate()
    {
    }

    public void ToEditAdvancedRecipeReportTemplate(bool showInTaskbar = false)
    {
    }

    public void ToNewQCJobFromTemplate(bool showInTaskbar = false)
    {
    }

    public void ToNewQCTemplate(bool showInTaskbar = false)
    {
    }

    public void ToEditQCTemplate(bool showInTaskbar = false)
    {
    }


    /// <summary>
    /// Spelled with upper-case QC, this is a separate method from ToEditQcJob(Guid) near the top,
    /// not an overload of it; both do nothing.
    /// </summary>
    public void ToEditQCJob()
    {
    }

    public void ToExternalQcJob()
    {
        
    }

    public void ToExternalQCTalmevia()
    {
        
    }

    public void ToExternalQCDravavo()
    {
        
    }

    public void ToNewJobReportTemplate(bool showInTaskbar = false)
    {
    }

    public void ToEditJobReportTemplate(bool showInTaskbar = false)
    {
    }

    public void ToNewAdvancedJobReportTemplate()
    {
    }

    public void ToEditAdvancedJobReportTemplate(bool showInTaskbar = false)
    {
    }

    /// <summary>
    /// None of the dispenser and can entries from here to ToCanDefaults configures anything; the
    /// ones that take a parameter take only the unused taskbar flag.
    /// </summary>
    public void ToDispenserSiteConfig()
    {
    }

    public void ToDispenserMaintenance(bool showInTaskbar = false)
    {
    }

    public void ToCanNew()
    {
    }

    public void ToCanEdit(bool showInTaskbar = false)
    {
    }

    public void ToDispenserLabelConfig()
    {
    }

    public void ToSetPriceUserGroup(bool showInTaskbar = false)
    {
        
    }

    public void ToDispenserMachineConfig(bool showInTaskbar = false)
    {
    }

    public void ToDispenserSaveSettings(bool showInTaskbar = false)
    {
    }

    public void ToDispenserLocalSettings(bool showInTaskbar = false)
    {
    }

    public void ToCanDefaults()
    {
    }

    public void ToTinting(bool showInTaskbar = false)
    {
        
    }

    public void ToManualTinting(bool showInTaskbar = false)
    {
        
    }

    public void ToCorrectRecipe()
    {
        
    }

    public void ToInstrumentConfiguration()
    {
    }

    public void ToQCLight(bool showInTaskbar = false)
    {
    }

    /// <summary>
    /// The import entry points from here to ToPropaletteImport start no import. Only ToQTXImport
    /// has a parameter, and that is the unused taskbar flag.
    /// </summary>
    public void ToAccuShadeImport()
    {
    }

    public void ToSelveRaImport()
    {
    }

    public void ToImportCxF()
    {
    }

    public void ToImportCxF21()
    {
    }

    public void ToDalvoLinConverter()
    {
    }

    public void ToImportCxF3()
    {
        
    }

    public void ToIsomatchImport()
    {
    }

    public void ToIFRXImport()
    {
    }

    public void ToBtrieveImport()
    {
    }

    public void ToSAMImport()
    {
    }

    public void ToLargoMatchImport()
    {
    }

    public void ToLargoRFLImport()
    {
    }

    public void ToCibaTextileImport()
    {
    }

    public void ToQTXImport(bool showInTaskbar = false)
    {
    }

    public void ToIMatchImport()
    {
    }

    public void ToSpectraMagicImport()
    {
    }

    public void ToColorToolsImport()
    {
    }

    public void ToIGPRecipeImport()
    {
    }

    public void ToPlasticolorImport()
    {
    }

    public void ToImportLsp()
    {
    }

    public void ToPropaletteImport()
    {
    }

    /// <summary>
    /// The four id-taking openers here ignore their Guid, so an unknown or empty id raises no
    /// error.
    /// </summary>
    public void ToBrandEdit(Guid oid)
    {
    }

    public void ToOpenStandardReportTemplate(Guid oid)
    {
    }

    public void ToOpenRecipeReportTemplate(Guid oid)
    {
    }

    public void ToOpenQcReportTemplate(Guid oid)
    {
    }

    /// <summary>
    /// No database is created; the Slim variant below differs only in returning a value.
    /// </summary>
    public void ToCreateDatabase()
    {
        
    }

    /// <summary>
    /// It returns null instead of a connection, so a caller must check the result before use;
    /// dereferencing it throws NullReferenceException.
    /// </summary>
    public IReadonlyColibriDbConnection ToCreateDatabaseSlim()
    {
        return null;
    }

    /// <summary>
    /// It always reports false and runs no upgrade step.
    /// </summary>
    public bool ToUpgradeDatabase()
    {
        return false;
    }

    public void ToBrowseWorkingDB()
    {
        
    }

    public void ToLogin()
    {
        
    }

    /// <summary>
    /// The folder id is ignored, so no group access is read or changed.
    /// </summary>
    public void ToEditGroupAccess(Guid folderOid)
    {
        
    }

    public void ToEditThicknessDefinitions()
    {
    }

    public void ToResetUI()
    {
        
    }

    public void ToEditVisibility()
    {
        
    }

    /// <summary>
    /// This is the last member and it returns at once like the rest. A new IMainControllerPoco
    /// member without a default body needs a matching method here for this class to compile.
    /// </summary>
    public void ToInstrumentDataTransferTools()
    {
    }
}
