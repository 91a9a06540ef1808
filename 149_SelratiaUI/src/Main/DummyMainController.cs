/*
 * Implements IMainControllerPoco with members that each throw NotImplementedException as soon as
 * they are called, so none of them navigates, returns a value or touches any state. The class has
 * no fields, so every instance behaves the same. Only ToEditSample and ToCorrectRecipeWithLoading
 * are virtual, which lets a derived class give those two a body while every other call still
 * throws. Callers that take a result from the bool members or from ToCreateDatabaseSlim get the
 * exception instead of a value.
 */
namespace Selratia.Ui.Main;

using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using ObriLin.Core.Commands;

/// <summary>
/// The declaration names only the interface, so code holding this object as IMainControllerPoco
/// sees nothing different until one of its calls throws.
/// </summary>
public class DummyMainController : IMainControllerPoco {

    /// <summary>
    /// Overload taking a template id; a call with no argument binds to the parameterless
    /// ToNewRecipeCalculation further down, which throws the same way.
    /// </summary>
    public void ToNewRecipeCalculation(Guid templateOid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The Guid argument selects this overload over the parameterless ToEditQcJob; the id is never
    /// read, so Guid.Empty and a real id fail alike.
    /// </summary>
    public void ToEditQcJob(Guid jobOid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Virtual, so a subclass override replaces the throw for this member alone; a call through the
    /// interface then reaches the override.
    /// </summary>
    public virtual void ToEditSample(Guid sampleOid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Declared to return a bool, but the throw comes first, so no caller ever receives true or
    /// false from it.
    /// </summary>
    public bool ToEditAdvancedJobReport(Guid reportSettingsOid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Same behaviour as ToEditAdvancedJobReport: the report settings id is ignored and no bool is
    /// ever produced.
    /// </summary>
    public bool ToEditAdvancedRecipeReport(Guid reportSettingsOid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Third of the bool-returning report editors; like the other two, it throws before any result
    /// exists.
    /// </summary>
    public bool ToEditAdvancedStandardReport(Guid reportSettingsOid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Virtual like ToEditSample, so an override can supply behaviour here while the rest of the
    /// class keeps throwing.
    /// </summary>
    public virtual void ToCorrectRecipeWithLoading(Guid resultOid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The Guid parameter separates this from the parameterless ToEditColorantSet further down;
    /// both overloads throw.
    /// </summary>
    public void ToEditColorantSet(Guid colorantSetOid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// ToCanEdit has two overloads: this one with a Guid and one with an optional bool. A bare
    /// ToCanEdit() call resolves to the bool one with showInTaskbar false, and only a Guid argument
    /// reaches this one.
    /// </summary>
    public void ToCanEdit(Guid canOid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Takes no arguments and has no connection logic; the call ends in NotImplementedException
    /// like every other member.
    /// </summary>
    public void ToStartupConnect() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Parameterless twin of the Guid overload above; which one runs depends only on whether a
    /// template id is passed.
    /// </summary>
    public void ToNewRecipeCalculation() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Throws on entry, so no default template is looked up or opened.
    /// </summary>
    public void ToNewRecipeCalculationFromDefault() {
        throw new NotImplementedException();
    }

    public void ToHelp() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The optional showInTaskbar flag is never read. When the method is called through
    /// IMainControllerPoco, the default value comes from the interface declaration, not from this
    /// one, because C# binds optional argument values at compile time from the static type.
    /// </summary>
    public void ToRegistration(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToAboutBox(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewSubstrate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditSubstrate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditCatalog(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewMasterStandard(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Passing true or false for showInTaskbar makes no difference; the exception is raised before
    /// the parameter could matter.
    /// </summary>
    public void ToNewStandardFromTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewMeasurement(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditStandard(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewStandardTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditStandardTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewStandardReportTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditStandardReportTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Unlike the edit counterpart that follows, this one takes no showInTaskbar flag, so the two
    /// cannot be called with the same argument list.
    /// </summary>
    public void ToNewAdvancedStandardReportTemplate() {
        throw new NotImplementedException();
    }

    public void ToEditAdvancedStandardReportTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToGamutViewer() {
        throw new NotImplementedException();
    }

    public void ToObjectViewer3D() {
        throw new NotImplementedException();
    }

    public void ToFileConversion() {
        throw new NotImplementedException();
    }

    public void ToExportTools() {
        throw new NotImplementedException();
    }

    public void ToMelvatiaExport() {
        throw new NotImplementedException();
    }

    public void ToBalanceConfiguration() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// userId is neither read nor checked, so a null, empty or valid id all end in the same
    /// NotImplementedException.
    /// </summary>
    public void ToChangePassword(string userId, bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToChangeDefaultGroup(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToUserAdmin(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToGroupAdmin(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToRoleAdmin(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// No database work happens here; the call throws regardless of showInTaskbar.
    /// </summary>
    public void ToDBAdmin(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditCosts(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditTintStrengths(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditCustomProperties() {
        throw new NotImplementedException();
    }

    public void ToExportImportSettings(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToPrintOptions(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToRecipeSearchConfiguration(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToDefaultStandardSettings(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToQcSettings(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditDefaultCMTemplate() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Pairs with the parameterless ToEditCMTemplate below; passing resultOID is what selects this
    /// overload.
    /// </summary>
    public void ToEditCMTemplate(Guid resultOID) {
        throw new NotImplementedException();
    }

    public void ToExternalQCConfigurationTalmevia() {
        throw new NotImplementedException();
    }

    public void ToExternalRecipeConfigurationTalmevia() {
        throw new NotImplementedException();
    }

    public void ToExternalRecipeConfigurationLanletix() {
        throw new NotImplementedException();
    }

    public void ToExternalQcConfigurationIxrano() {
        throw new NotImplementedException();
    }

    public void ToExternalQCConfigurationDravavo() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Parameterless like several creation members; it throws without creating any colorant set.
    /// </summary>
    public void ToNewColorantSet() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Parameterless overload of ToEditColorantSet; the Guid version earlier in the class throws
    /// too.
    /// </summary>
    public void ToEditColorantSet() {
        throw new NotImplementedException();
    }

    public void ToNewCalibrationSubstrate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditCalibrationSubstrate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToExternalRecipeTalmevia() {
        throw new NotImplementedException();
    }

    public void ToExternalRecipeLanletix() {
        throw new NotImplementedException();
    }

    public void ToExtendedSearch(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewCMTemplate() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Parameterless overload of ToEditCMTemplate; calling it with no argument lands here instead
    /// of the Guid form.
    /// </summary>
    public void ToEditCMTemplate() {
        throw new NotImplementedException();
    }

    public void ToNewProductTemplate() {
        throw new NotImplementedException();
    }

    public void ToEditProductTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Batch calculation is not started; the exception is the only effect.
    /// </summary>
    public void ToBatchRecipeCalculation(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToBatchRecipeUpdate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToBatchCalculationMonitor() {
        throw new NotImplementedException();
    }

    public void ToProductTemplateCalculation(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewRecipeReportTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditRecipeReportTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewAdvancedRecipeReportTemplate() {
        throw new NotImplementedException();
    }

    public void ToEditAdvancedRecipeReportTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewQCJobFromTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewQCTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditQCTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Parameterless form of ToEditQcJob; a caller reaches it only when no job id is supplied.
    /// </summary>
    public void ToEditQCJob() {
        throw new NotImplementedException();
    }

    public void ToExternalQcJob() {
        throw new NotImplementedException();
    }

    public void ToExternalQCTalmevia() {
        throw new NotImplementedException();
    }

    public void ToExternalQCDravavo() {
        throw new NotImplementedException();
    }

    public void ToNewJobReportTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToEditJobReportTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToNewAdvancedJobReportTemplate() {
        throw new NotImplementedException();
    }

    public void ToEditAdvancedJobReportTemplate(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToDispenserSiteConfig() {
        throw new NotImplementedException();
    }

    public void ToDispenserMaintenance(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToCanNew() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Overload that a bare ToCanEdit() call or a bool argument binds to; the Guid form is chosen
    /// only when a Guid is passed.
    /// </summary>
    public void ToCanEdit(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToDispenserLabelConfig() {
        throw new NotImplementedException();
    }

    public void ToSetPriceUserGroup(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToDispenserMachineConfig(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToDispenserSaveSettings(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToDispenserLocalSettings(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToCanDefaults() {
        throw new NotImplementedException();
    }

    public void ToTinting(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToManualTinting(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToCorrectRecipe() {
        throw new NotImplementedException();
    }

    public void ToInstrumentConfiguration() {
        throw new NotImplementedException();
    }

    public void ToQCLight(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToAccuShadeImport() {
        throw new NotImplementedException();
    }

    public void ToSelveRaImport() {
        throw new NotImplementedException();
    }

    public void ToImportCxF() {
        throw new NotImplementedException();
    }

    public void ToImportCxF21() {
        throw new NotImplementedException();
    }

    public void ToDalvoLinConverter() {
        throw new NotImplementedException();
    }

    public void ToImportCxF3() {
        throw new NotImplementedException();
    }

    public void ToIsomatchImport() {
        throw new NotImplementedException();
    }

    public void ToIFRXImport() {
        throw new NotImplementedException();
    }

    public void ToBtrieveImport() {
        throw new NotImplementedException();
    }

    public void ToSAMImport() {
        throw new NotImplementedException();
    }

    public void ToLargoMatchImport() {
        throw new NotImplementedException();
    }

    public void ToLargoRFLImport() {
        throw new NotImplementedException();
    }

    public void ToCibaTextileImport() {
        throw new NotImplementedException();
    }

    public void ToQTXImport(bool showInTaskbar = false) {
        throw new NotImplementedException();
    }

    public void ToIMatchImport() {
        throw new NotImplementedException();
    }

    public void ToSpectraMagicImport() {
        throw new NotImplementedException();
    }

    public void ToColorToolsImport() {
        throw new NotImplementedException();
    }

    public void ToOBRANORecipeImport() {
        throw new NotImplementedException();
    }

    public void ToPlasticolorImport() {
        throw new NotImplementedException();
    }

    public void ToImportLsp() {
        throw new NotImplementedException();
    }

    public void ToPropaletteImport() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The oid is ignored; an empty Guid and a real one give the same exception.
    /// </summary>
    public void ToBrandEdit(Guid oid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Same pattern for the three report template openers that follow: the oid is unused and the
    /// call throws.
    /// </summary>
    public void ToOpenStandardReportTemplate(Guid oid) {
        throw new NotImplementedException();
    }

    public void ToOpenRecipeReportTemplate(Guid oid) {
        throw new NotImplementedException();
    }

    public void ToOpenQcReportTemplate(Guid oid) {
        throw new NotImplementedException();
    }

    public void ToCreateDatabase() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The return type is IReadonlyColibriDbConnection, yet no connection object is ever created;
    /// the exception is the only outcome, so there is nothing for the caller to dispose.
    /// </summary>
    public IReadonlyColibriDbConnection ToCreateDatabaseSlim() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The signature returns bool, but the throw comes before any value exists, so a caller testing
    /// for false never sees it.
    /// </summary>
    public bool ToUpgradeDatabase() {
        throw new NotImplementedException();
    }

    public void ToBrowseWorkingDB() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// folderOid is not read; no group access is changed.
    /// </summary>
    public void ToEditGroupAccess(Guid folderOid) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Throws like all other members, so no login takes place through this implementation.
    /// </summary>
    public void ToLogin() {
        throw new NotImplementedException();
    }

    public void ToEditThicknessDefinitions() {
        throw new NotImplementedException();
    }

    public void ToResetUI() {
        throw new NotImplementedException();
    }

    public void ToEditVisibility() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Final member of the implementation; like all the others, it throws on entry before doing any
    /// work.
    /// </summary>
    public void ToInstrumentDataTransferTools() {
        throw new NotImplementedException();
    }
}
