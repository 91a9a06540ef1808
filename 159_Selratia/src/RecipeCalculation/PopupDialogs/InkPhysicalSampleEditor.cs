/*
 * Dialog form for editing the recipe of an ink physical sample. It shows a grid of ingredient rows
 * taken from the controller's combinatorics parameters, along with the total amount, withdrawal
 * amount, instrument correction and instrument offset. The constructor stores the
 * RecipeCalculationController and places the summary controls over the grid. The Load handler then
 * subscribes to controller state changes, replays five state keys through State_StateChanged,
 * fills the spin edits, and builds display formats and edit masks from the configured digit
 * counts, moving loadingPhase from 0 through 1 to 2. When grid focus moves to another row or
 * column, the form recalculates the range, step and enabled state of the shared formulation spin
 * editor, then refreshes the total amount.
 */
using System;
using DevExpress.XtraEditors;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using DevExpress.XtraGrid.Columns;
using CombinatoricsParametersBO = Selratia.Biz.Temporary.CombinatoricsParametersBO;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public partial class InkPhysicalSampleEditor
        : Selratia.Controls.UI.RootForm2
    {

        #region Private Fields

        private CombinatoricsParametersBO cpAtBeginning;
        private double totalAmountAtBeginning;
        /// <summary>
        /// Set in Load from the Industry_OID of the controller's colorant set.
        /// </summary>
        private IndustryTypeSafe industryType;
        /// <summary>
        /// Taken in Load from the InkDisplayType of the first formulation parameter row.
        /// </summary>
        private int currentInkDisplayType;
        private Selratia.Biz.Temporary.FormulationParametersBO formulationDs;
        /// <summary>
        /// Read by UpdateMinMaxAndIncrement; while it is null, the min and max of the formulation
        /// spin editor are left as they were.
        /// </summary>
        private Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParametersDS.FormulationParameterRow formulationRow;
        private Selratia.Biz.Temporary.FormulationParametersBO formulationsParametersAtBeginning;
        private FORMULATION_TYPE formulationType;
        private DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo lastMouseDownHitInfo;
        // 0: Setup, 1: Initialized, 2: Loaded
        private int loadingPhase;
        private SampleBO sampleAtBeginning;
        private SampleBO sampleAtBeginningCopy;
        /// <summary>
        /// Holds the delegate that Load attaches to the controller's StateChanged event, so the
        /// same instance is available for later detachment.
        /// </summary>
        private Microsoft.ApplicationBlocks.UIProcess.State.StateChangedEventHandler stateChangeEventHandler;
        private bool withinEditValueChange;
        private bool tabBindersAdditivesDone;
        private bool tabBlackWhiteEffectsDone;
        private bool tabColorantsDone;
        private bool tabLeftoversDone;
        private bool summaryFixed;
        /// <summary>
        /// Assigned once in the constructor and exposed through TaskController; it is null when the
        /// parameterless constructor is used.
        /// </summary>
        private readonly RecipeCalculationController taskController;

        private DevExpress.XtraGrid.GridControl gridControlRecipe;
        private DevExpress.XtraGrid.Columns.GridColumn colConcentration;
        private DevExpress.XtraGrid.Columns.GridColumn colIngredient;
        private DevExpress.XtraGrid.Columns.GridColumn colFix;
        private DevExpress.XtraGrid.Columns.GridColumn colPasteConc;
        private DevExpress.XtraTab.XtraTabPage tabBindersAdditives;
        private DevExpress.XtraTab.XtraTabPage tabBlackWhiteEffects;
        private DevExpress.XtraTab.XtraTabPage tabColorants;
        private DevExpress.XtraTab.XtraTabPage tabLeftovers;
        private Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl controlBindersAdditives;
        private Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl controlColorants;
        private Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl controlBWEffects;
        private Selratia.RecipeCalculation.RecipeWizardSteps.ColorantSelectionContainerControl controlLeftovers;
        private DevExpress.XtraTab.XtraTabControl tabControlIngredientSource;
        private DevExpress.XtraGrid.Columns.GridColumn colInCalculation;
        private DevExpress.XtraGrid.Columns.GridColumn colDisplayColor;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraGrid.Columns.GridColumn colFormulationConcentration;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditIngredient;
        /// <summary>
        /// Repository editor shared by every cell of the columns that use it, so changing its range
        /// or enabled state affects whichever of those cells is edited next.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit doubleInputCellEditor;
        private DevExpress.XtraEditors.SimpleButton buttonClose;
        private Selratia.Controls.UI.ShadePreview shadePreview1;
        private Selratia.Ui.Validators.CustomValidator customValidatorBinderRequired;
        private Selratia.Ui.Validators.ContainerValidator containerValidatorManuelRecipeInputForm;
        private Selratia.Ui.Validators.CustomValidator customValidatorSumOfPigments;
        private Selratia.Ui.Validators.CustomValidator customValidatorSumOfPigmentsMustBe100;
        private Selratia.Ui.Validators.CustomValidator PhysicalSampleSpectrumValidator;
        private DevExpress.XtraEditors.TextEdit textEditThickness;
        private DevExpress.XtraEditors.GroupControl groupBoxSubstrate;
        private DevExpress.XtraEditors.LabelControl labelBackingName;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewRecipe;
        private DevExpress.XtraEditors.SimpleButton buttonSavePhysicalSample;
        private DevExpress.XtraEditors.SimpleButton buttonMeasure;
        private DevExpress.XtraGrid.Columns.GridColumn colHeavyInkAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colPasteInkAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colSequence;
        private DevExpress.XtraGrid.Columns.GridColumn colPRInkAmount;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControlManualRecipe;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditRemove;
        private DevExpress.XtraGrid.Columns.GridColumn colRemove;
        private Selratia.Ui.Validators.CustomValidator noNegativValuesValidator;
        /// <summary>
        /// Spin editor for the formulation and amount columns; its MinValue, MaxValue, Increment
        /// and enabled state are rewritten each time grid focus moves.
        /// </summary>
        private Selratia.Controls.UI.RepositoryItemSnapSpinEdit repositoryItemSpinEditF;
        /// <summary>
        /// Spin editor for the concentration columns; SetSpinEditModeOfRecipeGrid makes it
        /// read-only and unfocusable.
        /// </summary>
        private Selratia.Controls.UI.RepositoryItemSnapSpinEdit repositoryItemSpinEditC;
        private DevExpress.XtraEditors.SimpleButton buttonCopyFrom;
        private DevExpress.XtraEditors.SimpleButton buttonManual;
        private DevExpress.XtraEditors.LabelControl labelThicknessUnit;
        private Selratia.Ui.Validators.CustomValidator customValidatorBinderNoChange;
        private DevExpress.XtraGrid.Columns.GridColumn colDeltaConc;
        private DevExpress.XtraGrid.Columns.GridColumn colDeltaFormulation;
        private Selratia.Controls.UI.SnapSpinEdit spinEditInstrumentCorrection;
        private DevExpress.XtraEditors.LabelControl labelInstrumentCorrection;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditFixed;
        internal DevExpress.XtraEditors.CheckEdit checkAutoRecalculate;
        private Selratia.Controls.UI.SnapSpinEdit spinEditInstrumentOffset;
        private DevExpress.XtraEditors.LabelControl labelInstrumentOffset;
        private DevExpress.XtraEditors.LabelControl labelControlBatchAmount;
        private DevExpress.XtraEditors.PanelControl panelThickness;
        private DevExpress.XtraEditors.PanelControl panelFormulation;
        private DevExpress.XtraEditors.LabelControl labelControlWarnings;
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private DevExpress.XtraEditors.PanelControl panelName;
        private DevExpress.XtraEditors.TextEdit textEditName;
        private DevExpress.XtraEditors.LabelControl label1;
        private Selratia.Ui.Validators.RangeValidator validatorThickness;
        private DevExpress.XtraEditors.SpinEdit spinEditSummary;
        private DevExpress.XtraEditors.CheckEdit checkEditFixSummary;
        private DevExpress.XtraEditors.GroupControl groupBoxInputType;
        private DevExpress.XtraEditors.RadioGroup radioGroupRecipeInputType;
        private DevExpress.XtraEditors.PanelControl panelControlTotalAmount;
        private DevExpress.XtraEditors.LabelControl labelControlTotalAmount;
        private Selratia.Controls.UI.SnapSpinEdit snapSpinEditTotalAmount;
        private DevExpress.XtraEditors.PanelControl panelControlWithdrawalAmount;
        private DevExpress.XtraEditors.LabelControl labelControlWithDrawalAmount;
        private Selratia.Controls.UI.SnapSpinEdit snapSpinEditWithdrawalAmount;
        private Selratia.Ui.Validators.CustomValidator customValidatorWithdrawal;
        private DevExpress.XtraEditors.TextEdit textEditBatchAmount;

        #endregion Private Fields

        #region Private Methods

        /// <summary>
        /// Casts the selected radio index straight to InputType, so the radio items must stay in
        /// the same order as the enum values; a selection of -1 (no selection) yields a value that
        /// has no enum name.
        /// </summary>
        private InputType GetInputType()
        {
            return (InputType)this.radioGroupRecipeInputType.SelectedIndex;
        }

        #endregion Private Methods


        #region Public Constructors

        public InkPhysicalSampleEditor()
            : this(null)
        {
        }

        /// <summary>
        /// The designer-built controls must exist before the fields below are used, so
        /// InitializeComponent runs first.
        /// </summary>
        public InkPhysicalSampleEditor(RecipeCalculationController tc)
        {
            InitializeComponent();
            taskController = tc;

            // The summary check box and spin edit are parented to the grid when the designer did
            // not place them elsewhere, so they are drawn over the grid area.
            if (this.checkEditFixSummary.Parent == null)
                this.gridControlRecipe.Controls.Add(this.checkEditFixSummary);

            if (this.spinEditSummary.Parent == null)
                this.gridControlRecipe.Controls.Add(this.spinEditSummary);

            Selratia.Images.ImageLoader imageLoader = Selratia.Images.ImageLoader.Instance;

            Icon = imageLoader.GetColormatchIcon();
            // The Measure button is hidden only when an object factory exists and the current
            // principal lacks the MeasureAllowed permission; when there is no factory, the button
            // stays visible.
            if (Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory != null && !Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Selratia.Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Selratia.Permissions.Permission.MeasureAllowed))
                buttonMeasure.Visible = false;
        }

        #endregion Public Constructors

        #region Public Properties

        public RecipeCalculationController TaskController
        {
            get
            {
                return taskController;
            }
        }

        #endregion Public Properties

        #region Private Methods

        private void InkPhysicalSampleEditor_Load(object sender, System.EventArgs e)
        {
            {
                // Phase 0 marks setup; handlers that consult loadingPhase can use it to tell
                // setup-time changes apart from user edits.
                this.loadingPhase = 0;
                if (!this.DesignMode)
                {
                    // This editor accepts only MANUAL_RECIPE_INPUT_MODE.NONE: LAB and PROD throw
                    // InvalidOperationException, and any other value throws
                    // ArgumentOutOfRangeException, before any subscription takes place.
                    switch (this.TaskController.ManualRecipeMode)
                    {
                        case MANUAL_RECIPE_INPUT_MODE.NONE:
                            {
                                this.Text = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("PHYSICAL_SAMPLE_EDITOR");
                                break;
                            }
                        case MANUAL_RECIPE_INPUT_MODE.LAB:
                        case MANUAL_RECIPE_INPUT_MODE.PROD:
                            {
                                throw new InvalidOperationException("Wrong mode.");
                            }

                        default:
                            {
                                throw new ArgumentOutOfRangeException("ManualRecipeMode", this.TaskController.ManualRecipeMode, "Unknown mode.");
                            }
                    }
                    this.stateChangeEventHandler = new Microsoft.ApplicationBlocks.UIProcess.State.StateChangedEventHandler(this.State_StateChanged);
                    // The subscription must come before the replays below, so that later
                    // controller state changes reach the same handler.
                    this.TaskController.State.StateChanged += this.stateChangeEventHandler;
                    this.industryType = IndustryTypeSafe.FromGuid(this.TaskController.ColorantSet.Industry_OID);
                    // Index 0 is read without a count check, so the controller must supply at
                    // least one formulation parameter row.
                    this.currentInkDisplayType =
                        this.TaskController.FormulationParameters.FormulationParameter[0].InkDisplayType;
                    // State_StateChanged is invoked directly for five state keys so the form
                    // reacts to the current controller state at once, without waiting for a real
                    // change event; column captions and element visibility are updated only
                    // afterwards.
                    this.State_StateChanged(this, new Microsoft.ApplicationBlocks.UIProcess.StateChangedEventArgs("{1983B2C3-2871-4fd1-8004-F425E5BF2CC5}"));
                    this.State_StateChanged(this, new Microsoft.ApplicationBlocks.UIProcess.StateChangedEventArgs("{5ADD12F5-1175-45ed-A7DA-727BD4F634F3}"));
                    this.State_StateChanged(this, new Microsoft.ApplicationBlocks.UIProcess.StateChangedEventArgs("{ABCD4287-F090-430f-B3EF-B4F138FA59BF}"));
                    this.State_StateChanged(this, new Microsoft.ApplicationBlocks.UIProcess.StateChangedEventArgs("{02E231C9-CB0A-4f34-9138-3FF4E038B929}"));
                    this.State_StateChanged(this, new Microsoft.ApplicationBlocks.UIProcess.StateChangedEventArgs("{DEAEBDA2-0E48-4158-B25B-6A2A6B49D7FC}"));
                    this.SetColumnCaptions();
                    this.UpdateVisibilityOfElements();
                }
                // Withdrawal and total amounts are filled, and the batch amount is updated, before
                // the grid editor modes are set and before loadingPhase becomes 1.
                InitSpinEditWithdrawalAmount();
                InitSpinEditTotalAmount();
                this.UpdateBatchAmount();

                SetSpinEditModeOfRecipeGrid();

                this.loadingPhase = 1;

                // The handler is called explicitly because assigning Checked raises no event when
                // the stored setting equals the current state, and the auto-recalculate setting
                // must still be applied.
                this.checkAutoRecalculate.Checked = Selratia.Biz.LocalSettings.Windows.UserSettings.Instance.AutoRecalculate;
                this.checkAutoRecalculate_CheckedChanged(this.checkAutoRecalculate, null);
                {
                    RENDER_CORRECTION_TYPE rct = this.TaskController.GetRenderCorrectionType();
                    // Defaults of factor 1 and offset 0 are used when neither source below
                    // supplies values.
                    this.spinEditInstrumentCorrection.Value = 1;
                    this.spinEditInstrumentOffset.Value = 0;
                    // A stored instrument correction on the first spectrum of the physical sample
                    // takes precedence, and the sample's RenderCorrection is used as the offset
                    // with it; only when that is absent, and the render correction type is CALC or
                    // MEASURED, are the calculation-parameter defaults used.
                    if (this.TaskController.PhysicalSample != null && this.TaskController.PhysicalSample.Spectrum.Count > 0 && !this.TaskController.PhysicalSample.Spectrum[0].IsInstrumentCorrectionNull())
                    {
                        this.spinEditInstrumentCorrection.Value = (decimal)this.TaskController.PhysicalSample.Spectrum[0].InstrumentCorrection;
                        this.spinEditInstrumentOffset.Value = (decimal)this.TaskController.PhysicalSample.Sample[0].RenderCorrection;
                    }
                    else if (rct == RENDER_CORRECTION_TYPE.CALC || rct == RENDER_CORRECTION_TYPE.MEASURED)
                    {
                        // The 'as' cast yields null when CalculationParameters is not a
                        // CalculationParametersDS, so this branch needs that concrete type.
                        this.spinEditInstrumentCorrection.Value = ((decimal)((this.TaskController.CalculationParameters as Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob.CalculationParametersDS)).CalculationParameters[0].DefaultInstrumentCorrection);
                        this.spinEditInstrumentOffset.Value = ((decimal)((this.TaskController.CalculationParameters as Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob.CalculationParametersDS)).CalculationParameters[0].DefaultInstrumentOffset);
                    }

                    if (this.TaskController.PhysicalSample != null && this.TaskController.PhysicalSample.Sample.Count > 0)
                    {
                        Selratia.Biz.Datasets.SampleDS.SampleRow row = this.TaskController.PhysicalSample.Sample[0];
                        // Only a non-null, non-empty stored name replaces the text already in the
                        // name box.
                        if (!row.IsNameNull() && row.Name.Length > 0)
                        {
                            this.textEditName.Text = row.Name;
                        }
                    }

                    // Correction and offset inputs and their labels are shown and enabled only
                    // when the render correction type is CALC or MEASURED and the mode is NONE; in
                    // every other case all six controls are hidden and disabled.
                    if (rct == RENDER_CORRECTION_TYPE.CALC || rct == RENDER_CORRECTION_TYPE.MEASURED)
                    {
                        switch (this.TaskController.ManualRecipeMode)
                        {
                            case MANUAL_RECIPE_INPUT_MODE.NONE:
                                this.spinEditInstrumentCorrection.Enabled = true;
                                this.spinEditInstrumentCorrection.Visible = true;
                                this.spinEditInstrumentOffset.Enabled = true;
                                this.spinEditInstrumentOffset.Visible = true;
                                this.labelInstrumentCorrection.Visible = true;
                                this.labelInstrumentOffset.Visible = true;
                                break;
                            default:
                                this.spinEditInstrumentCorrection.Enabled = false;
                                this.spinEditInstrumentCorrection.Visible = false;
                                this.spinEditInstrumentOffset.Enabled = false;
                                this.spinEditInstrumentOffset.Visible = false;
                                this.labelInstrumentCorrection.Visible = false;
                                this.labelInstrumentOffset.Visible = false;
                                break;
                        }
                    }
                    else
                    {
                        this.spinEditInstrumentCorrection.Enabled = false;
                        this.spinEditInstrumentCorrection.Visible = false;
                        this.spinEditInstrumentOffset.Enabled = false;
                        this.spinEditInstrumentOffset.Visible = false;
                        this.labelInstrumentCorrection.Visible = false;
                        this.labelInstrumentOffset.Visible = false;
                    }

                    // Display formats are built from the digit counts; for example,
                    // NoDigitsFormulation 2 gives "f2" for cells and "{0:f2}" for the column
                    // summaries.
                    string masterFormat = "f"
                        + Convert.ToString(this.TaskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation);
                    string masterFormat2 = "{0:f"
                        + Convert.ToString(this.TaskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation)
                        + "}";
                    string masterFormatConc = "f"
                        + Convert.ToString(this.TaskController.CalculationParameters.CalculationParameters[0].NoDigitsConcentration);
                    string masterFormatConc2 = "{0:f"
                        + Convert.ToString(this.TaskController.CalculationParameters.CalculationParameters[0].NoDigitsConcentration)
                        + "}";
                    // Formulation, delta-formulation and the three ink amount columns share the
                    // formulation digit count, while concentration and delta-concentration use the
                    // concentration digit count.
                    this.colFormulationConcentration.DisplayFormat.FormatString = masterFormat;
                    this.colFormulationConcentration.SummaryItem.DisplayFormat = masterFormat2;
                    this.colDeltaFormulation.DisplayFormat.FormatString = masterFormat;
                    this.colDeltaFormulation.SummaryItem.DisplayFormat = masterFormat2;
                    this.colHeavyInkAmount.DisplayFormat.FormatString = masterFormat;
                    this.colHeavyInkAmount.SummaryItem.DisplayFormat = masterFormat2;
                    this.colPRInkAmount.DisplayFormat.FormatString = masterFormat;
                    this.colPRInkAmount.SummaryItem.DisplayFormat = masterFormat2;
                    this.colPasteInkAmount.DisplayFormat.FormatString = masterFormat;
                    this.colPasteInkAmount.SummaryItem.DisplayFormat = masterFormat2;
                    this.colConcentration.DisplayFormat.FormatString = masterFormatConc;
                    this.colConcentration.SummaryItem.DisplayFormat = masterFormatConc2;
                    this.colDeltaConc.DisplayFormat.FormatString = masterFormatConc;
                    this.colDeltaConc.SummaryItem.DisplayFormat = "{0:f" + Convert.ToString(this.TaskController.CalculationParameters.CalculationParameters[0].NoDigitsConcentration) + "}";
                    // The edit mask takes as many zeros as the digit count, so 2 gives
                    // "######0.00"; a count above nine makes Substring throw
                    // ArgumentOutOfRangeException.
                    string editMask =
                        "######0."
                            + "000000000".Substring(0, this.TaskController.CalculationParameters.CalculationParameters[
                                               0].NoDigitsFormulation);
                    string editMaskConc =
                        "######0."
                            + "000000000".Substring(0, this.TaskController.CalculationParameters.CalculationParameters[
                                               0].NoDigitsConcentration);
                    this.repositoryItemSpinEditF.Mask.EditMask = editMask;
                    this.repositoryItemSpinEditC.Mask.EditMask = editMaskConc;
                    // Values are rounded to the formulation digit count after the masks are set,
                    // so stored values match what the grid displays.
                    RoundValues();
                    // Delta values are computed only when at least one delta column is visible.
                    if (this.colDeltaConc.Visible || this.colDeltaFormulation.Visible)
                    {
                        UpdateDeltaValues();
                    }
                    if (Log != null && Log.IsDebugEnabled)
                    {
                        Log.Debug(Selratia.Biz.Diagnostics.Windows.DebugHelper.DumpDataSet(this.TaskController.WorkingPhysicalSampleBacking));
                        Log.Debug(Selratia.Biz.Diagnostics.Windows.DebugHelper.DumpDataSet(this.TaskController.WorkingPhysicalSample));
                    }
                    // The DevExpress invalid row handle is assigned so that no row is focused when
                    // the form opens; UpdateMinMaxAndIncrement skips its row logic for this
                    // handle.
                    this.gridViewRecipe.FocusedRowHandle = int.MinValue;
                    this.loadingPhase = 2;
                }
            }
        }
        /// <summary>
        /// Rounds every ingredient's FormulationConcentration in the manual-recipe combinatorics
        /// parameters in place, rounding midpoints away from zero: with 2 digits, 1.2345 becomes
        /// 1.23 and 0.125 becomes 0.13.
        /// </summary>
        private void RoundValues()
        {
            int noDigits = this.TaskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
            foreach (Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow row in this.TaskController.CombinatoricsParametersForManualRecipe.Ingredient)
            {
                row.FormulationConcentration = Math.Round(row.FormulationConcentration, noDigits, MidpointRounding.AwayFromZero);
            }  
        }
        /// <summary>
        /// Fixes the grid's editing mode: formulation and ink amount columns are focusable and
        /// edited through the formulation spin editor, while the concentration and
        /// delta-concentration columns are display-only.
        /// </summary>
        private void SetSpinEditModeOfRecipeGrid()
        {
            // always enabled
            this.repositoryItemSpinEditF.ReadOnly = false;
            this.repositoryItemSpinEditF.AllowFocused = true;
            this.repositoryItemSpinEditF.Enabled = true;

            this.repositoryItemSpinEditF.Buttons[0].Visible = true;
            this.repositoryItemSpinEditC.ReadOnly = true;
            this.repositoryItemSpinEditC.AllowFocused = false;
            this.repositoryItemSpinEditC.Enabled = false;
            this.repositoryItemSpinEditC.Buttons[0].Visible = false;
            this.colConcentration.OptionsColumn.AllowFocus = false;
            this.colDeltaConc.OptionsColumn.AllowFocus = false;
            // always enabled
            this.colFormulationConcentration.OptionsColumn.AllowFocus = true;
            this.colDeltaFormulation.OptionsColumn.AllowFocus = true;
            this.colHeavyInkAmount.OptionsColumn.AllowFocus = true;
            this.colPasteInkAmount.OptionsColumn.AllowFocus = true;
            this.colPRInkAmount.OptionsColumn.AllowFocus = true;
        }

        /// <summary>
        /// Reads SamplingAmount from the first row of the working physical sample, using 0 when it
        /// is null; that row must exist, because index 0 is read without a count check.
        /// </summary>
        private void InitSpinEditWithdrawalAmount()
        {
            var physicalSampleRow = TaskController.WorkingPhysicalSample.Sample[0];
            double withdrawalAmount = physicalSampleRow.IsSamplingAmountNull() ? 0 : physicalSampleRow.SamplingAmount;

            SetSpinWithdrawalAmount(withdrawalAmount);
        }

        /// <summary>
        /// Sets the numeric format first and then the value, and assigns a value only in NONE mode;
        /// in other modes the spin edit keeps its previous value.
        /// </summary>
        private void InitSpinEditTotalAmount()
        {
            var format = GetFormatForSpinEdit(TaskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation);
            AdjustNumericFormatter(snapSpinEditTotalAmount, format);
            var row = TaskController.FormulationParameters.FormulationParameter[0];

            if (TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.NONE)
            {
                // A positive batch amount on the working sample selects the amount computed for
                // the current weight mode and amount type; otherwise the amount comes from the
                // first formulation parameter row.
                if (TaskController.WorkingPhysicalSample.Sample.Count > 0 &&
                    !TaskController.WorkingPhysicalSample.Sample[0].IsBatchAmountNull() &&
                    TaskController.WorkingPhysicalSample.Sample[0].BatchAmount > 0)
                {
                    var amountCurrentInWorkingSample = TaskController.WorkingPhysicalSample.GetAmount(CurrentWeightMode(), CurrentAmountType().Enum, null);
                    SetSpinTotalAmount(amountCurrentInWorkingSample);
                }
                else
                {
                    SetSpinTotalAmount(row.GetAmount());
                }
            }
        }
        
        /// <summary>
        /// Applies the same numeric format string to both display and edit formatting, so the value
        /// looks the same whether or not the control is focused.
        /// </summary>
        private static void AdjustNumericFormatter(Selratia.Controls.UI.SnapSpinEdit snapSpinEdit, string format)
        {
            snapSpinEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            snapSpinEdit.Properties.DisplayFormat.FormatString = format;

            snapSpinEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            snapSpinEdit.Properties.EditFormat.FormatString = format;
        }

        /// <summary>
        /// Builds an optional-digit format; for example, 3 gives "########0.###", which shows up to
        /// three decimals and drops trailing zeros. A count above nine makes Substring throw.
        /// </summary>
        private static string GetFormatForSpinEdit(int noDigitsFormulation)
        {
                   return "########0."
                        + "#########".Substring(
                            0, noDigitsFormulation);
        }

        /// <summary>
        /// NaN is replaced with 0 because converting NaN to decimal throws OverflowException.
        /// </summary>
        private void SetSpinTotalAmount(double amount)
        {
            if (double.IsNaN(amount))
            {
                amount = 0;
            }
            snapSpinEditTotalAmount.Value = (decimal) amount;
        }

        /// <summary>
        /// Same NaN guard as SetSpinTotalAmount, applied to the withdrawal spin edit.
        /// </summary>
        private void SetSpinWithdrawalAmount(double amount)
        {
            if (double.IsNaN(amount)) amount = 0;
            snapSpinEditWithdrawalAmount.Value = (decimal) amount;
        }

        /// <summary>
        /// Recomputes the step, range and enabled state of the shared formulation spin editor for
        /// the focused cell, then refreshes the total amount. The final refresh runs even when no
        /// row is focused or the focused row is not an ingredient row.
        /// </summary>
        private void UpdateMinMaxAndIncrement()
        {
            int rowHandle = this.gridViewRecipe.FocusedRowHandle;
            if (rowHandle != int.MinValue)
            {
                Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow row = this.gridViewRecipe.GetDataRow(rowHandle) as Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow;
                if (row != null)
                {
                    // A null fixConc is written back to the data row as 0 so that the step
                    // calculation below has a number to work with.
                    if (row.IsfixConcNull())
                        row.fixConc = 0d;
                    if (!double.IsNaN(row.fixConc) && !double.IsInfinity(row.fixConc))
                    {
                        int noDigitsFormulation = this.TaskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
                        // The step is derived from fixConc and a base of 10^-digits; for example,
                        // 2 formulation digits give a base of 0.01.
                        this.repositoryItemSpinEditF.Increment = (decimal)CalcInterval(row.fixConc, Math.Pow(10, -1 * noDigitsFormulation));
                    }
                    if (this.formulationRow != null)
                    {
                        // Without physical formulation data, or in NONE mode, the editor allows
                        // any value from 0 to 9999999999 and stays enabled.
                        if (this.TaskController.ManualRecipeMode == Selratia.Domain.Constants.MANUAL_RECIPE_INPUT_MODE.NONE
                            || !row.Table.Columns.Contains("PhysicalFormulation") || row.IsNull("PhysicalFormulation"))
                        {
                            SetRepositoryItemSpinEditF(decimal.Zero, 9999999999m, true);
                        }
                        else
                        {
                            // Bounds depend on the physical formulation p and the focused column.
                            // In the formulation column, values run from p upward, or from 0 when
                            // there is no batch correction; a FixConc ingredient under
                            // FIXED_BATCH_OTHER_ADDITIVES is locked at p. For example, with p =
                            // 12.5 the user cannot enter less than 12.5.
                            var physicalFormulation = (double)row["PhysicalFormulation"];
                            var batchCorrectionMode = formulationRow.GetBatchCorrectionModeOrDefault();
                            if ((this.gridViewRecipe.FocusedColumn == colFormulationConcentration))
                            {
                                if (batchCorrectionMode.IsNotABatchCorrection())
                                    SetRepositoryItemSpinEditF(decimal.Zero, 9999999999m, true);
                                else 
                                if (batchCorrectionMode == BatchCorrectionMode.FIXED_BATCH_OTHER_ADDITIVES && row.IngredientType == (int)IngredientType.FixConc)
                                    SetRepositoryItemSpinEditF(((decimal)physicalFormulation), ((decimal)physicalFormulation), false);
                                else
                                    SetRepositoryItemSpinEditF(((decimal)physicalFormulation), 9999999999m, true);
                            }
                            else if ((this.gridViewRecipe.FocusedColumn == colDeltaFormulation))
                            {
                                // In the delta column the same rules apply relative to p. The
                                // minimum of -p without batch correction keeps the absolute value
                                // at 0 or above; otherwise the range starts at 0, or is locked at
                                // 0 for a FixConc ingredient under FIXED_BATCH_OTHER_ADDITIVES.
                                // Other columns keep their previous bounds.
                                if (batchCorrectionMode.IsNotABatchCorrection())
                                    SetRepositoryItemSpinEditF(-((decimal)physicalFormulation), 9999999999m, true);
                                else
                                if (batchCorrectionMode == BatchCorrectionMode.FIXED_BATCH_OTHER_ADDITIVES && row.IngredientType == (int)IngredientType.FixConc)
                                    SetRepositoryItemSpinEditF(0, 0, false);
                                else
                                    SetRepositoryItemSpinEditF(0, 9999999999m, true);
                            }
                        }
                    }
                }
            }
            SetAmountToSumOfFormulationConcentration();
        }

        /// <summary>
        /// Applies the bounds and switches the editor between an editable white state and a
        /// read-only gray state; equal minimum and maximum always force the read-only state,
        /// whatever value is passed for enabled.
        /// </summary>
        private void SetRepositoryItemSpinEditF(decimal minValue, decimal maxValue, bool enabled)
        {
            this.repositoryItemSpinEditF.MinValue = minValue;
            this.repositoryItemSpinEditF.MaxValue = maxValue;
            if (minValue == maxValue) { enabled = false; }
            if (enabled)
            {
                this.repositoryItemSpinEditF.Enabled = true;
                this.repositoryItemSpinEditF.AllowFocused = true;
                this.repositoryItemSpinEditF.ReadOnly = false;
                this.repositoryItemSpinEditF.Buttons[0].Visible = true;
                this.repositoryItemSpinEditF.Appearance.Options.UseBackColor = false;
                this.repositoryItemSpinEditF.Appearance.BackColor = System.Drawing.Color.White;
            }
            else
            {
                this.repositoryItemSpinEditF.Enabled = false;
                this.repositoryItemSpinEditF.AllowFocused = false;
                this.repositoryItemSpinEditF.ReadOnly = true;
                this.repositoryItemSpinEditF.Buttons[0].Visible = false;
                this.repositoryItemSpinEditF.Appearance.Options.UseBackColor = true;
                this.repositoryItemSpinEditF.Appearance.BackColor = System.Drawing.Color.LightGray;
            }
        }

        /// <summary>
        /// The range and step depend on the focused column, so they are recomputed whenever that
        /// column changes.
        /// </summary>
        private void gridViewRecipe_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs eventArgs)
        {
            UpdateMinMaxAndIncrement();
        }

        /// <summary>
        /// The range and step also depend on the focused row's data, so a row change triggers the
        /// same recomputation.
        /// </summary>
        private void gridViewRecipe_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            UpdateMinMaxAndIncrement();
        }

        #endregion Private Methods
    }
}
