/*
 * Defines a fixed catalogue of named UI commands, each pairing a lookup key with a display-text
 * callback and the permission values tied to it. Each public static field builds one instance at
 * type initialization, and the constructor registers it in a shared name-to-instance dictionary.
 * TryGetFromId later resolves a stored key string back to that same instance. Because every
 * instance registers itself during static initialization, the dictionary field has to be
 * initialized before any command field, and any command that copies another command's permissions
 * has to come after that command. Display text is computed on every read, not stored.
 */
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants;

/// <summary>
/// Works like a string-keyed enumeration: callers hold or compare the static instances, and the
/// instances carry a key, a display text and permissions. The constructor is protected, so derived
/// types can create more instances, and those also go into the same registry. Nothing shown here
/// overrides equality, so two instances match only by reference. Code that needs to turn a key
/// string back into a command uses TryGetFromId.
/// </summary>
public class ColibriCommandType
{
    /// <summary>
    /// Registry of every constructed instance, keyed by HumanReadableName using the default
    /// case-sensitive string comparison. It is declared before all command fields on purpose.
    /// Static field initializers run in textual order, and each command constructor calls
    /// Dictionary.Add. If this field came after a command field, it would still be null when that
    /// command was built, and the resulting NullReferenceException would abort type initialization.
    /// </summary>
    private static readonly Dictionary<string, ColibriCommandType> Dictionary =
        new Dictionary<string, ColibriCommandType>();

    /// <summary>
    /// First registered command. It passes two permission values, and params collects them into a
    /// new two-element array in the order written. The display callback reads the resource property
    /// when DisplayName is accessed, not at this point. The same label is also used by the next
    /// command, which has a different key and a different single permission.
    /// </summary>
    public static readonly ColibriCommandType NewColorQualityColibriCommand = new ColibriCommandType(
        nameof(NewColorQualityColibriCommand), () => LiteralsResx.NewColorQuality, Permission.ColorQualityViewUse,
        Permission.NewColorQuality);

    /// <summary>
    /// Uses the same display text as the previous command but registers under its own key and holds
    /// a one-element permission array. A menu built from display names alone would therefore show
    /// two entries with identical text, which only the key or the instance can tell apart.
    /// </summary>
    public static readonly ColibriCommandType NewColorQualityColibriFromBrandItemCommand =
        new ColibriCommandType(nameof(NewColorQualityColibriFromBrandItemCommand),
            () => LiteralsResx.NewColorQuality, Permission.NewColorQualityFromBrandItem);

    public static readonly ColibriCommandType CalibrateThicknessDefinitionColibriCommand =
        new ColibriCommandType(nameof(CalibrateThicknessDefinitionColibriCommand),
            () => LiteralsResx.CALIBRATE, Permission.ThicknessDefinitionEdit);

    public static readonly ColibriCommandType ChangeDefaultGroupColibriCommand =
        new ColibriCommandType(nameof(ChangeDefaultGroupColibriCommand), () => LiteralsResx.ChangeDefaultGroup,
            Permission.ChangeDefaultGroupAllowed);

    /// <summary>
    /// The display callback returns an empty string, and no permissions are passed. params then
    /// produces an empty array, not null, so Permissions.Length is 0 and enumerating it is fine.
    /// DisplayName for this command is always "".
    /// </summary>
    public static readonly ColibriCommandType ChangeLanguageColibriCommand =
        new ColibriCommandType(nameof(ChangeLanguageColibriCommand), () => "");

    public static readonly ColibriCommandType ChangePasswordColibriCommand =
        new ColibriCommandType(nameof(ChangePasswordColibriCommand), () => LiteralsResx.ChangePassword,
            Permission.ChangePasswordAllowed);

    public static readonly ColibriCommandType ChangeSubstrateTechnology = new ColibriCommandType(
        nameof(ChangeSubstrateTechnology), () => LiteralsResx.ChangeSubstrateTechnology, Permission.SubstrateW);

    public static readonly ColibriCommandType CloneIngredientCombiListColibriCommand =
        new ColibriCommandType(nameof(CloneIngredientCombiListColibriCommand), () => LiteralsResx.CLONE,
            Permission.IngredientCombiExcludeListEdit);

    /// <summary>
    /// No permission arguments, so Permissions is an empty array. The label is the shared DELETE
    /// resource, which at least a dozen other commands in this catalogue also use. Each of them
    /// still has its own key.
    /// </summary>
    public static readonly ColibriCommandType ConfirmDeleteConnectionColibriCommand =
        new ColibriCommandType(nameof(ConfirmDeleteConnectionColibriCommand), () => LiteralsResx.DELETE);

    /// <summary>
    /// Like the other commands without permissions, this one registers with an empty Permissions
    /// array. CutColibriCommand and the paste commands further down follow the same pattern.
    /// </summary>
    public static readonly ColibriCommandType CopyColibriCommand =
        new ColibriCommandType(nameof(CopyColibriCommand), () => LiteralsResx.COPY);

    /// <summary>
    /// Two permissions, stored in this order. Commands that export to or paste from the clipboard,
    /// further down, use the same two-permission shape: a read or write right on the data type plus
    /// an operation-specific right.
    /// </summary>
    public static readonly ColibriCommandType ExportColorantSetDsToClipboardCommand = new ColibriCommandType(
        nameof(ExportColorantSetDsToClipboardCommand), () => LiteralsResx.ExportToClipboard,
        Permission.ColorantsetR, Permission.CopyColorantSet);

    public static readonly ColibriCommandType ExportColorantSetDsToFileCommand = new ColibriCommandType(
        nameof(ExportColorantSetDsToFileCommand), () => LiteralsResx.EXPORT_COLORANT_SET,
        Permission.ColorantsetR, Permission.ExportColorantSet);

    public static readonly ColibriCommandType ImportColorantSetDsFromFileCommand = new ColibriCommandType(
        nameof(ImportColorantSetDsFromFileCommand), () => LiteralsResx.IMPORT_COLORANT_SET,
        Permission.ColorantsetW, Permission.ImportColorantSet);

    public static readonly ColibriCommandType PasteColorantSetDsFromClipboardCommand = new ColibriCommandType(
        nameof(PasteColorantSetDsFromClipboardCommand), () => LiteralsResx.PASTE,
        Permission.ColorantsetW, Permission.PasteColorantSet);

    /// <summary>
    /// Uses the same ExportToClipboard label as the colorant-set clipboard export above and the
    /// generic ExportToClipboardColibriCommand below. Only the key and the permission list tell
    /// them apart.
    /// </summary>
    public static readonly ColibriCommandType ExportRecipeDsToClipboardCommand = new ColibriCommandType(
        nameof(ExportRecipeDsToClipboardCommand), () => LiteralsResx.ExportToClipboard,
        Permission.RecipeR, Permission.ExportRecipe);

    public static readonly ColibriCommandType PasteRecipeDsFromClipboardCommand = new ColibriCommandType(
        nameof(PasteRecipeDsFromClipboardCommand), () => LiteralsResx.PASTE,
        Permission.RecipeW, Permission.PasteRecipe);

    public static readonly ColibriCommandType CopyToClipboardIngredientCombiListColibriCommand = new ColibriCommandType(
        nameof(CopyToClipboardIngredientCombiListColibriCommand), () => LiteralsResx.COPY_TO_CLIPBOARD,
        Permission.IngredientCombiExcludeListEdit);

    /// <summary>
    /// Empty display text and no permissions, so both DisplayName and Permissions give empty
    /// results for this command.
    /// </summary>
    public static readonly ColibriCommandType CreateDatabaseColibriCommand =
        new ColibriCommandType(nameof(CreateDatabaseColibriCommand), () => "");

    public static readonly ColibriCommandType CreateNewFolderColibriCommand = new ColibriCommandType(
        nameof(CreateNewFolderColibriCommand), () => LiteralsResx.NEW_FOLDER, Permission.FolderCreateAllowed);

    /// <summary>
    /// Three permissions, kept in the order written. How callers combine several permissions is not
    /// decided here. This type only carries the array.
    /// </summary>
    public static readonly ColibriCommandType CreateReportFromColorQualityColibriCommand = new ColibriCommandType(
        nameof(CreateReportFromColorQualityColibriCommand), () => LiteralsResx.REPORT,
        Permission.ColorQualityReportTemplateViewUse, Permission.ColorQualityViewUse, Permission.ExportColorQuality);

    /// <summary>
    /// Same REPORT label as the command above, but only the first of its three permissions. Passing
    /// a single value still produces a new one-element array.
    /// </summary>
    public static readonly ColibriCommandType QuickCreateReportFromColorQualityColibriCommand = new ColibriCommandType(
        nameof(QuickCreateReportFromColorQualityColibriCommand), () => LiteralsResx.REPORT,
        Permission.ColorQualityReportTemplateViewUse);

    public static readonly ColibriCommandType CreateReportFromColorQualityReportTemplateColibriCommand =
        new ColibriCommandType(nameof(CreateReportFromColorQualityReportTemplateColibriCommand),
            () => LiteralsResx.REPORT_FROM_TEMPLATE, Permission.ColorQualityReportTemplateViewUse);

    /// <summary>
    /// Reuses the command declared just above in two different ways. The display callback reads
    /// CreateReportFromColorQualityReportTemplateColibriCommand.DisplayName at call time, so both
    /// commands always show the same text. The permissions argument is that command's existing
    /// array: when an argument already has type Permission[], params passes the same reference and
    /// makes no copy, so both commands share one array object. This line depends on textual order.
    /// If the referenced field were declared below, it would still be null here, and both the
    /// Permissions argument and the later DisplayName call would fail.
    /// </summary>
    public static readonly ColibriCommandType QuickCreateReportFromColorQualityReportTemplateColibriCommand =
        new ColibriCommandType(nameof(QuickCreateReportFromColorQualityReportTemplateColibriCommand),
            () => CreateReportFromColorQualityReportTemplateColibriCommand.DisplayName,
            CreateReportFromColorQualityReportTemplateColibriCommand.Permissions);

    /// <summary>
    /// Cut, like Copy, Paste and Rename further down, carries no permissions, so its Permissions
    /// array is empty.
    /// </summary>
    public static readonly ColibriCommandType CutColibriCommand =
        new ColibriCommandType(nameof(CutColibriCommand), () => LiteralsResx.Cut);

    public static readonly ColibriCommandType CxF3SettingsColibriCommand = new ColibriCommandType(
        nameof(CxF3SettingsColibriCommand), () => LiteralsResx.Cxf3Settings,
        Permission.Cxf3SettingsAllowed);

    public static readonly ColibriCommandType CxfImporterViewModelColibriCommand = new ColibriCommandType(
        nameof(CxfImporterViewModelColibriCommand), () => LiteralsResx.CxFImporter,
        Permission.Cxf3ImportAllowed);

    /// <summary>
    /// The display text comes from a resource entry whose name differs from the key. The key always
    /// comes from nameof on the field, never from the label.
    /// </summary>
    public static readonly ColibriCommandType DealerMarginsColibriCommand = new ColibriCommandType(
        nameof(DealerMarginsColibriCommand), () => LiteralsResx.DealerMarginsMenueName,
        Permission.PriceCalculationEditDealerMargin);

    public static readonly ColibriCommandType DeleteAniloxRollerColibriCommand = new ColibriCommandType(
        nameof(DeleteAniloxRollerColibriCommand), () => LiteralsResx.DELETE, Permission.AniloxRollerEdit);

    public static readonly ColibriCommandType DeleteAbsorbencyDefinitionColibriCommand = new ColibriCommandType(
        nameof(DeleteAbsorbencyDefinitionColibriCommand), () => LiteralsResx.DELETE,
        Permission.EditSubstrateAbsorbencyCalibration);

    public static readonly ColibriCommandType DeleteCanSizeColibriCommand =
        new ColibriCommandType(nameof(DeleteCanSizeColibriCommand), () => LiteralsResx.DELETE,
            Permission.PriceCalculationEditCanPrices);

    public static readonly ColibriCommandType DeleteIngredientPriceColibriCommand = new ColibriCommandType(
        nameof(DeleteIngredientPriceColibriCommand), () => LiteralsResx.RemovePrice,
        Permission.PriceCalculationEditCanPrices);

    public static readonly ColibriCommandType DeleteCollectionShadeLookupColibriCommand = new ColibriCommandType(
        nameof(DeleteCollectionShadeLookupColibriCommand), () => LiteralsResx.DELETE,
        Permission.PriceCalculationEditPriceGroups);

    /// <summary>
    /// No permissions, so Permissions is empty. The key includes "Report", which keeps it distinct
    /// from the command below, whose label resource and key differ only by that word.
    /// </summary>
    public static readonly ColibriCommandType DeleteColorQualityDefaultReportTemplateColibriCommand =
        new ColibriCommandType(nameof(DeleteColorQualityDefaultReportTemplateColibriCommand),
            () => LiteralsResx.DeleteDefaultColorQualityReportTemplate);

    public static readonly ColibriCommandType DeleteColorQualityDefaultTemplateColibriCommand =
        new ColibriCommandType(nameof(DeleteColorQualityDefaultTemplateColibriCommand),
            () => LiteralsResx.DeleteDefaultColorQualityTemplate);

    /// <summary>
    /// Shares FolderDeleteAllowed with DeleteFolderColibriCommand below. The two arrays are
    /// separate objects holding the same value, because each constructor call gets its own params
    /// array.
    /// </summary>
    public static readonly ColibriCommandType DeleteColibriCommand =
        new ColibriCommandType(nameof(DeleteColibriCommand), () => LiteralsResx.DELETE,
            Permission.FolderDeleteAllowed);

    public static readonly ColibriCommandType DeleteFolderColibriCommand =
        new ColibriCommandType(nameof(DeleteFolderColibriCommand), () => LiteralsResx.DELETE_FOLDER,
            Permission.FolderDeleteAllowed);

    public static readonly ColibriCommandType DeleteCustomPropertyColibriCommand =
        new ColibriCommandType(nameof(DeleteCustomPropertyColibriCommand), () => LiteralsResx.DELETE,
            Permission.EditCustomPropertiesAllowed);

    public static readonly ColibriCommandType DeleteCustomPropertyEnumerationColibriCommand =
        new ColibriCommandType(nameof(DeleteCustomPropertyEnumerationColibriCommand),
            () => LiteralsResx.DELETE, Permission.EditCustomPropertiesAllowed);

    /// <summary>
    /// Empty permission list. The label is the shared DELETE text.
    /// </summary>
    public static readonly ColibriCommandType DeleteFileContainerSettingsColibriCommand =
        new ColibriCommandType(nameof(DeleteFileContainerSettingsColibriCommand), () => LiteralsResx.DELETE);

    /// <summary>
    /// The permission here is a price-list right, while the neighbouring price-related deletes use
    /// can-price or price-group rights. Each delete command carries only what is written on its own
    /// line.
    /// </summary>
    public static readonly ColibriCommandType DeleteGenericUserGroupColibriCommand = new ColibriCommandType(
        nameof(DeleteGenericUserGroupColibriCommand), () => LiteralsResx.DELETE,
        Permission.PriceCalculationEditPriceList);

    public static readonly ColibriCommandType DeleteIngredientCombiListColibriCommand = new ColibriCommandType(
        nameof(DeleteIngredientCombiListColibriCommand), () => LiteralsResx.DELETE,
        Permission.IngredientCombiExcludeListEdit);

    public static readonly ColibriCommandType DeletePriceGroupColibriCommand = new ColibriCommandType(
        nameof(DeletePriceGroupColibriCommand), () => LiteralsResx.DELETE,
        Permission.PriceCalculationEditPriceGroups);

    public static readonly ColibriCommandType DeleteThicknessDefinitionColibriCommand =
        new ColibriCommandType(nameof(DeleteThicknessDefinitionColibriCommand),
            () => LiteralsResx.DELETE, Permission.ThicknessDefinitionEdit);

    /// <summary>
    /// The label resource name and the permission name are unrelated to the key's wording. Lookups
    /// go by the key alone.
    /// </summary>
    public static readonly ColibriCommandType DispenserMachineConfigColibriCommand = new ColibriCommandType(
        nameof(DispenserMachineConfigColibriCommand), () => LiteralsResx.Dispenser,
        Permission.DispenserConfigAllowed);

    public static readonly ColibriCommandType EditAdvancedJobReportTemplateColibriCommand =
        new ColibriCommandType(nameof(EditAdvancedJobReportTemplateColibriCommand),
            () => LiteralsResx.EditAdvancedQCReport, Permission.AdvancedJobReport);

    public static readonly ColibriCommandType EditAdvancedRecipeReportTemplateColibriCommand =
        new ColibriCommandType(nameof(EditAdvancedRecipeReportTemplateColibriCommand),
            () => LiteralsResx.EditAdvancedRecipeReportTemplate, Permission.ReportTemplateEdit,
            Permission.AdvancedRecipeReport);

    /// <summary>
    /// The label is built at read time by string.Format, which puts the customized term into the
    /// resource's {0} placeholder. For example, a resource text "Edit advanced {0} report" and a
    /// term "Standard" give "Edit advanced Standard report". Since the call runs on every
    /// DisplayName read, a changed term shows up at the next read. If the resource text had no
    /// placeholder, string.Format would ignore the argument. A placeholder index above {0} would
    /// throw FormatException when DisplayName is read.
    /// </summary>
    public static readonly ColibriCommandType EditAdvancedStandardReportTemplateColibriCommand =
        new ColibriCommandType(nameof(EditAdvancedStandardReportTemplateColibriCommand),
            () => string.Format(LiteralsResx.EditAdvanced0Report, CustomizedLiterals.Standard),
            Permission.AdvancedStandardReport);

    public static readonly ColibriCommandType EditAniloxRollerColibriCommand = new ColibriCommandType(
        nameof(EditAniloxRollerColibriCommand), () => LiteralsResx.EDIT, Permission.AniloxRollerEdit);

    public static readonly ColibriCommandType EditAbsorbencyDefinitionColibriCommand = new ColibriCommandType(
        nameof(EditAbsorbencyDefinitionColibriCommand), () => LiteralsResx.EDIT,
        Permission.EditSubstrateAbsorbencyCalibration);

    public static readonly ColibriCommandType EditAniloxRollersColibriCommand = new ColibriCommandType(
        nameof(EditAniloxRollersColibriCommand), () => LiteralsResx.EditAniloxRollers,
        Permission.AniloxRollerEdit);

    public static readonly ColibriCommandType EditCalibrationSubstrateColibriCommand = new ColibriCommandType(
        nameof(EditCalibrationSubstrateColibriCommand), () => LiteralsResx.EditCalibrationSubstrate,
        Permission.CalibrationSubstrateR);

    public static readonly ColibriCommandType EditCanColibriCommand = new ColibriCommandType(
        nameof(EditCanColibriCommand), () => LiteralsResx.EditCan, Permission.CanW);

    public static readonly ColibriCommandType EditCanSizeColibriCommand = new ColibriCommandType(
        nameof(EditCanSizeColibriCommand), () => LiteralsResx.EDIT, Permission.PriceCalculationEditCanPrices);

    public static readonly ColibriCommandType EditCatalogColibriCommand = new ColibriCommandType(
        nameof(EditCatalogColibriCommand), () => LiteralsResx.EDIT_CATALOGS, Permission.CatalogW);

    public static readonly ColibriCommandType EditCollectionShadeLookupColibriCommand =
        new ColibriCommandType(nameof(EditCollectionShadeLookupColibriCommand), () => LiteralsResx.EDIT,
            Permission.PriceCalculationEditPriceGroups);

    /// <summary>
    /// Same OpenColorantSet label and ColorantsetR permission as OpenColorantSetColibriCommand
    /// further down. The two instances differ only in their keys and are not reference-equal.
    /// </summary>
    public static readonly ColibriCommandType EditColorantSetColibriCommand = new ColibriCommandType(
        nameof(EditColorantSetColibriCommand), () => LiteralsResx.OpenColorantSet,
        Permission.ColorantsetR);

    public static readonly ColibriCommandType EditColorMatchTemplateColibriCommand = new ColibriCommandType(
        nameof(EditColorMatchTemplateColibriCommand), () => LiteralsResx.EditColormatchTemplate,
        Permission.AdminCmTemplateAllowed);

    public static readonly ColibriCommandType EditColorQualityColibriCommand = new ColibriCommandType(
        nameof(EditColorQualityColibriCommand), () => LiteralsResx.OpenColorQuality,
        Permission.ColorQualityViewUse, Permission.ColorQualityEdit);

    public static readonly ColibriCommandType EditColorQualityReportTemplateColibriCommand =
        new ColibriCommandType(nameof(EditColorQualityReportTemplateColibriCommand),
            () => LiteralsResx.EditColorQualityReportTemplate, Permission.ColorQualityReportTemplateViewUse,
            Permission.ColorQualityReportTemplateEdit);

    public static readonly ColibriCommandType EditColorQualityTemplateColibriCommand =
        new ColibriCommandType(nameof(EditColorQualityTemplateColibriCommand),
            () => LiteralsResx.EditColorQualityTemplate, Permission.ColorQualityTemplateViewUse,
            Permission.ColorQualityTemplateEdit);

    /// <summary>
    /// No permissions are given, so Permissions is an empty array.
    /// </summary>
    public static readonly ColibriCommandType EditConnectionColibriCommand =
        new ColibriCommandType(nameof(EditConnectionColibriCommand), () => LiteralsResx.EditConnection);

    public static readonly ColibriCommandType EditCostsColibriCommand = new ColibriCommandType(
        nameof(EditCostsColibriCommand), () => LiteralsResx.EditCosts, Permission.EditCostsAllowed);

    public static readonly ColibriCommandType EditIngredientVisibilityColibriCommand = new ColibriCommandType(
        nameof(EditIngredientVisibilityColibriCommand), () => LiteralsResx.EditIngredientVisibility,
        Permission.UseIngredientVisibilityEditor);

    public static readonly ColibriCommandType EditDefaultGroupSettingsCommand = new ColibriCommandType(
        nameof(EditDefaultGroupSettingsCommand), () => LiteralsResx.EditDefaultGroupSettings,
        Permission.AdminUserAllowed);

    public static readonly ColibriCommandType EditQcJobColibriCommand = new ColibriCommandType(
        nameof(EditQcJobColibriCommand), () => LiteralsResx.OpenQCJob, Permission.JobEdit);

    public static readonly ColibriCommandType EditQcTemplateColibriCommand = new ColibriCommandType(
        nameof(EditQcTemplateColibriCommand), () => LiteralsResx.EditQCTemplate, Permission.QcTemplateW);

    public static readonly ColibriCommandType OpenClassicQcJobConversionCommand = new ColibriCommandType(
        nameof(OpenClassicQcJobConversionCommand), () => LiteralsResx.ClassicQcJobConversion,
        Permission.ClassicQcJobConversion);

    /// <summary>
    /// Fills the resource's placeholder with the customized Brand term instead of the Standard term
    /// the standard-related commands use. It carries two permissions in the order written.
    /// </summary>
    public static readonly ColibriCommandType OpenClassicBrandConversionCommand = new ColibriCommandType(
        nameof(OpenClassicBrandConversionCommand),
        () => string.Format(LiteralsResx.Z0Conversion, CustomizedLiterals.Brand),
        Permission.BrandCreate, Permission.AdminDbAllowed);


    /// <summary>
    /// Same format-at-read-time pattern: the Open0 resource receives the customized Standard term.
    /// OpenBrandColibriCommand further down uses the same Open0 resource with the Brand term, so
    /// one format string yields different labels depending on the argument.
    /// </summary>
    public static readonly ColibriCommandType EditStandardColibriCommand = new ColibriCommandType(
        nameof(EditStandardColibriCommand), () => string.Format(LiteralsResx.Open0, CustomizedLiterals.Standard),
        Permission.StandardRw);

    public static readonly ColibriCommandType EditStandardReportTemplateColibriCommand =
        new ColibriCommandType(nameof(EditStandardReportTemplateColibriCommand),
            () => string.Format(LiteralsResx.Edit0Report, CustomizedLiterals.Standard),
            Permission.StandardReport);

    public static readonly ColibriCommandType EditStandardTemplateColibriCommand =
        new ColibriCommandType(nameof(EditStandardTemplateColibriCommand),
            () => string.Format(LiteralsResx.Edit0Template, CustomizedLiterals.Standard),
            Permission.StandardTemplateW);

    public static readonly ColibriCommandType EditSubstrateColibriCommand = new ColibriCommandType(
        nameof(EditSubstrateColibriCommand), () => LiteralsResx.EditSubstrate,
        Permission.SubstrateW);

    public static readonly ColibriCommandType IfrxImporterViewModelColibriCommand = new ColibriCommandType(
        nameof(IfrxImporterViewModelColibriCommand), () => LiteralsResx.IfrxRecipeImporter,
        Permission.IfrxImportAllowed);

    public static readonly ColibriCommandType IfsxImporterViewModelColibriCommand = new ColibriCommandType(
        nameof(IfsxImporterViewModelColibriCommand), () => LiteralsResx.IfsxColorantSetImporter,
        Permission.IfsxImportAllowed);

    /// <summary>
    /// The permission is shared with OpenImatchImportColibriCommand. The importer key does not
    /// match the permission's wording, and only this line determines what is stored.
    /// </summary>
    public static readonly ColibriCommandType Jb5ImporterViewModelColibriCommand = new ColibriCommandType(
        nameof(Jb5ImporterViewModelColibriCommand), () => LiteralsResx.Jb5Importer,
        Permission.ImatchImportAllowed);

    public static readonly ColibriCommandType NewAdvancedJobReportTemplateColibriCommand =
        new ColibriCommandType(nameof(NewAdvancedJobReportTemplateColibriCommand),
            () => LiteralsResx.NewAdvancedQCReport, Permission.AdvancedJobReport);

    public static readonly ColibriCommandType NewAdvancedStandardReportTemplateColibriCommand =
        new ColibriCommandType(nameof(NewAdvancedStandardReportTemplateColibriCommand),
            () => string.Format(LiteralsResx.NewAdvanced0Report, CustomizedLiterals.Standard),
            Permission.AdvancedStandardReport);

    /// <summary>
    /// Holds a single ColorantsetW permission. The permission is stored as written, whatever the
    /// key suggests.
    /// </summary>
    public static readonly ColibriCommandType NewCalibrationSubstrateColibriCommand = new ColibriCommandType(
        nameof(NewCalibrationSubstrateColibriCommand), () => LiteralsResx.NewCalibrationSubstrate,
        Permission.ColorantsetW);

    public static readonly ColibriCommandType NewCanColibriCommand = new ColibriCommandType(
        nameof(NewCanColibriCommand),
        () => LiteralsResx.NewCan, Permission.CanW);

    /// <summary>
    /// Three permissions. This array is later passed straight into
    /// NewColorQualityFromTemplateWithSelectionColibriCommand, so its contents define that
    /// command's permissions too.
    /// </summary>
    public static readonly ColibriCommandType NewColorQualityFromTemplateColibriCommand = new ColibriCommandType(
        nameof(NewColorQualityFromTemplateColibriCommand), () => LiteralsResx.NewColorQualityFromTemplate,
        Permission.ColorQualityViewUse, Permission.ColorQualityTemplateViewUse,
        Permission.ColorQualityFromTemplate);

    /// <summary>
    /// Takes NewColorQualityFromTemplateColibriCommand.Permissions by reference, because params
    /// passes an existing Permission[] unchanged. Both commands therefore share one array object
    /// and always report the same permissions. The source field is declared above. Moving this line
    /// above it would pass null and leave Permissions null for this command.
    /// </summary>
    public static readonly ColibriCommandType NewColorQualityFromTemplateWithSelectionColibriCommand =
        new ColibriCommandType(nameof(NewColorQualityFromTemplateWithSelectionColibriCommand),
            () => LiteralsResx.NewColorQualityFromTemplate, NewColorQualityFromTemplateColibriCommand.Permissions);

    /// <summary>
    /// Lists the same three permissions as the next command, but each constructor call builds its
    /// own array. Unlike the reference-sharing commands, changing one line here does not affect the
    /// other.
    /// </summary>
    public static readonly ColibriCommandType RepeatColorQualityCommand = new ColibriCommandType(
        nameof(RepeatColorQualityCommand), () => LiteralsResx.RepeatColorQualityJob,
        Permission.ColorQualityViewUse, Permission.ColorQualityTemplateViewUse, Permission.RepeatColorQualityJob);

    public static readonly ColibriCommandType SelectColorQualityAndRepeatCommand = new ColibriCommandType(
        nameof(SelectColorQualityAndRepeatCommand), () => LiteralsResx.SelectColorQualityAndRepeatCommand,
        Permission.ColorQualityViewUse, Permission.ColorQualityTemplateViewUse, Permission.RepeatColorQualityJob);

    public static readonly ColibriCommandType SaveColorQualityJobAsTemplate = new ColibriCommandType(
        nameof(SaveColorQualityJobAsTemplate), () => LiteralsResx.SaveColorQualityJobAsTemplate,
        Permission.ColorQualityViewUse, Permission.ColorQualityTemplateViewUse,
        Permission.SaveColorQualityJobAsTemplate);

    public static readonly ColibriCommandType NewColorQualityReportTemplateColibriCommand =
        new ColibriCommandType(nameof(NewColorQualityReportTemplateColibriCommand),
            () => LiteralsResx.NewColorQualityReportTemplate, Permission.ColorQualityReportTemplateViewUse,
            Permission.NewColorQualityReportTemplate);

    /// <summary>
    /// Two permissions, a view-use right followed by a create right, the same shape as the
    /// report-template command above it.
    /// </summary>
    public static readonly ColibriCommandType NewColorQualityTemplateColibriCommand =
        new ColibriCommandType(nameof(NewColorQualityTemplateColibriCommand),
            () => LiteralsResx.NewColorQualityTemplate, Permission.ColorQualityTemplateViewUse,
            Permission.NewColorQualityTemplate);

    public static readonly ColibriCommandType NewJobReportTemplateColibriCommand = new ColibriCommandType(
        nameof(NewJobReportTemplateColibriCommand), () => LiteralsResx.NewQCReport,
        Permission.JobReport);

    public static readonly ColibriCommandType NewMeasurementColibriCommand = new ColibriCommandType(
        nameof(NewMeasurementColibriCommand),
        () => LiteralsResx.NewMeasurement, Permission.MeasureAllowed);

    public static readonly ColibriCommandType NewQcJobFromTemplateColibriCommand = new ColibriCommandType(
        nameof(NewQcJobFromTemplateColibriCommand), () => LiteralsResx.NewQCJobFromTemplate,
        Permission.JobCreateFromTemplate);

    public static readonly ColibriCommandType NewQcTemplateColibriCommand = new ColibriCommandType(
        nameof(NewQcTemplateColibriCommand), () => LiteralsResx.NewQCTemplate,
        Permission.QcTemplateW);

    /// <summary>
    /// New0 formatted with the customized Standard term.
    /// NewMasterStandardFromMeasurementColibriCommand near the end uses the same format and term,
    /// so both show the same text under different keys and permissions.
    /// </summary>
    public static readonly ColibriCommandType NewStandardColibriCommand = new ColibriCommandType(
        nameof(NewStandardColibriCommand), () => string.Format(LiteralsResx.New0, CustomizedLiterals.Standard),
        Permission.StandardCreate);

    /// <summary>
    /// Formatted the same way, with New0FromTemplate. Its label matches
    /// NewMasterStandardFromTemplateFromMeasurementColibriCommand near the end.
    /// </summary>
    public static readonly ColibriCommandType NewStandardFromTemplateColibriCommand = new ColibriCommandType(
        nameof(NewStandardFromTemplateColibriCommand),
        () => string.Format(LiteralsResx.New0FromTemplate, CustomizedLiterals.Standard),
        Permission.StandardCreate);

    public static readonly ColibriCommandType NewStandardReportTemplateColibriCommand =
        new ColibriCommandType(nameof(NewStandardReportTemplateColibriCommand),
            () => string.Format(LiteralsResx.New0Report, CustomizedLiterals.Standard),
            Permission.StandardReport);

    public static readonly ColibriCommandType NewStandardTemplateColibriCommand =
        new ColibriCommandType(nameof(NewStandardTemplateColibriCommand),
            () => string.Format(LiteralsResx.New0Template, CustomizedLiterals.Standard),
            Permission.StandardTemplateW);

    public static readonly ColibriCommandType NewSubstrateColibriCommand = new ColibriCommandType(
        nameof(NewSubstrateColibriCommand), () => LiteralsResx.NewSubstrate,
        Permission.SubstrateW);

    public static readonly ColibriCommandType OpenAdvancedJobReportTemplateColibriCommand =
        new ColibriCommandType(nameof(OpenAdvancedJobReportTemplateColibriCommand),
            () => LiteralsResx.OpenAdvancedJobReportTemplate, Permission.ReportTemplateEdit,
            Permission.AdvancedJobReport);

    /// <summary>
    /// Two permissions, stored in this order. The second is the same value the advanced job report
    /// commands use. Entries are kept exactly as written.
    /// </summary>
    public static readonly ColibriCommandType OpenAdvancedRecipeReportTemplateColibriCommand =
        new ColibriCommandType(nameof(OpenAdvancedRecipeReportTemplateColibriCommand),
            () => LiteralsResx.OpenAdvancedRecipeReportTemplate, Permission.ReportTemplateEdit,
            Permission.AdvancedJobReport);

    /// <summary>
    /// Formats OpenAdvanced0ReportTemplate with the Standard term. It carries the same two
    /// permissions as the two advanced report-template entries above it, each in its own new array.
    /// </summary>
    public static readonly ColibriCommandType OpenAdvancedStandardReportTemplateColibriCommand =
        new ColibriCommandType(nameof(OpenAdvancedStandardReportTemplateColibriCommand),
            () => string.Format(LiteralsResx.OpenAdvanced0ReportTemplate, CustomizedLiterals.Standard),
            Permission.ReportTemplateEdit, Permission.AdvancedJobReport);

    /// <summary>
    /// Open0 with the customized Brand term, so the label is computed again on every DisplayName
    /// read.
    /// </summary>
    public static readonly ColibriCommandType OpenBrandColibriCommand = new ColibriCommandType(
        nameof(OpenBrandColibriCommand), () => string.Format(LiteralsResx.Open0, CustomizedLiterals.Brand),
        Permission.BrandEdit);

    public static readonly ColibriCommandType OpenCanDataColibriCommand = new ColibriCommandType(
        nameof(OpenCanDataColibriCommand),
        () => LiteralsResx.OpenCan, Permission.CanR);

    public static readonly ColibriCommandType OpenCanDefaultsColibriCommand = new ColibriCommandType(
        nameof(OpenCanDefaultsColibriCommand), () => LiteralsResx.LocalDefaultSettings,
        Permission.DispenserConfigAllowed);

    public static readonly ColibriCommandType OpenClassicDataBrowserColibriCommand = new ColibriCommandType(
        nameof(OpenClassicDataBrowserColibriCommand), () => LiteralsResx.ClassicDataBrowser,
        Permission.BrowseWorkingDbAllowed);

    public static readonly ColibriCommandType OpenColorantSetColibriCommand = new ColibriCommandType(
        nameof(OpenColorantSetColibriCommand), () => LiteralsResx.OpenColorantSet,
        Permission.ColorantsetR);

    /// <summary>
    /// Uses the OpenRecipe label and RecipeR permission, the same pair as OpenRecipeColibriCommand
    /// further down. The two are told apart only by key and reference.
    /// </summary>
    public static readonly ColibriCommandType OpenColormatchTemplateColibriCommand = new ColibriCommandType(
        nameof(OpenColormatchTemplateColibriCommand),
        () => LiteralsResx.OpenRecipe, Permission.RecipeR);

    /// <summary>
    /// One permission here, while the Edit command above pairs ColorQualityEdit with
    /// ColorQualityViewUse. Each entry stores only what its own line passes.
    /// </summary>
    public static readonly ColibriCommandType OpenColorQualityColibriCommand = new ColibriCommandType(
        nameof(OpenColorQualityColibriCommand),
        () => LiteralsResx.OpenColorQuality, Permission.ColorQualityEdit);

    public static readonly ColibriCommandType OpenColorQualityReportTemplateColibriCommand =
        new ColibriCommandType(nameof(OpenColorQualityReportTemplateColibriCommand),
            () => LiteralsResx.OpenColorQualityReportTemplate, Permission.ColorQualityReportTemplateEdit);

    public static readonly ColibriCommandType OpenColorQualityTemplateColibriCommand =
        new ColibriCommandType(nameof(OpenColorQualityTemplateColibriCommand),
            () => LiteralsResx.OpenColorQualityTemplate, Permission.ColorQualityTemplateEdit);

    public static readonly ColibriCommandType OpenDataAnalyticsDashboardColibriCommand = new ColibriCommandType(
        nameof(OpenDataAnalyticsDashboardColibriCommand), () => LiteralsResx.OpenDataAnalyticsDashboard,
        Permission.DataAnalyticsViewUse);

    public static readonly ColibriCommandType OpenDataAnalyticsReportColibriCommand = new ColibriCommandType(
        nameof(OpenDataAnalyticsReportColibriCommand), () => LiteralsResx.OpenDataAnalyticsReport,
        Permission.DataAnalyticsViewUse);

    public static readonly ColibriCommandType OpenSelveRaImportColibriCommand = new ColibriCommandType(
        nameof(OpenSelveRaImportColibriCommand), () => LiteralsResx.DCImport, Permission.DcImportAllowed);

    public static readonly ColibriCommandType OpenDispenserLabelConfigColibriCommand = new ColibriCommandType(
        nameof(OpenDispenserLabelConfigColibriCommand), () => LiteralsResx.LabelConfiguration,
        Permission.DispenserConfigAllowed);

    public static readonly ColibriCommandType OpenDispenserLocalSettingsColibriCommand = new ColibriCommandType(
        nameof(OpenDispenserLocalSettingsColibriCommand), () => LiteralsResx.SelectDispenser,
        Permission.DispenserConfigAllowed);

    public static readonly ColibriCommandType OpenDispenserMaintenanceColibriCommand = new ColibriCommandType(
        nameof(OpenDispenserMaintenanceColibriCommand), () => LiteralsResx.DispenserMaintenance,
        Permission.DispenserConfigAllowed);

    public static readonly ColibriCommandType OpenDispenserSaveSettingsColibriCommand = new ColibriCommandType(
        nameof(OpenDispenserSaveSettingsColibriCommand), () => LiteralsResx.PRODUCTION_RECIPE_SAVE_OPTIONS,
        Permission.DispenserConfigAllowed);

    /// <summary>
    /// The label comes from CustomerLiteralsResx instead of LiteralsResx. The delegate mechanism is
    /// the same, because any Func&lt;string&gt; can supply the text.
    /// </summary>
    public static readonly ColibriCommandType OpenExternalQcTalmeviaColibriCommand =
        new ColibriCommandType(nameof(OpenExternalQcTalmeviaColibriCommand),
            () => CustomerLiteralsResx.ExternalQCTalmevia, Permission.ExternalQcTalmeviaAllowed);

    /// <summary>
    /// LiteralsResx again, with a permission whose name matches neither the label nor the key.
    /// Lookups are unaffected, because only the key is used for them.
    /// </summary>
    public static readonly ColibriCommandType OpenExternalQcJobColibriCommand = new ColibriCommandType(
        nameof(OpenExternalQcJobColibriCommand), () => LiteralsResx.OpenExternalQCJob, Permission.SapqsisAllowed);

    public static readonly ColibriCommandType OpenExternalQcDravavoColibriCommand = new ColibriCommandType(
        nameof(OpenExternalQcDravavoColibriCommand), () => CustomerLiteralsResx.ExternalQCDravavo,
        Permission.ExternalQcDravavoAllowed);

    public static readonly ColibriCommandType OpenFileConversionColibriCommand = new ColibriCommandType(
        nameof(OpenFileConversionColibriCommand), () => LiteralsResx.FileConversion,
        Permission.FileconversionAllowed);

    /// <summary>
    /// Empty display text and no permissions. DisplayName always returns "" for this entry.
    /// </summary>
    public static readonly ColibriCommandType OpenFilePathColibriCommand =
        new ColibriCommandType(nameof(OpenFilePathColibriCommand), () => "");

    public static readonly ColibriCommandType OpenGamutViewerColibriCommand = new ColibriCommandType(
        nameof(OpenGamutViewerColibriCommand), () => LiteralsResx.ThreeDGamutViewer,
        Permission.GammutViewer3D);

    /// <summary>
    /// One of several help and information commands without permissions. Each gets an empty
    /// Permissions array.
    /// </summary>
    public static readonly ColibriCommandType OpenHelpColibriCommand =
        new ColibriCommandType(nameof(OpenHelpColibriCommand), () => LiteralsResx.Help);

    public static readonly ColibriCommandType OpenAdditionalInformationCommand =
        new ColibriCommandType(nameof(OpenAdditionalInformationCommand), () => LiteralsResx.AdditionalInformation);

    public static readonly ColibriCommandType OpenImatchImportColibriCommand = new ColibriCommandType(
        nameof(OpenImatchImportColibriCommand), () => LiteralsResx.IControlIMatchImport,
        Permission.ImatchImportAllowed);

    public static readonly ColibriCommandType OpenImportCxF3ColibriCommand = new ColibriCommandType(
        nameof(OpenImportCxF3ColibriCommand), () => LiteralsResx.CxF3Import, Permission.Cxf3ImportAllowed);


    public static readonly ColibriCommandType OpenImportCxFColibriCommand = new ColibriCommandType(
        nameof(OpenImportCxFColibriCommand), () => LiteralsResx.CxFImport, Permission.CxfImportAllowed);

    /// <summary>
    /// No permissions. The export and conversion commands this entry sits near are plain peers in
    /// the registry, and nothing links them.
    /// </summary>
    public static readonly ColibriCommandType OpenImportExportColibriCommand =
        new ColibriCommandType(nameof(OpenImportExportColibriCommand), () => LiteralsResx.ImportExportTools);

    public static readonly ColibriCommandType OpenConversionToolsColibriCommand =
        new ColibriCommandType(nameof(OpenConversionToolsColibriCommand), () => LiteralsResx.ConversionTools);

    public static readonly ColibriCommandType OpenLargoMatchImportColibriCommand = new ColibriCommandType(
        nameof(OpenLargoMatchImportColibriCommand), () => LiteralsResx.LMRecipeImport,
        Permission.LmImportAllowed);

    public static readonly ColibriCommandType OpenLargoRflImportColibriCommand = new ColibriCommandType(
        nameof(OpenLargoRflImportColibriCommand), () => LiteralsResx.LMStandardImport,
        Permission.LmImportAllowed);

    /// <summary>
    /// Two permissions. The next command repeats both in a separate array.
    /// </summary>
    public static readonly ColibriCommandType OpenLibraryColibriCommand = new ColibriCommandType(
        nameof(OpenLibraryColibriCommand),
        () => LiteralsResx.Library, Permission.BrowseWorkingDbAllowed, Permission.AdvancedSearchPanelLeft);

    /// <summary>
    /// The label is a fixed "(new) " prefix joined to the translated Library text at read time.
    /// Only the second part comes from resources, so the prefix reads the same in every language.
    /// For example, a resource value "Library" gives "(new) Library".
    /// </summary>
    public static readonly ColibriCommandType OpenNewLibraryColibriCommand = new ColibriCommandType(
        nameof(OpenNewLibraryColibriCommand),
        () => "(new) " + LiteralsResx.Library, Permission.BrowseWorkingDbAllowed, Permission.AdvancedSearchPanelLeft);

    public static readonly ColibriCommandType OpenManualTintingColibriCommand = new ColibriCommandType(
        nameof(OpenManualTintingColibriCommand),
        () => LiteralsResx.ManualDispense, Permission.TintingManualDispenseAllowed);

    public static readonly ColibriCommandType OpenObjectViewerColibriCommand = new ColibriCommandType(
        nameof(OpenObjectViewerColibriCommand), () => LiteralsResx.ThreeDObjectViewer,
        Permission.ObjectViewer3D);

    public static readonly ColibriCommandType OpenPriceUserGroupColibriCommand = new ColibriCommandType(
        nameof(OpenPriceUserGroupColibriCommand), () => LiteralsResx.UserGroupForPriceCalculation,
        Permission.UserGroupForPriceCalculationAllowed);

    public static readonly ColibriCommandType OpenProductTemplateColibriCommand = new ColibriCommandType(
        nameof(OpenProductTemplateColibriCommand), () => LiteralsResx.OpenProductTemplate,
        Permission.ProductTemplateEdit);

    public static readonly ColibriCommandType OpenQcJobColibriCommand = new ColibriCommandType(
        nameof(OpenQcJobColibriCommand), () => LiteralsResx.OpenQCJob, Permission.JobView);

    public static readonly ColibriCommandType OpenQcLightColibriCommand = new ColibriCommandType(
        nameof(OpenQcLightColibriCommand), () => LiteralsResx.NewQCJob,
        Permission.JobCreateFromDefault);

    public static readonly ColibriCommandType OpenColorHubCommand = new ColibriCommandType(
        nameof(OpenColorHubCommand), () => LiteralsResx.OpenHubDashboard,
        Permission.ColorHubUsageAllowed);

    /// <summary>
    /// Formats Create0 with the Brand term. The edit command below uses Edit0 with the same term.
    /// </summary>
    public static readonly ColibriCommandType CreateBrandAndDesignCommand =
        new ColibriCommandType(nameof(CreateBrandAndDesignCommand),
            () => string.Format(LiteralsResx.Create0, CustomizedLiterals.Brand),
            Permission.BrandCreate);

    public static readonly ColibriCommandType EditBrandAndDesignCommand =
        new ColibriCommandType(nameof(EditBrandAndDesignCommand),
            () => string.Format(LiteralsResx.Edit0, CustomizedLiterals.Brand),
            Permission.BrandView);

    /// <summary>
    /// Same SAVE_AS label and BrandEdit permission as PreBrandAndDesignSaveAsCommand below. The
    /// keys are the only difference.
    /// </summary>
    public static readonly ColibriCommandType BrandAndDesignSaveAsCommand = new ColibriCommandType(
        nameof(BrandAndDesignSaveAsCommand),
        () => LiteralsResx.SAVE_AS, Permission.BrandEdit);

    public static readonly ColibriCommandType PreBrandAndDesignSaveAsCommand = new ColibriCommandType(
        nameof(PreBrandAndDesignSaveAsCommand), () => LiteralsResx.SAVE_AS,
        Permission.BrandEdit);

    public static readonly ColibriCommandType OpenEvaluationDashboardCommand = new ColibriCommandType(
        nameof(OpenEvaluationDashboardCommand), () => LiteralsResx.OpenEvaluationDashboard,
        Permission.EvaluationUsageAllowed);

    public static readonly ColibriCommandType OpenEvaluationJobsCommand = new ColibriCommandType(
        nameof(OpenEvaluationJobsCommand), () => LiteralsResx.OpenEvaluationJobs,
        Permission.EvaluationUsageAllowed);

    public static readonly ColibriCommandType OpenEvaluationTemplateManagerCommand =
        new ColibriCommandType(nameof(OpenEvaluationTemplateManagerCommand),
            () => LiteralsResx.OpenEvaluationTemplateManager, Permission.EvaluationUsageAllowed);

    public static readonly ColibriCommandType OpenInkMatchTicketCommand = new ColibriCommandType(
        nameof(OpenInkMatchTicketCommand),
        () => LiteralsResx.OpenInkMatchTicket, Permission.UseInkMatch);

    public static readonly ColibriCommandType OpenInkMatchTicketTemplateCommand = new ColibriCommandType(
        nameof(OpenInkMatchTicketTemplateCommand),
        () => LiteralsResx.OpenInkMatchTicketTemplate, Permission.UseInkMatch);

    /// <summary>
    /// This field name has no Command suffix, but nameof still makes the field name the key, so the
    /// key is "OpenInkMatchLeftover".
    /// </summary>
    public static readonly ColibriCommandType OpenInkMatchLeftover = new ColibriCommandType(
        nameof(OpenInkMatchLeftover),
        () => LiteralsResx.OpenInkMatchLeftover, Permission.UseInkMatch);

    /// <summary>
    /// Unlike the InkMatch commands around it, which use UseInkMatch, this one holds a
    /// calibration-template permission.
    /// </summary>
    public static readonly ColibriCommandType OpenInkMatchCalibrationTemplates = new ColibriCommandType(
        nameof(OpenInkMatchCalibrationTemplates),
        () => LiteralsResx.OpenInkMatchCalibrationTemplates, Permission.InkMatchCalibrationTemplateManager);

    public static readonly ColibriCommandType OpenInkMatchSubstrateCalibration = new ColibriCommandType(
        nameof(OpenInkMatchSubstrateCalibration),
        () => LiteralsResx.OpenInkMatchSubstrateCalibration, Permission.UseInkMatch);

    public static readonly ColibriCommandType OpenInkMatchFilmThicknessCalibration = new ColibriCommandType(
        nameof(OpenInkMatchFilmThicknessCalibration),
        () => LiteralsResx.OpenInkMatchFilmThicknessCalibration, Permission.UseInkMatch);

    public static readonly ColibriCommandType NewInkMatchTicketCommand = new ColibriCommandType(
        nameof(NewInkMatchTicketCommand),
        () => LiteralsResx.NewInkMatchTicket, Permission.UseInkMatch);

    public static readonly ColibriCommandType OpenIngredientManagerCommand = new ColibriCommandType(
        nameof(OpenIngredientManagerCommand),
        () => LiteralsResx.OpenIngredientManager, Permission.ColorantSetManagerUsageAllowed);

    public static readonly ColibriCommandType OpenColorantSetManagerCommand = new ColibriCommandType(
        nameof(OpenColorantSetManagerCommand),
        () => LiteralsResx.OpenColorantSetManager, Permission.ColorantSetManagerUsageAllowed);

    public static readonly ColibriCommandType OpenQcReportTemplateColibriCommand = new ColibriCommandType(
        nameof(OpenQcReportTemplateColibriCommand), () => LiteralsResx.OpenQcReportTemplate,
        Permission.ReportTemplateEdit);

    public static readonly ColibriCommandType OpenQtxImportColibriCommand = new ColibriCommandType(
        nameof(OpenQtxImportColibriCommand), () => LiteralsResx.QTXImport,
        Permission.QtxImportAllowed);

    public static readonly ColibriCommandType OpenRecipeColibriCommand = new ColibriCommandType(
        nameof(OpenRecipeColibriCommand),
        () => LiteralsResx.OpenRecipe, Permission.RecipeR);

    /// <summary>
    /// Two permissions: a recipe write right and a color-quality edit right, in that order. The
    /// label is the shared EDIT text.
    /// </summary>
    public static readonly ColibriCommandType EditColorQualityAsRecipeCommand = new ColibriCommandType(
        nameof(EditColorQualityAsRecipeCommand),
        () => LiteralsResx.EDIT, Permission.RecipeW, Permission.ColorQualityEdit);

    public static readonly ColibriCommandType OpenRecipeReportTemplateColibriCommand = new ColibriCommandType(
        nameof(OpenRecipeReportTemplateColibriCommand), () => LiteralsResx.OpenRecipeReportTemplate,
        Permission.ReportTemplateEdit);

    public static readonly ColibriCommandType OpenRegistrationColibriCommand =
        new ColibriCommandType(nameof(OpenRegistrationColibriCommand), () => LiteralsResx.Registration);

    /// <summary>
    /// Five read permissions, kept in the order written. They cover catalog, standard, standard
    /// template, substrate and calibration substrate.
    /// </summary>
    public static readonly ColibriCommandType OpenSampleColibriCommand = new ColibriCommandType(
        nameof(OpenSampleColibriCommand), () => LiteralsResx.OpenSample,
        Permission.CatalogR, Permission.StandardR, Permission.StandardTemplateR, Permission.SubstrateR,
        Permission.CalibrationSubstrateR);

    public static readonly ColibriCommandType OpenSpectraMagicImportColibriCommand = new ColibriCommandType(
        nameof(OpenSpectraMagicImportColibriCommand), () => LiteralsResx.SpectraMagicNXImport,
        Permission.SpectramagicnxImportAllowed);

    public static readonly ColibriCommandType OpenSpectroConfigColibriCommand = new ColibriCommandType(
        nameof(OpenSpectroConfigColibriCommand), () => LiteralsResx.Configure,
        Permission.InstrumentConfigAllowed);

    public static readonly ColibriCommandType OpenStandardReportTemplateColibriCommand =
        new ColibriCommandType(nameof(OpenStandardReportTemplateColibriCommand),
            () => string.Format(LiteralsResx.Open0ReportTemplate, CustomizedLiterals.Standard),
            Permission.ReportTemplateEdit);

    public static readonly ColibriCommandType OpenThirdPartyLicensesColibriCommand =
        new ColibriCommandType(nameof(OpenThirdPartyLicensesColibriCommand), () => LiteralsResx.ThirdPartyLicenses);

    public static readonly ColibriCommandType OpenTintingColibriCommand = new ColibriCommandType(
        nameof(OpenTintingColibriCommand),
        () => LiteralsResx.DispenseRecipe, Permission.TintingAllowed);

    /// <summary>
    /// The label is the fixed literal "Playground", not a resource lookup, so it stays the same in
    /// every culture. No permissions are given.
    /// </summary>
    public static readonly ColibriCommandType PlaygroundColibriCommand =
        new ColibriCommandType(nameof(PlaygroundColibriCommand), () => "Playground");

    /// <summary>
    /// Same label and permission as CreateNewFolderColibriCommand above. The "Pre" key is a
    /// separate registry entry with its own array.
    /// </summary>
    public static readonly ColibriCommandType PreCreateNewFolderColibriCommand = new ColibriCommandType(
        nameof(PreCreateNewFolderColibriCommand), () => LiteralsResx.NEW_FOLDER,
        Permission.FolderCreateAllowed);

    /// <summary>
    /// Two permissions, both color-quality rights, stored in the order written.
    /// </summary>
    public static readonly ColibriCommandType QuickColorQualityCorrectionJobColibriCommand =
        new ColibriCommandType(nameof(QuickColorQualityCorrectionJobColibriCommand),
            () => LiteralsResx.QuickCorrection,
            Permission.ColorQualityQuickCorrectionJob, Permission.ColorQualityRecipeCorrectionAllowed);

    /// <summary>
    /// This array is the single source for four later commands:
    /// NewColorQualityFromRecipeWithSelection, NewColorQualityFromStandard,
    /// PreQuickColorQualityJobFromTemplate and QuickColorQualityJobFromDefaultTemplate. Each of
    /// them passes this exact array object on, so editing the three values here changes what all
    /// five commands report. The field has to stay above those four declarations.
    /// </summary>
    public static readonly ColibriCommandType QuickColorQualityJobFromTemplateColibriCommand =
        new ColibriCommandType(nameof(QuickColorQualityJobFromTemplateColibriCommand),
            () => LiteralsResx.JobFromTemplate,
            Permission.ColorQualityViewUse, Permission.ColorQualityEdit, Permission.ColorQualityQuickJob);

    public static readonly ColibriCommandType QuickStandardColibriCommand = new ColibriCommandType(
        nameof(QuickStandardColibriCommand), () => string.Format(LiteralsResx.Quick0, CustomizedLiterals.Standard),
        Permission.StandardCreate);

    /// <summary>
    /// Its label is computed exactly like QuickStandardColibriCommand's above, and it holds the
    /// same single permission in its own array. Only the key differs.
    /// </summary>
    public static readonly ColibriCommandType QuickStandardFromMeasurementHistoryCommand = new ColibriCommandType(
        nameof(QuickStandardFromMeasurementHistoryCommand),
        () => string.Format(LiteralsResx.Quick0, CustomizedLiterals.Standard), Permission.StandardCreate);

    public static readonly ColibriCommandType RecipeCxF3ExportStreamColibriCommand = new ColibriCommandType(
        nameof(RecipeCxF3ExportStreamColibriCommand), () => LiteralsResx.Cxf,
        Permission.Cxf3ExportAllowed);

    /// <summary>
    /// Two permissions. The generic CxF3 export entries above and below this one have one or two,
    /// so every entry's count has to be checked on its own line.
    /// </summary>
    public static readonly ColibriCommandType ColorQualityCxF3ExportStreamColibriCommand =
        new ColibriCommandType(nameof(ColorQualityCxF3ExportStreamColibriCommand),
            () => LiteralsResx.Cxf, Permission.Cxf3ExportAllowed, Permission.ColorQualityCxf3ExportAllowed);

    public static readonly ColibriCommandType RenameElementColibriCommand =
        new ColibriCommandType(nameof(RenameElementColibriCommand), () => LiteralsResx.RENAME);

    public static readonly ColibriCommandType RenameFolderColibriCommand = new ColibriCommandType(
        nameof(RenameFolderColibriCommand), () => LiteralsResx.RENAME_FOLDER,
        Permission.FolderRenameAllowed);

    /// <summary>
    /// This entry and the next two carry the same pair of permissions in separate arrays. Each has
    /// its own label resource and key.
    /// </summary>
    public static readonly ColibriCommandType JobMeasurementsCxF3ExportAllColibriCommand =
        new ColibriCommandType(nameof(JobMeasurementsCxF3ExportAllColibriCommand),
            () => LiteralsResx.ExportAllJobMeasurementsAsCxf, Permission.Cxf3ExportAllowed,
            Permission.ColorQualityCxf3ExportAllowed);
    
    public static readonly ColibriCommandType JobMeasurementsCxF3ExportSelectedColibriCommand =
        new ColibriCommandType(nameof(JobMeasurementsCxF3ExportSelectedColibriCommand),
            () => LiteralsResx.ExportSelectedJobMeasurementsAsCxf, Permission.Cxf3ExportAllowed,
            Permission.ColorQualityCxf3ExportAllowed);

    public static readonly ColibriCommandType JobMeasurementsCxF3ExportColibriCommand =
        new ColibriCommandType(nameof(JobMeasurementsCxF3ExportColibriCommand), () => LiteralsResx.Cxf,
            Permission.Cxf3ExportAllowed, Permission.ColorQualityCxf3ExportAllowed);

    public static readonly ColibriCommandType SampleCxF3ExportStreamColibriCommand = new ColibriCommandType(
        nameof(SampleCxF3ExportStreamColibriCommand), () => LiteralsResx.Cxf,
        Permission.Cxf3ExportAllowed);

    public static readonly ColibriCommandType EditCustomPropertiesColibriCommand = new ColibriCommandType(
        nameof(EditCustomPropertiesColibriCommand), () => LiteralsResx.EditCustomProperties,
        Permission.EditCustomPropertiesAllowed);

    public static readonly ColibriCommandType EditCustomPropertyColibriCommand =
        new ColibriCommandType(nameof(EditCustomPropertyColibriCommand), () => LiteralsResx.EDIT,
            Permission.EditCustomPropertiesAllowed);

    public static readonly ColibriCommandType CloneCustomPropertyColibriCommand =
        new ColibriCommandType(nameof(CloneCustomPropertyColibriCommand), () => LiteralsResx.CLONE,
            Permission.EditCustomPropertiesAllowed);

    public static readonly ColibriCommandType EditCustomPropertyEnumerationColibriCommand =
        new ColibriCommandType(nameof(EditCustomPropertyEnumerationColibriCommand),
            () => LiteralsResx.EDIT, Permission.EditCustomPropertiesAllowed);

    public static readonly ColibriCommandType EditCustomPropertyTranslationColibriCommand =
        new ColibriCommandType(nameof(EditCustomPropertyTranslationColibriCommand),
            () => LiteralsResx.EDIT_TRANSLATIONS, Permission.EditCustomPropertiesAllowed);

    public static readonly ColibriCommandType EditDatabaseDefaultSettingsColibriCommand =
        new ColibriCommandType(nameof(EditDatabaseDefaultSettingsColibriCommand),
            () => LiteralsResx.DatabaseDefaults, Permission.AdminDbAllowed);

    public static readonly ColibriCommandType EditGlobalMaintenanceMessageSettingsColibriCommand =
        new ColibriCommandType(nameof(EditGlobalMaintenanceMessageSettingsColibriCommand),
            () => LiteralsResx.MaintenanceMessage, Permission.AdminDbAllowed);

    public static readonly ColibriCommandType OpenProductionAssessmentOldColibriCommand = new ColibriCommandType(
        nameof(OpenProductionAssessmentOldColibriCommand), () => LiteralsResx.ProductionAssessmentOld,
        Permission.ProductionAssessmentOldUsageAllowed);

    public static readonly ColibriCommandType OpenProductionAssessmentColibriCommand = new ColibriCommandType(
        nameof(OpenProductionAssessmentColibriCommand), () => LiteralsResx.ProductionAssessment,
        Permission.ProductionAssessmentUsageAllowed);

    public static readonly ColibriCommandType OpenProductionRecipeColibriCommand = new ColibriCommandType(
        nameof(OpenProductionRecipeColibriCommand), () => LiteralsResx.ProductionRecipe,
        Permission.ProductionRecipeNewRecipeFromHubUsageAllowed);

    public static readonly ColibriCommandType EditProductionAssessmentSettingsColibriCommand =
        new ColibriCommandType(nameof(EditProductionAssessmentSettingsColibriCommand),
            () => LiteralsResx.ProductionAssessmentSettings, Permission.ProductionAssessmentSettingsEditAllowed);

    public static readonly ColibriCommandType EditProductionRecipeSettingsColibriCommand = new ColibriCommandType(
        nameof(EditProductionRecipeSettingsColibriCommand), () => LiteralsResx.ProductionRecipeSettings,
        Permission.ProductionRecipeNewRecipeFromHubSettingsAllowed);

    /// <summary>
    /// No permissions. The price editor and price group edits below also pass none, although
    /// several price-related deletes above do require permissions.
    /// </summary>
    public static readonly ColibriCommandType EditFileContainerSettingsColibriCommand =
        new ColibriCommandType(nameof(EditFileContainerSettingsColibriCommand), () => LiteralsResx.EDIT);

    public static readonly ColibriCommandType EditIngredientCombiListColibriCommand = new ColibriCommandType(
        nameof(EditIngredientCombiListColibriCommand), () => LiteralsResx.EDIT,
        Permission.IngredientCombiExcludeListEdit);

    public static readonly ColibriCommandType EditPriceEditorColibriCommand =
        new ColibriCommandType(nameof(EditPriceEditorColibriCommand), () => LiteralsResx.EDIT);

    public static readonly ColibriCommandType EditPriceGroupColibriCommand =
        new ColibriCommandType(nameof(EditPriceGroupColibriCommand), () => LiteralsResx.EDIT);

    public static readonly ColibriCommandType EditProductTemplateColibriCommand = new ColibriCommandType(
        nameof(EditProductTemplateColibriCommand), () => LiteralsResx.EditProductTemplate,
        Permission.ProductTemplateEdit);

    public static readonly ColibriCommandType OpenProductTemplateCalculationColibriCommand = new ColibriCommandType(
        nameof(OpenProductTemplateCalculationColibriCommand), () => LiteralsResx.ProductTemplateCalculation,
        Permission.ProductTemplateViewUse);

    public static readonly ColibriCommandType EditRecipeReportTemplateColibriCommand =
        new ColibriCommandType(nameof(EditRecipeReportTemplateColibriCommand),
            () => LiteralsResx.EditRecipeReportTemplate, Permission.ReportTemplateEdit,
            Permission.RecipeReport);

    public static readonly ColibriCommandType EditThicknessDefinitionColibriCommand = new ColibriCommandType(
        nameof(EditThicknessDefinitionColibriCommand), () => LiteralsResx.EDIT,
        Permission.ThicknessDefinitionEdit);

    public static readonly ColibriCommandType EditThicknessDefinitionsColibriCommand =
        new ColibriCommandType(nameof(EditThicknessDefinitionsColibriCommand),
            () => LiteralsResx.EditThicknessDefinitions, Permission.ThicknessDefinitionEdit);

    public static readonly ColibriCommandType EditTintStrengthsColibriCommand = new ColibriCommandType(
        nameof(EditTintStrengthsColibriCommand), () => LiteralsResx.EditTintStrengths,
        Permission.EditTintStrengthsAllowed);

    public static readonly ColibriCommandType GlobalSettingsColibriCommand = new ColibriCommandType(
        nameof(GlobalSettingsColibriCommand), () => LiteralsResx.GlobalSettings,
        Permission.GlobalSettingsAllowed);

    public static readonly ColibriCommandType UserSettingsColibriCommand =
        new ColibriCommandType(nameof(UserSettingsColibriCommand), () => LiteralsResx.UserSettings);

    public static readonly ColibriCommandType UiSettingsColibriCommand =
        new ColibriCommandType(nameof(UiSettingsColibriCommand), () => LiteralsResx.UiSettings);

    public static readonly ColibriCommandType FileDownloadSettingsCommand =
        new ColibriCommandType(nameof(FileDownloadSettingsCommand), () => LiteralsResx.FileDownloadSettings);
    
    public static readonly ColibriCommandType ColorQualityUserSettingsCommand = new ColibriCommandType(
        nameof(ColorQualityUserSettingsCommand), () => LiteralsResx.ColorQuality,
        Permission.ColorQualityQuickJob);

    public static readonly ColibriCommandType UserShortcutsSettingsCommand = new ColibriCommandType(
        nameof(UserShortcutsSettingsCommand), () => LiteralsResx.UserShortcutsSettings,
        Permission.ShortcutAllowed);

    /// <summary>
    /// Local logout requires two permissions. The web logout below has the same label but only the
    /// first of the two. Callers that choose between them by key get different permission lists.
    /// </summary>
    public static readonly ColibriCommandType LogoutLocalColibriCommand = new ColibriCommandType(
        nameof(LogoutLocalColibriCommand), () => LiteralsResx.Logout,
        Permission.ConnectAllowed, Permission.ExitApplicationAllowed);

    public static readonly ColibriCommandType LogoutWebColibriCommand = new ColibriCommandType(
        nameof(LogoutWebColibriCommand), () => LiteralsResx.Logout,
        Permission.ConnectAllowed);

    public static readonly ColibriCommandType NewAdvancedRecipeReportTemplateColibriCommand =
        new ColibriCommandType(nameof(NewAdvancedRecipeReportTemplateColibriCommand),
            () => LiteralsResx.NewAdvancedRecipeReportTemplate, Permission.ReportTemplateEdit,
            Permission.AdvancedRecipeReport);

    public static readonly ColibriCommandType NewColorantSetColibriCommand = new ColibriCommandType(
        nameof(NewColorantSetColibriCommand), () => LiteralsResx.NewColorantSet,
        Permission.ColorantsetW);

    public static readonly ColibriCommandType NewColorMatchTemplateColibriCommand = new ColibriCommandType(
        nameof(NewColorMatchTemplateColibriCommand), () => LiteralsResx.NewColormatchTemplate,
        Permission.CmTemplateW);

    public static readonly ColibriCommandType NewProductTemplateColibriCommand = new ColibriCommandType(
        nameof(NewProductTemplateColibriCommand), () => LiteralsResx.NewProductTemplate,
        Permission.ProductTemplateViewUse);

    public static readonly ColibriCommandType NewRecipeFromDefaultTemplateColibriCommand = new ColibriCommandType(
        nameof(NewRecipeFromDefaultTemplateColibriCommand), () => LiteralsResx.NewRecipe,
        Permission.RecipeCalculationFromDefaultAllowed);

    public static readonly ColibriCommandType NewRecipeFromTemplateColibriCommand = new ColibriCommandType(
        nameof(NewRecipeFromTemplateColibriCommand), () => LiteralsResx.NewRecipeFromTemplate,
        Permission.RecipeCalculationFromTemplateAllowed);

    public static readonly ColibriCommandType NewRecipeReportTemplateColibriCommand =
        new ColibriCommandType(nameof(NewRecipeReportTemplateColibriCommand),
            () => LiteralsResx.NewRecipeReportTemplate, Permission.ReportTemplateEdit,
            Permission.RecipeReport);

    /// <summary>
    /// A single permission, UseBalances. The batch commands below each carry their own single
    /// permission.
    /// </summary>
    public static readonly ColibriCommandType OpenBalanceColibriCommand = new ColibriCommandType(
        nameof(OpenBalanceColibriCommand), () => LiteralsResx.Balance,
        Permission.UseBalances);

    /// <summary>
    /// Holds ProductTemplateViewUse, the same permission as NewProductTemplateColibriCommand above,
    /// even though the key refers to a batch monitor.
    /// </summary>
    public static readonly ColibriCommandType OpenBatchCalculationMonitorColibriCommand = new ColibriCommandType(
        nameof(OpenBatchCalculationMonitorColibriCommand), () => LiteralsResx.BatchCalculationMonitor,
        Permission.ProductTemplateViewUse);

    public static readonly ColibriCommandType OpenBatchRecipeCalculationColibriCommand = new ColibriCommandType(
        nameof(OpenBatchRecipeCalculationColibriCommand), () => LiteralsResx.BatchRecipeCalculation,
        Permission.BatchRecipeAllowed);

    public static readonly ColibriCommandType OpenBatchRecipeUpdateColibriCommand = new ColibriCommandType(
        nameof(OpenBatchRecipeUpdateColibriCommand), () => LiteralsResx.BatchRecipeUpdate,
        Permission.BatchUpdateAllowed);

    /// <summary>
    /// Eleven permissions, stored in the order written: the first value, correction and development
    /// rights, recipe read and write, private and public property read and write, folder creation,
    /// and absolute batch correction. This is the longest list in the catalogue.
    /// </summary>
    public static readonly ColibriCommandType OpenBetaTestClientColibriCommand = new ColibriCommandType(
        nameof(OpenBetaTestClientColibriCommand),
        () => LiteralsResx.OpenBetaTestClient,
        Permission.B01Permission, Permission.CorrectRecipeAllowed, Permission.RecipeOpenDevelopmentAllowed,
        Permission.RecipeR, Permission.RecipeW, Permission.RecipePrivatePropertiesR, Permission.RecipePrivatePropertiesW,
        Permission.RecipePublicPropertiesR, Permission.RecipePublicPropertiesW, Permission.FolderCreateAllowed,
        Permission.BatchCorrectionAbsolute);

    /// <summary>
    /// Uses the same OpenColorQualityReportTemplate label as the non-wizard command above, with the
    /// view-use right instead of the edit right.
    /// </summary>
    public static readonly ColibriCommandType OpenColorQualityReportTemplateWizardColibriCommand =
        new ColibriCommandType(nameof(OpenColorQualityReportTemplateWizardColibriCommand),
            () => LiteralsResx.OpenColorQualityReportTemplate, Permission.ColorQualityReportTemplateViewUse);

    /// <summary>
    /// Two permissions. The label matches the two other Open and Edit color-quality commands above,
    /// so the key is what distinguishes them.
    /// </summary>
    public static readonly ColibriCommandType OpenColorQualityWizardColibriCommand = new ColibriCommandType(
        nameof(OpenColorQualityWizardColibriCommand), () => LiteralsResx.OpenColorQuality,
        Permission.ColorQualityViewUse, Permission.ColorQualityTemplateViewUse);

    public static readonly ColibriCommandType OpenCorrectRecipeColibriCommand = new ColibriCommandType(
        nameof(OpenCorrectRecipeColibriCommand), () => LiteralsResx.OpenRecipe,
        Permission.CorrectRecipeAllowed);

    public static readonly ColibriCommandType OpenDbAdminColibriCommand = new ColibriCommandType(
        nameof(OpenDbAdminColibriCommand), () => LiteralsResx.DATABASE_ADMINISTRATION,
        Permission.AdminDbAllowed);

    public static readonly ColibriCommandType OpenDefaultColorMatchSettingsColibriCommand = new ColibriCommandType(
        nameof(OpenDefaultColorMatchSettingsColibriCommand), () => LiteralsResx.DefaultColorMatchSettings,
        Permission.EditDefaultCmTemplateAllowed);

    public static readonly ColibriCommandType OpenDefaultQcSettingsColibriCommand = new ColibriCommandType(
        nameof(OpenDefaultQcSettingsColibriCommand), () => LiteralsResx.DefaultQcSettings,
        Permission.EditDefaultQcTemplateAllowed);

    public static readonly ColibriCommandType OpenDefaultStandardSettingsColibriCommand = new ColibriCommandType(
        nameof(OpenDefaultStandardSettingsColibriCommand), () => LiteralsResx.DefaultStandardSettings,
        Permission.EditDefaultStandardAllowed);

    public static readonly ColibriCommandType OpenExtendedSearchColibriCommand = new ColibriCommandType(
        nameof(OpenExtendedSearchColibriCommand), () => LiteralsResx.SearchRecipe,
        Permission.SearchRecipeAllowed);

    /// <summary>
    /// Labels for external configuration entries come from CustomerLiteralsResx. This entry and
    /// those below each pair one such label with one matching permission.
    /// </summary>
    public static readonly ColibriCommandType OpenExternalQcConfigurationTalmeviaColibriCommand =
        new ColibriCommandType(nameof(OpenExternalQcConfigurationTalmeviaColibriCommand),
            () => CustomerLiteralsResx.EXTERNAL_QC_CONFIGURATION_TALMEVIA_ALLOWED,
            Permission.ExternalQcConfigurationTalmeviaAllowed);

    public static readonly ColibriCommandType OpenExternalQcConfigurationIxranoColibriCommand =
        new ColibriCommandType(nameof(OpenExternalQcConfigurationIxranoColibriCommand),
            () => CustomerLiteralsResx.EXTERNAL_QC_CONFIGURATION_IXRANO_ALLOWED,
            Permission.ExternalQcConfigurationIxranoAllowed);

    public static readonly ColibriCommandType OpenExternalQcConfigurationDravavoColibriCommand =
        new ColibriCommandType(nameof(OpenExternalQcConfigurationDravavoColibriCommand),
            () => CustomerLiteralsResx.EXTERNAL_QC_CONFIGURATION_DRAVAVO_ALLOWED,
            Permission.ExternalQcConfigurationDravavoAllowed);

    public static readonly ColibriCommandType OpenExternalRecipeConfigurationTalmeviaColibriCommand =
        new ColibriCommandType(nameof(OpenExternalRecipeConfigurationTalmeviaColibriCommand),
            () => CustomerLiteralsResx.EXTERNAL_RECIPE_CONFIGURATION_TALMEVIA_ALLOWED,
            Permission.ExternalRecipeConfigurationTalmeviaAllowed);

    public static readonly ColibriCommandType OpenExternalRecipeConfigurationLanletixColibriCommand =
        new ColibriCommandType(nameof(OpenExternalRecipeConfigurationLanletixColibriCommand),
            () => CustomerLiteralsResx.EXTERNAL_RECIPE_CONFIGURATION_LANLETIX_ALLOWED,
            Permission.ExternalRecipeConfigurationLanletixAllowed);

    public static readonly ColibriCommandType OpenExternalRecipeTalmeviaColibriCommand =
        new ColibriCommandType(nameof(OpenExternalRecipeTalmeviaColibriCommand),
            () => CustomerLiteralsResx.EXTERNAL_RECIPE_TALMEVIA_ALLOWED,
            Permission.ExternalRecipeTalmeviaAllowed);

    public static readonly ColibriCommandType OpenExternalRecipeLanletixColibriCommand =
        new ColibriCommandType(nameof(OpenExternalRecipeLanletixColibriCommand),
            () => CustomerLiteralsResx.EXTERNAL_RECIPE_LANLETIX_ALLOWED,
            Permission.ExternalRecipeLanletixAllowed);

    public static readonly ColibriCommandType OpenGroupAdminColibriCommand = new ColibriCommandType(
        nameof(OpenGroupAdminColibriCommand), () => LiteralsResx.Groups,
        Permission.AdminGroupAllowed);

    /// <summary>
    /// Two permissions, enterprise import followed by enterprise export, stored as a two-element
    /// array.
    /// </summary>
    public static readonly ColibriCommandType OpenImportExportSettingsColibriCommand = new ColibriCommandType(
        nameof(OpenImportExportSettingsColibriCommand), () => LiteralsResx.EnterpriseImportExportSettings,
        Permission.EnterpriseImport, Permission.EnterpriseExport);

    /// <summary>
    /// No permissions are passed, so Permissions is empty, unlike most other Open entries nearby.
    /// </summary>
    public static readonly ColibriCommandType OpenPrintOptionsColibriCommand = new ColibriCommandType(
        nameof(OpenPrintOptionsColibriCommand), () => LiteralsResx.PrintOptions);

    public static readonly ColibriCommandType OpenRecipeSearchConfigurationColibriCommand =
        new ColibriCommandType(nameof(OpenRecipeSearchConfigurationColibriCommand),
            () => LiteralsResx.RecipeSearchConfiguration, Permission.RecipeSearchConfigAllowed);

    public static readonly ColibriCommandType OpenRoleAdminColibriCommand = new ColibriCommandType(
        nameof(OpenRoleAdminColibriCommand), () => LiteralsResx.Roles,
        Permission.AdminRoleAllowed);

    public static readonly ColibriCommandType OpenSubstrateAbsorbencyColibriCommand = new ColibriCommandType(
        nameof(OpenSubstrateAbsorbencyColibriCommand), () => LiteralsResx.OpenSubstrateAbsorbency,
        Permission.EditSubstrateAbsorbencyCalibration);

    public static readonly ColibriCommandType OpenUserAdminColibriCommand = new ColibriCommandType(
        nameof(OpenUserAdminColibriCommand), () => LiteralsResx.Users,
        Permission.AdminUserAllowed);

    public static readonly ColibriCommandType PasteThicknessDefinitionColibriCommand =
        new ColibriCommandType(nameof(PasteThicknessDefinitionColibriCommand), () => LiteralsResx.PASTE,
            Permission.ThicknessDefinitionEdit);

    public static readonly ColibriCommandType PriceCalculationColibriCommand = new ColibriCommandType(
        nameof(PriceCalculationColibriCommand), () => LiteralsResx.PriceCalculation,
        Permission.PriceCalculationEdit);

    /// <summary>
    /// No permissions. The label is the shared RENAME text, also used by the element, pre-rename
    /// and sample rename commands.
    /// </summary>
    public static readonly ColibriCommandType RenameGenericUserGroupColibriCommand =
        new ColibriCommandType(nameof(RenameGenericUserGroupColibriCommand), () => LiteralsResx.RENAME);

    public static readonly ColibriCommandType ResetUserInterfaceColibriCommand =
        new ColibriCommandType(nameof(ResetUserInterfaceColibriCommand), () => LiteralsResx.ResetUserInterface);

    public static readonly ColibriCommandType EditGroupAccessColibriCommand = new ColibriCommandType(
        nameof(EditGroupAccessColibriCommand), () => LiteralsResx.GROUP_ACCESS,
        Permission.ChangeFolderAccess);

    public static readonly ColibriCommandType EditJobReportTemplateColibriCommand =
        new ColibriCommandType(nameof(EditJobReportTemplateColibriCommand), () => LiteralsResx.EditQCReport,
            Permission.JobReport);

    public static readonly ColibriCommandType EditSubstrateAbsorbencyColibriCommand = new ColibriCommandType(
        nameof(EditSubstrateAbsorbencyColibriCommand), () => LiteralsResx.EditSubstrateAbsorbency,
        Permission.EditSubstrateAbsorbencyCalibration);

    /// <summary>
    /// The generic clipboard export, with no permissions. The typed clipboard exports above reuse
    /// its label but carry two permissions each.
    /// </summary>
    public static readonly ColibriCommandType ExportToClipboardColibriCommand =
        new ColibriCommandType(nameof(ExportToClipboardColibriCommand), () => LiteralsResx.ExportToClipboard);

    public static readonly ColibriCommandType ExportToFileColibriCommand =
        new ColibriCommandType(nameof(ExportToFileColibriCommand), () => LiteralsResx.ExportItemToFile);

    public static readonly ColibriCommandType GenerateLinkCommand =
        new ColibriCommandType(nameof(GenerateLinkCommand), () => LiteralsResx.GenerateLink);

    /// <summary>
    /// Shares QuickColorQualityJobFromTemplateColibriCommand's permission array by reference,
    /// because an existing Permission[] passed to params is not copied. That field is declared
    /// above. If it came later, it would still be null here and this command's Permissions would be
    /// null.
    /// </summary>
    public static readonly ColibriCommandType NewColorQualityFromRecipeWithSelectionColibriCommand =
        new ColibriCommandType(nameof(NewColorQualityFromRecipeWithSelectionColibriCommand),
            () => LiteralsResx.NewColorQualityFromRecipe, QuickColorQualityJobFromTemplateColibriCommand.Permissions);

    /// <summary>
    /// Also passes QuickColorQualityJobFromTemplateColibriCommand.Permissions, so this command, the
    /// one above and the quick-job commands below all hold the same array object.
    /// </summary>
    public static readonly ColibriCommandType NewColorQualityFromStandardColibriCommand = new ColibriCommandType(
        nameof(NewColorQualityFromStandardColibriCommand), () => LiteralsResx.NewColorQualityFromSample,
        QuickColorQualityJobFromTemplateColibriCommand.Permissions);

    public static readonly ColibriCommandType OpenAboutColibriColibriCommand =
        new ColibriCommandType(nameof(OpenAboutColibriColibriCommand), () => LiteralsResx.About);

    public static readonly ColibriCommandType OpenElementColibriCommand =
        new ColibriCommandType(nameof(OpenElementColibriCommand), () => LiteralsResx.OPEN);

    public static readonly ColibriCommandType ShowInFolderColibriCommand =
        new ColibriCommandType(nameof(ShowInFolderColibriCommand), () => LiteralsResx.ShowInFolder);

    /// <summary>
    /// Seven export permissions, one per export target, stored in the order written. The tool entry
    /// below holds only one of them.
    /// </summary>
    public static readonly ColibriCommandType OpenExportToolsColibriCommand = new ColibriCommandType(
        nameof(OpenExportToolsColibriCommand), () => LiteralsResx.ExportTools,
        Permission.BelvitoShopExportAllowed, Permission.SelveRaExportAllowed, Permission.HeroExportAllowed,
        Permission.ItaltintoExportAllowed, Permission.LargoExportAllowed, Permission.PrismaProExportAllowed,
        Permission.AlralioExportAllowed);

    public static readonly ColibriCommandType OpenMelvatiaExportToolColibriCommand = new ColibriCommandType(
        nameof(OpenMelvatiaExportToolColibriCommand), () => LiteralsResx.MelvatiaPaintExport,
        Permission.SelveRaExportAllowed);

    /// <summary>
    /// The label uses DoPaste, while PrePasteColibriCommand below uses PASTE. Neither command
    /// carries permissions.
    /// </summary>
    public static readonly ColibriCommandType PasteColibriCommand =
        new ColibriCommandType(nameof(PasteColibriCommand), () => LiteralsResx.DoPaste);

    public static readonly ColibriCommandType PrePasteColibriCommand =
        new ColibriCommandType(nameof(PrePasteColibriCommand), () => LiteralsResx.PASTE);

    public static readonly ColibriCommandType ImportFromFileColibriCommand =
        new ColibriCommandType(nameof(ImportFromFileColibriCommand), () => LiteralsResx.ImportItemFromFile);

    public static readonly ColibriCommandType PasteIngredientCombiListColibriCommand = new ColibriCommandType(
        nameof(PasteIngredientCombiListColibriCommand), () => LiteralsResx.PASTE,
        Permission.IngredientCombiExcludeListEdit);

    /// <summary>
    /// A third holder of the shared QuickColorQualityJobFromTemplate permission array. It depends
    /// on that field having been initialized earlier in textual order.
    /// </summary>
    public static readonly ColibriCommandType PreQuickColorQualityJobFromTemplateColibriCommand =
        new ColibriCommandType(nameof(PreQuickColorQualityJobFromTemplateColibriCommand),
            () => LiteralsResx.JobFromTemplate, QuickColorQualityJobFromTemplateColibriCommand.Permissions);

    public static readonly ColibriCommandType PreRenameElementColibriCommand =
        new ColibriCommandType(nameof(PreRenameElementColibriCommand), () => LiteralsResx.RENAME);

    public static readonly ColibriCommandType RenameSamplesColibriCommand =
        new ColibriCommandType(nameof(RenameSamplesColibriCommand), () => LiteralsResx.RENAME);

    /// <summary>
    /// Three permissions in the order written: standard creation, standard administration, and
    /// standard read-write.
    /// </summary>
    public static readonly ColibriCommandType SaveMeasurementCommand = new ColibriCommandType(
        nameof(SaveMeasurementCommand), () => LiteralsResx.SAVE_IN_LIBRARY,
        Permission.StandardCreate, Permission.AdminStandardAllowed, Permission.StandardRw);

    public static readonly ColibriCommandType RenameAllSamplesColibriCommand =
        new ColibriCommandType(nameof(RenameAllSamplesColibriCommand), () => LiteralsResx.RenameAll);

    public static readonly ColibriCommandType SaveAveragedSampleColibriCommand =
        new ColibriCommandType(nameof(SaveAveragedSampleColibriCommand), () => LiteralsResx.SAVE_AVERAGE_SAMPLE);

    public static readonly ColibriCommandType SwapStandardColibriCommand =
        new ColibriCommandType(nameof(SwapStandardColibriCommand), () => LiteralsResx.SwapMeasurement);

    /// <summary>
    /// The fourth command that reuses QuickColorQualityJobFromTemplateColibriCommand's permission
    /// array by reference. Its label uses QuickJob, not JobFromTemplate.
    /// </summary>
    public static readonly ColibriCommandType QuickColorQualityJobFromDefaultTemplateColibriCommand =
        new ColibriCommandType(nameof(QuickColorQualityJobFromDefaultTemplateColibriCommand),
            () => LiteralsResx.QuickJob, QuickColorQualityJobFromTemplateColibriCommand.Permissions);

    /// <summary>
    /// Empty display text and no permissions.
    /// </summary>
    public static readonly ColibriCommandType UpgradeDatabaseColibriCommand =
        new ColibriCommandType(nameof(UpgradeDatabaseColibriCommand), () => "");

    /// <summary>
    /// Empty display text but one permission. An empty label does not imply an empty permission
    /// list.
    /// </summary>
    public static readonly ColibriCommandType RestartColibriCommand = new ColibriCommandType(
        nameof(RestartColibriCommand), () => "",
        Permission.ConnectAllowed);

    public static readonly ColibriCommandType DigiswatchImporterViewModelCommand = new ColibriCommandType(
        nameof(DigiswatchImporterViewModelCommand), () => LiteralsResx.DigiSwatchImporter,
        Permission.VivoDigiSwatchImportAllowed);

    public static readonly ColibriCommandType OpenColorRationalizationCommand = new ColibriCommandType(
        nameof(OpenColorRationalizationCommand), () => LiteralsResx.ColorRationalization,
        Permission.ColorRationalizationViewUse);

    /// <summary>
    /// This entry and the next two have empty display text and each holds AdminDbAllowed in its own
    /// array.
    /// </summary>
    public static readonly ColibriCommandType WindowsServiceInstallationCommand = new ColibriCommandType(
        nameof(WindowsServiceInstallationCommand), () => "", Permission.AdminDbAllowed);

    public static readonly ColibriCommandType WindowsServiceUserConfigurationCommand = new ColibriCommandType(
        nameof(WindowsServiceUserConfigurationCommand), () => "", Permission.AdminDbAllowed);

    public static readonly ColibriCommandType WindowsServiceStatusCommand = new ColibriCommandType(
        nameof(WindowsServiceStatusCommand), () => "", Permission.AdminDbAllowed);

    public static readonly ColibriCommandType ClearMeasurementHistoryColibriCommand =
        new ColibriCommandType(nameof(ClearMeasurementHistoryColibriCommand),
            () => LiteralsResx.ClearMeasurementHistory);

    /// <summary>
    /// Two permissions, a view-use right followed by a copy right. The paste entry below pairs an
    /// edit right with a paste right.
    /// </summary>
    public static readonly ColibriCommandType ExportReportTemplateDsToClipboardCommand = new ColibriCommandType(
        nameof(ExportReportTemplateDsToClipboardCommand), () => LiteralsResx.ExportToClipboard,
        Permission.ReportTemplateViewUse, Permission.CopyReportTemplate);

    public static readonly ColibriCommandType PasteReportTemplateDsFromClipboardCommand = new ColibriCommandType(
        nameof(PasteReportTemplateDsFromClipboardCommand), () => LiteralsResx.PASTE,
        Permission.ReportTemplateEdit, Permission.PasteReportTemplate);

    /// <summary>
    /// This entry and the push commands below each use one label and one push-specific permission.
    /// None of them share arrays.
    /// </summary>
    public static readonly ColibriCommandType PushRecipeToHubCommand = new ColibriCommandType(
        nameof(PushRecipeToHubCommand), () => LiteralsResx.PushRecipeToHub,
        Permission.ColorHubRecipePushAllowed);

    public static readonly ColibriCommandType PushRecipeToHubAndForwardCommand = new ColibriCommandType(
        nameof(PushRecipeToHubAndForwardCommand), () => LiteralsResx.PushRecipeToHubAndForward,
        Permission.ColorHubRecipePushAndForwardAllowed);

    public static readonly ColibriCommandType PushRecipeToHubAndAssignCommand = new ColibriCommandType(
        nameof(PushRecipeToHubAndAssignCommand), () => LiteralsResx.PushRecipeToHubAndAssign,
        Permission.ColorHubRecipePushAndAssignAllowed);

    public static readonly ColibriCommandType PushProductToHubCommand = new ColibriCommandType(
        nameof(PushProductToHubCommand), () => LiteralsResx.PushProductToColorManager,
        Permission.ColorHubProductPushAllowed);

    public static readonly ColibriCommandType PushStandardToHubCommand = new ColibriCommandType(
        nameof(PushStandardToHubCommand), () => LiteralsResx.PushStandardToCollection,
        Permission.ColorHubStandardPushAllowed);

    public static readonly ColibriCommandType PushStandardToHubAndForwardCommand = new ColibriCommandType(
        nameof(PushStandardToHubAndForwardCommand), () => LiteralsResx.PushStandardToCollectionAndForward,
        Permission.ColorHubStandardPushAndForwardAllowed);

    public static readonly ColibriCommandType PushStandardToNewCollectionHubCommand = new ColibriCommandType(
        nameof(PushStandardToNewCollectionHubCommand), () => LiteralsResx.PushStandardToNewCollection,
        Permission.ColorHubStandardPushToNewCollectionAllowed);

    public static readonly ColibriCommandType PushAndForwardRecipeAndShadePhysicalCommand =
        new ColibriCommandType(nameof(PushAndForwardRecipeAndShadePhysicalCommand),
            () => LiteralsResx.PushAndForwardRecipeAndShadePhysical,
            Permission.ColorHubRecipeAndShadeSamplePushAndForwardAllowed);

    public static readonly ColibriCommandType PushAndForwardRecipeAndShadeStandardCommand =
        new ColibriCommandType(nameof(PushAndForwardRecipeAndShadeStandardCommand),
            () => LiteralsResx.PushAndForwardRecipeAndShadeStandard,
            Permission.ColorHubRecipeAndShadeStandardPushAndForwardAllowed);

    /// <summary>
    /// Same label computation as NewStandardColibriCommand, with a different permission.
    /// </summary>
    public static readonly ColibriCommandType NewMasterStandardFromMeasurementColibriCommand = new ColibriCommandType(
        nameof(NewMasterStandardFromMeasurementColibriCommand),
        () => string.Format(LiteralsResx.New0, CustomizedLiterals.Standard),
        Permission.NewMasterstandardFromDefaultAllowed);

    public static readonly ColibriCommandType NewMasterStandardFromTemplateFromMeasurementColibriCommand =
        new ColibriCommandType(nameof(NewMasterStandardFromTemplateFromMeasurementColibriCommand),
            () => string.Format(LiteralsResx.New0FromTemplate, CustomizedLiterals.Standard),
            Permission.NewMasterstandardFromTemplateAllowed);

    public static readonly ColibriCommandType SmnxImporterViewModelColibriCommand = new ColibriCommandType(
        nameof(SmnxImporterViewModelColibriCommand), () => LiteralsResx.SmnxImporter,
        Permission.SpectramagicnxImportAllowed);

    public static readonly ColibriCommandType QtxImporterViewModelColibriCommand = new ColibriCommandType(
        nameof(QtxImporterViewModelColibriCommand), () => LiteralsResx.QTXImport,
        Permission.QtxImportAllowed);

    /// <summary>
    /// Last command field. It is initialized after every other command, so by the end of type
    /// initialization the registry holds every instance declared above.
    /// </summary>
    public static readonly ColibriCommandType InstrumentDataTransferToolsCommand = new ColibriCommandType(
        nameof(InstrumentDataTransferToolsCommand), () => LiteralsResx.InstrumentDataTransfer,
        Permission.UploadSampleToSpectro);

    /// <summary>
    /// Called once for each static field during type initialization, and by any derived type. The
    /// key is the field name via nameof, so renaming a field changes its key. A stored string
    /// holding the old name would then resolve to null in TryGetFromId. params means callers can
    /// list any number of permissions, pass none to get an empty array, or pass an existing array
    /// that is stored by reference without a copy.
    /// </summary>
    protected ColibriCommandType(string humanReadableName, Func<string> displayNameDelegate,
        params Permission[] permissions)
    {
        // Only the callback is stored. Invoking it here would fix the text at type initialization
        // instead of reading it when DisplayName is used.
        DisplayNameDelegate = displayNameDelegate;
        // Stores whatever array params produced: a fresh array for listed values, the caller's own
        // array when one was passed, or null if a null array was passed.
        Permissions = permissions;

        HumanReadableName = humanReadableName;
        // Registration comes last, after all properties are set. A duplicate key makes
        // Dictionary.Add throw ArgumentException. During static initialization that aborts the
        // whole type, and later accesses fail with TypeInitializationException. A null key would
        // throw ArgumentNullException in the same way.
        Dictionary.Add(humanReadableName, this);
    }

    /// <summary>
    /// The registry key, equal to the constructor's first argument. Within the fields shown it
    /// always matches the field name.
    /// </summary>
    public string HumanReadableName { get; }
    /// <summary>
    /// Invokes the stored callback on every access, so the result can change between reads when the
    /// resource or customized term it reads changes. For example, string.Format labels are rebuilt
    /// on each read.
    /// </summary>
    public string DisplayName => DisplayNameDelegate.Invoke();
    /// <summary>
    /// The callback captured by the constructor. It is private, so callers can only get text
    /// through DisplayName.
    /// </summary>
    private Func<string> DisplayNameDelegate { get; }
    /// <summary>
    /// The array set by the constructor, returned as that same object. For commands built from
    /// another command's Permissions, this is the same object the other command holds.
    /// </summary>
    public Permission[] Permissions { get; }

    /// <summary>
    /// Maps a key string back to the registered instance. Because it reads the static Dictionary,
    /// the static initializers have run before the lookup, so every instance declared in this type
    /// is present.
    /// </summary>
    public static ColibriCommandType TryGetFromId(string id)
    {
        // Returns the instance on an exact, case-sensitive match and null otherwise. For example,
        // "CopyColibriCommand" returns CopyColibriCommand, while "copycolibricommand" returns
        // null. A null id makes Dictionary.TryGetValue throw ArgumentNullException.
        return Dictionary.TryGetValue(id, out var retVal) ? retVal : null;
    }
}
