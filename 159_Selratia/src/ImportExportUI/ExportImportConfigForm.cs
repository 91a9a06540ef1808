/*
 * Edits the import and export options for standards, recipes and QC jobs, which are held in the
 * UserSettings singleton. On Load, each tab's editors are filled from UserSettings. Helper loaders
 * push the format options into the three ImportOptionsControl instances and tick radio-style check
 * edits from the stored enum values. User permissions then disable the recipe export or import
 * group. OK and every test-import button go through SaveImportSettings, which reads every editor
 * back into UserSettings and calls Save(), so a test import runs against what is on screen. Browse
 * buttons open file dialogs through shared static helpers, and picking an import style sheet can
 * reload settings from that sheet and refresh the matching controls.
 */
using System;

using System.IO;
using System.Security.Claims;

using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Auth.Infrastructure.Extensions;

using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Domain.Constants;
using Selratia.Ui.Message.Windows;
using Selratia.Dialogs;
using Selratia.Controls.UI;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Images;

namespace Selratia.ImportExportUI
{
    /// <summary>
    /// Dialog derived from RootForm2. Every control field below is created, laid out and wired to
    /// its event handlers in InitializeComponent, which the constructor runs first.
    /// </summary>
    public class ExportImportConfigForm : RootForm2
    {
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        private DevExpress.XtraEditors.GroupControl groupControlImport;
        private DevExpress.XtraEditors.ButtonEdit buttonEditImportSampleStyleSheet;
        private DevExpress.XtraEditors.GroupControl groupControlExport;
        private DevExpress.XtraEditors.ButtonEdit buttonEditExportSampleFile;
        private DevExpress.XtraEditors.ButtonEdit buttonEditExportSampleStyleSheet;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage tabPageStandards;
        private DevExpress.XtraTab.XtraTabPage tabPageRecipes;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraTab.XtraTabPage tabPageQCJobs;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.ButtonEdit buttonEditImportSampleFile;
        private DevExpress.XtraEditors.ButtonEdit buttonEditExportFile;
        private DevExpress.XtraEditors.ButtonEdit buttonEditExportStyleSheet;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCheckDbConnection;
        private DevExpress.XtraEditors.TextEdit textEditQCJobDbPassword;
        private DevExpress.XtraEditors.TextEdit textEditQCJobDbUserId;
        private DevExpress.XtraEditors.TextEdit textEditQCJobDatabase;
        private DevExpress.XtraEditors.TextEdit textEditQCJobServer;
        private DevExpress.XtraEditors.CheckEdit checkEditDirectDbInsert;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.ButtonEdit buttonEditExportQCJobFile;
        private DevExpress.XtraEditors.ButtonEdit buttonEditExportQCJobStysheet;
        private DevExpress.XtraEditors.ButtonEdit buttonEditImportFile;
        private DevExpress.XtraEditors.ButtonEdit buttonEditImportStyleSheet;
        private DevExpress.XtraEditors.CheckEdit checkEditIgnoreRecipeExpDoublets;
        private DevExpress.XtraEditors.CheckEdit checkDebugMode;
        private DevExpress.XtraEditors.ButtonEdit buttonEditExportConnectionString;
        private DevExpress.XtraEditors.CheckEdit checkEditRecipeExportFile;
        private DevExpress.XtraEditors.CheckEdit checkEditRecipeExportDB;
        private DevExpress.XtraEditors.CheckEdit checkEditIncludeProductionDetails;
        private ImportOptionsControl recipeImportOptionsControl;
        private ImportOptionsControl standardImportOptionsControl;
        private DevExpress.XtraEditors.SimpleButton simpleButtonTestImport;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControlTestImport;
        private DevExpress.XtraEditors.SimpleButton simpleButtonTestRecipeImport;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControlTestRecipeImport;
        private DevExpress.XtraEditors.CheckEdit checkEditCreateStandardByPrediction;
        private DevExpress.XtraEditors.CheckEdit checkEditStandardTargetFromSource;
        private DevExpress.XtraEditors.LabelControl labelControlStandard;
        private DevExpress.XtraEditors.CheckEdit checkEditStandardFromSourceOrCreate;
        private DevExpress.XtraEditors.GroupControl groupControlDataSettings;
        private DevExpress.XtraEditors.GroupControl colibriGroupControl1;
        private DevExpress.XtraEditors.CheckEdit checkEditIgnoreFormulationParameters;
        private DevExpress.XtraEditors.LabelControl labelControlAmount;
        private DevExpress.XtraEditors.CheckEdit checkEditConsiderFormulationParameters;
        private DevExpress.XtraEditors.CheckEdit checkEditUseOpticalData;
        private DevExpress.XtraEditors.LabelControl labelControlPrediction;
        private DevExpress.XtraEditors.GroupControl groupControlExportSettings;
        private DevExpress.XtraEditors.CheckEdit checkEditExportDependentStandards;
        private DevExpress.XtraEditors.CheckEdit checkEditExportMasterStandards;
        private DevExpress.XtraEditors.CheckEdit checkEditExportMasterAndDependent;
        private DevExpress.XtraEditors.CheckEdit checkEditNoStandard;
        private DevExpress.XtraEditors.CheckEdit checkEditStandardOptional;
        private DevExpress.XtraEditors.GroupControl groupControlExportToWs;
        private DevExpress.XtraEditors.TextEdit textEditClientId;
        private DevExpress.XtraEditors.TextEdit textEditWsUrl;
        private DevExpress.XtraEditors.CheckEdit checkEditExportWs;
        private DevExpress.XtraEditors.TextEdit textEditTimeout;
        private DevExpress.XtraEditors.RadioGroup radioGroupBigData;
        private LabelControl labelControlIgnoreDoublets;
        private LabelControl labelControlIncludeProdutionDetails;
        private ButtonEdit buttonEditRecipeExportFooterXslt;
        private ButtonEdit buttonEditRecipeExportHeaderXslt;
        private LabelControl labelControlRecipeExportFooter;
        private LabelControl labelControlRecipeExportHeader;
        private LabelControl labelRecipeExportFile;
        private LabelControl labelRecipeExportDBConnectionString;
        private GroupControl colibriGroupControlImport;
        private GroupControl colibriGroupControlLimit;
        private CheckEdit checkEditQcJobLimitFromTemplate;
        private CheckEdit checkEditQcJobLimitFromFile;
        private GroupControl colibriGroupControlStandard;
        private CheckEdit checkEditQcJobStdFromDb;
        private CheckEdit checkEditQcJobStdFromSource;
        private SimpleButton simpleButtonQcTestImport;
        private ProgressBarControl qcJobProgressBarControl;
        private ImportOptionsControl qcJobImportOptionsControl;
        private ButtonEdit buttonEditImportQcFile;
        private ButtonEdit buttonEditImportQcStyleSheet;
        private GroupControl colibriGroupControl2;
        private CheckEdit checkEditCorrectRecipe;
        /// <summary>
        /// Resolved once in the constructor. It stays null when ServiceLocator has no
        /// ObjectFactory, and it is dereferenced only in buttonCheckDbConnection_Click.
        /// </summary>
        private readonly Domain.Interfaces.Services.IDatabaseConnectionService databaseConnectionService;
        /// <summary>
        /// Designer component container, released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Static so that the static dialog helpers (GetImportFile, GetStyleSheet,
        /// GetQcJobImportFile) can look up localized titles and filter strings without a form
        /// instance.
        /// </summary>
        private static readonly Literals Lit = Literals.Instance;

        /// <summary>
        /// InitializeComponent must run first because the following lines touch textEditTimeout,
        /// which exists only after the designer code has built it.
        /// </summary>
        public ExportImportConfigForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The null-conditional on ObjectFactory means construction still succeeds without a
            // registered factory. The service field is simply left null in that case.
            this.databaseConnectionService = ServiceLocator.ObjectFactory?.Create<Domain.Interfaces.Services.IDatabaseConnectionService>();
            // A numeric mask keeps the timeout text parseable, so SaveImportSettings' int.TryParse
            // normally gets a number rather than falling back to 0.
            textEditTimeout.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
        }

        /// <summary>
        /// Runs once when the form loads. It copies every persisted value into the editors tab by
        /// tab, then applies permissions. Nothing here is written to storage; only
        /// SaveImportSettings does that.
        /// </summary>
        private void ExportImportConfigForm_Load(object sender, EventArgs e)
        {
            this.Icon = Images.ImageLoader.Instance.GetAdministrationIcon();
            UserSettings settings = UserSettings.Instance;

            // Export Settings
            this.buttonEditExportFile.EditValue = settings.ExportFile ?? "";
            // The ?? "" fallbacks matter because SaveImportSettings calls EditValue.ToString() on
            // these path editors without a null check, so each must hold a string from here on.
            this.buttonEditExportConnectionString.EditValue = settings.ExportConnectionString ?? "";
            this.buttonEditExportStyleSheet.EditValue = settings.ExportStyleSheet ?? "";
            // Exactly one radio is ticked when ExportType is FILE or DB_TABLE. Any other value
            // leaves both unticked, and checkEditRecipeExport_CheckedChanged then leaves the file
            // and connection-string editors as they were.
            checkEditRecipeExportFile.Checked = settings.ExportType == EXPORT_TYPE.FILE;
            checkEditRecipeExportDB.Checked = settings.ExportType == EXPORT_TYPE.DB_TABLE;
            checkEditIgnoreRecipeExpDoublets.Checked = settings.ExportIgnoreDoublets;
            checkEditIncludeProductionDetails.Checked = settings.ExportIncludeProductionDetails;
            // Any stored value other than false selects the second item (index 1).
            // SaveImportSettings maps back the same way, storing true exactly when index 1 is
            // selected.
            radioGroupBigData.SelectedIndex = (settings.ExportRecipeBigData != false) ? 1 : 0;
            this.buttonEditRecipeExportHeaderXslt.EditValue = settings.ExportRecipeHeaderXslt ?? "";
            this.buttonEditRecipeExportFooterXslt.EditValue = settings.ExportRecipeFooterXslt ?? "";
            // Called by hand so the preview-only and header/footer editors get their visibility
            // for the loaded index whether or not assigning SelectedIndex raised the event.
            radioGroupBigData_SelectedIndexChanged(null, null);


            this.buttonEditImportFile.EditValue = settings.ImportFile ?? "";
            this.buttonEditImportStyleSheet.EditValue = settings.ImportStyleSheet ?? "";
            // Fills recipeImportOptionsControl and the recipe standard-mode and amount-mode radios
            // from the stored recipe import settings.
            LoadRecipeImportSettings();

            this.buttonEditExportSampleFile.EditValue = settings.ExportSampleFile ?? "";
            this.buttonEditExportSampleStyleSheet.EditValue = settings.ExportSampleStyleSheet ?? "";
            // Ticks the sample export type radio matching the stored ExportSampleType.
            LoadSampleExportSettings();

            this.buttonEditImportSampleFile.EditValue = settings.ImportSampleFile ?? "";
            this.buttonEditImportSampleStyleSheet.EditValue = settings.ImportSampleStyleSheet ?? "";
            // Fills standardImportOptionsControl from the stored sample import settings.
            LoadSampleImportSettings();

            // Export Settings
            this.buttonEditExportQCJobFile.EditValue = settings.ExportQCJobFile ?? "";
            this.buttonEditExportQCJobStysheet.EditValue = settings.ExportQCJobStyleSheet ?? "";
            // Forced off and disabled, so the direct database fields below can never be enabled
            // through this check edit.
            this.checkEditDirectDbInsert.Checked = false; // currently not active. Handled as WS
            // Only the in-memory value is reset here. It reaches storage when SaveImportSettings
            // calls settings.Save(), which writes false again from the disabled check edit.
            settings.ImpExpQCJobDirectDbAccess = false;
            this.checkEditDirectDbInsert.Enabled = false;
            this.textEditQCJobServer.Enabled = false;
            this.textEditQCJobDatabase.Enabled = false;
            this.textEditQCJobDbUserId.Enabled = false;
            this.textEditQCJobDbPassword.Enabled = false;
            this.checkEditDirectDbInsert.Enabled = false;
            this.simpleButtonCheckDbConnection.Enabled = false;
            // Disabling the group box also disables every child control inside it, which includes
            // the server, database, user, password and connection-check controls.
            this.groupControl4.Enabled = false;
            // If this changes the Checked value, checkEditExportWs_CheckedChanged fires and
            // enables or disables the URL, client id and timeout editors to match.
            this.checkEditExportWs.Checked = settings.ExportWebServiceEnabled;
            this.textEditWsUrl.EditValue = settings.ExportWebServiceUrl ?? "";
            this.textEditClientId.EditValue = settings.ExportWebServiceClientId ?? "";
            // The timeout is assigned as the stored number. SaveImportSettings reads it back
            // through ToString and int.TryParse.
            this.textEditTimeout.EditValue = settings.ExportWebServiceTimeout;

            // Import Settings
            this.buttonEditImportQcFile.EditValue = settings.ImportQcJobFile ?? "";
            this.buttonEditImportQcStyleSheet.EditValue = settings.ImportQcJobStyleSheet ?? "";
            // Fills qcJobImportOptionsControl and the QC standard-mode and limit-mode radios.
            LoadQcJobImportSettings();

            // Debug Mode
            this.checkDebugMode.Checked = settings.ImportDebugMode;

            // Unlike the constructor, this dereferences ObjectFactory without a null check, so
            // Load expects a factory and a user state to be available.
            ClaimsPrincipal cp = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal;
            // Permissions affect only the recipe export and import group boxes. Their editors were
            // filled above and are still read back by SaveImportSettings on OK, so disabling them
            // keeps the stored values unchanged rather than clearing them.
            if (!cp.HasColibriPermission(Permission.EnterpriseExport))
                this.groupControlExport.Enabled = false;
            if (!cp.HasColibriPermission(Permission.EnterpriseImport))
                this.groupControlImport.Enabled = false;
        }

        /// <summary>
        /// The three sample export radios share RadioGroupIndex 5, so ticking one unticks the
        /// others. An unrecognized ExportSampleType leaves none ticked, and SaveImportSettings then
        /// stores MASTER_STANDARDS.
        /// </summary>
        private void LoadSampleExportSettings()
        {
            UserSettings settings = UserSettings.Instance;
            switch (settings.ExportSampleType)
            {
                case EXPORT_SAMPLE_TYPE.MASTER_AND_DEPENDENT_STANDARDS:
                    checkEditExportMasterAndDependent.Checked = true;
                    break;
                case EXPORT_SAMPLE_TYPE.MASTER_STANDARDS:
                    checkEditExportMasterStandards.Checked = true;
                    break;
                case EXPORT_SAMPLE_TYPE.DEPENDENT_STANDARDS:
                    checkEditExportDependentStandards.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Copies the sample import options into standardImportOptionsControl. Load calls it, and
        /// so does sampleImportStyleSheet_ButtonClick after a style sheet has changed the stored
        /// settings.
        /// </summary>
        private void LoadSampleImportSettings()
        {
            UserSettings settings = UserSettings.Instance;

            standardImportOptionsControl.ImportFormat = settings.ImportSampleFormat;
            standardImportOptionsControl.ImportOptions = settings.ImportSampleOptions;
            // Null separators and main elements are turned into empty strings before they reach
            // the control.
            standardImportOptionsControl.LineSeparator = settings.ImportSampleLineSeparator ?? "";
            standardImportOptionsControl.ElementSeparator = settings.ImportSampleElementSeparator ?? "";
            standardImportOptionsControl.MainElements = settings.ImportSampleMainElements ?? "";
            standardImportOptionsControl.IgnoreLines = settings.ImportSampleIgnoreLines;
            standardImportOptionsControl.NumberOfLines = settings.ImportSampleNumberOfLines;
            // The control's own format handler is run explicitly after ImportFormat and the line
            // fields are set and before UseFirstLine is assigned. The same order is kept in the
            // recipe and QC job loaders.
            standardImportOptionsControl.checkEditImportFormat_CheckedChanged(null, null);
            standardImportOptionsControl.UseFirstLine = settings.ImportSampleUseFirstLine;
        }

        /// <summary>
        /// Copies the recipe import options into recipeImportOptionsControl and ticks the
        /// standard-mode and amount-mode radios. It is re-run after
        /// buttonEditImportStyleSheet_ButtonClick loads settings from a style sheet.
        /// </summary>
        private void LoadRecipeImportSettings()
        {
            UserSettings settings = UserSettings.Instance;

            recipeImportOptionsControl.ImportFormat = settings.ImportRecipeFormat;
            recipeImportOptionsControl.ImportOptions = settings.ImportRecipeOptions;
            recipeImportOptionsControl.LineSeparator = settings.ImportRecipeLineSeparator ?? "";
            recipeImportOptionsControl.ElementSeparator = settings.ImportRecipeElementSeparator ?? "";
            recipeImportOptionsControl.MainElements = settings.ImportRecipeMainElements ?? "";
            recipeImportOptionsControl.IgnoreLines = settings.ImportRecipeIgnoreLines;
            recipeImportOptionsControl.NumberOfLines = settings.ImportRecipeNumberOfLines;
            recipeImportOptionsControl.checkEditImportFormat_CheckedChanged(null, null);
            recipeImportOptionsControl.UseFirstLine = settings.ImportRecipeUseFirstLine;
            recipeImportOptionsControl.DeleteFileAfterImport = settings.ImportRecipeDeleteFileAfterImport;

            // Standard mode
            switch (settings.ImportRecipeStandardMode)
            {
                // The five standard-mode radios share RadioGroupIndex 6 inside
                // groupControlDataSettings, so ticking one clears the rest. An unlisted mode
                // leaves the previous tick in place, which on a reload is the earlier selection.
                case IMPORT_STANDARD_MODE.TAKE_STANDARD_FROM_SOURCE_OR_CREATE_STANDARD_BY_PREDICTION:
                    checkEditStandardFromSourceOrCreate.Checked = true;
                    break;
                case IMPORT_STANDARD_MODE.TAKE_STANDARD_FROM_SOURCE:
                    checkEditStandardTargetFromSource.Checked = true;
                    break;
                case IMPORT_STANDARD_MODE.CREATE_STANDARD_BY_PREDICTION:
                    checkEditCreateStandardByPrediction.Checked = true;
                    break;
                case IMPORT_STANDARD_MODE.NO_STANDARD:
                    checkEditNoStandard.Checked = true;
                    break;
                case IMPORT_STANDARD_MODE.STANDARD_OPTIONAL:
                    checkEditStandardOptional.Checked = true;
                    break;
            }
            // Amount-mode radios share RadioGroupIndex 8. The save code defaults to
            // CONSIDER_FORMULARION_PARAMETERS when neither is ticked.
            switch (settings.ImportRecipeAmountMode)
            {
                case IMPORT_AMOUNT_MODE.CONSIDER_FORMULARION_PARAMETERS:
                    checkEditConsiderFormulationParameters.Checked = true;
                    break;
                case IMPORT_AMOUNT_MODE.IGNORE_FORMULARION_PARAMETERS:
                    checkEditIgnoreFormulationParameters.Checked = true;
                    break;
            }
            this.checkEditUseOpticalData.Checked = settings.ImportRecipeUseOpticalDataForPrediction;
            checkEditCorrectRecipe.Checked = settings.ImportRecipeCorrect;
        }

        /// <summary>
        /// Copies the QC job import options into qcJobImportOptionsControl and ticks the QC
        /// standard-mode radio. Load calls it, and so does
        /// buttonEditImportQcStyleSheet_ButtonPressed after a successful style sheet load.
        /// </summary>
        private void LoadQcJobImportSettings()
        {
            UserSettings settings = UserSettings.Instance;

            qcJobImportOptionsControl.ImportFormat = settings.ImportQcJobFormat;
            // The stored ImportQcJobOptions is not read here. The control always starts at
            // IMPORT_NEW_UPDATE_EXISTING, and SaveImportSettings writes back whatever the control
            // then holds.
            qcJobImportOptionsControl.ImportOptions = IMPORT_OPTIONS.IMPORT_NEW_UPDATE_EXISTING;
            qcJobImportOptionsControl.LineSeparator = settings.ImportQcJobLineSeparator ?? "";
            qcJobImportOptionsControl.ElementSeparator = settings.ImportQcJobElementSeparator ?? "";
            qcJobImportOptionsControl.MainElements = settings.ImportQcJobMainElements ?? "";
            qcJobImportOptionsControl.IgnoreLines = settings.ImportQcJobIgnoreLines;
            qcJobImportOptionsControl.NumberOfLines = settings.ImportQcJobNumberOfLines;
            qcJobImportOptionsControl.checkEditImportFormat_CheckedChanged(null, null);
            qcJobImportOptionsControl.UseFirstLine = settings.ImportQcJobUseFirstLine;

            // Standard mode
            switch (settings.ImportQcJobStandardMode)
            {
                // The two QC standard radios share RadioGroupIndex 6. If neither is ticked,
                // SaveImportSettings stores TakeStdFromDb.
                case ImportQcJobStandardMode.TakeStdFromDb:
                    checkEditQcJobStdFromDb.Checked = true;
                    break;
                case ImportQcJobStandardMode.TakeStdFromSource:
                    checkEditQcJobStdFromSource.Checked = true;
                    break;
            }
            // Limits Mode - disabled
            checkEditQcJobLimitFromTemplate.Checked = true;
        }

        /// <summary>
        /// Settings are saved before DialogResult is set, so a caller that sees OK finds them
        /// already persisted. Close ends the modal loop explicitly.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.SaveImportSettings();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Reads every tab's editors back into UserSettings.Instance and persists them with Save().
        /// OK and all three test-import buttons call it, so running a test import commits the
        /// on-screen values even if the dialog is later cancelled.
        /// </summary>
        private void SaveImportSettings()
        {
            UserSettings settings = UserSettings.Instance;

            // ToString() without ?. relies on Load having stored a string (at least "") in every
            // path editor.
            settings.ExportFile = this.buttonEditExportFile.EditValue.ToString();
            settings.ExportConnectionString = this.buttonEditExportConnectionString.EditValue.ToString();
            settings.ExportStyleSheet = this.buttonEditExportStyleSheet.EditValue.ToString();
            settings.ExportIgnoreDoublets = checkEditIgnoreRecipeExpDoublets.Checked;
            settings.ExportIncludeProductionDetails = checkEditIncludeProductionDetails.Checked;
            settings.ExportRecipeBigData = (radioGroupBigData.SelectedIndex == 1);
            settings.ExportRecipeHeaderXslt = this.buttonEditRecipeExportHeaderXslt.EditValue.ToString();
            settings.ExportRecipeFooterXslt = this.buttonEditRecipeExportFooterXslt.EditValue.ToString();

            settings.ExportSampleFile = this.buttonEditExportSampleFile.EditValue.ToString();
            settings.ExportSampleStyleSheet = this.buttonEditExportSampleStyleSheet.EditValue.ToString();

            // MASTER_STANDARDS is the fallback when no sample export radio is ticked. For example,
            // a stored unknown type leaves all three unticked on load, and saving then yields
            // MASTER_STANDARDS.
            EXPORT_SAMPLE_TYPE exportSampleType = EXPORT_SAMPLE_TYPE.MASTER_STANDARDS;
            if (checkEditExportMasterAndDependent.Checked)
                exportSampleType = EXPORT_SAMPLE_TYPE.MASTER_AND_DEPENDENT_STANDARDS;
            else if (checkEditExportMasterStandards.Checked)
                exportSampleType = EXPORT_SAMPLE_TYPE.MASTER_STANDARDS;
            else if (checkEditExportDependentStandards.Checked)
                exportSampleType = EXPORT_SAMPLE_TYPE.DEPENDENT_STANDARDS;

            settings.ExportSampleType = exportSampleType;

            settings.ImportFile = this.buttonEditImportFile.EditValue.ToString();
            settings.ImportStyleSheet = this.buttonEditImportStyleSheet.EditValue.ToString();

            settings.ImportSampleFile = this.buttonEditImportSampleFile.EditValue.ToString();
            settings.ImportSampleStyleSheet = this.buttonEditImportSampleStyleSheet.EditValue.ToString();

            settings.ImportSampleFormat = standardImportOptionsControl.ImportFormat;
            settings.ImportSampleLineSeparator = standardImportOptionsControl.LineSeparator;
            settings.ImportSampleElementSeparator = standardImportOptionsControl.ElementSeparator;
            settings.ImportSampleMainElements = standardImportOptionsControl.MainElements;
            settings.ImportSampleIgnoreLines = standardImportOptionsControl.IgnoreLines;
            settings.ImportSampleNumberOfLines = standardImportOptionsControl.NumberOfLines;
            settings.ImportSampleOptions = standardImportOptionsControl.ImportOptions;
            settings.ImportSampleUseFirstLine = standardImportOptionsControl.UseFirstLine;

            // QC Jobs
            settings.ExportQCJobFile = this.buttonEditExportQCJobFile.EditValue.ToString();
            settings.ExportQCJobStyleSheet = this.buttonEditExportQCJobStysheet.EditValue.ToString();
            // These four editors are never filled by Load, so EditValue may be null. The ?. then
            // stores null in the setting rather than throwing.
            settings.ImpExpQCJobServer = this.textEditQCJobServer.EditValue?.ToString();
            settings.ImpExpQCJobDatabase = this.textEditQCJobDatabase.EditValue?.ToString();
            settings.ImpExpQCJobDbUserID = this.textEditQCJobDbUserId.EditValue?.ToString();
            settings.ImpExpQCJobDbPassword = this.textEditQCJobDbPassword.EditValue?.ToString();
            // Load forces this check edit off and disables it, so the value saved here is false.
            settings.ImpExpQCJobDirectDbAccess = checkEditDirectDbInsert.Checked;
            settings.ExportWebServiceEnabled = checkEditExportWs.Checked;
            settings.ExportWebServiceUrl = this.textEditWsUrl.EditValue?.ToString();
            settings.ExportWebServiceClientId = this.textEditClientId.EditValue?.ToString();
            // TryParse leaves 0 when the text is null, empty or not an integer. For example, "30"
            // stores 30, and an empty timeout stores 0.
            int timeoutInSeconds = 0;
            int.TryParse(this.textEditTimeout.EditValue?.ToString(), out timeoutInSeconds);
            settings.ExportWebServiceTimeout = timeoutInSeconds;

            settings.ImportQcJobFile = this.buttonEditImportQcFile.EditValue.ToString();
            settings.ImportQcJobStyleSheet = this.buttonEditImportQcStyleSheet.EditValue.ToString();
            settings.ImportQcJobFormat = qcJobImportOptionsControl.ImportFormat;
            // Saves the control's options even though LoadQcJobImportSettings always starts the
            // control at IMPORT_NEW_UPDATE_EXISTING.
            settings.ImportQcJobOptions = qcJobImportOptionsControl.ImportOptions;
            settings.ImportQcJobLineSeparator = qcJobImportOptionsControl.LineSeparator;
            settings.ImportQcJobElementSeparator = qcJobImportOptionsControl.ElementSeparator;
            settings.ImportQcJobMainElements = qcJobImportOptionsControl.MainElements;
            settings.ImportQcJobIgnoreLines = qcJobImportOptionsControl.IgnoreLines;
            settings.ImportQcJobNumberOfLines = qcJobImportOptionsControl.NumberOfLines;
            settings.ImportQcJobUseFirstLine = qcJobImportOptionsControl.UseFirstLine;
            // Standard mode
            ImportQcJobStandardMode qcStandardMode = ImportQcJobStandardMode.TakeStdFromDb;
            // Two-way choice: TakeStdFromSource only when its radio is ticked, otherwise
            // TakeStdFromDb.
            if (checkEditQcJobStdFromSource.Checked)
            {
                qcStandardMode = ImportQcJobStandardMode.TakeStdFromSource;
            }

            settings.ImportQcJobStandardMode = qcStandardMode;
            // Limits Mode
            ImportQcJobLimitMode qcLimitMode = ImportQcJobLimitMode.ApplyLimitFromFile;
            // Load always ticks the template radio, so ApplyLimitFromFile is stored only when the
            // user picks the file radio in this session.
            if (checkEditQcJobLimitFromTemplate.Checked)
            {
                qcLimitMode = ImportQcJobLimitMode.ApplyLimitFromTemplate;
            }

            settings.ImportQcJobLimitMode = qcLimitMode;

            // Debug Mode
            settings.ImportDebugMode = checkDebugMode.Checked;
            // Recipes
            settings.ImportRecipeElementSeparator = recipeImportOptionsControl.ElementSeparator;
            // The recipe options are read from recipeImportOptionsControl, which Load or a recipe
            // style sheet reload filled.
            settings.ImportRecipeMainElements = recipeImportOptionsControl.MainElements;
            settings.ImportRecipeFormat = recipeImportOptionsControl.ImportFormat;
            settings.ImportRecipeOptions = recipeImportOptionsControl.ImportOptions;
            settings.ImportRecipeIgnoreLines = recipeImportOptionsControl.IgnoreLines;
            settings.ImportRecipeLineSeparator = recipeImportOptionsControl.LineSeparator;
            settings.ImportRecipeNumberOfLines = recipeImportOptionsControl.NumberOfLines;
            settings.ImportRecipeUseFirstLine = recipeImportOptionsControl.UseFirstLine;
            settings.ImportRecipeDeleteFileAfterImport = recipeImportOptionsControl.DeleteFileAfterImport;
            // Standard mode
            IMPORT_STANDARD_MODE recipeStandardMode = IMPORT_STANDARD_MODE.TAKE_STANDARD_FROM_SOURCE;
            // Checked in the same order as the load switch. TAKE_STANDARD_FROM_SOURCE is stored
            // when no radio is ticked.
            if (checkEditStandardFromSourceOrCreate.Checked)
            {
                recipeStandardMode = IMPORT_STANDARD_MODE.TAKE_STANDARD_FROM_SOURCE_OR_CREATE_STANDARD_BY_PREDICTION;
            }
            else if (checkEditStandardTargetFromSource.Checked)
            {
                recipeStandardMode = IMPORT_STANDARD_MODE.TAKE_STANDARD_FROM_SOURCE;
            }
            else if (checkEditCreateStandardByPrediction.Checked)
            {
                recipeStandardMode = IMPORT_STANDARD_MODE.CREATE_STANDARD_BY_PREDICTION;
            }
            else if (checkEditNoStandard.Checked)
            {
                recipeStandardMode = IMPORT_STANDARD_MODE.NO_STANDARD;
            }
            else if (checkEditStandardOptional.Checked)
            {
                recipeStandardMode = IMPORT_STANDARD_MODE.STANDARD_OPTIONAL;
            }
            settings.ImportRecipeStandardMode = recipeStandardMode;
            // Amount Mode
            IMPORT_AMOUNT_MODE amountMode = IMPORT_AMOUNT_MODE.CONSIDER_FORMULARION_PARAMETERS;
            // CONSIDER_FORMULARION_PARAMETERS wins when neither amount radio is ticked, as well as
            // when it is ticked explicitly.
            if (checkEditConsiderFormulationParameters.Checked)
            {
                amountMode = IMPORT_AMOUNT_MODE.CONSIDER_FORMULARION_PARAMETERS;
            }
            else if (checkEditIgnoreFormulationParameters.Checked)
            {
                amountMode = IMPORT_AMOUNT_MODE.IGNORE_FORMULARION_PARAMETERS;
            }
            settings.ImportRecipeAmountMode = amountMode;
            settings.ImportRecipeUseOpticalDataForPrediction = this.checkEditUseOpticalData.Checked;
            settings.ImportRecipeCorrect = this.checkEditCorrectRecipe.Checked;

            // Persists everything set above, together with values some handlers wrote straight
            // into UserSettings.Instance: the export type, provider, connection string and header
            // or footer XSLT path.
            settings.Save();
        }

        /// <summary>
        /// Nothing is saved here. Values that handlers already wrote straight into
        /// UserSettings.Instance stay in the in-memory singleton, and they are persisted by the
        /// next Save() anywhere.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Shared browse handler for the recipe, sample and QC job export file editors. It derives
        /// the start folder and file name from the editor's current path and writes the chosen path
        /// back only on OK.
        /// </summary>
        private void buttonEditExportFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            SaveFileDialog dlgFile = new SaveFileDialog();
            ButtonEdit edtName = (ButtonEdit)sender;

            try
            {
                // An empty value means no start folder. A path GetDirectoryName rejects is caught
                // below and also gives an empty folder.
                if (string.IsNullOrWhiteSpace(edtName.EditValue.ToString()))
                    dlgFile.InitialDirectory = "";
                else
                    dlgFile.InitialDirectory = Path.GetDirectoryName(edtName.EditValue.ToString());
            }
            catch
            {
                dlgFile.InitialDirectory = "";
            }
            dlgFile.FileName = Path.GetFileName(edtName.EditValue.ToString());
            dlgFile.ValidateNames = true;
            dlgFile.Title = Lit.GetLiteral("EXPORT_FILE_NAME");
            dlgFile.Filter = Lit.GetLiteral("EXPORT_FILEMASK");
            // FilterIndex is one-based, so 2 selects the second description/pattern pair of the
            // localized EXPORT_FILEMASK string.
            dlgFile.FilterIndex = 2;
            dlgFile.DefaultExt = "*.xml";
            dlgFile.AddExtension = true;
            dlgFile.CheckPathExists = true;
            // A file that does not exist yet may be chosen and no overwrite prompt appears; only
            // the path is stored, not a file created.
            dlgFile.CheckFileExists = false;
            dlgFile.OverwritePrompt = false;
            if (DialogResult.OK == dlgFile.ShowDialog(this))
            {
                edtName.EditValue = dlgFile.FileName;
            }
        }

        /// <summary>
        /// Browse handler for the recipe and sample import file editors. It keeps the old value
        /// when the dialog is cancelled, because GetImportFile then returns null.
        /// </summary>
        private void buttonEditImportFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ButtonEdit edtName = (ButtonEdit)sender;
            // The direct string cast works because Load stored strings in these editors. A null
            // EditValue is passed on as null and handled inside GetImportFile.
            string newPath = GetImportFile((string)edtName.EditValue);
            if (newPath != null)
            {
                edtName.EditValue = newPath;
            }
        }

        /// <summary>
        /// Opens a file-open dialog seeded from a full path, despite the parameter name, and
        /// returns the chosen file or null on cancel. Default extension and filter index follow the
        /// stored sample import format.
        /// </summary>
        public static string GetImportFile(string initialDirectory)
        {
            OpenFileDialog dlgFile = new OpenFileDialog();
            try
            {
                // GetDirectoryName can throw on an empty or malformed path. The catch falls back
                // to an empty start folder.
                dlgFile.InitialDirectory = Path.GetDirectoryName(initialDirectory ?? "");
            }
            catch
            {
                dlgFile.InitialDirectory = "";
            }
            dlgFile.FileName = Path.GetFileName(initialDirectory ?? "");
            dlgFile.ValidateNames = true;
            dlgFile.Title = Lit.GetLiteral("IMPORT_FILE_NAME");
            dlgFile.Filter = Lit.GetLiteral("IMPORT_STANDARD_FILEMASK");
            // Maps format to filter index: SPREADSHEET uses 5 (*.xls), XML 2 (*.xml), CSV 3
            // (*.csv), and FIX_NUMBER_OF_LINES and TAGGED share 4 (*.txt). Any other format keeps
            // the dialog defaults.
            switch (UserSettings.Instance.ImportSampleFormat)
            {
                case IMPORT_FORMATS.SPREADSHEET:
                    dlgFile.DefaultExt = "*.xls";
                    dlgFile.FilterIndex = 5;
                    break;
                case IMPORT_FORMATS.XML:
                    dlgFile.DefaultExt = "*.xml";
                    dlgFile.FilterIndex = 2;
                    break;
                case IMPORT_FORMATS.CSV:
                    dlgFile.DefaultExt = "*.csv";
                    dlgFile.FilterIndex = 3;
                    break;
                case IMPORT_FORMATS.FIX_NUMBER_OF_LINES:
                case IMPORT_FORMATS.TAGGED:
                    dlgFile.DefaultExt = "*.txt";
                    dlgFile.FilterIndex = 4;
                    break;
            }
            dlgFile.CheckPathExists = true;
            dlgFile.CheckFileExists = false;
            // Shown without an owner window, unlike the instance handlers that pass this.
            if (dlgFile.ShowDialog() == DialogResult.OK)
            {
                return dlgFile.FileName;
            }
            return null;
        }

        /// <summary>
        /// Style sheet browse handler attached in the designer to several editors, including the
        /// sample import and export, recipe export and QC job export style sheet fields. After a
        /// pick, the sample import settings are reloaded only if ImportExportSettings reports it
        /// read them from the chosen file.
        /// </summary>
        private void sampleImportStyleSheet_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            string newPath = GetStyleSheet(((ButtonEdit)sender).EditValue.ToString());
            if (newPath != null)
            {
                ((ButtonEdit)sender).EditValue = newPath;
                // On success, the stored sample import settings have changed, so
                // LoadSampleImportSettings re-fills standardImportOptionsControl to show them.
                if (ImportExportSettings.LoadSampleImportSettingsFromStyleSheet(newPath))
                {
                    LoadSampleImportSettings();
                }
            }
        }

        /// <summary>
        /// Opens an open dialog for an existing XSLT file. Because CheckFileExists is true, a
        /// non-null result names a file that existed when the dialog closed; cancel returns null.
        /// </summary>
        public static string GetStyleSheet(string initialDirectory)
        {
            OpenFileDialog dlgFile = new OpenFileDialog();
            try
            {
                // A blank current value means no start folder. Otherwise the folder comes from the
                // path, and an invalid path falls back to empty in the catch.
                if (string.IsNullOrWhiteSpace(initialDirectory))
                    dlgFile.InitialDirectory = "";
                else
                    dlgFile.InitialDirectory = Path.GetDirectoryName(initialDirectory);
            }
            catch
            {
                dlgFile.InitialDirectory = "";
            }
            dlgFile.FileName = Path.GetFileName(initialDirectory ?? "");
            dlgFile.ValidateNames = true;
            dlgFile.CheckFileExists = true;
            dlgFile.Title = Lit.GetLiteral("IMPORT_STYLESHEET_FILE_NAME");
            dlgFile.Filter = Lit.GetLiteral("STYLESHEET_FILEMASK");
            dlgFile.FilterIndex = 2;
            dlgFile.DefaultExt = "*.xslt";
            dlgFile.CheckPathExists = true;
            if (dlgFile.ShowDialog() == DialogResult.OK)
            {
                return dlgFile.FileName;
            }
            return null;
        }

        /// <summary>
        /// Recipe import style sheet browse: the same dialog setup as GetStyleSheet but owned by
        /// this form. After OK, the recipe settings are reloaded from the sheet and
        /// recipeImportOptionsControl is refreshed.
        /// </summary>
        private void buttonEditImportStyleSheet_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            OpenFileDialog dlgFile = new OpenFileDialog();
            try
            {
                // There is no blank check here. An empty value makes GetDirectoryName throw where
                // it does, and the catch turns that into an empty start folder.
                dlgFile.InitialDirectory = Path.GetDirectoryName(((ButtonEdit)sender).EditValue.ToString());
            }
            catch
            {
                dlgFile.InitialDirectory = "";
            }
            dlgFile.FileName = Path.GetFileName(((ButtonEdit)sender).EditValue.ToString());
            dlgFile.ValidateNames = true;
            dlgFile.CheckFileExists = true;
            dlgFile.Title = Lit.GetLiteral("IMPORT_STYLESHEET_FILE_NAME");
            dlgFile.Filter = Lit.GetLiteral("STYLESHEET_FILEMASK");
            dlgFile.FilterIndex = 2;
            dlgFile.DefaultExt = "*.xslt";
            dlgFile.CheckPathExists = true;
            if (DialogResult.OK == dlgFile.ShowDialog(this))
            {
                ((ButtonEdit)sender).EditValue = dlgFile.FileName;
                if (ImportExportSettings.LoadRecipeImportSettingsFromStyleSheet(dlgFile.FileName))
                {
                    LoadRecipeImportSettings();
                }
            }
        }

        /// <summary>
        /// Tests a SQL Server-authentication connection using the four QC job database editors and
        /// reports the outcome through localized message keys. It relies on
        /// databaseConnectionService having been resolved in the constructor.
        /// </summary>
        private void buttonCheckDbConnection_Click(object sender, EventArgs e)
        {
            if (databaseConnectionService.CheckConnection(this.textEditQCJobServer.EditValue.ToString(),
                                                          this.textEditQCJobDatabase.EditValue.ToString(),
                                                          this.textEditQCJobDbUserId.EditValue.ToString(),
                                                          this.textEditQCJobDbPassword.EditValue.ToString(),
                                                          DatabaseConnectionTypeSafe.SqlServerAuthentication,
                                                          false,false,DbSchema.DefaultSchema))
                MessageBoxHelper.Instance.Information("DATABASE_CONNECTION_SUCCESSFUL");
            else
                MessageBoxHelper.Instance.Warning("LOGON_FAILED");
        }

        /// <summary>
        /// Enables the database editors and the test button with the check edit. Ticking it also
        /// unticks the web-service export, whose handler then disables the URL, client id and
        /// timeout editors without re-entering here, because it only acts on a tick.
        /// </summary>
        private void checkEditDirectDbInsert_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit chk = (CheckEdit)sender;
            this.textEditQCJobServer.Enabled = chk.Checked;
            this.textEditQCJobDatabase.Enabled = chk.Checked;
            this.textEditQCJobDbUserId.Enabled = chk.Checked;
            this.textEditQCJobDbPassword.Enabled = chk.Checked;
            this.simpleButtonCheckDbConnection.Enabled = chk.Checked;
            if (chk.Checked)
            {
                this.checkEditExportWs.Checked = false;
            }
        }

        /// <summary>
        /// Handles CheckedChanged for both export-type radios, so it runs for the one being
        /// unticked as well. The current state decides the result, and when neither is ticked
        /// nothing changes.
        /// </summary>
        private void checkEditRecipeExport_CheckedChanged(object sender, EventArgs e)
        {
            if (checkEditRecipeExportFile.Checked)
            {
                // ExportType is written straight into UserSettings.Instance. SaveImportSettings
                // never writes it, so this is how the choice reaches Save(), and it remains in
                // memory even after Cancel.
                UserSettings.Instance.ExportType = EXPORT_TYPE.FILE;
                this.buttonEditExportFile.Visible = true;
                this.labelRecipeExportFile.Visible = true;
                this.buttonEditExportConnectionString.Visible = false;
                this.labelRecipeExportDBConnectionString.Visible = false;
            }
            else if (checkEditRecipeExportDB.Checked)
            {
                UserSettings.Instance.ExportType = EXPORT_TYPE.DB_TABLE;
                this.buttonEditExportFile.Visible = false;
                this.labelRecipeExportFile.Visible = false;
                this.buttonEditExportConnectionString.Visible = true;
                this.labelRecipeExportDBConnectionString.Visible = true;
            }
        }

        /// <summary>
        /// Opens the connection string builder seeded with the stored provider and the editor's
        /// text. On OK, the provider and string go straight into UserSettings and the string into
        /// the editor, which SaveImportSettings copies again.
        /// </summary>
        private void buttonEditExportConnectionString_ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using (var frm = new ConnectionStringBuilderForm() { Provider = DbProvider.FromNamespaceOrDefault(UserSettings.Instance.ExportProvider), ConnectionString = this.buttonEditExportConnectionString.EditValue.ToString() })
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    UserSettings.Instance.ExportProvider = frm.Provider.Namespace;
                    UserSettings.Instance.ExportConnectionString = frm.ConnectionString;
                    this.buttonEditExportConnectionString.EditValue = frm.ConnectionString;
                }
            }
        }

        /// <summary>
        /// Saves first because ImporterExporter reads its configuration from the persisted settings
        /// rather than from this form. The progress bar is handed over for progress display, and
        /// the result is shown in a modal report form.
        /// </summary>
        private void simpleButtonTestImport_Click(object sender, EventArgs e)
        {
            SaveImportSettings();
            ImporterExporter importerExporter = new ImporterExporter();
            new ImportExportReportForm(importerExporter.TestSampleImport(this.progressBarControlTestImport)).ShowDialog();
        }

        private void simpleButtonTestRecipeImport_Click(object sender, EventArgs e)
        {
            SaveImportSettings();
            ImporterExporter importerExporter = new ImporterExporter();
            new ImportExportReportForm(importerExporter.TestRecipeImport(this.progressBarControlTestRecipeImport)).ShowDialog();
        }

        /// <summary>
        /// Enables the URL, client id and timeout editors with the check edit. Ticking it unticks
        /// the direct database check edit, which that handler answers by disabling the database
        /// editors.
        /// </summary>
        private void checkEditExportWs_CheckedChanged(object sender, EventArgs e)
        {
            this.textEditWsUrl.Enabled = this.checkEditExportWs.Checked;
            this.textEditClientId.Enabled = this.checkEditExportWs.Checked;
            this.textEditTimeout.Enabled = this.checkEditExportWs.Checked;
            if (this.checkEditExportWs.Checked)
            {
                this.checkEditDirectDbInsert.Checked = false;
            }
        }

        /// <summary>
        /// Index 0 shows the doublet and production-detail options and the file/database choice,
        /// and hides the header and footer XSLT editors. Index 1 does the reverse and forces the
        /// file-path editor visible with the connection string hidden. For example, switching to 1
        /// hides both export-type radios, so the editor that index 0 last showed is replaced by the
        /// file editor.
        /// </summary>
        private void radioGroupBigData_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool showPreview = (this.radioGroupBigData.SelectedIndex == 0);
            this.checkEditIgnoreRecipeExpDoublets.Visible = showPreview;
            this.labelControlIgnoreDoublets.Visible = showPreview;
            this.checkEditIncludeProductionDetails.Visible = showPreview;
            this.labelControlIncludeProdutionDetails.Visible = showPreview;
            this.checkEditRecipeExportDB.Visible = showPreview;
            this.checkEditRecipeExportFile.Visible = showPreview;
            if (showPreview)
            {
                // Re-applies the file or connection-string visibility for the ticked export-type
                // radio. As a side effect it writes ExportType into UserSettings.
                checkEditRecipeExport_CheckedChanged(null, null);
            }
            this.buttonEditRecipeExportHeaderXslt.Visible = !showPreview;
            this.labelControlRecipeExportHeader.Visible = !showPreview;
            this.buttonEditRecipeExportFooterXslt.Visible = !showPreview;
            this.labelControlRecipeExportFooter.Visible = !showPreview;
            if (!showPreview)
            {
                this.buttonEditExportFile.Visible = true;
                this.labelRecipeExportFile.Visible = true;
                this.buttonEditExportConnectionString.Visible = false;
                this.labelRecipeExportDBConnectionString.Visible = false;
            }
           
        }

        /// <summary>
        /// Picks a header XSLT through GetStyleSheet. When the file exists the editor shows it, and
        /// SaveImportSettings copies it to ExportRecipeHeaderXslt. Otherwise the path goes straight
        /// into UserSettings and the editor is unchanged. Cancel does nothing.
        /// </summary>
        private void buttonEditRecipeExportHeaderXslt_ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            string newPath = GetStyleSheet(((ButtonEdit)sender).EditValue.ToString());
            if (newPath != null)
            {
                if (!File.Exists(newPath))
                {
                    UserSettings.Instance.ExportRecipeHeaderXslt = newPath;   
                }
                else
                {
                    ((ButtonEdit)sender).EditValue = newPath;
                }
            }
        }

        /// <summary>
        /// Footer counterpart of the header handler, with the same branch rules applied to
        /// ExportRecipeFooterXslt.
        /// </summary>
        private void buttonEditRecipeExportFooterXslt_ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            string newPath = GetStyleSheet(((ButtonEdit)sender).EditValue.ToString());
            if (newPath != null)
            {
                if (!File.Exists(newPath))
                {
                    UserSettings.Instance.ExportRecipeFooterXslt = newPath;  
                }
                else
                {
                    ((ButtonEdit)sender).EditValue = newPath;
                }
            }
            
        }

        /// <summary>
        /// QC job import style sheet browse. After OK, the editor takes the path and the QC job
        /// settings are reloaded from the sheet, with qcJobImportOptionsControl refreshed only when
        /// that load reports success.
        /// </summary>
        private void buttonEditImportQcStyleSheet_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            OpenFileDialog dlgFile = new OpenFileDialog();
            try
            {
                string value = ((ButtonEdit)sender).EditValue.ToString();
                if (string.IsNullOrWhiteSpace(value))
                    dlgFile.InitialDirectory = "";
                else
                    dlgFile.InitialDirectory = Path.GetDirectoryName(value);
            }
            catch
            {
                dlgFile.InitialDirectory = "";
            }
            dlgFile.FileName = Path.GetFileName(((ButtonEdit)sender).EditValue.ToString());
            dlgFile.ValidateNames = true;
            dlgFile.CheckFileExists = true;
            dlgFile.Title = Lit.GetLiteral("IMPORT_STYLESHEET_FILE_NAME");
            dlgFile.Filter = Lit.GetLiteral("STYLESHEET_FILEMASK");
            dlgFile.FilterIndex = 2;
            dlgFile.DefaultExt = "*.xslt";
            dlgFile.CheckPathExists = true;
            if (DialogResult.OK == dlgFile.ShowDialog(this))
            {
                ((ButtonEdit)sender).EditValue = dlgFile.FileName;
                if (ImportExportSettings.LoadQcJobImportSettingsFromStyleSheet(dlgFile.FileName))
                {
                    LoadQcJobImportSettings();
                }
            }
        }


        /// <summary>
        /// Browse handler for the QC job import file. The editor keeps its value when
        /// GetQcJobImportFile returns null on cancel.
        /// </summary>
        private void buttonEditImportQcFile_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            ButtonEdit edtName = (ButtonEdit)sender;
            string newPath = GetQcJobImportFile((string)edtName.EditValue);
            if (newPath != null)
            {
                edtName.EditValue = newPath;
            }
        }

        /// <summary>
        /// Same dialog as GetImportFile, with two differences: a blank path is handled before
        /// GetDirectoryName is called, and the default extension and filter index follow
        /// ImportQcJobFormat.
        /// </summary>
        public static string GetQcJobImportFile(string initialDirectory)
        {
            OpenFileDialog dlgFile = new OpenFileDialog();
            try
            {
                string value = initialDirectory;
                if (string.IsNullOrWhiteSpace(value))
                    dlgFile.InitialDirectory = "";
                else
                    dlgFile.InitialDirectory = Path.GetDirectoryName(value);
            }
            catch
            {
                dlgFile.InitialDirectory = "";
            }
            dlgFile.FileName = Path.GetFileName(initialDirectory ?? "");
            dlgFile.ValidateNames = true;
            dlgFile.Title = Lit.GetLiteral("IMPORT_FILE_NAME");
            dlgFile.Filter = Lit.GetLiteral("IMPORT_STANDARD_FILEMASK");
            // Uses the same format-to-filter table as GetImportFile. For example, CSV gives *.csv
            // with filter 3, and TAGGED gives *.txt with filter 4.
            switch (UserSettings.Instance.ImportQcJobFormat)
            {
                case IMPORT_FORMATS.SPREADSHEET:
                    dlgFile.DefaultExt = "*.xls";
                    dlgFile.FilterIndex = 5;
                    break;
                case IMPORT_FORMATS.XML:
                    dlgFile.DefaultExt = "*.xml";
                    dlgFile.FilterIndex = 2;
                    break;
                case IMPORT_FORMATS.CSV:
                    dlgFile.DefaultExt = "*.csv";
                    dlgFile.FilterIndex = 3;
                    break;
                case IMPORT_FORMATS.FIX_NUMBER_OF_LINES:
                case IMPORT_FORMATS.TAGGED:
                    dlgFile.DefaultExt = "*.txt";
                    dlgFile.FilterIndex = 4;
                    break;
            }
            dlgFile.CheckPathExists = true;
            dlgFile.CheckFileExists = false;
            if (dlgFile.ShowDialog() == DialogResult.OK)
            {
                return dlgFile.FileName;
            }
            return null;
        }

        /// <summary>
        /// Saves first so the QC job test import reads the on-screen settings, then shows
        /// TestXmlToQcJob's result in a modal report form.
        /// </summary>
        private void simpleButtonQcTestImport_Click(object sender, EventArgs e)
        {
            SaveImportSettings();
            ImporterExporter importerExporter = new ImporterExporter();
            new ImportExportReportForm(importerExporter.TestXmlToQcJob(this.qcJobProgressBarControl)).ShowDialog();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Releases the designer component container when disposing. The base call then tears down
        /// the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportImportConfigForm));
            this.labelRecipeExportFile = new DevExpress.XtraEditors.LabelControl();
            this.labelRecipeExportDBConnectionString = new DevExpress.XtraEditors.LabelControl();
            this.labelControlIgnoreDoublets = new DevExpress.XtraEditors.LabelControl();
            this.labelControlIncludeProdutionDetails = new DevExpress.XtraEditors.LabelControl();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.buttonEditExportSampleFile = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonEditExportSampleStyleSheet = new DevExpress.XtraEditors.ButtonEdit();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageStandards = new DevExpress.XtraTab.XtraTabPage();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonTestImport = new DevExpress.XtraEditors.SimpleButton();
            this.progressBarControlTestImport = new DevExpress.XtraEditors.ProgressBarControl();
            this.standardImportOptionsControl = new Selratia.ImportExportUI.ImportOptionsControl();
            this.buttonEditImportSampleStyleSheet = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonEditImportSampleFile = new DevExpress.XtraEditors.ButtonEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.groupControlExportSettings = new DevExpress.XtraEditors.GroupControl();
            this.checkEditExportDependentStandards = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditExportMasterStandards = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditExportMasterAndDependent = new DevExpress.XtraEditors.CheckEdit();
            this.tabPageRecipes = new DevExpress.XtraTab.XtraTabPage();
            this.groupControlExport = new DevExpress.XtraEditors.GroupControl();
            this.checkEditRecipeExportDB = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditRecipeExportFile = new DevExpress.XtraEditors.CheckEdit();
            this.buttonEditExportConnectionString = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonEditExportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.radioGroupBigData = new DevExpress.XtraEditors.RadioGroup();
            this.checkEditIncludeProductionDetails = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditIgnoreRecipeExpDoublets = new DevExpress.XtraEditors.CheckEdit();
            this.buttonEditExportStyleSheet = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControlRecipeExportFooter = new DevExpress.XtraEditors.LabelControl();
            this.labelControlRecipeExportHeader = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditRecipeExportHeaderXslt = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonEditRecipeExportFooterXslt = new DevExpress.XtraEditors.ButtonEdit();
            this.groupControlImport = new DevExpress.XtraEditors.GroupControl();
            this.colibriGroupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.checkEditIgnoreFormulationParameters = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlAmount = new DevExpress.XtraEditors.LabelControl();
            this.checkEditConsiderFormulationParameters = new DevExpress.XtraEditors.CheckEdit();
            this.groupControlDataSettings = new DevExpress.XtraEditors.GroupControl();
            this.checkEditStandardOptional = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditNoStandard = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUseOpticalData = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlPrediction = new DevExpress.XtraEditors.LabelControl();
            this.checkEditCreateStandardByPrediction = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditStandardFromSourceOrCreate = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlStandard = new DevExpress.XtraEditors.LabelControl();
            this.checkEditStandardTargetFromSource = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButtonTestRecipeImport = new DevExpress.XtraEditors.SimpleButton();
            this.progressBarControlTestRecipeImport = new DevExpress.XtraEditors.ProgressBarControl();
            this.recipeImportOptionsControl = new Selratia.ImportExportUI.ImportOptionsControl();

            this.buttonEditImportFile = new DevExpress.XtraEditors.ButtonEdit();

            this.buttonEditImportStyleSheet = new DevExpress.XtraEditors.ButtonEdit();
            this.tabPageQCJobs = new DevExpress.XtraTab.XtraTabPage();
            this.colibriGroupControlImport = new DevExpress.XtraEditors.GroupControl();
            this.colibriGroupControlLimit = new DevExpress.XtraEditors.GroupControl();
            this.checkEditQcJobLimitFromTemplate = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditQcJobLimitFromFile = new DevExpress.XtraEditors.CheckEdit();
            this.colibriGroupControlStandard = new DevExpress.XtraEditors.GroupControl();
            this.checkEditQcJobStdFromDb = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditQcJobStdFromSource = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButtonQcTestImport = new DevExpress.XtraEditors.SimpleButton();
            this.qcJobProgressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            this.qcJobImportOptionsControl = new Selratia.ImportExportUI.ImportOptionsControl();
            DevExpress.XtraEditors.LabelControl labelControlQcStyleSheet = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControlQcFile = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditImportQcFile = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonEditImportQcStyleSheet = new DevExpress.XtraEditors.ButtonEdit();
            this.groupControlExportToWs = new DevExpress.XtraEditors.GroupControl();
            this.textEditTimeout = new DevExpress.XtraEditors.TextEdit();
            DevExpress.XtraEditors.LabelControl labelTimeout = new DevExpress.XtraEditors.LabelControl();
            this.textEditClientId = new DevExpress.XtraEditors.TextEdit();
            this.textEditWsUrl = new DevExpress.XtraEditors.TextEdit();
            this.checkEditExportWs = new DevExpress.XtraEditors.CheckEdit();
            DevExpress.XtraEditors.LabelControl labelWsUrl = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonCheckDbConnection = new DevExpress.XtraEditors.SimpleButton();
            this.textEditQCJobDbPassword = new DevExpress.XtraEditors.TextEdit();
            this.textEditQCJobDbUserId = new DevExpress.XtraEditors.TextEdit();
            this.textEditQCJobDatabase = new DevExpress.XtraEditors.TextEdit();
            this.textEditQCJobServer = new DevExpress.XtraEditors.TextEdit();
            DevExpress.XtraEditors.LabelControl label6 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label8 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditDirectDbInsert = new DevExpress.XtraEditors.CheckEdit();
            DevExpress.XtraEditors.LabelControl label4 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label3 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label2 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            DevExpress.XtraEditors.LabelControl label5 = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditExportQCJobFile = new DevExpress.XtraEditors.ButtonEdit();
            DevExpress.XtraEditors.LabelControl label7 = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditExportQCJobStysheet = new DevExpress.XtraEditors.ButtonEdit();
            DevExpress.XtraEditors.LabelControl label14 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label13 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label11 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label12 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label10 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label15 = new DevExpress.XtraEditors.LabelControl();
            this.checkDebugMode = new DevExpress.XtraEditors.CheckEdit();
            this.colibriGroupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.checkEditCorrectRecipe = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportSampleFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportSampleStyleSheet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.tabPageStandards.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlTestImport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportSampleStyleSheet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportSampleFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlExportSettings)).BeginInit();
            this.groupControlExportSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportDependentStandards.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportMasterStandards.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportMasterAndDependent.Properties)).BeginInit();
            this.tabPageRecipes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlExport)).BeginInit();
            this.groupControlExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeExportDB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeExportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportConnectionString.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupBigData.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIncludeProductionDetails.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIgnoreRecipeExpDoublets.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportStyleSheet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditRecipeExportHeaderXslt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditRecipeExportFooterXslt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlImport)).BeginInit();
            this.groupControlImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControl1)).BeginInit();
            this.colibriGroupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIgnoreFormulationParameters.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditConsiderFormulationParameters.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDataSettings)).BeginInit();
            this.groupControlDataSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStandardOptional.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditNoStandard.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseOpticalData.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCreateStandardByPrediction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStandardFromSourceOrCreate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStandardTargetFromSource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlTestRecipeImport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportStyleSheet.Properties)).BeginInit();
            this.tabPageQCJobs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlImport)).BeginInit();
            this.colibriGroupControlImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlLimit)).BeginInit();
            this.colibriGroupControlLimit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditQcJobLimitFromTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditQcJobLimitFromFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlStandard)).BeginInit();
            this.colibriGroupControlStandard.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditQcJobStdFromDb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditQcJobStdFromSource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.qcJobProgressBarControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportQcFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportQcStyleSheet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlExportToWs)).BeginInit();
            this.groupControlExportToWs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTimeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditClientId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditWsUrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportWs.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
            this.groupControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditQCJobDbPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditQCJobDbUserId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditQCJobDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditQCJobServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDirectDbInsert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportQCJobFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportQCJobStysheet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDebugMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControl2)).BeginInit();
            this.colibriGroupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrectRecipe.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            //
            // label8
            //
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            //
            // labelWsUrl
            //
            resources.ApplyResources(labelWsUrl, "labelWsUrl");
            labelWsUrl.Name = "labelWsUrl";
            //
            // labelControl4
            //
            resources.ApplyResources(labelControl4, "labelControl4");
            labelControl4.Name = "labelControl4";
            // 
            // labelTimeout
            // 
            resources.ApplyResources(labelTimeout, "labelTimeout");
            labelTimeout.Name = "labelTimeout";
            // 
            // labelControlQcStyleSheet
            // 
            resources.ApplyResources(labelControlQcStyleSheet, "labelControlQcStyleSheet");
            labelControlQcStyleSheet.Name = "labelControlQcStyleSheet";
            // 
            // labelControlQcFile
            // 
            resources.ApplyResources(labelControlQcFile, "labelControlQcFile");
            labelControlQcFile.Name = "labelControlQcFile";
            //
            // labelRecipeExportFile
            // 
            resources.ApplyResources(this.labelRecipeExportFile, "labelRecipeExportFile");
            this.labelRecipeExportFile.Name = "labelRecipeExportFile";
            // 
            // labelRecipeExportDBConnectionString
            // 
            resources.ApplyResources(this.labelRecipeExportDBConnectionString, "labelRecipeExportDBConnectionString");
            this.labelRecipeExportDBConnectionString.Name = "labelRecipeExportDBConnectionString";
            // 
            // labelControlIgnoreDoublets
            // 
            resources.ApplyResources(this.labelControlIgnoreDoublets, "labelControlIgnoreDoublets");
            this.labelControlIgnoreDoublets.Name = "labelControlIgnoreDoublets";
            // 
            // labelControlIncludeProdutionDetails
            // 
            resources.ApplyResources(this.labelControlIncludeProdutionDetails, "labelControlIncludeProdutionDetails");
            this.labelControlIncludeProdutionDetails.Name = "labelControlIncludeProdutionDetails";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonEditExportSampleFile
            // 
            resources.ApplyResources(this.buttonEditExportSampleFile, "buttonEditExportSampleFile");
            this.buttonEditExportSampleFile.Name = "buttonEditExportSampleFile";
            this.buttonEditExportSampleFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditExportSampleFile.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditExportFile_ButtonClick);
            // 
            // buttonEditExportSampleStyleSheet
            // 
            resources.ApplyResources(this.buttonEditExportSampleStyleSheet, "buttonEditExportSampleStyleSheet");
            this.buttonEditExportSampleStyleSheet.Name = "buttonEditExportSampleStyleSheet";
            this.buttonEditExportSampleStyleSheet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditExportSampleStyleSheet.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.sampleImportStyleSheet_ButtonClick);
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.tabPageStandards;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageStandards,
            this.tabPageRecipes,
            this.tabPageQCJobs});
            // 
            // tabPageStandards
            // 
            this.tabPageStandards.Controls.Add(this.groupControl2);
            this.tabPageStandards.Controls.Add(this.groupControl1);
            this.tabPageStandards.Name = "tabPageStandards";
            resources.ApplyResources(this.tabPageStandards, "tabPageStandards");
            // 
            // groupControl2
            // 
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.Controls.Add(this.simpleButtonTestImport);
            this.groupControl2.Controls.Add(this.progressBarControlTestImport);
            this.groupControl2.Controls.Add(this.standardImportOptionsControl);
            this.groupControl2.Controls.Add(label4);
            this.groupControl2.Controls.Add(label3);
            this.groupControl2.Controls.Add(this.buttonEditImportSampleStyleSheet);
            this.groupControl2.Controls.Add(this.buttonEditImportSampleFile);
            this.groupControl2.Name = "groupControl2";
            // 
            // simpleButtonTestImport
            // 
            resources.ApplyResources(this.simpleButtonTestImport, "simpleButtonTestImport");
            this.simpleButtonTestImport.Name = "simpleButtonTestImport";
            this.simpleButtonTestImport.Click += new System.EventHandler(this.simpleButtonTestImport_Click);
            // 
            // progressBarControlTestImport
            // 
            resources.ApplyResources(this.progressBarControlTestImport, "progressBarControlTestImport");
            this.progressBarControlTestImport.Name = "progressBarControlTestImport";
            // 
            // standardImportOptionsControl
            // 
            resources.ApplyResources(this.standardImportOptionsControl, "standardImportOptionsControl");
            this.standardImportOptionsControl.DeleteFileAfterImport = false;
            this.standardImportOptionsControl.ElementSeparator = "";
            this.standardImportOptionsControl.IgnoreLines = 0;
            this.standardImportOptionsControl.ImportFormat = Selratia.Domain.Constants.IMPORT_FORMATS.XML;
            this.standardImportOptionsControl.ImportOptions = Selratia.Domain.Constants.IMPORT_OPTIONS.IMPORT_NEW_UPDATE_EXISTING;
            this.standardImportOptionsControl.LineSeparator = ",";
            this.standardImportOptionsControl.MainElements = "";
            this.standardImportOptionsControl.Name = "standardImportOptionsControl";
            this.standardImportOptionsControl.NumberOfLines = 1;
            this.standardImportOptionsControl.UseFirstLine = false;
            // 
            // buttonEditImportSampleStyleSheet
            // 
            resources.ApplyResources(this.buttonEditImportSampleStyleSheet, "buttonEditImportSampleStyleSheet");
            this.buttonEditImportSampleStyleSheet.Name = "buttonEditImportSampleStyleSheet";
            this.buttonEditImportSampleStyleSheet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditImportSampleStyleSheet.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.sampleImportStyleSheet_ButtonClick);
            // 
            // buttonEditImportSampleFile
            // 
            resources.ApplyResources(this.buttonEditImportSampleFile, "buttonEditImportSampleFile");
            this.buttonEditImportSampleFile.Name = "buttonEditImportSampleFile";
            this.buttonEditImportSampleFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditImportSampleFile.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditImportFile_ButtonClick);
            // 
            // groupControl1
            // 
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.groupControlExportSettings);
            this.groupControl1.Controls.Add(this.buttonEditExportSampleStyleSheet);
            this.groupControl1.Controls.Add(label6);
            this.groupControl1.Controls.Add(this.buttonEditExportSampleFile);
            this.groupControl1.Controls.Add(label8);
            this.groupControl1.Name = "groupControl1";
            // 
            // groupControlExportSettings
            // 
            this.groupControlExportSettings.Controls.Add(this.checkEditExportDependentStandards);
            this.groupControlExportSettings.Controls.Add(this.checkEditExportMasterStandards);
            this.groupControlExportSettings.Controls.Add(this.checkEditExportMasterAndDependent);
            resources.ApplyResources(this.groupControlExportSettings, "groupControlExportSettings");
            this.groupControlExportSettings.Name = "groupControlExportSettings";
            // 
            // checkEditExportDependentStandards
            // 
            resources.ApplyResources(this.checkEditExportDependentStandards, "checkEditExportDependentStandards");
            this.checkEditExportDependentStandards.Name = "checkEditExportDependentStandards";
            this.checkEditExportDependentStandards.Properties.Caption = resources.GetString("checkEditExportDependentStandards.Properties.Caption");
            this.checkEditExportDependentStandards.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditExportDependentStandards.Properties.RadioGroupIndex = 5;
            this.checkEditExportDependentStandards.TabStop = false;
            // 
            // checkEditExportMasterStandards
            // 
            resources.ApplyResources(this.checkEditExportMasterStandards, "checkEditExportMasterStandards");
            this.checkEditExportMasterStandards.Name = "checkEditExportMasterStandards";
            this.checkEditExportMasterStandards.Properties.Caption = resources.GetString("checkEditExportMasterStandards.Properties.Caption");
            this.checkEditExportMasterStandards.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditExportMasterStandards.Properties.RadioGroupIndex = 5;
            // 
            // checkEditExportMasterAndDependent
            // 
            resources.ApplyResources(this.checkEditExportMasterAndDependent, "checkEditExportMasterAndDependent");
            this.checkEditExportMasterAndDependent.Name = "checkEditExportMasterAndDependent";
            this.checkEditExportMasterAndDependent.Properties.Caption = resources.GetString("checkEditExportMasterAndDependent.Properties.Caption");
            this.checkEditExportMasterAndDependent.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditExportMasterAndDependent.Properties.RadioGroupIndex = 5;
            this.checkEditExportMasterAndDependent.TabStop = false;
            // 
            // tabPageRecipes
            // 
            this.tabPageRecipes.Controls.Add(this.groupControlExport);
            this.tabPageRecipes.Controls.Add(this.groupControlImport);
            this.tabPageRecipes.Name = "tabPageRecipes";
            resources.ApplyResources(this.tabPageRecipes, "tabPageRecipes");
            // 
            // groupControlExport
            // 
            resources.ApplyResources(this.groupControlExport, "groupControlExport");
            this.groupControlExport.Controls.Add(this.checkEditRecipeExportDB);
            this.groupControlExport.Controls.Add(this.checkEditRecipeExportFile);
            this.groupControlExport.Controls.Add(this.buttonEditExportConnectionString);
            this.groupControlExport.Controls.Add(this.buttonEditExportFile);
            this.groupControlExport.Controls.Add(this.labelRecipeExportFile);
            this.groupControlExport.Controls.Add(this.labelRecipeExportDBConnectionString);
            this.groupControlExport.Controls.Add(this.radioGroupBigData);
            this.groupControlExport.Controls.Add(this.labelControlIncludeProdutionDetails);
            this.groupControlExport.Controls.Add(this.checkEditIncludeProductionDetails);
            this.groupControlExport.Controls.Add(this.labelControlIgnoreDoublets);
            this.groupControlExport.Controls.Add(this.checkEditIgnoreRecipeExpDoublets);
            this.groupControlExport.Controls.Add(label2);
            this.groupControlExport.Controls.Add(this.buttonEditExportStyleSheet);
            this.groupControlExport.Controls.Add(this.labelControlRecipeExportFooter);
            this.groupControlExport.Controls.Add(this.labelControlRecipeExportHeader);
            this.groupControlExport.Controls.Add(this.buttonEditRecipeExportHeaderXslt);
            this.groupControlExport.Controls.Add(this.buttonEditRecipeExportFooterXslt);
            this.groupControlExport.Name = "groupControlExport";
            // 
            // checkEditRecipeExportDB
            // 
            resources.ApplyResources(this.checkEditRecipeExportDB, "checkEditRecipeExportDB");
            this.checkEditRecipeExportDB.Name = "checkEditRecipeExportDB";
            this.checkEditRecipeExportDB.Properties.Caption = resources.GetString("checkEditRecipeExportDB.Properties.Caption");
            this.checkEditRecipeExportDB.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditRecipeExportDB.Properties.RadioGroupIndex = 6;
            this.checkEditRecipeExportDB.TabStop = false;
            this.checkEditRecipeExportDB.CheckedChanged += new System.EventHandler(this.checkEditRecipeExport_CheckedChanged);
            // 
            // checkEditRecipeExportFile
            // 
            resources.ApplyResources(this.checkEditRecipeExportFile, "checkEditRecipeExportFile");
            this.checkEditRecipeExportFile.Name = "checkEditRecipeExportFile";
            this.checkEditRecipeExportFile.Properties.Caption = resources.GetString("checkEditRecipeExportFile.Properties.Caption");
            this.checkEditRecipeExportFile.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditRecipeExportFile.Properties.RadioGroupIndex = 6;
            this.checkEditRecipeExportFile.CheckedChanged += new System.EventHandler(this.checkEditRecipeExport_CheckedChanged);
            // 
            // buttonEditExportConnectionString
            // 
            resources.ApplyResources(this.buttonEditExportConnectionString, "buttonEditExportConnectionString");
            this.buttonEditExportConnectionString.Name = "buttonEditExportConnectionString";
            this.buttonEditExportConnectionString.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditExportConnectionString.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditExportConnectionString_ButtonPressed);
            // 
            // buttonEditExportFile
            // 
            resources.ApplyResources(this.buttonEditExportFile, "buttonEditExportFile");
            this.buttonEditExportFile.Name = "buttonEditExportFile";
            this.buttonEditExportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditExportFile.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditExportFile_ButtonClick);
            // 
            // radioGroupBigData
            // 
            resources.ApplyResources(this.radioGroupBigData, "radioGroupBigData");
            this.radioGroupBigData.Name = "radioGroupBigData";
            this.radioGroupBigData.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupBigData.Properties.Appearance.BackColor")));
            this.radioGroupBigData.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupBigData.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupBigData.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupBigData.Properties.Items"), resources.GetString("radioGroupBigData.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupBigData.Properties.Items2"), resources.GetString("radioGroupBigData.Properties.Items3"))});
            this.radioGroupBigData.SelectedIndexChanged += new System.EventHandler(this.radioGroupBigData_SelectedIndexChanged);
            // 
            // checkEditIncludeProductionDetails
            // 
            resources.ApplyResources(this.checkEditIncludeProductionDetails, "checkEditIncludeProductionDetails");
            this.checkEditIncludeProductionDetails.Name = "checkEditIncludeProductionDetails";
            this.checkEditIncludeProductionDetails.Properties.Caption = resources.GetString("checkEditIncludeProductionDetails.Properties.Caption");
            // 
            // checkEditIgnoreRecipeExpDoublets
            // 
            resources.ApplyResources(this.checkEditIgnoreRecipeExpDoublets, "checkEditIgnoreRecipeExpDoublets");
            this.checkEditIgnoreRecipeExpDoublets.Name = "checkEditIgnoreRecipeExpDoublets";
            this.checkEditIgnoreRecipeExpDoublets.Properties.Caption = resources.GetString("checkEditIgnoreRecipeExpDoublets.Properties.Caption");
            // 
            // buttonEditExportStyleSheet
            // 
            resources.ApplyResources(this.buttonEditExportStyleSheet, "buttonEditExportStyleSheet");
            this.buttonEditExportStyleSheet.Name = "buttonEditExportStyleSheet";
            this.buttonEditExportStyleSheet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditExportStyleSheet.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.sampleImportStyleSheet_ButtonClick);
            // 
            // labelControlRecipeExportFooter
            // 
            resources.ApplyResources(this.labelControlRecipeExportFooter, "labelControlRecipeExportFooter");
            this.labelControlRecipeExportFooter.Name = "labelControlRecipeExportFooter";
            // 
            // labelControlRecipeExportHeader
            // 
            resources.ApplyResources(this.labelControlRecipeExportHeader, "labelControlRecipeExportHeader");
            this.labelControlRecipeExportHeader.Name = "labelControlRecipeExportHeader";
            // 
            // buttonEditRecipeExportHeaderXslt
            // 
            resources.ApplyResources(this.buttonEditRecipeExportHeaderXslt, "buttonEditRecipeExportHeaderXslt");
            this.buttonEditRecipeExportHeaderXslt.Name = "buttonEditRecipeExportHeaderXslt";
            this.buttonEditRecipeExportHeaderXslt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditRecipeExportHeaderXslt.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditRecipeExportHeaderXslt_ButtonPressed);
            // 
            // buttonEditRecipeExportFooterXslt
            // 
            resources.ApplyResources(this.buttonEditRecipeExportFooterXslt, "buttonEditRecipeExportFooterXslt");
            this.buttonEditRecipeExportFooterXslt.Name = "buttonEditRecipeExportFooterXslt";
            this.buttonEditRecipeExportFooterXslt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditRecipeExportFooterXslt.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditRecipeExportFooterXslt_ButtonPressed);
            // 
            // groupControlImport
            // 
            resources.ApplyResources(this.groupControlImport, "groupControlImport");
            this.groupControlImport.Controls.Add(this.colibriGroupControl2);
            this.groupControlImport.Controls.Add(this.colibriGroupControl1);
            this.groupControlImport.Controls.Add(this.groupControlDataSettings);
            this.groupControlImport.Controls.Add(this.simpleButtonTestRecipeImport);
            this.groupControlImport.Controls.Add(this.progressBarControlTestRecipeImport);
            this.groupControlImport.Controls.Add(this.recipeImportOptionsControl);
            this.groupControlImport.Controls.Add(label5);
            this.groupControlImport.Controls.Add(label7);

            this.groupControlImport.Controls.Add(this.buttonEditImportFile);
            this.groupControlImport.Controls.Add(this.buttonEditImportStyleSheet);
            this.groupControlImport.Name = "groupControlImport";
            // 
            // colibriGroupControl1
            // 
            this.colibriGroupControl1.Controls.Add(this.checkEditIgnoreFormulationParameters);
            this.colibriGroupControl1.Controls.Add(this.labelControlAmount);
            this.colibriGroupControl1.Controls.Add(this.checkEditConsiderFormulationParameters);
            resources.ApplyResources(this.colibriGroupControl1, "colibriGroupControl1");
            this.colibriGroupControl1.Name = "colibriGroupControl1";
            // 
            // checkEditIgnoreFormulationParameters
            // 
            resources.ApplyResources(this.checkEditIgnoreFormulationParameters, "checkEditIgnoreFormulationParameters");
            this.checkEditIgnoreFormulationParameters.Name = "checkEditIgnoreFormulationParameters";
            this.checkEditIgnoreFormulationParameters.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditIgnoreFormulationParameters.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditIgnoreFormulationParameters.Properties.Caption = resources.GetString("checkEditIgnoreFormulationParameters.Properties.Caption");
            this.checkEditIgnoreFormulationParameters.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditIgnoreFormulationParameters.Properties.RadioGroupIndex = 8;
            this.checkEditIgnoreFormulationParameters.TabStop = false;
            // 
            // labelControlAmount
            // 
            resources.ApplyResources(this.labelControlAmount, "labelControlAmount");
            this.labelControlAmount.Name = "labelControlAmount";
            // 
            // checkEditConsiderFormulationParameters
            // 
            resources.ApplyResources(this.checkEditConsiderFormulationParameters, "checkEditConsiderFormulationParameters");
            this.checkEditConsiderFormulationParameters.Name = "checkEditConsiderFormulationParameters";
            this.checkEditConsiderFormulationParameters.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditConsiderFormulationParameters.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditConsiderFormulationParameters.Properties.Caption = resources.GetString("checkEditConsiderFormulationParameters.Properties.Caption");
            this.checkEditConsiderFormulationParameters.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditConsiderFormulationParameters.Properties.RadioGroupIndex = 8;
            // 
            // groupControlDataSettings
            // 
            this.groupControlDataSettings.Controls.Add(this.checkEditStandardOptional);
            this.groupControlDataSettings.Controls.Add(this.checkEditNoStandard);
            this.groupControlDataSettings.Controls.Add(this.checkEditUseOpticalData);
            this.groupControlDataSettings.Controls.Add(this.labelControlPrediction);
            this.groupControlDataSettings.Controls.Add(this.checkEditCreateStandardByPrediction);
            this.groupControlDataSettings.Controls.Add(this.checkEditStandardFromSourceOrCreate);
            this.groupControlDataSettings.Controls.Add(this.labelControlStandard);
            this.groupControlDataSettings.Controls.Add(this.checkEditStandardTargetFromSource);
            resources.ApplyResources(this.groupControlDataSettings, "groupControlDataSettings");
            this.groupControlDataSettings.Name = "groupControlDataSettings";
            // 
            // checkEditStandardOptional
            // 
            resources.ApplyResources(this.checkEditStandardOptional, "checkEditStandardOptional");
            this.checkEditStandardOptional.Name = "checkEditStandardOptional";
            this.checkEditStandardOptional.Properties.Caption = resources.GetString("checkEditStandardOptional.Properties.Caption");
            this.checkEditStandardOptional.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditStandardOptional.Properties.RadioGroupIndex = 6;
            this.checkEditStandardOptional.TabStop = false;
            // 
            // checkEditNoStandard
            // 
            resources.ApplyResources(this.checkEditNoStandard, "checkEditNoStandard");
            this.checkEditNoStandard.Name = "checkEditNoStandard";
            this.checkEditNoStandard.Properties.Caption = resources.GetString("checkEditNoStandard.Properties.Caption");
            this.checkEditNoStandard.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditNoStandard.Properties.RadioGroupIndex = 6;
            this.checkEditNoStandard.TabStop = false;
            // 
            // checkEditUseOpticalData
            // 
            resources.ApplyResources(this.checkEditUseOpticalData, "checkEditUseOpticalData");
            this.checkEditUseOpticalData.Name = "checkEditUseOpticalData";
            this.checkEditUseOpticalData.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditUseOpticalData.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditUseOpticalData.Properties.Caption = resources.GetString("checkEditUseOpticalData.Properties.Caption");
            this.checkEditUseOpticalData.TabStop = false;
            // 
            // labelControlPrediction
            // 
            resources.ApplyResources(this.labelControlPrediction, "labelControlPrediction");
            this.labelControlPrediction.Name = "labelControlPrediction";
            // 
            // checkEditCreateStandardByPrediction
            // 
            resources.ApplyResources(this.checkEditCreateStandardByPrediction, "checkEditCreateStandardByPrediction");
            this.checkEditCreateStandardByPrediction.Name = "checkEditCreateStandardByPrediction";
            this.checkEditCreateStandardByPrediction.Properties.Caption = resources.GetString("checkEditCreateStandardByPrediction.Properties.Caption");
            this.checkEditCreateStandardByPrediction.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditCreateStandardByPrediction.Properties.RadioGroupIndex = 6;
            this.checkEditCreateStandardByPrediction.TabStop = false;
            // 
            // checkEditStandardFromSourceOrCreate
            // 
            resources.ApplyResources(this.checkEditStandardFromSourceOrCreate, "checkEditStandardFromSourceOrCreate");
            this.checkEditStandardFromSourceOrCreate.Name = "checkEditStandardFromSourceOrCreate";
            this.checkEditStandardFromSourceOrCreate.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditStandardFromSourceOrCreate.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditStandardFromSourceOrCreate.Properties.Caption = resources.GetString("checkEditStandardFromSourceOrCreate.Properties.Caption");
            this.checkEditStandardFromSourceOrCreate.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditStandardFromSourceOrCreate.Properties.RadioGroupIndex = 6;
            // 
            // labelControlStandard
            // 
            resources.ApplyResources(this.labelControlStandard, "labelControlStandard");
            this.labelControlStandard.Name = "labelControlStandard";
            // 
            // checkEditStandardTargetFromSource
            // 
            resources.ApplyResources(this.checkEditStandardTargetFromSource, "checkEditStandardTargetFromSource");
            this.checkEditStandardTargetFromSource.Name = "checkEditStandardTargetFromSource";
            this.checkEditStandardTargetFromSource.Properties.Caption = resources.GetString("checkEditStandardTargetFromSource.Properties.Caption");
            this.checkEditStandardTargetFromSource.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditStandardTargetFromSource.Properties.RadioGroupIndex = 6;
            this.checkEditStandardTargetFromSource.TabStop = false;
            // 
            // simpleButtonTestRecipeImport
            // 
            resources.ApplyResources(this.simpleButtonTestRecipeImport, "simpleButtonTestRecipeImport");
            this.simpleButtonTestRecipeImport.Name = "simpleButtonTestRecipeImport";
            this.simpleButtonTestRecipeImport.Click += new System.EventHandler(this.simpleButtonTestRecipeImport_Click);
            // 
            // progressBarControlTestRecipeImport
            // 
            resources.ApplyResources(this.progressBarControlTestRecipeImport, "progressBarControlTestRecipeImport");
            this.progressBarControlTestRecipeImport.Name = "progressBarControlTestRecipeImport";
            // 
            // recipeImportOptionsControl
            // 
            resources.ApplyResources(this.recipeImportOptionsControl, "recipeImportOptionsControl");
            this.recipeImportOptionsControl.DeleteFileAfterImport = false;
            this.recipeImportOptionsControl.ElementSeparator = "";
            this.recipeImportOptionsControl.IgnoreLines = 0;
            this.recipeImportOptionsControl.ImportFormat = Selratia.Domain.Constants.IMPORT_FORMATS.XML;
            this.recipeImportOptionsControl.ImportOptions = Selratia.Domain.Constants.IMPORT_OPTIONS.IMPORT_NEW_UPDATE_EXISTING;
            this.recipeImportOptionsControl.LineSeparator = ",";
            this.recipeImportOptionsControl.MainElements = "";
            this.recipeImportOptionsControl.Name = "recipeImportOptionsControl";
            this.recipeImportOptionsControl.NumberOfLines = 1;
            this.recipeImportOptionsControl.UseFirstLine = false;

            // 
            // buttonEditImportFile
            // 
            resources.ApplyResources(this.buttonEditImportFile, "buttonEditImportFile");
            this.buttonEditImportFile.Name = "buttonEditImportFile";
            this.buttonEditImportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditImportFile.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditImportFile_ButtonClick);
            // 
            // buttonEditImportStyleSheet
            // 
            resources.ApplyResources(this.buttonEditImportStyleSheet, "buttonEditImportStyleSheet");
            this.buttonEditImportStyleSheet.Name = "buttonEditImportStyleSheet";
            this.buttonEditImportStyleSheet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditImportStyleSheet.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditImportStyleSheet_ButtonClick);
            // 
            // tabPageQCJobs
            // 
            this.tabPageQCJobs.Controls.Add(this.colibriGroupControlImport);
            this.tabPageQCJobs.Controls.Add(this.groupControlExportToWs);
            this.tabPageQCJobs.Controls.Add(this.groupControl4);
            this.tabPageQCJobs.Controls.Add(this.groupControl3);
            this.tabPageQCJobs.Name = "tabPageQCJobs";
            resources.ApplyResources(this.tabPageQCJobs, "tabPageQCJobs");
            // 
            // colibriGroupControlImport
            // 
            resources.ApplyResources(this.colibriGroupControlImport, "colibriGroupControlImport");
            this.colibriGroupControlImport.Controls.Add(this.colibriGroupControlLimit);
            this.colibriGroupControlImport.Controls.Add(this.colibriGroupControlStandard);
            this.colibriGroupControlImport.Controls.Add(this.simpleButtonQcTestImport);
            this.colibriGroupControlImport.Controls.Add(this.qcJobProgressBarControl);
            this.colibriGroupControlImport.Controls.Add(this.qcJobImportOptionsControl);
            this.colibriGroupControlImport.Controls.Add(labelControlQcStyleSheet);
            this.colibriGroupControlImport.Controls.Add(labelControlQcFile);
            this.colibriGroupControlImport.Controls.Add(this.buttonEditImportQcFile);
            this.colibriGroupControlImport.Controls.Add(this.buttonEditImportQcStyleSheet);
            this.colibriGroupControlImport.Name = "colibriGroupControlImport";
            // 
            // colibriGroupControlLimit
            // 
            this.colibriGroupControlLimit.Controls.Add(this.checkEditQcJobLimitFromTemplate);
            this.colibriGroupControlLimit.Controls.Add(this.checkEditQcJobLimitFromFile);
            resources.ApplyResources(this.colibriGroupControlLimit, "colibriGroupControlLimit");
            this.colibriGroupControlLimit.Name = "colibriGroupControlLimit";
            // 
            // checkEditQcJobLimitFromTemplate
            // 
            resources.ApplyResources(this.checkEditQcJobLimitFromTemplate, "checkEditQcJobLimitFromTemplate");
            this.checkEditQcJobLimitFromTemplate.Name = "checkEditQcJobLimitFromTemplate";
            this.checkEditQcJobLimitFromTemplate.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditQcJobLimitFromTemplate.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditQcJobLimitFromTemplate.Properties.Caption = resources.GetString("checkEditQcJobLimitFromTemplate.Properties.Caption");
            this.checkEditQcJobLimitFromTemplate.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditQcJobLimitFromTemplate.Properties.RadioGroupIndex = 8;
            // 
            // checkEditQcJobLimitFromFile
            // 
            resources.ApplyResources(this.checkEditQcJobLimitFromFile, "checkEditQcJobLimitFromFile");
            this.checkEditQcJobLimitFromFile.Name = "checkEditQcJobLimitFromFile";
            this.checkEditQcJobLimitFromFile.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditQcJobLimitFromFile.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditQcJobLimitFromFile.Properties.Caption = resources.GetString("checkEditQcJobLimitFromFile.Properties.Caption");
            this.checkEditQcJobLimitFromFile.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditQcJobLimitFromFile.Properties.RadioGroupIndex = 8;
            this.checkEditQcJobLimitFromFile.TabStop = false;
            // 
            // colibriGroupControlStandard
            // 
            this.colibriGroupControlStandard.Controls.Add(this.checkEditQcJobStdFromDb);
            this.colibriGroupControlStandard.Controls.Add(this.checkEditQcJobStdFromSource);
            resources.ApplyResources(this.colibriGroupControlStandard, "colibriGroupControlStandard");
            this.colibriGroupControlStandard.Name = "colibriGroupControlStandard";
            // 
            // checkEditQcJobStdFromDb
            // 
            resources.ApplyResources(this.checkEditQcJobStdFromDb, "checkEditQcJobStdFromDb");
            this.checkEditQcJobStdFromDb.Name = "checkEditQcJobStdFromDb";
            this.checkEditQcJobStdFromDb.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditQcJobStdFromDb.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditQcJobStdFromDb.Properties.Caption = resources.GetString("checkEditQcJobStdFromDb.Properties.Caption");
            this.checkEditQcJobStdFromDb.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditQcJobStdFromDb.Properties.RadioGroupIndex = 6;
            this.checkEditQcJobStdFromDb.TabStop = false;
            // 
            // checkEditQcJobStdFromSource
            // 
            resources.ApplyResources(this.checkEditQcJobStdFromSource, "checkEditQcJobStdFromSource");
            this.checkEditQcJobStdFromSource.Name = "checkEditQcJobStdFromSource";
            this.checkEditQcJobStdFromSource.Properties.Caption = resources.GetString("checkEditQcJobStdFromSource.Properties.Caption");
            this.checkEditQcJobStdFromSource.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditQcJobStdFromSource.Properties.RadioGroupIndex = 6;
            // 
            // simpleButtonQcTestImport
            // 
            resources.ApplyResources(this.simpleButtonQcTestImport, "simpleButtonQcTestImport");
            this.simpleButtonQcTestImport.Name = "simpleButtonQcTestImport";
            this.simpleButtonQcTestImport.Click += new System.EventHandler(this.simpleButtonQcTestImport_Click);
            // 
            // qcJobProgressBarControl
            // 
            resources.ApplyResources(this.qcJobProgressBarControl, "qcJobProgressBarControl");
            this.qcJobProgressBarControl.Name = "qcJobProgressBarControl";
            // 
            // qcJobImportOptionsControl
            // 
            resources.ApplyResources(this.qcJobImportOptionsControl, "qcJobImportOptionsControl");
            this.qcJobImportOptionsControl.DeleteFileAfterImport = false;
            this.qcJobImportOptionsControl.ElementSeparator = "";
            this.qcJobImportOptionsControl.IgnoreLines = 0;
            this.qcJobImportOptionsControl.ImportFormat = Selratia.Domain.Constants.IMPORT_FORMATS.XML;
            this.qcJobImportOptionsControl.ImportOptions = Selratia.Domain.Constants.IMPORT_OPTIONS.IMPORT_NEW_UPDATE_EXISTING;
            this.qcJobImportOptionsControl.LineSeparator = ",";
            this.qcJobImportOptionsControl.MainElements = "";
            this.qcJobImportOptionsControl.Name = "qcJobImportOptionsControl";
            this.qcJobImportOptionsControl.NumberOfLines = 1;
            this.qcJobImportOptionsControl.UseFirstLine = false;
            // 
            // buttonEditImportQcFile
            // 
            resources.ApplyResources(this.buttonEditImportQcFile, "buttonEditImportQcFile");
            this.buttonEditImportQcFile.Name = "buttonEditImportQcFile";
            this.buttonEditImportQcFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditImportQcFile.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditImportQcFile_ButtonPressed);
            // 
            // buttonEditImportQcStyleSheet
            // 
            resources.ApplyResources(this.buttonEditImportQcStyleSheet, "buttonEditImportQcStyleSheet");
            this.buttonEditImportQcStyleSheet.Name = "buttonEditImportQcStyleSheet";
            this.buttonEditImportQcStyleSheet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditImportQcStyleSheet.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditImportQcStyleSheet_ButtonPressed);
            // 
            // groupControlExportToWs
            // 
            this.groupControlExportToWs.Controls.Add(this.textEditTimeout);
            this.groupControlExportToWs.Controls.Add(labelTimeout);
            this.groupControlExportToWs.Controls.Add(this.textEditClientId);
            this.groupControlExportToWs.Controls.Add(this.textEditWsUrl);
            this.groupControlExportToWs.Controls.Add(this.checkEditExportWs);
            this.groupControlExportToWs.Controls.Add(labelWsUrl);
            this.groupControlExportToWs.Controls.Add(labelControl4);
            resources.ApplyResources(this.groupControlExportToWs, "groupControlExportToWs");
            this.groupControlExportToWs.Name = "groupControlExportToWs";
            // 
            // textEditTimeout
            // 
            resources.ApplyResources(this.textEditTimeout, "textEditTimeout");
            this.textEditTimeout.Name = "textEditTimeout";
            // 
            // textEditClientId
            // 
            resources.ApplyResources(this.textEditClientId, "textEditClientId");
            this.textEditClientId.Name = "textEditClientId";
            // 
            // textEditWsUrl
            // 
            resources.ApplyResources(this.textEditWsUrl, "textEditWsUrl");
            this.textEditWsUrl.Name = "textEditWsUrl";
            // 
            // checkEditExportWs
            // 
            resources.ApplyResources(this.checkEditExportWs, "checkEditExportWs");
            this.checkEditExportWs.Name = "checkEditExportWs";
            this.checkEditExportWs.Properties.Caption = resources.GetString("checkEditExportWs.Properties.Caption");
            this.checkEditExportWs.CheckedChanged += new System.EventHandler(this.checkEditExportWs_CheckedChanged);
            // 
            // groupControl4
            // 
            this.groupControl4.Controls.Add(this.simpleButtonCheckDbConnection);
            this.groupControl4.Controls.Add(this.textEditQCJobDbPassword);
            this.groupControl4.Controls.Add(this.textEditQCJobDbUserId);
            this.groupControl4.Controls.Add(this.textEditQCJobDatabase);
            this.groupControl4.Controls.Add(this.textEditQCJobServer);
            this.groupControl4.Controls.Add(label14);
            this.groupControl4.Controls.Add(label13);
            this.groupControl4.Controls.Add(this.checkEditDirectDbInsert);
            this.groupControl4.Controls.Add(label11);
            this.groupControl4.Controls.Add(label12);
            this.groupControl4.Name = "groupControl4";
            resources.ApplyResources(this.groupControl4, "groupControl4");
            // 
            // simpleButtonCheckDbConnection
            // 
            resources.ApplyResources(this.simpleButtonCheckDbConnection, "simpleButtonCheckDbConnection");
            this.simpleButtonCheckDbConnection.Name = "simpleButtonCheckDbConnection";
            this.simpleButtonCheckDbConnection.Click += new System.EventHandler(this.buttonCheckDbConnection_Click);
            // 
            // textEditQCJobDbPassword
            // 
            resources.ApplyResources(this.textEditQCJobDbPassword, "textEditQCJobDbPassword");
            this.textEditQCJobDbPassword.Name = "textEditQCJobDbPassword";
            this.textEditQCJobDbPassword.Properties.PasswordChar = '*';
            // 
            // textEditQCJobDbUserId
            // 
            resources.ApplyResources(this.textEditQCJobDbUserId, "textEditQCJobDbUserId");
            this.textEditQCJobDbUserId.Name = "textEditQCJobDbUserId";
            // 
            // textEditQCJobDatabase
            // 
            resources.ApplyResources(this.textEditQCJobDatabase, "textEditQCJobDatabase");
            this.textEditQCJobDatabase.Name = "textEditQCJobDatabase";
            // 
            // textEditQCJobServer
            // 
            resources.ApplyResources(this.textEditQCJobServer, "textEditQCJobServer");
            this.textEditQCJobServer.Name = "textEditQCJobServer";
            // 
            // checkEditDirectDbInsert
            // 
            resources.ApplyResources(this.checkEditDirectDbInsert, "checkEditDirectDbInsert");
            this.checkEditDirectDbInsert.Name = "checkEditDirectDbInsert";
            this.checkEditDirectDbInsert.Properties.Caption = resources.GetString("checkEditDirectDbInsert.Properties.Caption");
            this.checkEditDirectDbInsert.CheckedChanged += new System.EventHandler(this.checkEditDirectDbInsert_CheckedChanged);
            // 
            // groupControl3
            // 
            this.groupControl3.Controls.Add(label10);
            this.groupControl3.Controls.Add(this.buttonEditExportQCJobFile);
            this.groupControl3.Controls.Add(label15);
            this.groupControl3.Controls.Add(this.buttonEditExportQCJobStysheet);
            resources.ApplyResources(this.groupControl3, "groupControl3");
            this.groupControl3.Name = "groupControl3";
            // 
            // buttonEditExportQCJobFile
            // 
            resources.ApplyResources(this.buttonEditExportQCJobFile, "buttonEditExportQCJobFile");
            this.buttonEditExportQCJobFile.Name = "buttonEditExportQCJobFile";
            this.buttonEditExportQCJobFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditExportQCJobFile.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditExportFile_ButtonClick);
            // 
            // buttonEditExportQCJobStysheet
            // 
            resources.ApplyResources(this.buttonEditExportQCJobStysheet, "buttonEditExportQCJobStysheet");
            this.buttonEditExportQCJobStysheet.Name = "buttonEditExportQCJobStysheet";
            this.buttonEditExportQCJobStysheet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditExportQCJobStysheet.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.sampleImportStyleSheet_ButtonClick);
            // 
            // checkDebugMode
            // 
            resources.ApplyResources(this.checkDebugMode, "checkDebugMode");
            this.checkDebugMode.Name = "checkDebugMode";
            this.checkDebugMode.Properties.Caption = resources.GetString("checkDebugMode.Properties.Caption");
            // 
            // colibriGroupControl2
            // 
            this.colibriGroupControl2.Controls.Add(this.checkEditCorrectRecipe);
            resources.ApplyResources(this.colibriGroupControl2, "colibriGroupControl2");
            this.colibriGroupControl2.Name = "colibriGroupControl2";
            // 
            // checkEditCorrectRecipe
            // 
            resources.ApplyResources(this.checkEditCorrectRecipe, "checkEditCorrectRecipe");
            this.checkEditCorrectRecipe.Name = "checkEditCorrectRecipe";
            this.checkEditCorrectRecipe.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditCorrectRecipe.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditCorrectRecipe.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            this.checkEditCorrectRecipe.TabStop = false;
            // 
            // ExportImportConfigForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkDebugMode);
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "ExportImportConfigForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.ExportImportConfigForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportSampleFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportSampleStyleSheet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.tabPageStandards.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlTestImport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportSampleStyleSheet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportSampleFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlExportSettings)).EndInit();
            this.groupControlExportSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportDependentStandards.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportMasterStandards.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportMasterAndDependent.Properties)).EndInit();
            this.tabPageRecipes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlExport)).EndInit();
            this.groupControlExport.ResumeLayout(false);
            this.groupControlExport.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeExportDB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeExportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportConnectionString.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupBigData.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIncludeProductionDetails.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIgnoreRecipeExpDoublets.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportStyleSheet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditRecipeExportHeaderXslt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditRecipeExportFooterXslt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlImport)).EndInit();
            this.groupControlImport.ResumeLayout(false);
            this.groupControlImport.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControl1)).EndInit();
            this.colibriGroupControl1.ResumeLayout(false);
            this.colibriGroupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIgnoreFormulationParameters.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditConsiderFormulationParameters.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDataSettings)).EndInit();
            this.groupControlDataSettings.ResumeLayout(false);
            this.groupControlDataSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStandardOptional.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditNoStandard.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseOpticalData.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCreateStandardByPrediction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStandardFromSourceOrCreate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStandardTargetFromSource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlTestRecipeImport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportStyleSheet.Properties)).EndInit();
            this.tabPageQCJobs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlImport)).EndInit();
            this.colibriGroupControlImport.ResumeLayout(false);
            this.colibriGroupControlImport.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlLimit)).EndInit();
            this.colibriGroupControlLimit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditQcJobLimitFromTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditQcJobLimitFromFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlStandard)).EndInit();
            this.colibriGroupControlStandard.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditQcJobStdFromDb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditQcJobStdFromSource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.qcJobProgressBarControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportQcFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportQcStyleSheet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlExportToWs)).EndInit();
            this.groupControlExportToWs.ResumeLayout(false);
            this.groupControlExportToWs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTimeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditClientId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditWsUrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportWs.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
            this.groupControl4.ResumeLayout(false);
            this.groupControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditQCJobDbPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditQCJobDbUserId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditQCJobDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditQCJobServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDirectDbInsert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            this.groupControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportQCJobFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditExportQCJobStysheet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDebugMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControl2)).EndInit();
            this.colibriGroupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrectRecipe.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
