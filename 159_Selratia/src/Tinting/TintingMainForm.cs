/*
 * Runs the tinting window for one recipe. It shows the can, colorant set, binder, amounts, the
 * solid recipe grid and cost or price figures, and hands dispense, print, save, correct and
 * selection actions to a TintingController. The controller raises change events, and their
 * handlers copy its ProductionData, CanData and samples into editors. PropagateData and
 * CollectData move values between the production data row and the editors, converting shots to and
 * from the can's dosage unit. The propagateDataInProgress and updateInProgress flags keep editor
 * handlers from writing back during form-driven updates. Price calculation runs on the thread
 * pool, serialized by a one-slot semaphore, and returns to the UI through BeginInvoke.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Balances.Sartorius;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.DataBrowser;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Dispenser;
using Selratia.Dispenser.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Framework.Enum;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Windows.Ui;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Properties;
using Selratia.Services.Colorants;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Ui.Message.Windows;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

#pragma warning disable IDE0005, IDE1006, CA1401, BC40000, BC40001

namespace Selratia.Tinting
{
    public class TintingMainForm : RootForm2
    {
        /// <summary>
        /// Initial and maximum count of calculationSemaphore. With a single slot, overlapping
        /// UpdatePriceCalculationAsync runs wait for each other instead of calculating at the same
        /// time.
        /// </summary>
        internal const int CalculationSemaphoreCount = 1;

        /// <summary>
        /// Logger resolved once from the service locator. It is null when no object factory is set
        /// up, so every call goes through the null-conditional Log?.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        /// <summary>
        /// Shared unit helper that maps a dosage unit to its FORMULATION_TYPE in UpdateSolidRecipe
        /// and UpdateProductionCostLabel.
        /// </summary>
        protected static readonly IUnitHelper UnitHelper = new Selratia.Services.UnitUtils.UnitHelper();

        /// <summary>
        /// Source of all recipe, can, machine and production data shown here. It stays null when
        /// only the parameterless constructor runs, and Dispose(bool) detaches handlers only when
        /// it is set.
        /// </summary>
        private readonly TintingController tintingController;
        /// <summary>
        /// Builds price calculation parameters from can, colorant set and result. It is only called
        /// on a cache miss in GetCalculationParametersAsync.
        /// </summary>
        private readonly IPriceCalculationBizService calculationBizService;
        /// <summary>
        /// Combines the parameters with the prefilled and dispense recipes into the
        /// CalculationResult stored on the controller.
        /// </summary>
        private readonly IPriceCalculationService calculationService;
        /// <summary>
        /// Literal lookup for localized messages and enum texts, taken from Literals.Instance in
        /// the constructor.
        /// </summary>
        private readonly Literals literals;

        /// <summary>
        /// Shows the ColorPreview of the first sample row whenever OnSampleChanged finds one.
        /// </summary>
        private ColorPreviewControl colorPreviewControl;
        /// <summary>
        /// Balance reader used to read the prefilled weight. Dispose() disposes it and sets the
        /// field to null.
        /// </summary>
        private BalanceReaderBase balance;

        /// <summary>The error providers.</summary>
        private IDictionary<Control, ErrorProvider> errorProviders;

        /// <summary>The update in progress.</summary>
        private bool updateInProgress;

        /// <summary>The propagate data in progress.</summary>
        private bool propagateDataInProgress;

        /// <summary>The previous error.</summary>
        private string previousError;

        /// <summary>
        /// Serializes UpdatePriceCalculationAsync. It is taken with an infinite wait and released
        /// in finally only when the wait succeeded.
        /// </summary>
        private readonly SemaphoreSlim calculationSemaphore;

        /// <summary>
        /// Guards the controller's CalculationErrorMessage list. Progress callbacks append to it
        /// from pool threads while UpdatePriceCalculatorLabels reads it on the UI thread.
        /// </summary>
        private readonly object calculationErrorLock = new object();

        /// <summary>
        /// Can and result OIDs for which cachedParameters were built. Both must match and
        /// cachedParameters must be non-null for the cache to be reused.
        /// </summary>
        private Guid lastCanDataOid;
        private Guid lastResultOid;
        /// <summary>
        /// Last parameter set returned by CreatePriceCalculationParametersAsync.
        /// ClearCalculationParameterCache sets it back to null.
        /// </summary>
        private PriceCalculationParameters cachedParameters;

        /// <summary>
        /// False shows prices normalized per unit, true shows them per can. simpleButton1_Click
        /// toggles it, and UpdatePriceCalculatorLabels and GetPriceUnitLabel read it.
        /// </summary>
        private bool pricesPerCanVisible;
        /// <summary>
        /// Which amount editor the user drove last. PropagateData recalculates the total only when
        /// it is NumberOfCans.
        /// </summary>
        private SpinEdits userSpinEdit;
        /// <summary>
        /// Decimal places for amount text, taken from the can's NumberOfDecimals and defaulting to
        /// 3. For example, with 3 the value 7.5 is shown as "7.500".
        /// </summary>
        private int nrDecimals4Formatting;
        /// <summary>
        /// Decimal places for the percentage columns, taken from the can's NumberOfDecimalsPercent
        /// and defaulting to 1.
        /// </summary>
        private int nrDecimalsPercent4Formatting;

        /// <summary>
        /// Container that owns the tool tip components created in InitializeComponent.
        /// </summary>
        private IContainer components;
        private SimpleButton buttonClose;
        private SimpleButton buttonManual;
        private SimpleButton buttonPrintLabel;
        private SimpleButton buttonPrintRecipe;
        private SimpleButton buttonProductSelection;
        private SimpleButton buttonReadBalance;
        private SimpleButton buttonSelectColor;
        private SimpleButton buttonStartDispense;
        private LabelControl ColorGroupValuelbl;
        private ComboBoxEdit comboBoxPrefilledDate;
        private CustomPropertiesControl customPDPropertiesControl;
        private CustomPropertiesControl customRecipePropertiesControl;
        private GroupControl groupControlCustomPropertiesProduced;
        private GroupControl groupControlCustomPropertiesRecipe;
        private GroupControl groupControlLeft;
        private GroupControl groupControlRight;
        private LabelControl labelBusy;
        private LabelControl labelCanBinderName;
        private LabelControl labelCanName;
        private LabelControl labelColorantSetCanValue;
        private LabelControl labelColorantSetRecipe;
        private LabelControl labelColorantSetRecipeValue;
        private LabelControl labelControl1;
        private LabelControl labelControl10;
        private LabelControl labelControl11;
        private LabelControl labelControl12;
        private LabelControl labelControl14;
        private LabelControl labelControl4;
        private LabelControl labelControl5;
        private LabelControl labelControl6;
        private LabelControl labelControl8;
        private LabelControl labelControlColorTitle;
        private LabelControl labelControlDispensedCost;
        private LabelControl labelControlDosageTypeValue;
        private LabelControl labelControlInkType;
        private LabelControl labelControlInkTypeTitle;
        private LabelControl labelControlPrefilledDate;
        private LabelControl labelControlTaraUnit;
        private LabelControl labelControlValueDispensedCost;
        private LabelControl labelMode;
        private LabelControl labelPrefilledUnit;
        private LabelControl labelRecipeCost;
        private LabelControl labelRecipeName;
        private LabelControl labelRemarks;
        private LabelControl labelTara;
        private LabelControl labelTotalCost;
        private LabelControl labelTotalUnit;
        private LabelControl labelValueComments;
        private LabelControl labelValueProductionCost;
        private LabelControl labelValueRecipeCost;
        private LabelControl lblPriceBase;
        private LabelControl lblPricePaste;
        private LabelControl lblPriceTotal;
        private MachineLookup machineLookup;
        private PanelControl panelColorantSetWarningCan;
        private PanelControl panelColorantSetWarningColor;
        private PanelControl panelControlDosageTypeWarning;
        private PanelControl panelControlRecipe;
        private PanelControl panelControlTinting;
        private PanelControl panelMode;
        private PanelControl panelPrintButtons;
        private PanelControl panelRight;
        private PanelControl priceUserGroupCalculation;
        private CheckEdit radioButBatchCorrection;
        private CheckEdit radioButInitialDispense;
        private SolidRecipeView recipeView;
        private SimpleButton simpleButton1;
        private SimpleButton simpleButton2;
        private SimpleButton simpleButtonCorrect;
        private SimpleButton simpleButtonMaintenance;
        private SimpleButton simpleButtonPrint;
        private SimpleButton simpleButtonSave;
        private SimpleButton simpleButtonSaveAs;
        private SnapSpinEdit snapSpinEditPrefilledVal;
        private SnapSpinEdit snapSpinEditTaraVal;
        private SpinEdit spinEditCanAmount;
        private SpinEdit spinEditControlNumberCans;
        private SpinEdit spinEditNumberCans;
        private SpinEdit spinEditProducedCans;
        private SnapSpinEdit spinEditTotalAmount;
        private SpinEdit spinEditTotalProductionAmount;
        private SplitContainerControl splitContainerControl1;
        private SplitterControl splitterControl1;
        private System.Windows.Forms.ToolTip toolTip1;
        private ToolTipController toolTipControllerColorantSetCan;
        private LabelControl TotalAmountlbl;
        private XtraScrollableControl xtraScrollableLeft;

        /// <summary>
        /// Marks which editor the user last changed. The number-of-cans and total-amount handlers
        /// set it, and so do the produced and not-produced recipe events.
        /// </summary>
        private enum SpinEdits
        {
            TotalSize = 2,
            NumberOfCans = 3,
        }

        /// <summary>
        /// Creates a new <see cref="TintingMainForm"/> instance.
        /// </summary>
        public TintingMainForm()
        {
            // Both price services come from the service locator and are null without an object
            // factory. UpdatePriceCalculationAsync only reaches them after a permission check that
            // also needs the factory.
            this.calculationBizService = ServiceLocator.ObjectFactory?.Create<IPriceCalculationBizService>();
            this.calculationService = ServiceLocator.ObjectFactory?.Create<IPriceCalculationService>();
            // Starting in number-of-cans mode makes the first PropagateData derive the total from
            // cans times can amount.
            this.userSpinEdit = SpinEdits.NumberOfCans;

            // These defaults apply until a can row supplies NumberOfDecimals and
            // NumberOfDecimalsPercent.
            this.nrDecimals4Formatting = 3;

            this.nrDecimalsPercent4Formatting = 1;

            this.literals = Literals.Instance;
            // One slot, free from the start, so the first price calculation does not wait.
            this.calculationSemaphore = new SemaphoreSlim(CalculationSemaphoreCount, CalculationSemaphoreCount);

            Log?.Info("TintingMainForm");

            // The controls must exist before the permission checks, grid setup and image loading
            // below touch them.
            this.InitializeComponent();

            LiteralsService.UntranslateLookUpEdits(this, this.machineLookup);

            this.Icon = ImageLoader.Instance.GetTintingIcon();

            // Without an object factory no permission is checked. All cost labels stay, and both
            // panels keep the visibility set in InitializeComponent.
            if (ServiceLocator.ObjectFactory != null)
            {
                // Users lacking ShowCost lose the six cost labels entirely. Because the labels are
                // removed from the panel rather than hidden, the later Visible assignments in
                // UpdateEnabledVisible cannot bring them back on screen.
                if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ShowCost))
                {
                    this.panelControlRecipe.Controls.Remove(this.labelValueProductionCost);
                    this.panelControlRecipe.Controls.Remove(this.labelValueRecipeCost);
                    this.panelControlRecipe.Controls.Remove(this.labelTotalCost);
                    this.panelControlRecipe.Controls.Remove(this.labelRecipeCost);
                    this.panelControlRecipe.Controls.Remove(this.labelControlDispensedCost);
                    this.panelControlRecipe.Controls.Remove(this.labelControlValueDispensedCost);
                }

                // The recipe panel and the price calculation panel exclude each other. Users with
                // PriceCalculationCalculate see only the price panel, and others only the recipe
                // panel with comments and costs. OnCanDataChanged repeats this and also limits the
                // price panel to the Prefilled and Total sides.
                this.panelControlRecipe.Visible =
                    !ServiceLocator.ObjectFactory.Create<IUserState>()
                        .Principal.HasColibriPermission(Permission.PriceCalculationCalculate);

                this.priceUserGroupCalculation.Visible =
                    ServiceLocator.ObjectFactory.Create<IUserState>()
                        .Principal.HasColibriPermission(Permission.PriceCalculationCalculate);
            }

            // Whole-row focus and an editable grid let the DispenseYesNo check box be toggled in
            // place. Its CheckStateChanged goes to the handler below, which writes the value
            // straight into the data row.
            this.recipeView.GridViewSolidRecipe.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            this.recipeView.GridViewSolidRecipe.OptionsBehavior.Editable = true;
            this.recipeView.repositoryItemCheckEditDispenseYesNo.CheckStateChanged += this.repositoryItemCheckEditDispenseYesNo_CheckedChanged;

            // Makes DevExpress controls take their built-in texts from Translator.
            Localizer.Active = new Translator();

            // Replaces the images set from form resources with embedded assembly resources. The
            // first missing resource throws, so the remaining images keep their
            // InitializeComponent values. The exception is only written to the console and
            // construction continues.
            try
            {
                var assembly = Assembly.GetAssembly(this.GetType());
                if (assembly is null)
                {
                    throw new Exception($"Could not load assembly for '{this.GetType()}'");
                }

                Stream stream = assembly.GetManifestResourceStream("Selratia.Tinting.Images.DosageTypeWarning.bmp") ?? throw new Exception("Could not load stream for dosage warning picture.");
                this.panelControlDosageTypeWarning.ContentImage = Image.FromStream(stream);

                Stream stream2 = assembly.GetManifestResourceStream("Selratia.Tinting.Images.ColorantSetWarningCan.bmp") ?? throw new Exception("Could not load stream for colorant set warning can picture.");
                this.panelColorantSetWarningCan.ContentImage = Image.FromStream(stream2);

                Stream stream3 = assembly.GetManifestResourceStream("Selratia.Tinting.Images.ColorantSetWarningColor.bmp") ?? throw new Exception("Could not load stream for colorant set warning color picture.");
                this.panelColorantSetWarningColor.ContentImage = Image.FromStream(stream3);

                Stream stream4 = assembly.GetManifestResourceStream("Selratia.Tinting.Images.simpleButton2Image.svg") ?? throw new Exception("Could not load stream for simple button 2 svg image.");
                this.simpleButton2.ImageOptions.SvgImage = SvgImage.FromStream(stream4);

                Stream stream5 = assembly.GetManifestResourceStream("Selratia.Tinting.Images.simpleButton1Image.svg") ?? throw new Exception("Could not load stream for simple button 1 svg image.");
                this.simpleButton1.ImageOptions.SvgImage = SvgImage.FromStream(stream5);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Could not load images: {0}", ex);
            }
        }

        /// <summary>
        /// Copies the check box state into the focused SolidRecipe row's DispenseYesNo column, then
        /// reruns the error check. A row unchecked for dispensing therefore drops out of the grid's
        /// error message at once.
        /// </summary>
        private void repositoryItemCheckEditDispenseYesNo_CheckedChanged(object sender, EventArgs e)
        {
            var focusedRow = this.recipeView.GridViewSolidRecipe.FocusedRowHandle;
            Log?.Info($"repositoryItemCheckEditDispenseYesNo_CheckedChanged {focusedRow}");

            // int.MinValue is the grid's invalid row handle, meaning no row is focused. Nothing is
            // written then and the error check is skipped as well.
            if (focusedRow == int.MinValue)
            {
                return;
            }

            // For a focused row that is not a SolidRecipeRow, nothing is written, but the error
            // check still runs.
            if (this.recipeView.GridViewSolidRecipe.GetDataRow(focusedRow) is SampleDS.SolidRecipeRow row)
            {
                row["DispenseYesNo"] = ((CheckEdit)sender).Checked;
            }

            this.OnSolidRecipeChanged(sender, e);
        }

        /// <summary>
        /// Creates a new <see cref="TintingMainForm"/> instance.
        /// </summary>
        /// <param name="tintingController">The <see cref="TintingController"/><br />
        /// that's to control the behaviour of the form.</param>
        internal TintingMainForm(TintingController tintingController) : this()
        {
            // This constructor runs after the parameterless one, so controls, images and
            // permission-driven visibility are already in place when the controller events are
            // attached.
            Log?.Info("TintingMainForm");
            this.tintingController = tintingController;
            this.Icon = ImageLoader.Instance.GetTintingIcon();

            // Every controller event subscribed here is detached again in Dispose(bool), which
            // keeps the controller from calling a disposed form. A new subscription needs a
            // matching removal there.
            tintingController.ProductionDataChanged += this.OnProductionDataChanged;
            tintingController.SampleChanged += this.OnSampleChanged;
            tintingController.ProducedSampleChanged += this.OnProducedSampleChanged;
            tintingController.RemainingRecipeChanged += this.OnRemainingRecipeChanged;
            tintingController.CanDataChanged += this.OnCanDataChanged;
            tintingController.CanDataTableChanged += this.OnCanDataTableChanged;
            tintingController.PrefilledSampleChanged += this.OnPrefilledSampleChanged;
            tintingController.ColorantSetChanged += this.OnColorantSetChanged;
            tintingController.DispenserMachineListChanged += this.OnDispenserMachineListChanged;
            tintingController.DispenserMachineChanged += this.OnDispenserMachineChanged;
            tintingController.CustomPropertiesChanged += this.OnCustomPropertiesChanged;
            tintingController.MinMaxAmountChanged += this.OnMinMaxAmountChanged;
            tintingController.PdLifeCycleChanged += this.OnPdLifeCycleChanged;
            tintingController.SolidRecipeChanged += this.OnSolidRecipeChanged;
            tintingController.NotProducedRecipeSelected += this.OnNotProducedRecipeSelected;
            tintingController.ProducedRecipeSelected += this.OnProducedRecipeSelected;
            tintingController.CanErrorTextChanged += this.OnCanErrorTextChanged;
            tintingController.CostChanged += this.OnCostChanged;

            // The Custom summary type hands the footer totals of these three columns to
            // gridViewSolidRecipe_CustomSummaryCalculate.
            this.recipeView.gridColumnPrefilled.SummaryItem.SummaryType = SummaryItemType.Custom;

            this.recipeView.gridColumnFormulationConcentration.SummaryItem.SummaryType = SummaryItemType.Custom;

            this.recipeView.gridColumnTotalIngredientAmount.SummaryItem.SummaryType = SummaryItemType.Custom;

            this.recipeView.gridViewSolidRecipe.CustomSummaryCalculate += this.gridViewSolidRecipe_CustomSummaryCalculate;

            // These handlers only log. The hide-instead-of-close behaviour lives in
            // TintingMainForm_FormClosing.
            this.FormClosing += OnClosing;
            this.FormClosed += OnClosed;

            // Shared balance reader instance, read by buttonReadBalance_Click and released in
            // Dispose().
            this.balance = BalanceReaderBase.Instance;
        }

        private static void OnClosing(object sender, CancelEventArgs e)
        {
            Log?.Info("TintingMainForm Closing");
        }

        private static void OnClosed(object sender, EventArgs e)
        {
            Log?.Info("TintingMainForm Closed");
        }

        /// <summary>
        /// Writes the editor values back into the production data row and validates the result. It
        /// returns false when there is no production data, no machine can be found, no can is set,
        /// or either custom properties control rejects its data. All checks run even after one
        /// fails, so every error provider and message is set in one pass.
        /// </summary>
        internal bool CollectData()
        {
            Log?.Info("CollectData");
            bool ok = true;
            if (this.tintingController.ProductionData == null)
            {
                return false;
            }

            var productionDataRow = this.tintingController.ProductionData.DataRow;
            // The editors hold shot values. ShotToCanDosageUnit converts them to the can's dosage
            // unit stored in the row.
            productionDataRow.TotalAmount = this.tintingController.ShotToCanDosageUnit(this.spinEditTotalAmount.Value);
            productionDataRow.PrefilledAmount = this.tintingController.ShotToCanDosageUnit(this.snapSpinEditPrefilledVal.Value);
            productionDataRow.CanAmount = this.tintingController.ShotToCanDosageUnit(this.spinEditCanAmount.Value);
            // Decimal editor values are truncated to whole cans by the int cast.
            productionDataRow.NumberOfCans = (int)this.spinEditNumberCans.Value;
            productionDataRow.NumberProducedCans = (int)this.spinEditProducedCans.Value;
            productionDataRow.MachineName = this.machineLookup.SelectedMachineName;
            productionDataRow.Machine_OID = this.machineLookup.SelectedMachineOID;

            // With no machine chosen, the code falls back to the first machine in the controller's
            // list and clears the lookup's error. Only when that list is null or empty does the
            // user get the SELECT_MACHINE warning and the method report failure.
            if (productionDataRow.Machine_OID == Guid.Empty)
            {
                if (this.machineLookup.SelectedMachineOID == Guid.Empty)
                {
                    if (this.tintingController.DispenserMachineList != null)
                    {
                        if (this.tintingController.DispenserMachineList.Count > 0)
                        {
                            var guid1 = this.tintingController.DispenserMachineList[0].MachineOID;
                            this.machineLookup.SelectedMachineOID = guid1;
                            productionDataRow.Machine_OID = guid1;
                            this.SetErrorProvider(machineLookup, null);
                        }
                    }
                }

                if (productionDataRow.Machine_OID == Guid.Empty)
                {
                    Log?.Warn("no dispensing because no tinting machine defined!");
                    MessageBoxHelper.Instance.Warning("SELECT_MACHINE");
                    ok = false;
                }
            }
            else
            {
                this.SetErrorProvider(machineLookup, null);
            }

            // The can OID comes from the controller's current can when there is one. Otherwise
            // whatever the row already holds decides the check below.
            if (this.tintingController.CanData?.DataRow != null)
            {
                productionDataRow.CanData_OID = this.tintingController.CanData.DataRow.CanData_OID;
            }

            // An empty can OID shows SELECT_CAN on the can label. Otherwise the controller's
            // CanErrorText is shown, which clears the provider when that text is null or empty.
            if (productionDataRow.CanData_OID == Guid.Empty)
            {
                this.SetErrorProvider(labelCanName, Literals.Instance.GetLiteral("SELECT_CAN"));
                ok = false;
            }
            else
            {
                this.SetErrorProvider(labelCanName, this.tintingController.CanErrorText);
            }

            // Both custom property controls are asked to collect their data even when the first
            // one fails.
            if (!this.customPDPropertiesControl.CollectData())
            {
                ok = false;
            }

            if (!this.customRecipePropertiesControl.CollectData())
            {
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Rebuilds the batch correction list from CorrectedRecipeDs, one entry per result row: the
        /// sequence number, a colon, the short date, a dash and the short time. The row whose
        /// Sequence equals SequenceNrOfCorrectedRecipe is selected; if several match, the last one
        /// wins, and with none the cleared list has no selection.
        /// </summary>
        private void UpdateBatchCorrectionPrefilledDates()
        {
            this.comboBoxPrefilledDate.Properties.Items.Clear();
            if (this.tintingController.CorrectedRecipeDs != null)
            {
                ResultDS.ResultDataTable resultDataTable = this.tintingController.CorrectedRecipeDs.Result;
                var selectedIndex = -1;
                for (var i = 0; i < resultDataTable.Count; i++)
                {
                    ResultDS.ResultRow resultRow = resultDataTable[i];
                    if (resultRow.Sequence == this.tintingController.SequenceNrOfCorrectedRecipe)
                    {
                        selectedIndex = i;
                    }

                    var s = $"{resultRow.Sequence}: {resultRow.ModificationDate.ToShortDateString()} - {resultRow.ModificationDate.ToShortTimeString()}";
                    this.comboBoxPrefilledDate.Properties.Items.Add(s);
                }

                if (selectedIndex != -1)
                {
                    this.comboBoxPrefilledDate.SelectedIndex = selectedIndex;
                }
            }

            // UpdateEnabledVisible runs even when there is no corrected recipe data. It always
            // leaves the date box disabled and hidden.
            this.UpdateEnabledVisible();
        }
        /// <summary>
        /// After the produced sample changes, the date list is rebuilt and a price calculation is
        /// queued on the thread pool. The handler returns without waiting for that calculation.
        /// </summary>
        private void OnProducedSampleChanged(object sender, EventArgs e)
        {
            Log?.Info("OnProducedSampleChanged");
            this.UpdateBatchCorrectionPrefilledDates();

            Task.Run(async () => await this.UpdatePriceCalculationAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Recalculates prices for the first result row on a pool thread, holding the semaphore so
        /// only one calculation runs. It does nothing unless the user has
        /// PriceCalculationCalculate, a can is set and at least one result exists. Parameters come
        /// from the cache or the biz service, the calculation uses the current prefilled and
        /// dispense recipes, and the labels are refreshed on the UI thread.
        /// </summary>
        private async Task UpdatePriceCalculationAsync()
        {
            bool waitSuccess = false;
            try
            {
                // An infinite wait returns true once the slot is taken. If the wait throws,
                // waitSuccess stays false, so finally never releases a slot this call does not
                // hold.
                waitSuccess = await this.calculationSemaphore.WaitAsync(Timeout.Infinite).ConfigureAwait(false);

                if (ServiceLocator.ObjectFactory.Create<IUserState>()
                        .Principal.HasColibriPermission(Permission.PriceCalculationCalculate) &&
                    this.tintingController.CanData != null &&
                    this.tintingController.Result.Result.Count > 0)
                {
                    var resultRow = this.tintingController.Result.Result[0];
                    try
                    {
                        // One progress object collects the warnings and errors of both the
                        // parameter creation and the calculation into CalculationErrorMessage.
                        var progress = this.CreateProgress();

                        var calculationParameters = await this.GetCalculationParametersAsync(resultRow, progress);

                        var firstRecipe =
                            this.tintingController.GetCurrentRecipeForPriceCalculation(TintingTypeEnum.Prefilled);
                        var secondRecipe =
                            this.tintingController.GetCurrentRecipeForPriceCalculation(TintingTypeEnum.Dispense);

                        // The result is stored on the controller. Later label refreshes, including
                        // the mouse-down view without margins, read it from there instead of
                        // recalculating.
                        this.tintingController.CalculationResult = this.calculationService.Calculate(
                            calculationParameters,
                            firstRecipe,
                            secondRecipe,
                            progress);

                        // The success path always posts to the UI thread, because every caller
                        // shown starts this method through Task.Run.
                        this.BeginInvoke(
                            new System.Windows.Forms.MethodInvoker(
                                () => this.UpdatePriceCalculatorLabels(false)));
                    }
                    catch (Exception ex)
                    {
                        // Any failure replaces the price figures with "-" so no stale values stay
                        // visible. The error itself is only logged.
                        Log?.Error("Fatal error during calculation occured", ex);
                        if (this.InvokeRequired)
                        {
                            this.BeginInvoke(
                                new System.Windows.Forms.MethodInvoker(
                                    () => this.EmptyPriceCalculationLabels()));
                        }
                        else
                        {
                            this.EmptyPriceCalculationLabels();
                        }
                    }
                }
            }
            finally
            {
                if (waitSuccess)
                {
                    this.calculationSemaphore.Release();
                }
            }
        }
        /// <summary>
        /// Shows or hides the initial/batch correction mode panel, then refreshes the enabled
        /// states that depend on it.
        /// </summary>
        private void ModeSelectionVisible(bool show)
        {
            this.panelMode.Visible = show;
            this.UpdateEnabledVisible();
        }

        /// <summary>
        /// Copies the controller's production data into the editors. While propagateDataInProgress
        /// is set, the editor handlers it triggers neither recalculate amounts nor change
        /// userSpinEdit. It also shows the mode panel for corrected recipes, clamps amounts to the
        /// can amount editor's limits, fills defaults for missing can counts, recalculates the
        /// total when cans drive it, and picks a machine. Exceptions are logged and rethrown.
        /// </summary>
        internal void PropagateData()
        {
            Log?.Info("PropagateData");
            try
            {
                this.propagateDataInProgress = true;
                if (this.tintingController.CurrentRecipeCorrected)
                {
                    this.ModeSelectionVisible(true);
                    this.UpdateBatchCorrectionPrefilledDates();
                }
                else
                {
                    this.ModeSelectionVisible(false);
                }

                if (this.tintingController.ProductionData != null)
                {
                    var productionDataRow = this.tintingController.ProductionData.DataRow;

                    TintingDS.CanDataRow canDataRow = null;
                    if (this.tintingController.CanData?.DataRow != null)
                    {
                        canDataRow = this.tintingController.CanData.DataRow;
                    }

                    // A null TotalAmount counts as 0, which the clamp below then raises to the
                    // editor minimum.
                    var totalAmount = productionDataRow.IsTotalAmountNull() ? 0.0d : productionDataRow.TotalAmount;
                    var minValue = this.tintingController.CanDosageUnitToShot(totalAmount);
                    // For example, a total of 0 with a minimum of 0.5 shots gives minValue 0.5.
                    // The row's TotalAmount then becomes 0.5 shots converted back to the can's
                    // dosage unit.
                    if (minValue < this.spinEditCanAmount.Properties.MinValue)
                    {
                        minValue = this.spinEditCanAmount.Properties.MinValue;
                        productionDataRow.TotalAmount = this.tintingController.ShotToCanDosageUnit(minValue);
                    }

                    this.spinEditTotalAmount.Value = (decimal)totalAmount;
                    if (canDataRow != null)
                    {
                        // Can-specific decimal settings override the defaults before any amount
                        // below is formatted.
                        if (!canDataRow.IsNumberOfDecimalsNull())
                            this.nrDecimals4Formatting = canDataRow.NumberOfDecimals;

                        if (!canDataRow.IsNumberOfDecimalsPercentNull())
                            this.nrDecimalsPercent4Formatting = canDataRow.NumberOfDecimalsPercent;

                        this.labelCanName.Text = canDataRow.Name;
                    }

                    // For example, minValue 12.5 with 3 decimals gives "12.500" in the read-only
                    // production total.
                    var str = minValue.ToString("n" + this.nrDecimals4Formatting);
                    this.spinEditTotalProductionAmount.Text = str;
                    // The can amount is clamped into the editor's MinValue..MaxValue before
                    // assignment, so the editor never receives an out-of-range value here. For
                    // example, 30 with a maximum of 20 becomes 20.
                    var maxValue = this.tintingController.CanDosageUnitToShot(productionDataRow.CanAmount);
                    maxValue = maxValue < this.spinEditCanAmount.Properties.MinValue ? this.spinEditCanAmount.Properties.MinValue : maxValue;
                    maxValue = maxValue > this.spinEditCanAmount.Properties.MaxValue ? this.spinEditCanAmount.Properties.MaxValue : maxValue;
                    this.spinEditCanAmount.Value = maxValue;
                    // A missing produced-can count is taken from the number-of-cans editor. That
                    // editor still holds its previous value here, because the row's NumberOfCans
                    // is copied into it only afterwards.
                    if (productionDataRow.IsNumberProducedCansNull())
                    {
                        productionDataRow.NumberProducedCans = (int)this.spinEditNumberCans.Value;
                    }

                    this.spinEditProducedCans.Value = productionDataRow.NumberProducedCans;
                    // A missing can count defaults to one can.
                    if (productionDataRow.IsNumberOfCansNull())
                    {
                        productionDataRow.NumberOfCans = 1;
                    }

                    this.spinEditNumberCans.Value = productionDataRow.NumberOfCans;
                    this.spinEditControlNumberCans.Value = productionDataRow.NumberOfCans;
                    // updateInProgress keeps the number-of-cans and total handlers from reacting
                    // to the values UpdateTotalAmount sets.
                    this.updateInProgress = true;
                    if (this.userSpinEdit == SpinEdits.NumberOfCans)
                    {
                        this.UpdateTotalAmount();
                    }

                    if (this.userSpinEdit == SpinEdits.TotalSize)
                    {
                        UpdateNumberOfCans();
                    }

                    this.updateInProgress = false;
                    this.UpdateColorantSetDisplay();
                    this.UpdateTitle();
                    this.labelRecipeName.Text = productionDataRow.IsResultNameNull() ? "???" : productionDataRow.ResultName;
                    // A stored machine wins. Otherwise the lookup keeps its current choice, and
                    // only an empty lookup falls back to the first machine in the controller list.
                    if (!productionDataRow.IsMachine_OIDNull() && productionDataRow.Machine_OID != Guid.Empty)
                    {
                        this.machineLookup.SelectedMachineOID = productionDataRow.Machine_OID;
                    }

                    if (this.machineLookup.SelectedMachineOID == Guid.Empty)
                    {
                        if (this.tintingController.DispenserMachineList != null)
                        {
                            if (this.tintingController.DispenserMachineList.Count > 0)
                            {
                                var guid = this.tintingController.DispenserMachineList[0].MachineOID;
                                this.machineLookup.SelectedMachineOID = guid;
                            }
                        }
                    }

                    // Called directly so the can amount reaches the row, the production total text
                    // is refreshed and a price calculation is queued, even when the assignment
                    // above left the editor value unchanged. propagateDataInProgress is still true
                    // here, so formulation amounts are not recalculated.
                    this.SpinEditCanAmount_EditValueChanged(null, null);
                }

                this.propagateDataInProgress = false;
            }
            catch (Exception ex)
            {
                Log?.Error(nameof(PropagateData), ex);
                throw;
            }
        }

        /// <summary>
        /// Returns price calculation parameters for the current can and the given result. It reuses
        /// the cached set when both the can OID and the result OID match the last call. On a miss
        /// it empties CalculationErrorMessage, asks the biz service, and stores the result and both
        /// OIDs. On a hit the messages from the earlier run are kept.
        /// </summary>
        private async Task<PriceCalculationParameters> GetCalculationParametersAsync(ResultDS.ResultRow resultRow, IProgress<Domain.ProgressInformation> progress)
        {
            var dosageUnit = this.tintingController.CanData.DataRow.DosageUnit;
            var canDataGuid = this.tintingController.CanData.DataRow.CanData_OID;
            var colorantSetGuid = this.tintingController.CanData.DataRow.ColorantSet_OID;

            if (this.lastCanDataOid == this.tintingController.CanData.DataRow.CanData_OID &&
                this.lastResultOid == resultRow.Result_OID && this.cachedParameters != null)
            {
                return this.cachedParameters;
            }

            this.tintingController.CalculationErrorMessage = new List<string>();
            // The can's stored dosage unit is cast to DOSAGE_UNIT_WITH_SHOTS, and the call runs
            // without a cancellation token.
            var calcParameters = await this.calculationBizService.CreatePriceCalculationParametersAsync(
                (DOSAGE_UNIT_WITH_SHOTS)dosageUnit, canDataGuid, colorantSetGuid, resultRow.Folder_OID, resultRow.Name,
                CancellationToken.None, progress).ConfigureAwait(true);
            this.cachedParameters = calcParameters;
            this.lastCanDataOid = this.tintingController.CanData.DataRow.CanData_OID;
            this.lastResultOid = resultRow.Result_OID;
            return calcParameters;
        }

        /// <summary>
        /// Forces the next price calculation to rebuild its parameters, even when the can and
        /// result OIDs have not changed.
        /// </summary>
        public void ClearCalculationParameterCache()
        {
            this.cachedParameters = null;
            this.lastCanDataOid = Guid.Empty;
            this.lastResultOid = Guid.Empty;
        }

        /// <summary>
        /// Builds the progress sink for one calculation. Only Error and Warning entries are kept,
        /// each prefixed with the localized ERROR or WARNING text. It is created inside the pool
        /// task, where no synchronization context is captured, so its callbacks run on pool
        /// threads; hence the lock around the shared list.
        /// </summary>
        private IProgress<Domain.ProgressInformation> CreateProgress()
        {
            var progress = new Progress<Domain.ProgressInformation>(
                progressInformation =>
                {
                    lock (this.calculationErrorLock)
                    {
                        if (progressInformation.InfoType == ProgressInfoType.Error)
                        {
                            this.tintingController.CalculationErrorMessage.Add(LiteralsResx.ERROR + " " +
                                                                               progressInformation.LogEntry);
                        }
                        else if (progressInformation.InfoType == ProgressInfoType.Warning)
                        {
                            this.tintingController.CalculationErrorMessage.Add(LiteralsResx.WARNING + " " +
                                                                               progressInformation.LogEntry);
                        }
                    }
                });
            return progress;
        }

        /// <summary>
        /// Keeps the can label's error provider in step with the controller's CanErrorText. An
        /// empty text clears the icon.
        /// </summary>
        private void OnCanErrorTextChanged(Object sender, EventArgs e)
        {
            this.SetErrorProvider(this.labelCanName, this.tintingController.CanErrorText);
        }
        /// <summary>
        /// Production data changes may arrive on any thread. PropagateData is marshalled with
        /// BeginInvoke when needed, and in that case it runs after this handler returns rather than
        /// before.
        /// </summary>
        private void OnProductionDataChanged(object sender, EventArgs e)
        {
            Log?.Info("OnProductionDataChanged");
            if (this.InvokeRequired)
            {
                var voidVoidCallback = new UsefulDelegates.VoidVoidCallback(this.PropagateData);
                this.BeginInvoke(voidVoidCallback);
            }
            else
            {
                this.PropagateData();
            }
        }
        /// <summary>
        /// The recipe cost is the row's Cost with two decimals, or "0" when it is null. The
        /// production cost label is then recalculated from the current amounts.
        /// </summary>
        private void OnCostChanged(object sender, EventArgs e)
        {
            Log?.Info("OnCostChanged");

            if (this.tintingController.ProductionData != null)
            {
                var productionDataRow = this.tintingController.ProductionData.DataRow;
                this.labelValueRecipeCost.Text = productionDataRow.IsCostNull() ? "0" : productionDataRow.Cost.ToString("n2");
                this.UpdateProductionCostLabel();
            }
        }

        /// <summary>
        /// Rebinds the recipe grid to the controller's sample through its SolidRecipe table. When
        /// at least one sample row exists, it shows that row's color preview, rebuilds the batch
        /// correction dates and shows the first result's memo, or an empty comment.
        /// </summary>
        private void OnSampleChanged(object sender, EventArgs e)
        {
            Log?.Info("OnSampleChanged");
            this.recipeView.GridControlSolidRecipe.DataSource = this.tintingController.SampleBo;
            this.recipeView.GridControlSolidRecipe.DataMember = "SolidRecipe";
            if (this.tintingController.SampleBo != null)
            {
                if (this.tintingController.SampleBo.Sample.Count > 0)
                {
                    this.colorPreviewControl.ColorPreview = this.tintingController.SampleBo.Sample[0].ColorPreview;
                    this.UpdateBatchCorrectionPrefilledDates();
                    this.labelValueComments.Text = this.tintingController.Result == null || this.tintingController.Result.Result.Count == 0 || this.tintingController.Result.Result[0].IsMemoNull() ? "" : this.tintingController.Result.Result[0].Memo;
                }
            }
        }

        /// <summary>
        /// The manual dispense button turns red and bold while a remaining recipe has rows. With
        /// nothing left it returns to black with the dispense button's font.
        /// </summary>
        private void OnRemainingRecipeChanged(object sender, EventArgs e)
        {
            Log?.Info("OnRemainingRecipeChanged");
            if (this.tintingController.RemainingRecipe == null || this.tintingController.RemainingRecipe.SolidRecipe.Count == 0)
            {
                this.buttonManual.ForeColor = Color.Black;
                this.buttonManual.Font = this.buttonStartDispense.Font;
            }
            else
            {
                this.buttonManual.ForeColor = Color.Red;
                this.buttonManual.Font = FontHelper.GetBoldFont(this.buttonManual.Font);
            }
        }

        /// <summary>
        /// Refreshes everything that depends on the can: amount editors from the production row,
        /// can name or the SELECT_CAN prompt, enabled states, recipe columns, colorant set display
        /// and title. Panel visibility is recomputed from permissions and the tinting side, and a
        /// price calculation is queued.
        /// </summary>
        private void OnCanDataChanged(object sender, EventArgs e)
        {
            Log?.Info("OnRemainingRecipeChanged");
            var loc = ServiceLocator.ObjectFactory.Create<IUserState>();

            if (this.tintingController.CanData != null)
            {
                if (this.tintingController.ProductionData != null)
                {
                    // The row stores the can amount in the can's dosage unit, and the editor shows
                    // it in shots.
                    this.spinEditCanAmount.Value =
                        this.tintingController.CanDosageUnitToShot(this.tintingController.ProductionData
                            .DataRow.CanAmount);
                    this.spinEditNumberCans.Value = this.tintingController.ProductionData.DataRow.NumberOfCans;
                }

                this.labelCanName.Text = this.tintingController?.CanData?.DataRow?.Name ?? "";
            }
            else
            {
                this.labelCanName.Text = LiteralsResx.SELECT_CAN;
            }

            this.UpdateEnabledVisible();
            this.UpdateSolidRecipe();
            this.UpdateColorantSetDisplay();
            this.UpdateTitle();

            this.panelControlRecipe.Visible =
                !loc.Principal.HasColibriPermission(Permission.PriceCalculationCalculate);

            // prices are calculated only for first recipe and produced recipe
            this.priceUserGroupCalculation.Visible =
                loc.Principal.HasColibriPermission(Permission.PriceCalculationCalculate) &&
                (this.tintingController.TintingSide == TintingTypeEnum.Prefilled ||
                 this.tintingController.TintingSide == TintingTypeEnum.Total);

            Task.Run(async () => await this.UpdatePriceCalculationAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// A new prefilled sample changes the prefilled column and may change the binder name, so
        /// the recipe view and the colorant set display are rebuilt.
        /// </summary>
        private void OnPrefilledSampleChanged(object sender, EventArgs e)
        {
            Log?.Info("OnPrefilledSampleChanged");
            this.UpdateSolidRecipe();
            this.UpdateColorantSetDisplay();
        }

        private void OnCanDataTableChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reconfigures the recipe grid and the can-related labels from the current can. It reads
        /// decimals and units, corrects a formulation type that disagrees with the dosage unit,
        /// decides which amount columns the current dispensing mode shows, and finds the binder
        /// name. It then sets column order, formats and captions. The dispense warning, title and
        /// production cost are refreshed whether or not a can is set.
        /// </summary>
        private void UpdateSolidRecipe()
        {
            Log?.Info("UpdateSolidRecipe");
            if (this.tintingController.CanData != null)
            {
                // Without a can row, all optional amount columns default to visible.
                var firstmakeVisible = true;
                var rampmakeVisible = true;
                var totalmakeVisible = true;
                var prefilledPercentageMakeVisible = true;
                var totalPercentageMakeVisible = true;
                this.UpdateTitle();
                var canDataRow = this.tintingController.CanData.DataRow;
                if (canDataRow != null)
                {
                    if (!canDataRow.IsNumberOfDecimalsNull())
                    {
                        this.nrDecimals4Formatting = canDataRow.NumberOfDecimals;
                    }

                    if (!canDataRow.IsNumberOfDecimalsPercentNull())
                    {
                        this.nrDecimalsPercent4Formatting = canDataRow.NumberOfDecimalsPercent;
                    }

                    var unit = this.literals.GetEnumLiteral(canDataRow.DosageUnitEnumWithShots);

                    this.snapSpinEditPrefilledVal.Value =
                        this.tintingController.CanDosageUnitToShot(this.tintingController.PrefilledAmount);
                    this.labelPrefilledUnit.Text = unit;
                    var scaledTara = this.tintingController.CanDosageUnitToShot(canDataRow.BucketTara);
                    this.snapSpinEditTaraVal.Text = scaledTara.ToString("n" + this.nrDecimals4Formatting);
                    this.labelControlTaraUnit.Text = unit;
                    // Pigment ratio recipes dosed in PART show their total in KG. Every other case
                    // uses the can's own unit text.
                    if (canDataRow.FormulationType == (int)FORMULATION_TYPE.PigmentRatio && canDataRow.DosageUnitEnumWithShots == DOSAGE_UNIT_WITH_SHOTS.PART)
                    {
                        this.labelTotalUnit.Text = this.literals.GetEnumLiteral(DOSAGE_UNIT_WITH_SHOTS.KG);
                    }
                    else
                    {
                        this.labelTotalUnit.Text = this.literals.GetEnumLiteral(unit);
                    }

                    // The formulation type derived from the dosage unit wins. A differing value in
                    // the can row is logged and overwritten in the row itself, not only on screen.
                    var currentCanDataFormulationType = (FORMULATION_TYPE)canDataRow.FormulationType;
                    var dosageFormulationType =
                        UnitHelper.GetFormulationTypeFromDosageUnit((DOSAGE_UNIT_WITH_SHOTS)canDataRow.DosageUnit);

                    if (dosageFormulationType != currentCanDataFormulationType)
                    {
                        Log?.Warn("wrong dosage type in can " + currentCanDataFormulationType + " ! " + unit +
                                            " (bug 2549) -> correcting in can and on display!");
                        canDataRow.FormulationType = (int)dosageFormulationType;
                        currentCanDataFormulationType = dosageFormulationType;
                    }

                    string displayedFormulationType =
                        new FormulationType(FORMULATION_TYPE.Weight).GetFormulationType(currentCanDataFormulationType);
                    this.labelControlDosageTypeValue.Text = displayedFormulationType;

                    // The can's Show*Enum flags are checked against the active mode. A column can
                    // therefore be visible for initial dispensing and hidden for batch correction,
                    // or the other way round.
                    var mode = this.tintingController.InBatchCorrectionMode
                        ? DISPENSING_MODE.BATCH_CORRECTION
                        : DISPENSING_MODE.INITIAL;
                    firstmakeVisible = canDataRow.ShowPrefilledAmountEnum.Has(mode);
                    rampmakeVisible = canDataRow.ShowDispenseAmountEnum.Has(mode);
                    totalmakeVisible = canDataRow.ShowTotalAmountEnum.Has(mode);
                    prefilledPercentageMakeVisible = canDataRow.ShowPrefilledPercentageEnum.Has(mode);
                    totalPercentageMakeVisible = canDataRow.ShowTotalPercentageEnum.Has(mode);
                }

                this.UpdateColorantSetDisplay();
                this.labelCanBinderName.Text = "";
                // In batch correction, the binder is the first ingredient of the prefilled sample,
                // or else of the recipe sample. When both samples are empty the label stays blank.
                if (this.tintingController.InBatchCorrectionMode)
                {
                    if (this.tintingController.PrefilledSampleBo.SolidRecipe.Count > 0)
                    {
                        this.labelCanBinderName.Text = this.tintingController.PrefilledSampleBo.SolidRecipe[0].IngredientName ?? "";
                    }
                    else if (this.tintingController.SampleBo.SolidRecipe.Count > 0)
                    {
                        this.labelCanBinderName.Text = this.tintingController.SampleBo.SolidRecipe[0].IngredientName;
                    }
                }
                else if (canDataRow != null)
                {
                    // For initial dispensing with a can linked to a result, the binder is the
                    // first ingredient of that result's physical sample, loaded from the database.
                    // Any failure, including a result or sample without rows, falls back to the
                    // colorant set's default binder name. With no colorant set the label stays
                    // blank.
                    if (!canDataRow.IsResult_OIDNull())
                    {
                        try
                        {
                            var resultDS = new ResultDS();
                            using (var resultDO = new ResultDO())
                            {
                                resultDO.GetResult(resultDS, canDataRow.Result_OID);
                            }

                            var sampleDS = new SampleDS();
                            using (var sampleDO = new SampleDO())
                            {
                                sampleDO.GetSample(sampleDS, resultDS.Result[0].Physical_Sample_OID);
                            }

                            var sampleBo = new SampleBO(sampleDS);
                            this.labelCanBinderName.Text = sampleBo.SolidRecipe[0].IngredientName ?? "";
                        }
                        catch (Exception)
                        {
                            if (this.tintingController.ColorantSetBo != null)
                            {
                                this.labelCanBinderName.Text = this.tintingController.ColorantSetBo.DefaultBinder.Name;
                            }
                        }
                    }
                }

                // The calculation parameters are loaded only when a result row exists.
                if (this.tintingController.Result.Result.Count > 0)
                {
                    InplaceBlobber.Instance.LoadBlob(this.tintingController.Result.Result[0],
                        BlobType.ResultCalculationParameters);
                }
                // Amount decimals below zero are raised to zero. Percentage decimals are used as
                // given.
                var nrDecimals = this.nrDecimals4Formatting;
                var nrDecimalsPercent = this.nrDecimalsPercent4Formatting;
                if (nrDecimals < 0)
                {
                    nrDecimals = 0;
                }

                // Visible columns get consecutive indexes from 10 in this order; a hidden one gets
                // -1 and uses no index. For example, with only the prefilled percentage hidden:
                // total percentage 10, prefilled 11, dispense 12, total 13.
                var visibleIndex = 10;
                this.recipeView.gridColumnPrefilledPercentage.VisibleIndex = prefilledPercentageMakeVisible ? visibleIndex++ : -1;
                this.recipeView.gridColumnPrefilledPercentage.DisplayFormat.FormatString = "n" + nrDecimalsPercent;
                this.recipeView.gridColumnPrefilledPercentage.SummaryItem.DisplayFormat = "{0:f" + nrDecimalsPercent + "}";
                this.recipeView.gridColumnTotalPercentage.VisibleIndex = totalPercentageMakeVisible ? visibleIndex++ : -1;
                this.recipeView.gridColumnTotalPercentage.DisplayFormat.FormatString = "n" + nrDecimalsPercent;
                this.recipeView.gridColumnTotalPercentage.SummaryItem.DisplayFormat = "{0:f" + nrDecimalsPercent + "}";
                this.recipeView.gridColumnPrefilled.VisibleIndex = firstmakeVisible ? visibleIndex++ : -1;
                // The amount columns are bound to named SolidRecipe fields with decimal unbound
                // type. They share the can's decimal count for cells and footer.
                this.recipeView.gridColumnPrefilled.FieldName = "PrefilledAmount";
                this.recipeView.gridColumnPrefilled.UnboundType = UnboundColumnType.Decimal;
                this.recipeView.gridColumnPrefilled.DisplayFormat.FormatString = "n" + nrDecimals;
                this.recipeView.gridColumnPrefilled.SummaryItem.DisplayFormat = "{0:f" + nrDecimals + "}";
                this.recipeView.gridColumnFormulationConcentration.VisibleIndex = rampmakeVisible ? visibleIndex++ : -1;
                this.recipeView.gridColumnFormulationConcentration.Caption = LiteralsResx.DISPENSE_TITLE;

                // Ink recipes append the ink display type to the dispense caption and show it in
                // the left panel. Otherwise both ink labels are hidden.
                if (this.tintingController.IsInk)
                {
                    var unit = InkDisplayTypeSafe.FromEnumOrDefault(this.tintingController.InkType).ToString();
                    this.recipeView.gridColumnFormulationConcentration.Caption += $" [{unit}]";
                    this.labelControlInkType.Visible = true;
                    this.labelControlInkType.Text = unit;
                    this.labelControlInkTypeTitle.Visible = true;
                }
                else
                {
                    this.labelControlInkType.Visible = false;
                    this.labelControlInkTypeTitle.Visible = false;
                }

                this.recipeView.gridColumnFormulationConcentration.FieldName = "FormulationConcentration";
                this.recipeView.gridColumnFormulationConcentration.UnboundType = UnboundColumnType.Decimal;
                this.recipeView.gridColumnFormulationConcentration.DisplayFormat.FormatString = "n" + nrDecimals;
                this.recipeView.gridColumnFormulationConcentration.SummaryItem.DisplayFormat = "{0:f" + nrDecimals + "}";
                this.recipeView.gridColumnTotalIngredientAmount.VisibleIndex = totalmakeVisible ? visibleIndex++ : -1;
                this.recipeView.gridColumnTotalIngredientAmount.FieldName = "FormulationConcentration_1";
                this.recipeView.gridColumnTotalIngredientAmount.UnboundType = UnboundColumnType.Decimal;
                this.recipeView.gridColumnTotalIngredientAmount.DisplayFormat.FormatString = "n" + nrDecimals;
                this.recipeView.gridColumnTotalIngredientAmount.SummaryItem.DisplayFormat = "{0:f" + nrDecimals + "}";
                this.recipeView.gridColumnConcentration.Visible = false;
                // Index 99 keeps the dispense check box column after all amount columns.
                this.recipeView.gridColumnDispenseYesNo.VisibleIndex = 99;
            }

            this.UpdateDispenseButtonWarning();

            this.UpdateTitle();
            this.UpdateProductionCostLabel();
        }

        /// <summary>
        /// Supplies the footer totals of the dispense, total and prefilled columns at the Finalize
        /// stage. Totals are summed over every SolidRecipe row of the controller's sample, not over
        /// the grid's visible rows, and null values are skipped. With no sample the total is 0. For
        /// example, dispense amounts 1.2, null and 0.8 give 2.0.
        /// </summary>
        private void gridViewSolidRecipe_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs evtArgs)
        {
            if (evtArgs.SummaryProcess != CustomSummaryProcess.Finalize || this.tintingController == null)
            {
                return;
            }

            if (evtArgs.Item == this.recipeView.gridColumnFormulationConcentration.SummaryItem)
            {
                var totalValue = 0.0;
                if (this.tintingController.SampleBo != null)
                {
                    foreach (var solidRecipeRow in this.tintingController.SampleBo.SolidRecipe)
                    {
                        if (!solidRecipeRow.IsFormulationConcentrationNull())
                        {
                            totalValue += solidRecipeRow.FormulationConcentration;
                        }
                    }
                }

                evtArgs.TotalValue = totalValue;
                evtArgs.TotalValueReady = true;
                return;
            }

            if (evtArgs.Item == this.recipeView.gridColumnTotalIngredientAmount.SummaryItem)
            {
                double totalValue = 0;
                if (this.tintingController.SampleBo != null)
                {
                    foreach (var solidRecipeRow in this.tintingController.SampleBo.SolidRecipe)
                    {
                        if (!solidRecipeRow.IsFormulationConcentration_1Null())
                        {
                            totalValue += solidRecipeRow.FormulationConcentration_1;
                        }
                    }
                }

                evtArgs.TotalValue = totalValue;
                evtArgs.TotalValueReady = true;
                return;
            }

            if (evtArgs.Item == this.recipeView.gridColumnPrefilled.SummaryItem)
            {
                double totalValue = 0;
                if (this.tintingController.SampleBo != null)
                {
                    foreach (var solidRecipeRow in this.tintingController.SampleBo.SolidRecipe)
                    {
                        // Only values stored as double are added. DBNull and any other type count
                        // as zero.
                        if (solidRecipeRow["PrefilledAmount"] is double)
                        {
                            totalValue += (double)solidRecipeRow["PrefilledAmount"];
                        }
                        else
                        {
                            totalValue += 0;
                        }
                    }
                }

                evtArgs.TotalValue = totalValue;
                evtArgs.TotalValueReady = true;
            }
        }

        /// <summary>
        /// Clears the dispense button's warning icon and tooltip when the controller reports
        /// everything fine. Otherwise it shows the warning icon with the controller's message as
        /// the tooltip.
        /// </summary>
        private void UpdateDispenseButtonWarning()
        {
            if (this.tintingController.CheckEverythingFine(out var message))
            {
                this.buttonStartDispense.Image = null;
                this.buttonStartDispense.ToolTip = null;
            }
            else
            {
                Log?.Info("UpdateDispenseButtonWarning " + message);
                this.buttonStartDispense.Image = Resources.warning_16;
                this.buttonStartDispense.ToolTip = message;
            }
        }

        /// <summary>
        /// The title is the dispense title, with the batch correction suffix appended while batch
        /// correction mode is active.
        /// </summary>
        private void UpdateTitle()
        {
            this.Text = LiteralsResx.DISPENSE_TITLE;
            if (this.tintingController.InBatchCorrectionMode)
            {
                this.Text = this.Text + " " + LiteralsResx.TITLE_BATCH_CORRECTION;
            }

            Log?.Info("UpdateTitle " + this.Text);
        }

        /// <summary>
        /// Shows which colorant set the can and the recipe use. Without a colorant set on the
        /// controller, only the can's set name, or "---", is shown. With one, a colorant set or
        /// binder mismatch shows the recipe's set next to the can's and turns on the matching
        /// warning icons. When both match, the can label shows the recipe's set name and the recipe
        /// label is emptied.
        /// </summary>
        private void UpdateColorantSetDisplay()
        {
            Log?.Info("UpdateColorantSetDisplay");
            var canDataRow = this.tintingController.CanData?.DataRow;
            var canColorantSetName = canDataRow != null && !canDataRow.IsColorantSetNameNull()
                ? canDataRow.ColorantSetName
                : "---";

            if (this.tintingController.ColorantSetBo != null)
            {
                this.labelColorantSetCanValue.Text = this.tintingController.ColorantSetBo.ColorantSet[0].Name;
                this.labelColorantSetCanValue.ToolTip = this.labelColorantSetCanValue.Text;

                // Both checks come from the controller. The binder check runs even when the
                // colorant sets already differ.
                var colorantSetMismatch = !this.tintingController.MatchingColorantSets();
                var binderMismatch = !this.tintingController.MatchingBinders();
                if (colorantSetMismatch || binderMismatch)
                {
                    this.labelColorantSetRecipeValue.Text = this.tintingController.ColorantSetBo.ColorantSet[0].Name;
                    this.labelColorantSetRecipeValue.ToolTip = this.labelColorantSetRecipeValue.Text;
                    this.labelColorantSetCanValue.Text = canColorantSetName;
                    this.labelColorantSetCanValue.ToolTip = this.labelColorantSetCanValue.Text;
                }
                else
                {
                    this.labelColorantSetRecipeValue.Text = "";
                    this.labelColorantSetCanValue.ToolTip = this.labelColorantSetCanValue.Text;
                }

                this.labelColorantSetRecipe.Visible = colorantSetMismatch;
                this.panelColorantSetWarningCan.Visible = colorantSetMismatch;
                this.labelControlColorTitle.Visible = binderMismatch;
                this.panelColorantSetWarningColor.Visible = binderMismatch;
                // When both mismatch, the binder title is used for the shared tooltip.
                this.toolTip1.ToolTipTitle = binderMismatch
                    ? LiteralsResx.BINDER_MISMATCH_TITLE
                    : LiteralsResx.COLORANTSET_MISMATCH_TITLE;
                // The dispense warning is refreshed only on this path. The path without a colorant
                // set leaves the button as it is.
                this.UpdateDispenseButtonWarning();
                return;
            }

            this.labelColorantSetCanValue.Text = canColorantSetName;
            this.labelColorantSetCanValue.ToolTip = this.labelColorantSetCanValue.Text;
        }

        private void OnColorantSetChanged(object sender, EventArgs e)
        {
            this.UpdateColorantSetDisplay();
        }

        /// <summary>
        /// Feeds the machine lookup with the controller's current machine list.
        /// </summary>
        private void OnDispenserMachineListChanged(object sender, EventArgs e)
        {
            this.machineLookup.DispenserMachines = this.tintingController.DispenserMachineList;
        }
        /// <summary>
        /// The close button only hides the form. The instance and its controller subscriptions stay
        /// alive for reuse.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Log?.Info("buttonCancel_Click");
            this.Hide();
        }
        /// <summary>
        /// The DispensingContext is active for the whole dispense call, so
        /// UpdateProductionCostLabel skips its recalculation while dispensing. Exceptions are shown
        /// as a fatal error, and the cursor is always restored.
        /// </summary>
        private void buttonStartDispense_Click(object sender, EventArgs e)
        {
            using var tintingContext = new DispensingContext();
            Log?.Info("buttonStartDispense_Click");
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.tintingController.Dispense();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Called when dispensing finishes, possibly from another thread. It re-posts itself to the
        /// UI thread, then restores the cursor, enables the form and brings it to the front.
        /// </summary>
        internal void OnDispenseDone()
        {
            Log?.Info("OnDispenseDone");
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UsefulDelegates.VoidVoidCallback(this.OnDispenseDone));
            }
            else
            {
                this.Cursor = Cursors.Default;
                this.Enabled = true;
                this.BringToFront();
            }
        }

        /// <summary>
        /// The wait cursor is reset in finally. Exceptions from printing are not caught here and
        /// reach the caller.
        /// </summary>
        private void buttonPrintLabel_Click(object sender, EventArgs e)
        {
            Log?.Info("buttonPrintLabel_Click");
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.tintingController.PrintLabel();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same pattern as label printing: the cursor is restored, and exceptions are not caught
        /// here.
        /// </summary>
        private void buttonPrintRecipe_Click(object sender, EventArgs e)
        {
            Log?.Info("buttonPrintRecipe_Click");
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.tintingController.PrintRecipe();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Lets the user pick recipe report templates, then prints the controller's label with the
        /// chosen setting. Cancelling or choosing nothing returns early, and the finally block
        /// still resets the cursor.
        /// </summary>
        private void simpleButtonPrint_Click(object sender, EventArgs e)
        {
            Log?.Info("simpleButtonPrint_Click");
            try
            {
                var form = new ReportSettingsSelectionForm
                {
                    BrowseAllReportTemplates = false,
                    BrowseAllRecipeReportTemplates = true
                };

                if (form.ShowDialog() != DialogResult.OK || form.ReportSettingsRows == null ||
                    form.ReportSettingsRows.Length == 0)
                {
                    return;
                }

                // Only the first of the selected report settings is used.
                ReportSettingsImpl reportSettingsBo = new RecipeReportSettingsImpl(form.ReportSettingsRows[0]);
                this.Cursor = Cursors.WaitCursor;
                this.tintingController.PrintLabel(reportSettingsBo);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void simpleButtonSave_Click(object sender, EventArgs e)
        {
            Log?.Info("simpleButtonSave_Click");
            try
            {
                // omit bug 2377
                if (this.tintingController.CanData == null)
                {
                    Log?.Info("save without can not allowed (omit bug 2377)");
                    MessageBoxHelper.Instance.Warning("SELECT_CAN");
                    return;
                }
                // SaveProductionData gets false here and true from Save As. Errors are shown as a
                // fatal error.
                this.Cursor = Cursors.WaitCursor;
                this.tintingController.SaveProductionData(false);
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Unlike Save, Save As does not require a can before calling the controller.
        /// </summary>
        private void simpleButtonSaveAs_Click(object sender, EventArgs e)
        {
            Log?.Info("simpleButtonSaveAs_Click");
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.tintingController.SaveProductionData(true);
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Clears the controller's current production data before SelectRecipe runs, then refreshes
        /// the title.
        /// </summary>
        private void buttonSelectColor_Click(object sender, EventArgs e)
        {
            Log?.Info("buttonSelectColor_Click");
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (this.tintingController.ProductionData != null)
                {
                    this.tintingController.ProductionData = null;
                }
                this.tintingController.SelectRecipe();
                this.UpdateTitle();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// A user close becomes a hide: the close button handler runs and the close is cancelled.
        /// Other close reasons, such as the application or the owner closing, let the form close.
        /// </summary>
        private void TintingMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Log?.Info("TintingMainForm_FormClosing");
            if (e.CloseReason == CloseReason.UserClosing)
            {
                this.buttonCancel_Click(sender, null);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Setting true shows the busy label and resets its text to count 0 through BusyLabel.
        /// Setting the current value again does nothing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowBusy
        {
            get => this.labelBusy.Visible;
            set
            {
                if (this.labelBusy.Visible != value)
                {
                    this.labelBusy.Visible = value;
                    if (value)
                    {
                        this.BusyLabel = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Write-only. It formats the localized SAVING text with the given number, so a {0}
        /// placeholder in that text receives the value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BusyLabel
        {
            set
            {
                var text = LiteralsResx.SAVING;
                text = string.Format(text, value);
                this.labelBusy.Text = text;
            }
        }

        /// <summary>
        /// Starts a correction of the current recipe only when a can is set. The
        /// TintingCorrectionContext is active during CorrectCurrentRecipe, which makes
        /// UpdateProductionCostLabel skip its recalculation.
        /// </summary>
        private void simpleButtonCorrect_Click(object sender, EventArgs e)
        {
            if (this.tintingController.CanData == null)
            {
                // fix FIS-1048: 	dispenser allow save and publish of output recipe without a CAN
                MessageBoxHelper.Instance.Information(LiteralsResx.NoCorrectionWithoutCan);
                return;
            }

            Log?.Info("simpleButtonCorrect_Click");
            using var tintingContext = new TintingCorrectionContext();
            this.tintingController.CorrectCurrentRecipe();
        }

        /// <summary>
        /// Clears any machine error on the lookup and hands the newly selected machine to the
        /// controller.
        /// </summary>
        private void machineLookup_EditValueChanged(object sender, EventArgs e)
        {
            this.SetErrorProvider(machineLookup, null, false);
            if(sender is MachineLookup lookup)
            {
                this.tintingController.DispenserMachine = lookup.SelectedDispenserMachine;
            }
        }

        /// <summary>
        /// With a machine, the recipe view is rebuilt and the dispenser UI gets this form's MDI
        /// parent, or else its parent form, as main window. Maintenance is enabled only if
        /// available for that machine. Without a machine, maintenance is disabled.
        /// </summary>
        private void OnDispenserMachineChanged(object sender, EventArgs e)
        {
            if (this.tintingController.DispenserMachine != null)
            {
                this.UpdateSolidRecipe();
                DispenserUI.InitAndReturnInstance().SelratiaMainWindow = (RootForm)(this.MdiParent ?? this.ParentForm);
                this.simpleButtonMaintenance.Enabled =
                    DispenserUI.IsMaintenanceAvailable(this.tintingController.DispenserMachine.MachineOID);
                return;
            }

            this.simpleButtonMaintenance.Enabled = false;
        }
        /// <summary>
        /// Hands the controller's production-data and recipe custom properties to their controls
        /// and refills both. Private properties are validated for both; the flag is set before
        /// refilling on the production-data control and after refilling on the recipe control.
        /// </summary>
        private void OnCustomPropertiesChanged(object sender, EventArgs e)
        {
            this.customPDPropertiesControl.PropertiesBO = this.tintingController.CustomPdProperties;
            this.customPDPropertiesControl.ValidatePrivateProperties = true;
            this.customPDPropertiesControl.CustomPropertiesType = CustomPropertiesType.PRODUCTIONDATA;
            this.customPDPropertiesControl.PropagateData();
            this.customRecipePropertiesControl.PropertiesBO = this.tintingController.CustomRecipeProperties;
            this.customRecipePropertiesControl.CustomPropertiesType = CustomPropertiesType.RESULT;
            this.customRecipePropertiesControl.PropagateData();
            this.customRecipePropertiesControl.ValidatePrivateProperties = true;
        }
        /// <summary>
        /// Applies new minimum and maximum amounts, in shots, to the can amount editor. It first
        /// checks whether the editor and the row's CanAmount agree; when they did not and the row
        /// value moved while the limits were set, the old row value is restored. The edit mask
        /// grows with the maximum's digit count, a tooltip shows the range, and a single-value
        /// range makes the editor read-only.
        /// </summary>
        private void OnMinMaxAmountChanged(object sender, EventArgs e)
        {
            Log?.Info("OnMinMaxAmountChanged");

            var oldSpinEditValue = this.tintingController.ShotToCanDosageUnit(this.spinEditCanAmount.Value);
            var oldProdDataValue = 0.0;
            var valuesInSync = true;
            if (this.tintingController.ProductionData != null)
            {
                oldProdDataValue = this.tintingController.ProductionData.DataRow.CanAmount;
                // A difference above 1E-07 between the editor, converted to dosage unit, and the
                // row means the two were already out of step before the new limits.
                if (Math.Abs(oldSpinEditValue - oldProdDataValue) > 1E-07)
                {
                    Log?.Info("oldSpinEditValue != oldProdDataValue" + oldSpinEditValue + "," + oldProdDataValue);
                    valuesInSync = false;
                }
            }
            // For example, a maximum of 1234 shots has four digits and gives the format
            // "###0.###". A one-digit maximum keeps the existing format.
            var maxShots = (int)this.tintingController.CanDosageUnitToShot(this.tintingController.MaxPossibleAmount);
            if (maxShots.ToString().Length > 1)
            {
                var editFormat = new string('#', maxShots.ToString().Length - 1) + "0.###";
                this.spinEditCanAmount.Properties.EditFormat.FormatString = editFormat;
                this.spinEditCanAmount.Properties.EditMask = editFormat;
            }

            this.spinEditCanAmount.Properties.MinValue = this.tintingController.CanDosageUnitToShot(this.tintingController.MinPossibleAmount);
            this.spinEditCanAmount.Properties.MaxValue = this.tintingController.CanDosageUnitToShot(this.tintingController.MaxPossibleAmount);
            // The restore needs three conditions: production data exists, its CanAmount moved
            // while the limits were applied, and the values were out of step before.
            if (this.tintingController.ProductionData != null && Math.Abs(oldProdDataValue - this.tintingController.ProductionData.DataRow.CanAmount) > 1E-07 && !valuesInSync)
            {
                Log?.Info("oldProdDataValue != newProdDataValue" + oldProdDataValue + "," + this.tintingController.ProductionData.DataRow.CanAmount);
                this.spinEditCanAmount.Value = this.tintingController.CanDosageUnitToShot(oldProdDataValue);
                this.tintingController.ProductionData.DataRow.CanAmount = oldProdDataValue;
            }
            // The tooltip shows the range with up to three decimals, for example "0.5 .. 20".
            this.spinEditCanAmount.ToolTip = this.tintingController.CanDosageUnitToShot(this.tintingController.MinPossibleAmount).ToString("0.###") + " .. " + this.tintingController.CanDosageUnitToShot(this.tintingController.MaxPossibleAmount).ToString("0.###");
            // Equal limits leave nothing to choose, so the editor becomes read-only.
            this.spinEditCanAmount.Properties.ReadOnly = this.spinEditCanAmount.Properties.MinValue == spinEditCanAmount.Properties.MaxValue;
        }

        internal void OnPdLifeCycleChanged(object sender, EventArgs e)
        {
            Log?.Info("OnPDLifeCycleChanged");

            // The save mode decides the buttons. MANUAL allows save only for changed or new data
            // and blocks dispense and printing until the data is stored. AUTO allows saving
            // only changed data. NO_SAVE never saves from here and never corrects.
            switch (DispenserUI.RecipeSaveMode)
            {
                case TINTING_RECIPE_SAVE_MODE.MANUAL:
                    this.simpleButtonSave.Enabled =
                        this.tintingController.PdLifecycleState is TintingController.PdLifecycleStates.Changed or
                            TintingController.PdLifecycleStates.New;
                    this.simpleButtonSaveAs.Enabled = true;
                    this.buttonStartDispense.Enabled = this.tintingController.PdLifecycleState is not
                        TintingController.PdLifecycleStates.New;
                    this.simpleButtonPrint.Enabled = this.tintingController.PdLifecycleState is not TintingController
                        .PdLifecycleStates.New;
                    this.buttonPrintLabel.Enabled = this.tintingController.PdLifecycleState is not TintingController
                        .PdLifecycleStates.New;
                    this.buttonPrintRecipe.Enabled = this.tintingController.PdLifecycleState is not TintingController
                        .PdLifecycleStates.New;
                    this.simpleButtonCorrect.Enabled = this.tintingController.PdLifecycleState is not
                        TintingController.PdLifecycleStates.New;
                    break;

                case TINTING_RECIPE_SAVE_MODE.AUTO:
                    this.simpleButtonSave.Enabled =
                        this.tintingController.PdLifecycleState == TintingController.PdLifecycleStates.Changed;
                    this.simpleButtonSaveAs.Enabled =
                        this.tintingController.PdLifecycleState == TintingController.PdLifecycleStates.Changed;
                    this.buttonStartDispense.Enabled = true;
                    this.simpleButtonPrint.Enabled = true;
                    this.buttonPrintLabel.Enabled = true;
                    this.buttonPrintRecipe.Enabled = true;
                    this.simpleButtonCorrect.Enabled = true;
                    break;

                case TINTING_RECIPE_SAVE_MODE.NO_SAVE:
                    this.simpleButtonSave.Enabled = false;
                    this.simpleButtonSaveAs.Enabled = false;
                    this.buttonStartDispense.Enabled = true;
                    this.simpleButtonPrint.Enabled = true;
                    this.buttonPrintLabel.Enabled = true;
                    this.buttonPrintRecipe.Enabled = true;
                    this.simpleButtonCorrect.Enabled = false;
                    break;
            }
        }
        /// <summary>
        /// A recipe not yet produced makes the number of cans the driving editor. A produced
        /// recipe, in the next handler, makes the total amount drive instead.
        /// </summary>
        private void OnNotProducedRecipeSelected(object sender, EventArgs eventArgs)
        {
            Log?.Info("OnNotProducedRecipeSelected");
            this.userSpinEdit = SpinEdits.NumberOfCans;
        }
        private void OnProducedRecipeSelected(object sender, EventArgs eventArgs)
        {
            Log?.Info("OnProducedRecipeSelected");
            this.userSpinEdit = SpinEdits.TotalSize;
        }
        /// <summary>
        /// Builds one error message on the recipe grid from all rows that carry a nonzero ErrorCode
        /// and are marked for dispensing, with one localized line per row naming the ingredient.
        /// The provider is cleared when no row qualifies, and the recipe view is rebuilt
        /// afterwards. Without a sample nothing changes, not even an existing error.
        /// </summary>
        private void OnSolidRecipeChanged(object sender, EventArgs eventArgs)
        {
            Log?.Info("OnSolidRecipeChanged");
            var solidErrorMessage = new StringBuilder();
            if (this.tintingController.SampleBo == null)
            {
                return;
            }

            foreach (var recipeRow in this.tintingController.SampleBo.SolidRecipe)
            {
                if (recipeRow.IsNull("ErrorCode") || recipeRow["ErrorCode"] == null ||
                    (int)recipeRow["ErrorCode"] == 0 || recipeRow.IsNull("DispenseYesNo") ||
                    recipeRow["DispenseYesNo"] == null || !(bool)recipeRow["DispenseYesNo"])
                {
                    continue;
                }

                if (solidErrorMessage.Length > 0)
                {
                    solidErrorMessage.Append('\n');
                }

                // An ErrorCode outside the three known ingredient states adds a fixed "Unknown
                // error!" line.
                switch ((TintingController.IngredientState)recipeRow["ErrorCode"])
                {
                    case TintingController.IngredientState.NoDispense:
                        solidErrorMessage.Append(string.Format(this.literals.GetLiteral("CANNOT_DISPENSE_DISPENSE_TYPE"),
                            recipeRow.IngredientName));
                        break;

                    case TintingController.IngredientState.Negative:
                        solidErrorMessage.Append(string.Format(this.literals.GetLiteral("CANNOT_DISPENSE_NEGATIVE"),
                            recipeRow.IngredientName));
                        break;

                    case TintingController.IngredientState.TooSmall:
                        solidErrorMessage.Append(string.Format(this.literals.GetLiteral("CANNOT_DISPENSE_TOO_SMALL"),
                            recipeRow.IngredientName));
                        break;

                    default:
                        solidErrorMessage.Append(value: "Unknown error!");
                        break;
                }
            }

            this.SetErrorProvider(recipeView, solidErrorMessage.Length > 0 ? solidErrorMessage.ToString() : null);
            this.UpdateSolidRecipe();
        }

        /// <summary>
        /// While the mouse button is held on the price panel, users allowed to see purchase prices
        /// get the figures without margin. Releasing the button restores the margin view.
        /// </summary>
        private void priceUserGroupCalculation_MouseDown(object sender, MouseEventArgs e)
        {
            if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal
                .HasColibriPermission(Permission.PriceCalculationViewPurchasePrice))
            {
                this.UpdatePriceCalculatorLabels(true);
            }
        }

        private void priceUserGroupCalculation_MouseUp(object sender, MouseEventArgs e)
        {
            if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal
                .HasColibriPermission(Permission.PriceCalculationViewPurchasePrice))
            {
                this.UpdatePriceCalculatorLabels();
            }
        }

        /// <summary>
        /// Fills the price panel from the controller's CalculationResult. Margins are dropped when
        /// asked, or when the result has no price with margin. Captions and amounts follow
        /// pricesPerCanVisible; amounts get three decimals plus the unit label, and a missing
        /// result shows "-". Errors and warnings from the calculation are joined under the lock and
        /// shown on a warning-icon provider.
        /// </summary>
        private void UpdatePriceCalculatorLabels(bool marginsExcluded = false)
        {
            // A result without a price with margin forces the no-margin view, even when the caller
            // asked for margins.
            if (this.tintingController.CalculationResult != null &&
                this.tintingController.CalculationResult.PriceWithMargin == null)
            {
                marginsExcluded = true;
            }

            this.TotalAmountlbl.Text =
                this.pricesPerCanVisible ? LiteralsResx.PerCan : LiteralsResx.PerUnit;

            if (marginsExcluded)
            {
                this.labelControl1.Text = this.pricesPerCanVisible
                    ? LiteralsResx.PricePerCan + " (" + LiteralsResx.NoMargin + ")"
                    : LiteralsResx.PricePerUnit + " (" + LiteralsResx.NoMargin + ")";
            }
            else
            {
                this.labelControl1.Text = this.pricesPerCanVisible
                    ? LiteralsResx.PricePerCan
                    : LiteralsResx.PricePerUnit;
            }

            // The price group display name is shown when present and emptied otherwise.
            if (this.tintingController.CalculationResult != null)
            {
                this.ColorGroupValuelbl.Text =
                    this.tintingController.CalculationResult.UsedPriceGroupDisplayName ?? "";

                CalculationPriceResult priceResult;

                if (marginsExcluded)
                {
                    priceResult = this.tintingController.CalculationResult.Price;
                }
                else
                {
                    priceResult = this.tintingController.CalculationResult.PriceWithMargin;
                }

                var priceUnitLabel = this.GetPriceUnitLabel();

                // For example, per can with total cost 12.5 and currency label "X" gives "12.500
                // X". A null price result leaves only the unit label.
                this.lblPriceBase.Text = this.pricesPerCanVisible
                    ? $"{priceResult?.BaseMaterialCost:F3} {priceUnitLabel}"
                    : $"{priceResult?.BaseMaterialCostNormalizedPerUnit:F3} {priceUnitLabel}";

                this.lblPricePaste.Text = this.pricesPerCanVisible
                    ? $"{priceResult?.PastesCost:F3} {priceUnitLabel}"
                    : $"{priceResult?.PastesCostNormalizedPerUnit:F3} {priceUnitLabel}";

                this.lblPriceTotal.Text = this.pricesPerCanVisible
                    ? $"{priceResult?.TotalCost:F3} {priceUnitLabel}"
                    : $"{priceResult?.TotalCostNormalizedPerUnit:F3} {priceUnitLabel}";
            }
            else
            {
                this.EmptyPriceCalculationLabels();
            }

            string errorTexts = null;
            lock (this.calculationErrorLock)
            {
                // The property pattern also covers a null list, which leaves errorTexts null and
                // so clears the provider.
                if (this.tintingController.CalculationErrorMessage is { Count: >= 1 })
                {
                    errorTexts = string.Join(Environment.NewLine, this.tintingController.CalculationErrorMessage);
                }
            }

            // previousError avoids setting the same text again after every refresh.
            if (this.previousError != errorTexts)
            {
                this.previousError = errorTexts;
                this.SetErrorProvider(labelControl5, errorTexts, true);
            }
        }

        /// <summary>
        /// The unit label is the currency alone when prices are per can, and currency slash
        /// quantity unit when per unit, for example "X/l". It is empty when a needed part is
        /// missing. It is only called when CalculationResult is non-null.
        /// </summary>
        private string GetPriceUnitLabel()
        {
            if (this.pricesPerCanVisible &&
                !string.IsNullOrEmpty(this.tintingController.CalculationResult.PricelistCurrencyLabel))
            {
                return this.tintingController.CalculationResult.PricelistCurrencyLabel ?? "";
            }
            else if (!this.pricesPerCanVisible &&
                     !string.IsNullOrEmpty(this.tintingController.CalculationResult.PricelistCurrencyLabel) && !string.IsNullOrEmpty(this.tintingController.CalculationResult.QuantityUnit?.DefaultUnitName))
            {
                return this.tintingController.CalculationResult.PricelistCurrencyLabel +
                       "/" +
                       this.tintingController.CalculationResult.QuantityUnit?.DefaultUnitName;
            }

            return "";
        }

        /// <summary>
        /// Clears the price group name and shows "-" for base, paste and total price.
        /// </summary>
        private void EmptyPriceCalculationLabels()
        {
            this.ColorGroupValuelbl.Text = "";
            this.lblPriceBase.Text =
                    "-";
            this.lblPricePaste.Text =
                    "-";
            this.lblPriceTotal.Text =
                    "-";
        }

        /// <summary>
        /// Recomputes production and dispensed cost from the first result's formulation and
        /// calculation parameters. This runs only with a can and a result, and only when no
        /// dispensing or correction context is active. Batch size comes from the total amount
        /// editor. Dispensed cost is production minus prefilled cost, with a negative prefilled
        /// cost counted as zero: 12.40 and 3.10 give 9.30.
        /// </summary>
        private void UpdateProductionCostLabel()
        {
            if (this.tintingController.CanData != null && this.tintingController.Result.Result.Count > 0 && !DispensingContext.IsActive && !TintingCorrectionContext.IsActive)
            {
                var productionCost = 0.0;
                var prefilledCost = 0.0;
                var resultRow = this.tintingController.Result.Result[0];
                InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultFormulationParameters);
                var formulationParametersBo = new FormulationParametersBO(resultRow.FormulationParameters);
                InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
                var calculationParametersBo = new CalculationParametersBO(resultRow.CalculationParameters);
                // Volume is used when the can's dosage unit maps to the Volume type, and weight
                // for every other type.
                if (UnitHelper.GetFormulationTypeFromDosageUnit(this.tintingController.CanData.DataRow.DosageUnitEnum) == FORMULATION_TYPE.Volume)
                {
                    formulationParametersBo.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Volume;
                    formulationParametersBo.FormulationParameter[0].Volume = (double)this.spinEditTotalAmount.Value;
                }
                else
                {
                    formulationParametersBo.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Weight;
                    formulationParametersBo.FormulationParameter[0].Weight = (double)this.spinEditTotalAmount.Value;
                }
                // Binder and white are treated as separate, and PHR is off for this cost
                // calculation.
                formulationParametersBo.FormulationParameter[0].IsBinderAndWhiteCombined = false;
                formulationParametersBo.FormulationParameter[0].IsPHR = false;
                if (this.tintingController.ColorantSetBo != null)
                {
                    var sampleBo = new SampleBO(this.tintingController.SampleBo);
                    var formulation = new Formulation(this.tintingController.ColorantSetBo);
                    Formulation.FromSolidsToVolumetricContent(sampleBo);
                    formulation.CalculateBatch(sampleBo, formulationParametersBo, calculationParametersBo.CalculationParameters[0].Volumetric);
                    var volumetric = calculationParametersBo.CalculationParameters[0].Volumetric;
                    productionCost = Formulation.CalculateCost(this.tintingController.ColorantSetBo, formulationParametersBo, sampleBo, true, volumetric);
                    // Prefilled cost uses the controller's prefilled sample with the same
                    // parameters and volumetric flag.
                    prefilledCost = Formulation.CalculateCost(this.tintingController.ColorantSetBo, formulationParametersBo, this.tintingController.PrefilledSampleBo, true, volumetric);
                    if (prefilledCost < 0.0)
                    {
                        prefilledCost = 0.0;
                    }
                }
                // Without a colorant set both costs stay 0, so both labels show "0.00".
                this.labelValueProductionCost.Text = productionCost.ToString("n2");
                this.labelControlValueDispensedCost.Text = (productionCost - prefilledCost).ToString("n2");
                return;
            }

            this.EmptyPriceCalculationLabels();
        }

        /// <summary>
        /// Both currency buttons share this handler. Each click flips between per-can and per-unit
        /// prices, keeps exactly one of the two buttons visible, and redraws the labels.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            this.pricesPerCanVisible = !this.pricesPerCanVisible;
            this.simpleButton1.Visible = this.pricesPerCanVisible;
            this.simpleButton2.Visible = !this.pricesPerCanVisible;
            this.UpdatePriceCalculatorLabels();
        }

        private void simpleButtonMaintenance_Click(object sender, EventArgs e)
        {
            Log?.Info("simpleButtonMaintenance_Click");
            this.tintingController.DispenserMaintenance();
        }

        /// <summary>Sets the error provider.</summary>
        /// <param name="control">The control.</param>
        /// <param name="message">The message.</param>
        /// <param name="useWarningIcon">if set to <c>true</c> [use warning icon].</param>
        protected void SetErrorProvider(Control control, string message, bool useWarningIcon = false)
        {
            // Providers are created lazily, one per control, and then reused. The icon, alignment
            // and padding are fixed when a control's provider is first created, so a later call
            // with a different useWarningIcon keeps the first icon.
            if (this.errorProviders == null)
            {
                this.errorProviders = new Dictionary<Control, ErrorProvider>();
            }

            ErrorProvider errorProvider;
            if (!this.errorProviders.ContainsKey(control))
            {
                errorProvider = new ErrorProvider();
                errorProvider.ContainerControl = this;
                if (useWarningIcon)
                {
                    Icon icon = Icon.FromHandle(Resources.warning_16.GetHicon());
                    errorProvider.Icon = icon;
                }

                errorProvider.SetIconAlignment(control, ErrorIconAlignment.TopRight);
                // Negative padding makes the icon overlap the control's top right corner.
                errorProvider.SetIconPadding(control, -12);
                this.errorProviders.Add(control, errorProvider);
            }
            else
            {
                errorProvider = this.errorProviders[control];
            }

            // Only non-empty messages are logged. A null or empty message clears the error icon.
            if (!string.IsNullOrEmpty(message))
            {
                Log?.Info("SetErrorProvider " + control.Name + " message: " + message);
            }

            errorProvider.SetError(control, message);
        }

        /// <summary>
        /// Concatenates the current non-empty error texts of all controls that have had a provider,
        /// each followed by "\n". Returns an empty string when no provider was ever created.
        /// </summary>
        public string GetErrorTexts()
        {
            if (this.errorProviders == null)
            {
                return "";
            }

            var errorTexts = new StringBuilder(100);

            foreach (Control control in this.errorProviders.Keys)
            {
                string msg = this.errorProviders[control].GetError(control);
                if (!string.IsNullOrEmpty(msg))
                {
                    errorTexts.Append(msg);
                    errorTexts.Append("\n");
                }
            }

            return errorTexts.ToString();
        }

        private static void UpdateNumberOfCans()
        {
        }

        /// <summary>
        /// Shows number of cans times can amount in the read-only production total. For example, 3
        /// cans of 2.5 with 3 decimals gives "7.500".
        /// </summary>
        private void UpdateNrXCanAmount()
        {
            this.spinEditTotalProductionAmount.Text = (this.spinEditNumberCans.Value * this.spinEditCanAmount.Value)
                .ToString("n" + this.nrDecimals4Formatting);
        }

        /// <summary>
        /// Setting the total editor raises its change handler, which writes the value to the row's
        /// TotalAmount and refreshes production cost. Callers set updateInProgress first so that
        /// handler does not switch userSpinEdit.
        /// </summary>
        private void UpdateTotalAmount()
        {
            this.spinEditTotalAmount.Value = this.spinEditNumberCans.Value * this.spinEditCanAmount.Value;
            this.UpdateNrXCanAmount();
        }

        /// <summary>
        /// Reacts to the user changing the number of cans and ignores form-driven updates. It makes
        /// the number of cans the driving editor and stores the count in the row. When the
        /// controller finds the desired amount out of range, the row total is reset to cans times
        /// can amount. The count is mirrored to the read-only control and the total recalculated.
        /// </summary>
        private void spinEditNumberCans_EditValueChanged(object sender, EventArgs e)
        {
            Log?.Info("spinEditNumberCans_EditValueChanged");
            if (this.propagateDataInProgress)
            {
                return;
            }

            if (this.updateInProgress)
            {
                return;
            }

            this.userSpinEdit = SpinEdits.NumberOfCans;

            if (this.tintingController.ProductionData?.DataRow != null)
            {
                var productionDataRow = this.tintingController.ProductionData.DataRow;
                productionDataRow.NumberOfCans = (int)this.spinEditNumberCans.Value;
                if (!this.tintingController.DesiredAmountInValidRange())
                {
                    productionDataRow.TotalAmount = productionDataRow.NumberOfCans * productionDataRow.CanAmount;
                }
            }
            this.spinEditControlNumberCans.Value = this.spinEditNumberCans.Value;
            this.updateInProgress = true;
            this.UpdateTotalAmount();
            this.updateInProgress = false;
        }

        /// <summary>
        /// Accepts the can amount only inside the editor's limits, or always while MaxValue is
        /// zero. Accepted values update the production total text and the row's CanAmount and queue
        /// a price calculation; outside PropagateData they also recalculate the total and
        /// formulation amounts. Values outside the limits are only logged, and leaving the editor
        /// clamps them.
        /// </summary>
        private void SpinEditCanAmount_EditValueChanged(object sender, EventArgs e)
        {
            Log?.Info("SpinEditCanAmount_EditValueChanged");
            if (this.tintingController.ProductionData?.DataRow == null)
            {
                return;
            }

            var spinEditCanAmountValue = this.spinEditCanAmount.Value;
            // Operator precedence groups this as "inside the limits" or "MaxValue is zero". A zero
            // maximum, as before any limits are applied, accepts every value.
            if (this.spinEditCanAmount.Properties.MinValue <= spinEditCanAmountValue &&
                spinEditCanAmountValue <= this.spinEditCanAmount.Properties.MaxValue ||
                this.spinEditCanAmount.Properties.MaxValue == decimal.Zero)
            {
                this.UpdateNrXCanAmount();
                this.tintingController.ProductionData.DataRow.CanAmount =
                    this.tintingController.ShotToCanDosageUnit(this.spinEditCanAmount.Value);

                if (!this.propagateDataInProgress)
                {
                    this.updateInProgress = true;
                    UpdateNumberOfCans();
                    this.UpdateTotalAmount();
                    // Formulation amounts are recalculated with the controller's BulkProduction
                    // flag once the row holds the new can amount and total.
                    this.tintingController.CalculateFormulationAmounts(this.tintingController.BulkProduction);
                    this.updateInProgress = false;
                }
                Task.Run(async () => await this.UpdatePriceCalculationAsync().ConfigureAwait(false));
            }
            else
            {
                Log?.Info("spinEditCanAmount.Value" + spinEditCanAmountValue + " outside min " +
                                    this.spinEditCanAmount.Properties.MinValue + ".. max " +
                                    this.spinEditCanAmount.Properties.MaxValue);
            }
        }

        /// <summary>
        /// Clamps the can amount to the editor's limits. Only when a clamp happened is the row
        /// updated and, outside PropagateData, totals and formulation amounts recalculated. For
        /// example, 25 with a maximum of 20 becomes 20.
        /// </summary>
        private void AdjustCanValueToMinMax()
        {
            Log?.Info("AdjustCanValueToMinMax");
            var spinEditCanAmountValue = this.spinEditCanAmount.Value;
            bool updated = false;

            if (spinEditCanAmountValue < this.spinEditCanAmount.Properties.MinValue)
            {
                this.spinEditCanAmount.Value = this.spinEditCanAmount.Properties.MinValue;
                updated = true;
            }

            if (spinEditCanAmountValue > this.spinEditCanAmount.Properties.MaxValue)
            {
                this.spinEditCanAmount.Value = this.spinEditCanAmount.Properties.MaxValue;
                updated = true;
            }

            if (updated)
            {
                this.tintingController.ProductionData.DataRow.CanAmount =
                    this.tintingController.ShotToCanDosageUnit(this.spinEditCanAmount.Value);

                if (!this.propagateDataInProgress)
                {
                    this.updateInProgress = true;
                    UpdateNumberOfCans();
                    this.UpdateTotalAmount();
                    this.tintingController.CalculateFormulationAmounts(this.tintingController.BulkProduction);
                    this.updateInProgress = false;
                }
            }
        }

        private void spinEditCanAmount_Leave(object sender, EventArgs e)
        {
            this.AdjustCanValueToMinMax();
        }

        /// <summary>
        /// The row's TotalAmount and the production cost follow every change, including those made
        /// by the form itself. Only a user change, with no update or propagation running, makes
        /// total size the driving editor.
        /// </summary>
        private void spinEditTotalAmount_EditValueChanged(object sender, EventArgs e)
        {
            if (this.tintingController.ProductionData?.DataRow != null)
            {
                this.tintingController.ProductionData.DataRow.TotalAmount = (double)this.spinEditTotalAmount.Value;
            }

            this.UpdateProductionCostLabel();
            if (this.updateInProgress)
            {
                return;
            }

            if (this.propagateDataInProgress)
            {
                return;
            }

            this.userSpinEdit = SpinEdits.TotalSize;
            this.updateInProgress = true;
            UpdateNumberOfCans();
            this.updateInProgress = false;
        }

        /// <summary>
        /// Manual dispensing is delegated to the controller. The cursor is restored even when it
        /// throws, but the exception is not caught here.
        /// </summary>
        private void buttonManual_Click(object sender, EventArgs e)
        {
            Log?.Info("buttonManual_Click");

            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.tintingController.ManualDispense();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Copies the produced-can count from the row into its editor, re-posting itself to the UI
        /// thread when called from another thread.
        /// </summary>
        public void UpdateCanCounter()
        {
            Log?.Info("UpdateCanCounter");

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UsefulDelegates.VoidVoidCallback(this.UpdateCanCounter));
            }
            else
            {
                this.spinEditProducedCans.Value = this.tintingController.ProductionData.DataRow.NumberProducedCans;
            }
        }

        /// <summary>
        /// Opens the can selector, filtered by colorant set name and binder. The filter text is the
        /// can's set, switched to the recipe's set on mismatch and emptied when no result is
        /// loaded. Cancelling changes nothing. Choosing no can clears the controller's can and
        /// shows SELECT_CAN; choosing a different can loads it from the tinting data. Both dialog
        /// and browser are disposed afterwards.
        /// </summary>
        private void buttonProductSelection_Click(object sender, EventArgs e)
        {
            Log?.Info("buttonProductSelection_Click = Can selection");
            var dataBrowser = new CtrlDataBrowser();
            var colorantSetGuidColorCategory = this.labelColorantSetCanValue.Text;
            if (!this.tintingController.MatchingColorantSets())
                colorantSetGuidColorCategory = this.labelColorantSetRecipeValue.Text;
            if (this.tintingController.Result == null || this.tintingController.Result.Result.Count == 0)
                colorantSetGuidColorCategory = "";
            // The controller's binder OID and name narrow the cans offered by the selector.
            var (binderGuid, binderName) = tintingController.GetBinderOidAndName();
            var canSelector = new CanSelector(dataBrowser, colorantSetGuidColorCategory, binderGuid, binderName);
            if (canSelector.ShowDialog() != DialogResult.Cancel)
            {
                var folderGuid = canSelector.FolderGuid;
                var folderName = canSelector.FolderName;
                if (string.IsNullOrEmpty(folderName))
                    folderName = "<NONE>";
                var canDataRow = canSelector.CanDataRow;
                Log?.Info("selected folder: " + folderGuid + " " + folderName);
                Log?.Info("selected can: " + canDataRow);
                if (canDataRow == null)
                {
                    this.SetErrorProvider(this.labelCanName, Literals.Instance.GetLiteral("SELECT_CAN"));
                    this.tintingController.CanData = null;
                    this.labelCanName.Text = Literals.Instance.GetLiteral("SELECT_CAN");
                    this.UpdateTitle();
                    this.UpdateDispenseButtonWarning();
                }
                else if (this.tintingController.CanData == null || this.tintingController.CanData.DataRow.CanData_OID != canDataRow.CanData_OID)
                {
                    this.SetErrorProvider(this.labelCanName, null);
                    // The selected row's OID is used to take the can instance from the tinting
                    // data's can set, and the label is set directly from it.
                    this.tintingController.CanData = this.tintingController.TintingBo.CanDataSet.Instance(canDataRow.CanData_OID);
                    this.labelCanName.Text = this.tintingController.CanData.DataRow.Name;
                    this.UpdateTitle();
                    this.UpdateDispenseButtonWarning();
                }
            }

            canSelector.Dispose();
            dataBrowser.Dispose();
        }

        /// <summary>
        /// Reads the balance's last weight in the can's dosage unit and sets the prefilled amount
        /// to weight minus bucket tara, shown in shots. For example, 5.2 with tara 0.4 gives 4.8
        /// before conversion. Nothing happens without a can or when the balance returns no weight.
        /// Setting the editor runs the prefilled change handler.
        /// </summary>
        private void buttonReadBalance_Click(object sender, EventArgs e)
        {
            Log?.Info("buttonReadBalance_Click");
            if (this.tintingController.CanData == null)
            {
                return;
            }

            if (!this.balance.LastWeight(out var weight,
                this.tintingController.CanData.DataRow.DosageUnitEnum))
            {
                return;
            }

            var bucketTara = this.tintingController.CanData.DataRow.BucketTara;
            this.snapSpinEditPrefilledVal.Value = this.tintingController.CanDosageUnitToShot(weight - bucketTara);
        }
        /// <summary>
        /// Stores the edited prefilled amount on the controller and derives everything that depends
        /// on it: the reloaded editor value, min and max amounts, the bulk can amount, a tolerance
        /// warning and the formulation amounts.
        /// </summary>
        private void snapSpinEditPrefilledVal_EditValueChanged(object sender, EventArgs e)
        {
            Log?.Debug("snapSpinEditPrefilledVal_EditValueChanged");
            var num = this.tintingController.ShotToCanDosageUnit(this.snapSpinEditPrefilledVal.Value);
            Log?.Info("snapSpinEditPrefilledVal_EditValueChanged (with can)" + num);
            this.tintingController.PrefilledAmount = num;
            // The editor is reloaded from the controller's stored value, so it shows
            // PrefilledAmount as the controller holds it.
            this.snapSpinEditPrefilledVal.Value = this.tintingController.CanDosageUnitToShot(this.tintingController.PrefilledAmount);
            this.tintingController.CalculateMinAndMaxAmount();
            // In bulk production the can amount takes the theoretical amount in two cases. One is
            // a nonzero can amount with the theoretical amount 0 to 5 percent above it; the other
            // is a change ratio between -0.0001 and 0. For example, can 10 and theoretical 10.3
            // give 0.03, which is adopted.
            if (this.tintingController.BulkProduction)
            {
                var theoreticalAmount = this.tintingController.GetTheoreticalAmount();
                if (this.tintingController.ProductionData?.DataRow is { } productionDataRow)
                {
                    var canAmountDb = productionDataRow.CanAmount;
                    var changeRatio = (theoreticalAmount - canAmountDb) /
                                      canAmountDb;
                    if (Math.Abs(canAmountDb) > 1E-07 &&
                        changeRatio is > 0.0 and < 0.05 ||
                        changeRatio is < 0.0 and > -0.0001)
                    {
                        this.spinEditCanAmount.Value = this.tintingController.CanDosageUnitToShot(theoreticalAmount);
                        Log?.Info("snapSpinEditPrefilledVal_EditValueChanged min rounding " + theoreticalAmount);
                    }
                }
            }

            // The prefilled editor's error is cleared before the tolerance check may set it again.
            this.SetErrorProvider(snapSpinEditPrefilledVal, null);

            // Only for initial dispensing without bulk production: the amount must lie within the
            // can's prefilled amount plus or minus PrefilledTolerance percent. For example, 10
            // with 5 percent allows 9.5 to 10.5. An entry of 11 sets a warning showing 5 and the
            // bounds converted to shots.
            if (this.tintingController.CanData?.DataRow is { } canDataRow &&
                !this.tintingController.InBatchCorrectionMode && !this.tintingController.BulkProduction)
            {
                var prefilled = canDataRow.PrefilledAmount;
                var tolerance = canDataRow.PrefilledTolerance;
                var toleranceAmount = prefilled * tolerance / 100d;
                if (num < prefilled - toleranceAmount || num > prefilled + toleranceAmount)
                {
                    Log?.Info("snapSpinEditPrefilledVal_EditValueChanged outside tolerance! " + prefilled);
                    var part1 = Literals.Instance["PREFILLED_TOLERANCE_WARNING1"];
                    var part2 = Literals.Instance["PREFILLED_TOLERANCE_WARNING2"];
                    var lower = this.tintingController.CanDosageUnitToShot(prefilled - toleranceAmount);
                    var upper = this.tintingController.CanDosageUnitToShot(prefilled + toleranceAmount);
                    this.SetErrorProvider(this.snapSpinEditPrefilledVal,
                        part1 + tolerance.ToString() + part2 +
                        lower.ToString() + "…" + upper.ToString());
                }
            }

            this.tintingController.CalculateFormulationAmounts(this.tintingController.BulkProduction);
            this.UpdateDispenseButtonWarning();
        }

        /// <summary>
        /// Sets control states from the balance and the can. The balance button shows only when the
        /// balance is enabled and, with a can, the can allows prefilled from balance. The prefilled
        /// editor is read-only unless the can allows editing or batch correction is active. Tara
        /// shows only for a positive bucket tara. Production and recipe cost labels show when their
        /// can flag is null or true; dispensed cost only when its flag is set and true.
        /// </summary>
        private void UpdateEnabledVisible()
        {
            Log?.Info("UpdateEnabledVisible");
            this.buttonReadBalance.Enabled = BalanceReaderBase.Instance.IsEnabled;
            this.buttonReadBalance.Visible = this.buttonReadBalance.Enabled;
            if (this.tintingController.CanData?.DataRow != null)
            {
                var canDataRow = this.tintingController.CanData.DataRow;
                this.buttonReadBalance.Enabled = canDataRow.PrefilledFromBalance && BalanceReaderBase.Instance.IsEnabled;
                this.buttonReadBalance.Visible = this.buttonReadBalance.Enabled;
                this.snapSpinEditPrefilledVal.Properties.ReadOnly = !canDataRow.PrefilledEditable && !this.tintingController.InBatchCorrectionMode;
                var hasTara = canDataRow.BucketTara > 0.0;
                this.snapSpinEditTaraVal.Visible = hasTara;
                this.labelControlTaraUnit.Visible = hasTara;
                this.labelTotalCost.Visible = canDataRow.IsShowProductionCostNull() || canDataRow.ShowProductionCost;
                this.labelValueProductionCost.Visible = canDataRow.IsShowProductionCostNull() || canDataRow.ShowProductionCost;
                this.labelRecipeCost.Visible = canDataRow.IsShowRecipeCostNull() || canDataRow.ShowRecipeCost;
                this.labelValueRecipeCost.Visible = canDataRow.IsShowRecipeCostNull() || canDataRow.ShowRecipeCost;
                this.labelControlDispensedCost.Visible = !canDataRow.IsShowDispensedCostNull() && canDataRow.ShowDispensedCost;
                this.labelControlValueDispensedCost.Visible = !canDataRow.IsShowDispensedCostNull() && canDataRow.ShowDispensedCost;
            }
            // The number of cans is always editable, and the prefilled date box always ends
            // disabled and hidden.
            this.spinEditNumberCans.Properties.ReadOnly = false;
            this.comboBoxPrefilledDate.Enabled = false;
            this.comboBoxPrefilledDate.Visible = false;
        }

        /// <summary>
        /// Both radio buttons store the batch correction radio's state as the user's mode choice,
        /// so either handler gives the same result.
        /// </summary>
        private void radioButInitialDispense_CheckedChanged(object sender, EventArgs e)
        {
            Log?.Info("radioButInitialDispense_CheckedChanged");
            this.tintingController.UserSelectedBatchCorrectionMode = this.radioButBatchCorrection.Checked;
            this.UpdateEnabledVisible();
        }

        private void radioButBatchCorrection_CheckedChanged(object sender, EventArgs e)
        {
            Log?.Info("radioButBatchCorrection_CheckedChanged");
            this.tintingController.UserSelectedBatchCorrectionMode = this.radioButBatchCorrection.Checked;
            this.UpdateEnabledVisible();
        }

        /// <summary>
        /// Takes the selected entry's sequence number as the corrected recipe to use. The indexes
        /// match because the list is built in table order.
        /// </summary>
        private void comboBoxPrefilledDate_EditValueChanged(object sender, EventArgs e)
        {
            Log?.Info("!!! comboBoxPrefilledDate_EditValueChanged");
            var selectedIndex = this.comboBoxPrefilledDate.SelectedIndex;
            var resultRow = this.tintingController.CorrectedRecipeDs.Result[selectedIndex];
            this.tintingController.SequenceNrOfCorrectedRecipe = resultRow.Sequence;
        }

        /// <summary>
        ///      Clean up any resources being used.
        /// </summary>
        public new void Dispose()
        {
            // Declared with new, so only calls through a TintingMainForm reference reach this
            // method. Errors from base disposal are swallowed so that the balance reader is still
            // disposed and cleared.
            Log?.Info("Dispose");

            try
            {
                base.Dispose();
            }
            catch
            {
            }

            if (this.balance != null)
            {
                this.balance.Dispose();
                this.balance = null;
            }
        }

        /// <summary>
        ///      Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // Detaches every handler attached in the controller-taking constructor, so the
            // controller no longer references this form or calls into disposed controls. The
            // controller itself is not disposed here.
            if (disposing && this.tintingController != null)
            {
                this.tintingController.ProductionDataChanged -= this.OnProductionDataChanged;
                this.tintingController.SampleChanged -= this.OnSampleChanged;
                this.tintingController.CanDataChanged -= this.OnCanDataChanged;
                this.tintingController.CanDataTableChanged -= this.OnCanDataTableChanged;
                this.tintingController.ColorantSetChanged -= this.OnColorantSetChanged;
                this.tintingController.DispenserMachineListChanged -= this.OnDispenserMachineListChanged;
                this.tintingController.DispenserMachineChanged -= this.OnDispenserMachineChanged;
                this.tintingController.CustomPropertiesChanged -= this.OnCustomPropertiesChanged;
                this.tintingController.MinMaxAmountChanged -= this.OnMinMaxAmountChanged;
                this.tintingController.PdLifeCycleChanged -= this.OnPdLifeCycleChanged;
                this.tintingController.SolidRecipeChanged -= this.OnSolidRecipeChanged;
                this.tintingController.CanErrorTextChanged -= this.OnCanErrorTextChanged;
                this.tintingController.ProducedSampleChanged -= this.OnProducedSampleChanged;
                this.tintingController.RemainingRecipeChanged -= this.OnRemainingRecipeChanged;
                this.tintingController.PrefilledSampleChanged -= this.OnPrefilledSampleChanged;
                this.tintingController.NotProducedRecipeSelected -= this.OnNotProducedRecipeSelected;
                this.tintingController.ProducedRecipeSelected -= this.OnProducedRecipeSelected;
                this.tintingController.CostChanged -= this.OnCostChanged;
            }

            // Exceptions from base disposal are swallowed here as well.
            try
            {
                base.Dispose(disposing);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only logs; Component's finalizer runs the non-disposing cleanup. Controls and the balance
        /// reader are left to an explicit Dispose.
        /// </summary>
        ~TintingMainForm()
        {
            Log?.Info("~TintingMainForm");
        }

        /// <summary>
        /// Lays out Panel1 in three equal columns: left group, right group, and the two custom
        /// property groups stacked in the third column. For example, a Panel1 width of 928 gives
        /// (928 - 28) / 3 = 300 per column. A height of 295 gives 283, split into halves of 142
        /// each, with the recipe group starting at 146.
        /// </summary>
        private void splitContainerControl1_Panel1_SizeChanged(object sender, EventArgs e)
        {
            int colWidth = (this.splitContainerControl1.Panel1.Width - 3 - 9 - 9 - 7) / 3;

            this.groupControlLeft.Width = colWidth;
            this.groupControlLeft.Height = this.splitContainerControl1.Panel1.Height - 10;

            // Each following column starts 9 pixels after the previous one's right edge.
            this.groupControlRight.Location = new Point(this.groupControlLeft.Location.X + this.groupControlLeft.Width + 9, this.groupControlRight.Location.Y);
            this.groupControlRight.Width = colWidth;
            this.groupControlRight.Height = this.splitContainerControl1.Panel1.Height - 10;

            this.groupControlCustomPropertiesProduced.Location = new Point(this.groupControlRight.Location.X + this.groupControlRight.Width + 9, this.groupControlCustomPropertiesProduced.Location.Y);
            this.groupControlCustomPropertiesRecipe.Location = new Point(this.groupControlRight.Location.X + this.groupControlRight.Width + 9, this.groupControlCustomPropertiesRecipe.Location.Y);
            this.groupControlCustomPropertiesProduced.Width = colWidth;
            this.groupControlCustomPropertiesRecipe.Width = colWidth;

            int height = this.splitContainerControl1.Panel1.Size.Height - 12;
            this.groupControlCustomPropertiesProduced.Height = (height / 2) + (height % 2);
            this.groupControlCustomPropertiesRecipe.Location = new Point(this.groupControlCustomPropertiesRecipe.Location.X, ((height / 2) + (height % 2)) + 4);
            this.groupControlCustomPropertiesRecipe.Height = (height / 2) + (height % 2);
        }

        /// <summary>
        /// Builds the control tree. It creates every control, suspends layout, applies localized
        /// resources and resource images, nests controls into groups and panels, wires the click
        /// and change handlers used above, and resumes layout. The constructor replaces several
        /// images afterwards and adjusts visibility by permission.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(TintingMainForm));
            this.splitContainerControl1 = new SplitContainerControl();
            this.groupControlLeft = new GroupControl();
            this.xtraScrollableLeft = new XtraScrollableControl();
            this.labelControlInkTypeTitle = new LabelControl();
            this.labelControlInkType = new LabelControl();
            this.snapSpinEditTaraVal = new SnapSpinEdit();
            this.colorPreviewControl = new ColorPreviewControl();
            this.buttonProductSelection = new SimpleButton();
            this.labelCanName = new LabelControl();
            this.panelControlDosageTypeWarning = new PanelControl();
            this.panelColorantSetWarningCan = new PanelControl();
            this.labelCanBinderName = new LabelControl();
            this.labelControlColorTitle = new LabelControl();
            this.labelColorantSetCanValue = new LabelControl();
            this.toolTipControllerColorantSetCan = new ToolTipController(this.components);
            this.panelColorantSetWarningColor = new PanelControl();
            this.labelRecipeName = new LabelControl();
            this.labelControlDosageTypeValue = new LabelControl();
            this.labelColorantSetRecipeValue = new LabelControl();
            this.buttonReadBalance = new SimpleButton();
            this.labelColorantSetRecipe = new LabelControl();
            this.snapSpinEditPrefilledVal = new SnapSpinEdit();
            this.labelTara = new LabelControl();
            this.labelControlTaraUnit = new LabelControl();
            this.labelPrefilledUnit = new LabelControl();
            this.labelControl12 = new LabelControl();
            this.buttonSelectColor = new SimpleButton();
            this.groupControlRight = new GroupControl();
            this.priceUserGroupCalculation = new PanelControl();
            this.simpleButton2 = new SimpleButton();
            this.labelControl1 = new LabelControl();
            this.lblPricePaste = new LabelControl();
            this.labelControl14 = new LabelControl();
            this.TotalAmountlbl = new LabelControl();
            this.lblPriceBase = new LabelControl();
            this.lblPriceTotal = new LabelControl();
            this.labelControl10 = new LabelControl();
            this.labelControl8 = new LabelControl();
            this.ColorGroupValuelbl = new LabelControl();
            this.simpleButton1 = new SimpleButton();
            this.labelControl5 = new LabelControl();
            this.spinEditControlNumberCans = new SpinEdit();
            this.spinEditTotalProductionAmount = new SpinEdit();
            this.labelControl6 = new LabelControl();
            this.labelControl11 = new LabelControl();
            this.labelTotalUnit = new LabelControl();
            this.panelControlRecipe = new PanelControl();
            this.labelControlDispensedCost = new LabelControl();
            this.labelControlValueDispensedCost = new LabelControl();
            this.labelRecipeCost = new LabelControl();
            this.labelValueComments = new LabelControl();
            this.labelTotalCost = new LabelControl();
            this.labelValueProductionCost = new LabelControl();
            this.labelRemarks = new LabelControl();
            this.labelValueRecipeCost = new LabelControl();
            this.spinEditNumberCans = new SpinEdit();
            this.spinEditCanAmount = new SpinEdit();
            this.spinEditProducedCans = new SpinEdit();
            this.labelBusy = new LabelControl();
            this.labelControl4 = new LabelControl();
            this.spinEditTotalAmount = new SnapSpinEdit();
            this.groupControlCustomPropertiesRecipe = new GroupControl();
            this.customRecipePropertiesControl = new CustomPropertiesControl();
            this.groupControlCustomPropertiesProduced = new GroupControl();
            this.customPDPropertiesControl = new CustomPropertiesControl();
            this.simpleButtonPrint = new SimpleButton();
            this.recipeView = new SolidRecipeView();
            this.buttonStartDispense = new SimpleButton();
            this.panelMode = new PanelControl();
            this.panelRight = new PanelControl();
            this.panelPrintButtons = new PanelControl();
            this.radioButBatchCorrection = new CheckEdit();
            this.radioButInitialDispense = new CheckEdit();
            this.comboBoxPrefilledDate = new ComboBoxEdit();
            this.labelMode = new LabelControl();
            this.labelControlPrefilledDate = new LabelControl();
            this.buttonPrintLabel = new SimpleButton();
            this.buttonPrintRecipe = new SimpleButton();
            this.buttonManual = new SimpleButton();
            this.simpleButtonSave = new SimpleButton();
            this.simpleButtonMaintenance = new SimpleButton();
            this.buttonClose = new SimpleButton();
            this.simpleButtonCorrect = new SimpleButton();
            this.simpleButtonSaveAs = new SimpleButton();
            this.panelControlTinting = new PanelControl();
            this.splitterControl1 = new SplitterControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.machineLookup = new MachineLookup();
            var label1 = new LabelControl();
            var labelCanBinder = new LabelControl();
            var labelColorantSetCan = new LabelControl();
            var labelControlDosageType = new LabelControl();
            var labelControl3 = new LabelControl();
            var labelControl7 = new LabelControl();
            var labelControl2 = new LabelControl();
            ((ISupportInitialize)this.splitContainerControl1).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((ISupportInitialize)this.groupControlLeft).BeginInit();
            this.groupControlLeft.SuspendLayout();
            this.xtraScrollableLeft.SuspendLayout();
            ((ISupportInitialize)this.snapSpinEditTaraVal.Properties).BeginInit();
            ((ISupportInitialize)this.panelControlDosageTypeWarning).BeginInit();
            ((ISupportInitialize)this.panelColorantSetWarningCan).BeginInit();
            ((ISupportInitialize)this.panelColorantSetWarningColor).BeginInit();
            ((ISupportInitialize)this.snapSpinEditPrefilledVal.Properties).BeginInit();
            ((ISupportInitialize)this.groupControlRight).BeginInit();
            this.groupControlRight.SuspendLayout();
            ((ISupportInitialize)this.priceUserGroupCalculation).BeginInit();
            this.priceUserGroupCalculation.SuspendLayout();
            ((ISupportInitialize)this.spinEditControlNumberCans.Properties).BeginInit();
            ((ISupportInitialize)this.spinEditTotalProductionAmount.Properties).BeginInit();
            ((ISupportInitialize)this.panelControlRecipe).BeginInit();
            this.panelControlRecipe.SuspendLayout();
            ((ISupportInitialize)this.spinEditNumberCans.Properties).BeginInit();
            ((ISupportInitialize)this.spinEditCanAmount.Properties).BeginInit();
            ((ISupportInitialize)this.spinEditProducedCans.Properties).BeginInit();
            ((ISupportInitialize)this.spinEditTotalAmount.Properties).BeginInit();
            ((ISupportInitialize)this.groupControlCustomPropertiesRecipe).BeginInit();
            this.groupControlCustomPropertiesRecipe.SuspendLayout();
            ((ISupportInitialize)this.groupControlCustomPropertiesProduced).BeginInit();
            this.groupControlCustomPropertiesProduced.SuspendLayout();
            ((ISupportInitialize)this.panelMode).BeginInit();
            ((ISupportInitialize)this.panelPrintButtons).BeginInit();
            ((ISupportInitialize)this.panelRight).BeginInit();
            this.panelMode.SuspendLayout();
            this.panelPrintButtons.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((ISupportInitialize)this.radioButBatchCorrection.Properties).BeginInit();
            ((ISupportInitialize)this.radioButInitialDispense.Properties).BeginInit();
            ((ISupportInitialize)this.comboBoxPrefilledDate.Properties).BeginInit();
            ((ISupportInitialize)this.panelControlTinting).BeginInit();
            this.panelControlTinting.SuspendLayout();
            ((ISupportInitialize)this.machineLookup.Properties).BeginInit();
            this.SuspendLayout();
            //
            // label1
            //
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //
            // labelCanBinder
            //
            resources.ApplyResources(labelCanBinder, "labelCanBinder");
            labelCanBinder.Name = "labelCanBinder";
            //
            // labelColorantSetCan
            //
            resources.ApplyResources(labelColorantSetCan, "labelColorantSetCan");
            labelColorantSetCan.Name = "labelColorantSetCan";
            //
            // labelControlDosageType
            //
            resources.ApplyResources(labelControlDosageType, "labelControlDosageType");
            labelControlDosageType.Name = "labelControlDosageType";
            //
            // labelControl3
            //
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            //
            // labelControl7
            //
            resources.ApplyResources(labelControl7, "labelControl7");
            labelControl7.Name = "labelControl7";
            //
            // labelControl2
            //
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            //
            // splitContainerControl1
            //
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.groupControlLeft);
            this.splitContainerControl1.Panel1.Controls.Add(this.groupControlRight);
            this.splitContainerControl1.Panel1.Controls.Add(this.groupControlCustomPropertiesRecipe);
            this.splitContainerControl1.Panel1.Controls.Add(this.groupControlCustomPropertiesProduced);
            this.splitContainerControl1.Panel1.MinSize = 210;
            this.splitContainerControl1.Panel1.SizeChanged += new EventHandler(this.splitContainerControl1_Panel1_SizeChanged);
            this.splitContainerControl1.Panel2.Controls.Add(this.simpleButtonPrint);
            this.splitContainerControl1.Panel2.Controls.Add(this.recipeView);
            this.splitContainerControl1.Panel2.Controls.Add(this.panelRight);
            this.splitContainerControl1.Panel2.Controls.Add(this.buttonPrintLabel);
            this.splitContainerControl1.Panel2.Controls.Add(this.buttonPrintRecipe);
            this.splitContainerControl1.Panel2.Controls.Add(this.buttonManual);
            this.splitContainerControl1.Panel2.Controls.Add(this.simpleButtonSave);
            this.splitContainerControl1.Panel2.Controls.Add(this.simpleButtonMaintenance);
            this.splitContainerControl1.Panel2.Controls.Add(this.buttonClose);
            this.splitContainerControl1.Panel2.Controls.Add(this.simpleButtonCorrect);
            this.splitContainerControl1.Panel2.Controls.Add(this.machineLookup);
            this.splitContainerControl1.Panel2.Controls.Add(label1);
            this.splitContainerControl1.Panel2.Controls.Add(this.simpleButtonSaveAs);
            this.splitContainerControl1.Panel2.MinSize = 150;
            this.splitContainerControl1.SplitterPosition = 296;
            //
            // groupControlLeft
            //
            resources.ApplyResources(this.groupControlLeft, "groupControlLeft");
            this.groupControlLeft.Controls.Add(this.xtraScrollableLeft);
            this.groupControlLeft.Name = "groupControlLeft";
            //
            // xtraScrollableLeft
            //
            this.xtraScrollableLeft.Controls.Add(this.labelControlInkTypeTitle);
            this.xtraScrollableLeft.Controls.Add(this.labelControlInkType);
            this.xtraScrollableLeft.Controls.Add(this.snapSpinEditTaraVal);
            this.xtraScrollableLeft.Controls.Add(this.colorPreviewControl);
            this.xtraScrollableLeft.Controls.Add(this.buttonProductSelection);
            this.xtraScrollableLeft.Controls.Add(this.labelCanName);
            this.xtraScrollableLeft.Controls.Add(labelCanBinder);
            this.xtraScrollableLeft.Controls.Add(this.panelControlDosageTypeWarning);
            this.xtraScrollableLeft.Controls.Add(labelColorantSetCan);
            this.xtraScrollableLeft.Controls.Add(this.panelColorantSetWarningCan);
            this.xtraScrollableLeft.Controls.Add(this.labelCanBinderName);
            this.xtraScrollableLeft.Controls.Add(this.labelControlColorTitle);
            this.xtraScrollableLeft.Controls.Add(this.labelColorantSetCanValue);
            this.xtraScrollableLeft.Controls.Add(this.panelColorantSetWarningColor);
            this.xtraScrollableLeft.Controls.Add(labelControlDosageType);
            this.xtraScrollableLeft.Controls.Add(this.labelRecipeName);
            this.xtraScrollableLeft.Controls.Add(this.labelControlDosageTypeValue);
            this.xtraScrollableLeft.Controls.Add(this.labelColorantSetRecipeValue);
            this.xtraScrollableLeft.Controls.Add(this.buttonReadBalance);
            this.xtraScrollableLeft.Controls.Add(this.labelColorantSetRecipe);
            this.xtraScrollableLeft.Controls.Add(labelControl3);
            this.xtraScrollableLeft.Controls.Add(this.snapSpinEditPrefilledVal);
            this.xtraScrollableLeft.Controls.Add(this.labelTara);
            this.xtraScrollableLeft.Controls.Add(this.labelControlTaraUnit);
            this.xtraScrollableLeft.Controls.Add(this.labelPrefilledUnit);
            this.xtraScrollableLeft.Controls.Add(this.labelControl12);
            this.xtraScrollableLeft.Controls.Add(this.buttonSelectColor);
            resources.ApplyResources(this.xtraScrollableLeft, "xtraScrollableLeft");
            this.xtraScrollableLeft.Name = "xtraScrollableLeft";
            //
            // labelControlInkTypeTitle
            //
            resources.ApplyResources(this.labelControlInkTypeTitle, "labelControlInkTypeTitle");
            this.labelControlInkTypeTitle.Name = "labelControlInkTypeTitle";
            //
            // labelControlInkType
            //
            resources.ApplyResources(this.labelControlInkType, "labelControlInkType");
            this.labelControlInkType.Name = "labelControlInkType";
            //
            // snapSpinEditTaraVal
            //
            this.snapSpinEditTaraVal.DoubleValue = 0d;
            resources.ApplyResources(this.snapSpinEditTaraVal, "snapSpinEditTaraVal");
            this.snapSpinEditTaraVal.Name = "snapSpinEditTaraVal";
            this.snapSpinEditTaraVal.Properties.Appearance.Options.UseFont = true;
            this.snapSpinEditTaraVal.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            this.snapSpinEditTaraVal.Properties.DisplayFormat.FormatString = "0.###";
            this.snapSpinEditTaraVal.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.snapSpinEditTaraVal.Properties.EditFormat.FormatString = "#####0.###";
            this.snapSpinEditTaraVal.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.snapSpinEditTaraVal.Properties.Mask.EditMask = resources.GetString("snapSpinEditTaraVal.Properties.Mask.EditMask");
            this.snapSpinEditTaraVal.Properties.MaxValue = new decimal(new int[] { 9999999, 0, 0, 0 });
            this.snapSpinEditTaraVal.Properties.ReadOnly = true;
            //
            // colorPreviewControl
            //
            resources.ApplyResources(this.colorPreviewControl, "colorPreviewControl");
            this.colorPreviewControl.Name = "colorPreviewControl";
            //
            // buttonProductSelection
            //
            resources.ApplyResources(this.buttonProductSelection, "buttonProductSelection");
            this.buttonProductSelection.Name = "buttonProductSelection";
            this.buttonProductSelection.Click += new EventHandler(this.buttonProductSelection_Click);
            //
            // labelCanName
            //
            resources.ApplyResources(this.labelCanName, "labelCanName");
            this.labelCanName.Name = "labelCanName";
            //
            // panelControlDosageTypeWarning
            //
            this.panelControlDosageTypeWarning.BorderStyle = BorderStyles.NoBorder;
            this.panelControlDosageTypeWarning.ContentImage = (Image)resources.GetObject("panelControlDosageTypeWarning.ContentImage");
            resources.ApplyResources(this.panelControlDosageTypeWarning, "panelControlDosageTypeWarning");
            this.panelControlDosageTypeWarning.Name = "panelControlDosageTypeWarning";
            this.toolTip1.SetToolTip(this.panelControlDosageTypeWarning, resources.GetString("panelControlDosageTypeWarning.ToolTip"));
            //
            // panelColorantSetWarningCan
            //
            this.panelColorantSetWarningCan.BorderStyle = BorderStyles.NoBorder;
            this.panelColorantSetWarningCan.ContentImage = (Image)resources.GetObject("panelColorantSetWarningCan.ContentImage");
            resources.ApplyResources(this.panelColorantSetWarningCan, "panelColorantSetWarningCan");
            this.panelColorantSetWarningCan.Name = "panelColorantSetWarningCan";
            this.toolTip1.SetToolTip(this.panelColorantSetWarningCan, resources.GetString("panelColorantSetWarningCan.ToolTip"));
            //
            // labelCanBinderName
            //
            resources.ApplyResources(this.labelCanBinderName, "labelCanBinderName");
            this.labelCanBinderName.Name = "labelCanBinderName";
            //
            // labelControlColorTitle
            //
            resources.ApplyResources(this.labelControlColorTitle, "labelControlColorTitle");
            this.labelControlColorTitle.Name = "labelControlColorTitle";
            //
            // labelColorantSetCanValue
            //
            resources.ApplyResources(this.labelColorantSetCanValue, "labelColorantSetCanValue");
            this.labelColorantSetCanValue.Name = "labelColorantSetCanValue";
            this.labelColorantSetCanValue.ToolTipController = this.toolTipControllerColorantSetCan;
            //
            // toolTipControllerColorantSetCan
            //
            this.toolTipControllerColorantSetCan.AutoPopDelay = 500;
            //
            // panelColorantSetWarningColor
            //
            this.panelColorantSetWarningColor.BorderStyle = BorderStyles.NoBorder;
            this.panelColorantSetWarningColor.ContentImage = (Image)resources.GetObject("panelColorantSetWarningColor.ContentImage");
            resources.ApplyResources(this.panelColorantSetWarningColor, "panelColorantSetWarningColor");
            this.panelColorantSetWarningColor.Name = "panelColorantSetWarningColor";
            this.toolTip1.SetToolTip(this.panelColorantSetWarningColor, resources.GetString("panelColorantSetWarningColor.ToolTip"));
            //
            // labelRecipeName
            //
            resources.ApplyResources(this.labelRecipeName, "labelRecipeName");
            this.labelRecipeName.Name = "labelRecipeName";
            //
            // labelControlDosageTypeValue
            //
            resources.ApplyResources(this.labelControlDosageTypeValue, "labelControlDosageTypeValue");
            this.labelControlDosageTypeValue.Name = "labelControlDosageTypeValue";
            //
            // labelColorantSetRecipeValue
            //
            resources.ApplyResources(this.labelColorantSetRecipeValue, "labelColorantSetRecipeValue");
            this.labelColorantSetRecipeValue.Name = "labelColorantSetRecipeValue";
            //
            // buttonReadBalance
            //
            this.buttonReadBalance.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.buttonReadBalance, "buttonReadBalance");
            this.buttonReadBalance.Name = "buttonReadBalance";
            this.buttonReadBalance.Click += new EventHandler(this.buttonReadBalance_Click);
            //
            // labelColorantSetRecipe
            //
            resources.ApplyResources(this.labelColorantSetRecipe, "labelColorantSetRecipe");
            this.labelColorantSetRecipe.Name = "labelColorantSetRecipe";
            //
            // snapSpinEditPrefilledVal
            //
            this.snapSpinEditPrefilledVal.DoubleValue = 0d;
            resources.ApplyResources(this.snapSpinEditPrefilledVal, "snapSpinEditPrefilledVal");
            this.snapSpinEditPrefilledVal.Name = "snapSpinEditPrefilledVal";
            this.snapSpinEditPrefilledVal.Properties.Appearance.Options.UseFont = true;
            this.snapSpinEditPrefilledVal.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            this.snapSpinEditPrefilledVal.Properties.DisplayFormat.FormatString = "0.###";
            this.snapSpinEditPrefilledVal.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.snapSpinEditPrefilledVal.Properties.EditFormat.FormatString = "#####0.###";
            this.snapSpinEditPrefilledVal.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.snapSpinEditPrefilledVal.Properties.Mask.EditMask = resources.GetString("snapSpinEditPrefilledVal.Properties.Mask.EditMask");
            this.snapSpinEditPrefilledVal.Properties.MaxValue = new decimal(new int[] { 9999999, 0, 0, 0 });
            this.snapSpinEditPrefilledVal.EditValueChanged += new EventHandler(this.snapSpinEditPrefilledVal_EditValueChanged);
            //
            // labelTara
            //
            resources.ApplyResources(this.labelTara, "labelTara");
            this.labelTara.Name = "labelTara";
            //
            // labelControlTaraUnit
            //
            resources.ApplyResources(this.labelControlTaraUnit, "labelControlTaraUnit");
            this.labelControlTaraUnit.Name = "labelControlTaraUnit";
            this.labelControlTaraUnit.Tag = "100";
            //
            // labelPrefilledUnit
            //
            resources.ApplyResources(this.labelPrefilledUnit, "labelPrefilledUnit");
            this.labelPrefilledUnit.Name = "labelPrefilledUnit";
            //
            // labelControl12
            //
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            //
            // buttonSelectColor
            //
            this.buttonSelectColor.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.buttonSelectColor, "buttonSelectColor");
            this.buttonSelectColor.Name = "buttonSelectColor";
            this.buttonSelectColor.Click += new EventHandler(this.buttonSelectColor_Click);
            //
            // groupControlRight
            //
            resources.ApplyResources(this.groupControlRight, "groupControlRight");
            this.groupControlRight.Controls.Add(this.priceUserGroupCalculation);
            this.groupControlRight.Controls.Add(this.spinEditControlNumberCans);
            this.groupControlRight.Controls.Add(this.spinEditTotalProductionAmount);
            this.groupControlRight.Controls.Add(this.labelControl6);
            this.groupControlRight.Controls.Add(this.labelControl11);
            this.groupControlRight.Controls.Add(this.labelTotalUnit);
            this.groupControlRight.Controls.Add(labelControl7);
            this.groupControlRight.Controls.Add(this.panelControlRecipe);
            this.groupControlRight.Controls.Add(labelControl2);
            this.groupControlRight.Controls.Add(this.spinEditNumberCans);
            this.groupControlRight.Controls.Add(this.spinEditCanAmount);
            this.groupControlRight.Controls.Add(this.spinEditProducedCans);
            this.groupControlRight.Controls.Add(this.labelBusy);
            this.groupControlRight.Controls.Add(this.labelControl4);
            this.groupControlRight.Controls.Add(this.spinEditTotalAmount);
            this.groupControlRight.Name = "groupControlRight";
            //
            // priceUserGroupCalculation
            //
            resources.ApplyResources(this.priceUserGroupCalculation, "priceUserGroupCalculation");
            this.priceUserGroupCalculation.BorderStyle = BorderStyles.NoBorder;
            this.priceUserGroupCalculation.Controls.Add(this.simpleButton2);
            this.priceUserGroupCalculation.Controls.Add(this.labelControl1);
            this.priceUserGroupCalculation.Controls.Add(this.lblPricePaste);
            this.priceUserGroupCalculation.Controls.Add(this.labelControl14);
            this.priceUserGroupCalculation.Controls.Add(this.simpleButton1);
            this.priceUserGroupCalculation.Controls.Add(this.TotalAmountlbl);
            this.priceUserGroupCalculation.Controls.Add(this.labelControl5);
            this.priceUserGroupCalculation.Controls.Add(this.lblPriceBase);
            this.priceUserGroupCalculation.Controls.Add(this.ColorGroupValuelbl);
            this.priceUserGroupCalculation.Controls.Add(this.lblPriceTotal);
            this.priceUserGroupCalculation.Controls.Add(this.labelControl8);
            this.priceUserGroupCalculation.Controls.Add(this.labelControl10);
            this.priceUserGroupCalculation.Name = "priceUserGroupCalculation";
            this.priceUserGroupCalculation.MouseDown += new MouseEventHandler(this.priceUserGroupCalculation_MouseDown);
            this.priceUserGroupCalculation.MouseUp += new MouseEventHandler(this.priceUserGroupCalculation_MouseUp);
            //
            // simpleButton2
            //
            this.simpleButton2.Appearance.Options.UseFont = true;
            this.simpleButton2.ImageOptions.SvgImage = (SvgImage)resources.GetObject("simpleButton2.ImageOptions.SvgImage");
            this.simpleButton2.ImageOptions.SvgImageSize = new Size(16, 16);
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Click += new EventHandler(this.simpleButton1_Click);
            //
            // labelControl1
            //
            this.labelControl1.Appearance.Font = (Font)resources.GetObject("labelControl1.Appearance.Font");
            this.labelControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            //
            // lblPricePaste
            //
            resources.ApplyResources(this.lblPricePaste, "lblPricePaste");
            this.lblPricePaste.Name = "lblPricePaste";
            //
            // labelControl14
            //
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            //
            // TotalAmountlbl
            //
            this.TotalAmountlbl.Appearance.Font = (Font)resources.GetObject("TotalAmountlbl.Appearance.Font");
            this.TotalAmountlbl.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.TotalAmountlbl, "TotalAmountlbl");
            this.TotalAmountlbl.Name = "TotalAmountlbl";
            //
            // lblPriceBase
            //
            resources.ApplyResources(this.lblPriceBase, "lblPriceBase");
            this.lblPriceBase.Name = "lblPriceBase";
            //
            // lblPriceTotal
            //
            resources.ApplyResources(this.lblPriceTotal, "lblPriceTotal");
            this.lblPriceTotal.Name = "lblPriceTotal";
            //
            // labelControl10
            //
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            //
            // labelControl8
            //
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            //
            // ColorGroupValuelbl
            //
            this.ColorGroupValuelbl.Appearance.Options.UseTextOptions = true;
            this.ColorGroupValuelbl.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            resources.ApplyResources(this.ColorGroupValuelbl, "ColorGroupValuelbl");
            this.ColorGroupValuelbl.Name = "ColorGroupValuelbl";
            //
            // simpleButton1
            //
            this.simpleButton1.Appearance.Options.UseFont = true;
            this.simpleButton1.ImageOptions.SvgImage = (SvgImage)resources.GetObject("simpleButton1.ImageOptions.SvgImage");
            this.simpleButton1.ImageOptions.SvgImageSize = new Size(16, 16);
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new EventHandler(this.simpleButton1_Click);
            //
            // labelControl5
            //
            this.labelControl5.Appearance.Font = (Font)resources.GetObject("labelControl5.Appearance.Font");
            this.labelControl5.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            //
            // spinEditControlNumberCans
            //
            resources.ApplyResources(this.spinEditControlNumberCans, "spinEditControlNumberCans");
            this.spinEditControlNumberCans.Name = "spinEditControlNumberCans";
            this.spinEditControlNumberCans.Properties.Appearance.Options.UseFont = true;
            this.spinEditControlNumberCans.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            this.spinEditControlNumberCans.Properties.ReadOnly = true;
            //
            // spinEditTotalProductionAmount
            //
            resources.ApplyResources(this.spinEditTotalProductionAmount, "spinEditTotalProductionAmount");
            this.spinEditTotalProductionAmount.Name = "spinEditTotalProductionAmount";
            this.spinEditTotalProductionAmount.Properties.Appearance.Options.UseFont = true;
            this.spinEditTotalProductionAmount.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            this.spinEditTotalProductionAmount.Properties.DisplayFormat.FormatString = "0.###";
            this.spinEditTotalProductionAmount.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEditTotalProductionAmount.Properties.EditFormat.FormatString = "#####0.###";
            this.spinEditTotalProductionAmount.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.spinEditTotalProductionAmount.Properties.Mask.EditMask = resources.GetString("spinEditTotalProductionAmount.Properties.Mask.EditMask");
            this.spinEditTotalProductionAmount.Properties.ReadOnly = true;
            //
            // labelControl6
            //
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            //
            // labelControl11
            //
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            //
            // labelTotalUnit
            //
            resources.ApplyResources(this.labelTotalUnit, "labelTotalUnit");
            this.labelTotalUnit.Name = "labelTotalUnit";
            //
            // panelControlRecipe
            //
            this.panelControlRecipe.BorderStyle = BorderStyles.NoBorder;
            this.panelControlRecipe.Controls.Add(this.labelControlDispensedCost);
            this.panelControlRecipe.Controls.Add(this.labelControlValueDispensedCost);
            this.panelControlRecipe.Controls.Add(this.labelRecipeCost);
            this.panelControlRecipe.Controls.Add(this.labelValueComments);
            this.panelControlRecipe.Controls.Add(this.labelTotalCost);
            this.panelControlRecipe.Controls.Add(this.labelValueProductionCost);
            this.panelControlRecipe.Controls.Add(this.labelRemarks);
            this.panelControlRecipe.Controls.Add(this.labelValueRecipeCost);
            resources.ApplyResources(this.panelControlRecipe, "panelControlRecipe");
            this.panelControlRecipe.Name = "panelControlRecipe";
            //
            // labelControlDispensedCost
            //
            resources.ApplyResources(this.labelControlDispensedCost, "labelControlDispensedCost");
            this.labelControlDispensedCost.Name = "labelControlDispensedCost";
            //
            // labelControlValueDispensedCost
            //
            resources.ApplyResources(this.labelControlValueDispensedCost, "labelControlValueDispensedCost");
            this.labelControlValueDispensedCost.Name = "labelControlValueDispensedCost";
            //
            // labelRecipeCost
            //
            resources.ApplyResources(this.labelRecipeCost, "labelRecipeCost");
            this.labelRecipeCost.Name = "labelRecipeCost";
            //
            // labelValueComments
            //
            this.labelValueComments.Appearance.Options.UseTextOptions = true;
            this.labelValueComments.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            resources.ApplyResources(this.labelValueComments, "labelValueComments");
            this.labelValueComments.Name = "labelValueComments";
            //
            // labelTotalCost
            //
            resources.ApplyResources(this.labelTotalCost, "labelTotalCost");
            this.labelTotalCost.Name = "labelTotalCost";
            //
            // labelValueProductionCost
            //
            resources.ApplyResources(this.labelValueProductionCost, "labelValueProductionCost");
            this.labelValueProductionCost.Name = "labelValueProductionCost";
            //
            // labelRemarks
            //
            resources.ApplyResources(this.labelRemarks, "labelRemarks");
            this.labelRemarks.Name = "labelRemarks";
            //
            // labelValueRecipeCost
            //
            resources.ApplyResources(this.labelValueRecipeCost, "labelValueRecipeCost");
            this.labelValueRecipeCost.Name = "labelValueRecipeCost";
            //
            // spinEditNumberCans
            //
            resources.ApplyResources(this.spinEditNumberCans, "spinEditNumberCans");
            this.spinEditNumberCans.Name = "spinEditNumberCans";
            this.spinEditNumberCans.Properties.Appearance.Options.UseFont = true;
            this.spinEditNumberCans.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            this.spinEditNumberCans.EditValueChanged += new EventHandler(this.spinEditNumberCans_EditValueChanged);
            //
            // spinEditCanAmount
            //
            resources.ApplyResources(this.spinEditCanAmount, "spinEditCanAmount");
            this.spinEditCanAmount.Name = "spinEditCanAmount";
            this.spinEditCanAmount.Properties.Appearance.Options.UseFont = true;
            this.spinEditCanAmount.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            this.spinEditCanAmount.Properties.DisplayFormat.FormatString = "0.###";
            this.spinEditCanAmount.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEditCanAmount.Properties.EditFormat.FormatString = "#####0.###";
            this.spinEditCanAmount.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.spinEditCanAmount.Properties.Mask.EditMask = resources.GetString("spinEditCanAmount.Properties.Mask.EditMask");
            this.spinEditCanAmount.EditValueChanged += new EventHandler(this.SpinEditCanAmount_EditValueChanged);
            this.spinEditCanAmount.Leave += new EventHandler(this.spinEditCanAmount_Leave);
            //
            // spinEditProducedCans
            //
            resources.ApplyResources(this.spinEditProducedCans, "spinEditProducedCans");
            this.spinEditProducedCans.Name = "spinEditProducedCans";
            this.spinEditProducedCans.Properties.Appearance.Options.UseFont = true;
            this.spinEditProducedCans.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            //
            // labelBusy
            //
            resources.ApplyResources(this.labelBusy, "labelBusy");
            this.labelBusy.Name = "labelBusy";
            //
            // labelControl4
            //
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            //
            // spinEditTotalAmount
            //
            this.spinEditTotalAmount.DoubleValue = 10d;
            resources.ApplyResources(this.spinEditTotalAmount, "spinEditTotalAmount");
            this.spinEditTotalAmount.IntValue = 10;
            this.spinEditTotalAmount.Name = "spinEditTotalAmount";
            this.spinEditTotalAmount.Properties.Appearance.Options.UseFont = true;
            this.spinEditTotalAmount.Properties.BorderStyle = BorderStyles.NoBorder;
            this.spinEditTotalAmount.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            this.spinEditTotalAmount.Properties.DisplayFormat.FormatString = "0.###";
            this.spinEditTotalAmount.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.spinEditTotalAmount.Properties.EditFormat.FormatString = "#####0.###";
            this.spinEditTotalAmount.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.spinEditTotalAmount.Properties.Mask.EditMask = resources.GetString("spinEditTotalAmount.Properties.Mask.EditMask");
            this.spinEditTotalAmount.Properties.MaxValue = new decimal(new int[] { 9999999, 0, 0, 0 });
            this.spinEditTotalAmount.EditValueChanged += new EventHandler(this.spinEditTotalAmount_EditValueChanged);
            //
            // groupControlCustomPropertiesRecipe
            //
            resources.ApplyResources(this.groupControlCustomPropertiesRecipe, "groupControlCustomPropertiesRecipe");
            this.groupControlCustomPropertiesRecipe.Controls.Add(this.customRecipePropertiesControl);
            this.groupControlCustomPropertiesRecipe.Name = "groupControlCustomPropertiesRecipe";
            //
            // customRecipePropertiesControl
            //
            this.customRecipePropertiesControl.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.customRecipePropertiesControl, "customRecipePropertiesControl");
            this.customRecipePropertiesControl.CustomPropertiesType = null;
            this.customRecipePropertiesControl.Name = "customRecipePropertiesControl";
            this.customRecipePropertiesControl.ValidatePrivateProperties = false;
            //
            // groupControlCustomPropertiesProduced
            //
            resources.ApplyResources(this.groupControlCustomPropertiesProduced, "groupControlCustomPropertiesProduced");
            this.groupControlCustomPropertiesProduced.Controls.Add(this.customPDPropertiesControl);
            this.groupControlCustomPropertiesProduced.Name = "groupControlCustomPropertiesProduced";
            //
            // customPDPropertiesControl
            //
            this.customPDPropertiesControl.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.customPDPropertiesControl, "customPDPropertiesControl");
            this.customPDPropertiesControl.CustomPropertiesType = null;
            this.customPDPropertiesControl.Name = "customPDPropertiesControl";
            this.customPDPropertiesControl.ValidatePrivateProperties = false;
            //
            // simpleButtonPrint
            //
            resources.ApplyResources(this.simpleButtonPrint, "simpleButtonPrint");
            this.simpleButtonPrint.Appearance.Options.UseFont = true;
            this.simpleButtonPrint.Name = "simpleButtonPrint";
            this.simpleButtonPrint.Click += new EventHandler(this.simpleButtonPrint_Click);
            //
            // recipeView
            //
            resources.ApplyResources(this.recipeView, "recipeView");
            this.recipeView.AutoCorrectedDeltaFormulationConcentrationInUnit = null;
            this.recipeView.AutoCorrectedFormulationConcentrationInUnit = null;
            this.recipeView.DeltaFormulationConcentrationInUnit = null;
            this.recipeView.FormulationConcentrationInUnit = null;
            this.recipeView.Name = "recipeView";
            this.recipeView.TabStop = false;
            //
            // buttonStartDispense
            //
            resources.ApplyResources(this.buttonStartDispense, "buttonStartDispense");
            this.buttonStartDispense.Appearance.Options.UseFont = true;
            this.buttonStartDispense.ImageOptions.Image = Resources.warning_16;
            this.buttonStartDispense.ImageOptions.Location = ImageLocation.TopRight;
            this.buttonStartDispense.Name = "buttonStartDispense";
            this.buttonStartDispense.Click += new EventHandler(this.buttonStartDispense_Click);
            //
            // panelMode, panelPrintButtons, panelRight
            //
            resources.ApplyResources(this.panelMode, "panelMode");
            resources.ApplyResources(this.panelPrintButtons, "panelPrintButtons");
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelMode.Controls.Add(this.radioButBatchCorrection);
            this.panelMode.Controls.Add(this.radioButInitialDispense);
            this.panelMode.Controls.Add(this.comboBoxPrefilledDate);
            this.panelMode.Controls.Add(this.labelMode);
            this.panelMode.Controls.Add(this.labelControlPrefilledDate);
            this.panelPrintButtons.Controls.Add(this.simpleButtonPrint);
            this.panelPrintButtons.Controls.Add(this.buttonPrintLabel);
            this.panelPrintButtons.Controls.Add(this.buttonPrintRecipe);
            this.panelRight.Controls.Add(this.buttonStartDispense);
            this.panelRight.Controls.Add(this.panelPrintButtons);
            this.panelRight.Controls.Add(this.panelMode);
            this.splitContainerControl1.Panel2.Controls.Add(this.panelRight);
            this.buttonStartDispense.Dock = DockStyle.Fill;
            this.panelPrintButtons.Dock = DockStyle.Bottom;
            this.panelMode.Dock = DockStyle.Bottom;
            this.panelMode.Name = "panelMode";
            this.panelPrintButtons.Name = "panelPrintButtons";
            this.panelRight.Name = "panelRight";
            //
            // radioButBatchCorrection
            //
            resources.ApplyResources(this.radioButBatchCorrection, "radioButBatchCorrection");
            this.radioButBatchCorrection.Name = "radioButBatchCorrection";
            this.radioButBatchCorrection.Properties.Appearance.Options.UseFont = true;
            this.radioButBatchCorrection.Properties.Caption = resources.GetString("radioButBatchCorrection.Properties.Caption");
            this.radioButBatchCorrection.Properties.CheckStyle = CheckStyles.Radio;
            this.radioButBatchCorrection.Properties.RadioGroupIndex = 572;
            this.radioButBatchCorrection.TabStop = false;
            this.radioButBatchCorrection.CheckedChanged += new EventHandler(this.radioButBatchCorrection_CheckedChanged);
            //
            // radioButInitialDispense
            //
            resources.ApplyResources(this.radioButInitialDispense, "radioButInitialDispense");
            this.radioButInitialDispense.Name = "radioButInitialDispense";
            this.radioButInitialDispense.Properties.Appearance.Options.UseFont = true;
            this.radioButInitialDispense.Properties.Caption = resources.GetString("radioButInitialDispense.Properties.Caption");
            this.radioButInitialDispense.Properties.CheckStyle = CheckStyles.Radio;
            this.radioButInitialDispense.Properties.RadioGroupIndex = 572;
            this.radioButInitialDispense.CheckedChanged += new EventHandler(this.radioButInitialDispense_CheckedChanged);
            //
            // comboBoxPrefilledDate
            //
            resources.ApplyResources(this.comboBoxPrefilledDate, "comboBoxPrefilledDate");
            this.comboBoxPrefilledDate.Name = "comboBoxPrefilledDate";
            this.comboBoxPrefilledDate.Properties.Appearance.Options.UseFont = true;
            this.comboBoxPrefilledDate.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("comboBoxPrefilledDate.Properties.Buttons")) });
            this.comboBoxPrefilledDate.EditValueChanged += new EventHandler(this.comboBoxPrefilledDate_EditValueChanged);
            //
            // labelMode
            //
            resources.ApplyResources(this.labelMode, "labelMode");
            this.labelMode.Name = "labelMode";
            //
            // labelControlPrefilledDate
            //
            resources.ApplyResources(this.labelControlPrefilledDate, "labelControlPrefilledDate");
            this.labelControlPrefilledDate.Name = "labelControlPrefilledDate";
            //
            // buttonPrintLabel
            //
            resources.ApplyResources(this.buttonPrintLabel, "buttonPrintLabel");
            this.buttonPrintLabel.Appearance.Options.UseFont = true;
            this.buttonPrintLabel.Name = "buttonPrintLabel";
            this.buttonPrintLabel.Click += new EventHandler(this.buttonPrintLabel_Click);
            //
            // buttonPrintRecipe
            //
            resources.ApplyResources(this.buttonPrintRecipe, "buttonPrintRecipe");
            this.buttonPrintRecipe.Appearance.Options.UseFont = true;
            this.buttonPrintRecipe.Name = "buttonPrintRecipe";
            this.buttonPrintRecipe.Click += new EventHandler(this.buttonPrintRecipe_Click);
            //
            // buttonManual
            //
            resources.ApplyResources(this.buttonManual, "buttonManual");
            this.buttonManual.Appearance.Options.UseFont = true;
            this.buttonManual.Name = "buttonManual";
            this.buttonManual.Click += new EventHandler(this.buttonManual_Click);
            //
            // simpleButtonSave
            //
            resources.ApplyResources(this.simpleButtonSave, "simpleButtonSave");
            this.simpleButtonSave.Appearance.Options.UseFont = true;
            this.simpleButtonSave.Name = "simpleButtonSave";
            this.simpleButtonSave.Click += new EventHandler(this.simpleButtonSave_Click);
            //
            // simpleButtonMaintenance
            //
            resources.ApplyResources(this.simpleButtonMaintenance, "simpleButtonMaintenance");
            this.simpleButtonMaintenance.Appearance.Options.UseFont = true;
            this.simpleButtonMaintenance.Name = "simpleButtonMaintenance";
            this.simpleButtonMaintenance.Click += new EventHandler(this.simpleButtonMaintenance_Click);
            //
            // buttonClose
            //
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Appearance.Options.UseFont = true;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new EventHandler(this.buttonCancel_Click);
            //
            // simpleButtonCorrect
            //
            resources.ApplyResources(this.simpleButtonCorrect, "simpleButtonCorrect");
            this.simpleButtonCorrect.Appearance.Options.UseFont = true;
            this.simpleButtonCorrect.Name = "simpleButtonCorrect";
            this.simpleButtonCorrect.Click += new EventHandler(this.simpleButtonCorrect_Click);
            //
            // simpleButtonSaveAs
            //
            resources.ApplyResources(this.simpleButtonSaveAs, "simpleButtonSaveAs");
            this.simpleButtonSaveAs.Appearance.Options.UseFont = true;
            this.simpleButtonSaveAs.Name = "simpleButtonSaveAs";
            this.simpleButtonSaveAs.Click += new EventHandler(this.simpleButtonSaveAs_Click);
            //
            // panelControlTinting
            //
            resources.ApplyResources(this.panelControlTinting, "panelControlTinting");
            this.panelControlTinting.BorderStyle = BorderStyles.NoBorder;
            this.panelControlTinting.Controls.Add(this.splitContainerControl1);
            this.panelControlTinting.Controls.Add(this.splitterControl1);
            this.panelControlTinting.Name = "panelControlTinting";
            //
            // splitterControl1
            //
            resources.ApplyResources(this.splitterControl1, "splitterControl1");
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.TabStop = false;
            //
            // machineLookup
            //
            resources.ApplyResources(this.machineLookup, "machineLookup");
            this.machineLookup.DispenserMachines = null;
            this.machineLookup.Name = "machineLookup";
            this.machineLookup.Properties.Appearance.Options.UseFont = true;
            this.machineLookup.Properties.Appearance.Options.UseTextOptions = true;
            this.machineLookup.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.machineLookup.Properties.AppearanceDropDown.Options.UseFont = true;
            this.machineLookup.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)resources.GetObject("machineLookup.Properties.Buttons")) });
            this.machineLookup.Properties.PopupFormMinSize = new Size(280, 0);
            this.machineLookup.Properties.PopupWidth = 280;
            this.machineLookup.SelectedMachineOID = Guid.Empty;
            this.machineLookup.TabStop = false;
            this.machineLookup.EditValueChanged += new EventHandler(this.machineLookup_EditValueChanged);
            //
            // TintingMainForm
            //
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelControlTinting);
            this.Name = "TintingMainForm";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.FormClosing += new FormClosingEventHandler(this.TintingMainForm_FormClosing);
            ((ISupportInitialize)this.splitContainerControl1).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((ISupportInitialize)this.groupControlLeft).EndInit();
            this.groupControlLeft.ResumeLayout(false);
            this.xtraScrollableLeft.ResumeLayout(false);
            this.xtraScrollableLeft.PerformLayout();
            ((ISupportInitialize)this.snapSpinEditTaraVal.Properties).EndInit();
            ((ISupportInitialize)this.panelControlDosageTypeWarning).EndInit();
            ((ISupportInitialize)this.panelColorantSetWarningCan).EndInit();
            ((ISupportInitialize)this.panelColorantSetWarningColor).EndInit();
            ((ISupportInitialize)this.snapSpinEditPrefilledVal.Properties).EndInit();
            ((ISupportInitialize)this.groupControlRight).EndInit();
            this.groupControlRight.ResumeLayout(false);
            this.groupControlRight.PerformLayout();
            ((ISupportInitialize)this.priceUserGroupCalculation).EndInit();
            this.priceUserGroupCalculation.ResumeLayout(false);
            this.priceUserGroupCalculation.PerformLayout();
            ((ISupportInitialize)this.spinEditControlNumberCans.Properties).EndInit();
            ((ISupportInitialize)this.spinEditTotalProductionAmount.Properties).EndInit();
            ((ISupportInitialize)this.panelControlRecipe).EndInit();
            this.panelControlRecipe.ResumeLayout(false);
            this.panelControlRecipe.PerformLayout();
            ((ISupportInitialize)this.spinEditNumberCans.Properties).EndInit();
            ((ISupportInitialize)this.spinEditCanAmount.Properties).EndInit();
            ((ISupportInitialize)this.spinEditProducedCans.Properties).EndInit();
            ((ISupportInitialize)this.spinEditTotalAmount.Properties).EndInit();
            ((ISupportInitialize)this.groupControlCustomPropertiesRecipe).EndInit();
            this.groupControlCustomPropertiesRecipe.ResumeLayout(false);
            this.groupControlCustomPropertiesRecipe.PerformLayout();
            ((ISupportInitialize)this.groupControlCustomPropertiesProduced).EndInit();
            this.groupControlCustomPropertiesProduced.ResumeLayout(false);
            this.groupControlCustomPropertiesProduced.PerformLayout();
            ((ISupportInitialize)this.panelMode).EndInit();
            ((ISupportInitialize)this.panelPrintButtons).EndInit();
            ((ISupportInitialize)this.panelRight).EndInit();
            this.panelMode.ResumeLayout(false);
            this.panelPrintButtons.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelMode.PerformLayout();
            this.panelPrintButtons.PerformLayout();
            this.panelRight.PerformLayout();
            ((ISupportInitialize)this.radioButBatchCorrection.Properties).EndInit();
            ((ISupportInitialize)this.radioButInitialDispense.Properties).EndInit();
            ((ISupportInitialize)this.comboBoxPrefilledDate.Properties).EndInit();
            ((ISupportInitialize)this.panelControlTinting).EndInit();
            this.panelControlTinting.ResumeLayout(false);
            ((ISupportInitialize)this.machineLookup.Properties).EndInit();
            this.ResumeLayout(false);
        }
    }
}

#pragma warning restore IDE0005, IDE1006, CA1401, BC40000, BC40001
