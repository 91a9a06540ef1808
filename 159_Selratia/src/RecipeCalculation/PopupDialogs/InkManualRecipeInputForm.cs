/*
 * Runs a dialog where an ink recipe is typed in or corrected by hand on a DevExpress grid of
 * ingredient rows taken from the controller's manual combinatorics parameters. The load handler
 * reads the ink display type, amount type and industry from the controller, then runs the init
 * steps in a fixed order while loadingPhase moves from 0 to 1 to 2. The cell editors write
 * amounts, concentrations and deltas into the selected IngredientRow and refresh the derived
 * values. The calculate and thickness buttons turn the manual parameters into a sample, compute
 * its solids, write them back and then ask the controller to calculate. Any close whose
 * DialogResult is not OK undoes the changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Images;
using Selratia.Controls.UI;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Localization;
using Selratia.Biz.Temporary;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;
using Selratia.Biz.Diagnostics.Windows;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using Selratia.Biz.Datasets;
using DevExpress.XtraEditors.DXErrorProvider;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using DevExpress.XtraEditors;
using System.ComponentModel;
using Selratia.Ui.Message;
using DevExpress.XtraEditors.Repository;
using IngredientRow = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    #region InkManualRecipeInputForm Class
    public partial class InkManualRecipeInputForm : RootForm2
    {
        #region private member variables

        //controller
        private readonly RecipeCalculationController taskController;

        //static values
        private const int Formulation = 1;
        private const int Solids = 0;

        private CombinatoricsParametersBO cpAtBeginning;
        private RecipeSummaryBO recipeSummaryAtBeginning;
        private SampleBO recipeListAtBeginning;
        private double totalAmountAtBeginning;
        private FormulationParametersBO formulationsParametersAtBeginning;
        private FORMULATION_TYPE formulationType;

        private IndustryTypeSafe industryType;
        /// <summary>
        /// Stay null in design mode because the load handler sets them only outside it;
        /// GetDataColumnName reads inkDisplayType.EnumType, so it needs the load handler to have
        /// run first.
        /// </summary>
        private InkDisplayTypeSafe inkDisplayType = null;
        private AmountType amountType = null;

        private GridHitInfo lastMouseDownHitInfo = null;
        /// <summary>
        /// Set to 0 while the init steps run, to 1 once they are done and the delta columns are
        /// being filled, and to 2 when loading is finished.
        /// </summary>
        private int loadingPhase = 0;

        private SampleBO sampleAtBeginning;
        private SampleBO sampleAtBeginningCopy;
        private bool disableChangedEvent;
        /// <summary>
        /// Set to true by the amount, concentration and delta editors whenever a new value differs
        /// from the stored one by more than 1e-7.
        /// </summary>
        private bool predictedValueHasChanged;


        #endregion

        #region Designer fields

        private GridControl gridControlRecipe;
        private GridColumn colConcentration;
        private GridColumn colIngredient;
        private GridColumn colFix;
        private GridColumn colPasteConc;
        private XtraTabPage tabBindersAdditives;
        private XtraTabPage tabBlackWhiteEffects;
        private XtraTabPage tabColorants;
        private XtraTabPage tabLeftovers;
        private ColorantSelectionContainerControl controlBindersAdditives;
        private ColorantSelectionContainerControl controlColorants;
        private ColorantSelectionContainerControl controlBWEffects;
        private ColorantSelectionContainerControl controlLeftovers;
        private XtraTabControl tabControlIngredientSource;
        private GridColumn colInCalculation;
        private GridColumn colDisplayColor;
        private GroupControl groupBox1;
        private GridColumn colFormulationConcentration;
        private RepositoryItemTextEdit repositoryItemTextEditIngredient;
        private RepositoryItemTextEdit doubleInputCellEditor;
        private SimpleButton buttonCalculate;
        private SimpleButton buttonCancel;
        private ShadePreview shadePreview1;
        private CustomValidator customValidatorBinderRequired;
        private ContainerValidator containerValidatorManuelRecipeInputForm;
        private CustomValidator customValidatorSumOfPigmentsMustBe100;
        private CustomValidator customValidatorSumOfFormulationConcentration;
        private TextEdit textEditThickness;
        private GroupControl groupBoxSubstrate;
        private LabelControl labelBackingName;
        private GridView gridViewRecipe;
        private RadioGroup radioGroupRecipeInputType;
        private GridColumn colHeavyInkAmount;
        private GridColumn colPasteInkAmount;
        private GridColumn colSequence;
        private GridColumn colPRInkAmount;
        private SimpleButton buttonCalculateThickness;
        private SimpleButton buttonPredict;
        private GroupControl groupBoxInputType;
        private SplitContainerControl splitContainerControlManualRecipe;
        private RepositoryItemButtonEdit repositoryItemButtonEditRemove;
        private GridColumn colRemove;
        private CustomValidator noNegativValuesValidator;
        private RepositoryItemSnapSpinEdit repositoryItemSpinEditF;
        private RepositoryItemSnapSpinEdit repositoryItemSpinEditC;
        private LabelControl labelThicknessUnit;
        private SimpleButton buttonReset;
        private CustomValidator customValidatorBinderNoChange;
        private GridColumn colDeltaConc;
        private GridColumn colDeltaFormulation;
        private RepositoryItemCheckEdit repositoryItemCheckEditFixed;
        private SnapSpinEdit spinEditAmount;
        internal CheckEdit checkAutoRecalculate;
        private LabelControl labelFormulation;
        private PanelControl panelThickness;
        private PanelControl panelFormulation;
        private LabelControl labelControlWarnings;
        private System.ComponentModel.Container components;
        private RangeValidator validatorThickness;
        private SimpleButton buttonOk;
        private SpinEdit spinEditFormulationConcentrationSummary;
        private CheckEdit checkEditFixFormulationConcentrationSummary;
        private GridColumn colFixFormulationConcentration;
        private RepositoryItemCheckEdit repositoryItemCheckEditFixFormulationConcentration;
        private SimpleButton buttonScale;
        private CheckEdit checkEditAutoScale;
        private CustomValidator customValidatorAreEnteredValuesFeasible;
        private RepositoryItemSnapSpinEdit repositoryItemSpinEditDeltaC;
        private RepositoryItemSnapSpinEdit repositoryItemSpinEditDeltaF;

        #endregion

        /// <summary>
        /// Maps each ingredient row to an array of flags; the thickness calculation calls
        /// RememberAndSetAllFixed before it and RestoreFixedFlags after it.
        /// </summary>
        private readonly IDictionary<IngredientRow, bool[]> fixedFlagsRememberer = new Dictionary<IngredientRow, bool[]>();

        private int focuesRecipeSummaryRowAtBeginning = -1;

        #region Constructor

        /// <summary>
        /// Passes a null controller to the main constructor. Outside design mode the load handler
        /// reads taskController, so a running dialog needs the other constructor.
        /// </summary>
        public InkManualRecipeInputForm():this(null)
        {
        }
        /// <summary>
        /// Builds the designer controls, then stores the controller; every handler below reads its
        /// working data through taskController.
        /// </summary>
        public InkManualRecipeInputForm(RecipeCalculationController recipeCalculationController)
        {
            InitializeComponent();
            taskController = recipeCalculationController;
            
            // Gives the summary check box and summary spinner the grid control as their parent
            // when the designer has not, so they are drawn inside the grid.
            if (checkEditFixFormulationConcentrationSummary.Parent == null)
            {
                gridControlRecipe.Controls.Add(checkEditFixFormulationConcentrationSummary);
            }

            if (spinEditFormulationConcentrationSummary.Parent == null)
            {
                gridControlRecipe.Controls.Add(spinEditFormulationConcentrationSummary);
            }

            Icon = ImageLoader.Instance.GetColormatchIcon();
            labelFormulation.Size = new System.Drawing.Size(83, 40);
        }

        #endregion

        #region Event handling
        /// <summary>
        /// The init calls keep this order; UpdateVisibilityOfElements runs before the delta check
        /// below, which reads column visibility.
        /// </summary>
        private void ManualRecipeInputForm_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                // The ink display type comes from the first formulation parameter row;
                // FromIntOrDefault falls back to a default type for an unknown value, and the
                // amount type follows from the display type.
                inkDisplayType = InkDisplayTypeSafe.FromIntOrDefault(taskController.FormulationParameters.FormulationParameter[0].InkDisplayType);
                amountType = AmountType.GetAmountTypeFromInkDisplayType(inkDisplayType.EnumType);
                industryType = IndustryTypeSafe.FromGuid(taskController.ColorantSet.Industry_OID);
            }

            loadingPhase = 0;

            InitData();
            InitCombinatoricsTabs();
            InitUserSettings();
            InitDisplayFormats();
            InitSpinEditAmount();
            UpdateVisibilityOfElements();

            if (!DesignMode)
            {
                InitRadioGroupRecipeInput();
                InitColumnCaptions();
                InitIncrements();
            }

            loadingPhase = 1;

            // The delta values are computed only when a delta column is shown after the visibility
            // step.
            if(colDeltaConc.Visible || colDeltaFormulation.Visible)
            {
                UpdateDeltaValues();
            }

            // Log may be null, so the level check is null-conditional and a missing logger counts
            // as debug being off.
            if (Log?.IsDebugEnabled ?? false)
            {
                Log?.Debug(DebugHelper.DumpDataSet(taskController.WorkingPhysicalSampleBacking));
                Log?.Debug(DebugHelper.DumpDataSet(taskController.WorkingPhysicalSample));
            }

            // int.MinValue is the DevExpress invalid row handle, so no grid row is focused when
            // the dialog opens; the same value is used below to drop focus after edits.
            gridViewRecipe.FocusedRowHandle = int.MinValue;
            loadingPhase = 2;
        }

        private void ManualRecipeInputForm_Closing(object sender, CancelEventArgs e)
        {
            // Detaches the grid from its data source while the form closes.
            gridControlRecipe.DataSource = null;
        }
        /// <summary>
        /// Closing with Cancel, the window close box, or an OK whose validation failed leaves
        /// DialogResult other than OK and undoes all edits.
        /// </summary>
        private void ManualRecipeInputForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                UndoChanges();
            }
        }

        /// <summary>
        /// Stops at once if validation fails. Otherwise it keeps the focused cell, suspends
        /// updates, and calculates in a way that depends on the manual recipe mode.
        /// </summary>
        private void buttonCalculateRecipe_Click(object sender, EventArgs e)
        {
            if (! IsValid())
            {
                return;
            }
            Cursor currentCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            // The focused row and column are saved here and restored after EndUpdate, so the
            // user's grid position survives the recalculation.
            int focusedRowHandle = gridViewRecipe.FocusedRowHandle;
            var focusedColumn = gridViewRecipe.FocusedColumn;
            BeginUpdate();

            CollectInstrumentCorrectionAndName();
            try
            {
                // Correction mode lets the controller correct the recipe and then rebuilds the
                // delta columns from the result.
                if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.MANUAL_CORRECTION)
                {
                    taskController.InternalCorrectRecipe(true);
                    InitDeltaColumns();
                }
                else if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.Recipe)
                {
                    // Recipe mode calculates only when the standard has at least one sample row;
                    // with none, only the steps after the try block run.
                    if (taskController.Standard.Sample.Count > 0)
                    {
                        // Converts the manual parameters into a sample, puts the thickness typed
                        // in the dialog in place of the sample's own, computes solids, and loads
                        // the result back into the manual parameters before the controller
                        // calculates.
                        Formulation formulation = new Formulation(taskController.ColorantSet);
                        SampleBO sampleToCalculate = new SampleBO();
                        taskController.CombinatoricsParametersForManualRecipe.ToSampleBo(
                            sampleToCalculate, taskController.FormulationParameters, 
                            taskController.ColorantSet, taskController.CalculationParameters.CalculationParameters[0].Volumetric);
                        sampleToCalculate.Sample[0].Thickness = GetThicknessFromInput();
                        formulation.CalculateSolids(sampleToCalculate, taskController.FormulationParameters, 
                            taskController.CalculationParameters.CalculationParameters[0].Volumetric);
                        taskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(industryType, 
                            sampleToCalculate, taskController.CalculationParameters.CalculationParameters[0].Volumetric);
                        taskController.CalculateManualRecipe(true);
                    }
                }
            }
            catch (RecipeCalculationErrorException rce)
            {
                // A recipe calculation error is logged and shown as a warning, and the method then
                // goes on to restore the grid state and validate.
                Log?.Warn(rce.Message);
                MessageBoxHelper.Instance.Warning(rce.Message);
            }

            EndUpdate();
            gridViewRecipe.FocusedRowHandle = focusedRowHandle;
            gridViewRecipe.FocusedColumn = focusedColumn;
            Cursor = currentCursor;

            UpdateAfterPredictedRecipeChange();

            // Tells listeners that the predicted recipe changed, then checks the constraints
            // against the new values.
            taskController.PredictedRecipe.FireChangedEvent();

            ValidateConstraints();
        }

        private void buttonPredict_Click(object sender, EventArgs e)
        {
            PredictRecipe();
            ValidateConstraints();
        }

        /// <summary>
        /// Validates first, then refuses when the first predicted sample has a contrast below 0.05
        /// and shows the message key instead.
        /// </summary>
        private void buttonCalculateThickness_Click(object sender, EventArgs e)
        {
            if (!IsValid())
            {
                return;
            }
            if(taskController.PredictedRecipe.Sample.Count > 0 &&
                taskController.PredictedRecipe.Sample[0].Contrast < 0.05)
            {
                MessageBoxHelper.Instance.Warning("CALC_THICKNESS_NOT_POSSIBLE_SOLID");                
                return;
            }

            // Follows the same order as the calculate handler, except that all fixed flags are
            // saved and set before the update block and restored after it.
            Cursor currentCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            int focusedRowHandle = gridViewRecipe.FocusedRowHandle;
            var focusedColumn = gridViewRecipe.FocusedColumn;

            // RememberAndSetAllFixed runs before BeginUpdate and RestoreFixedFlags after
            // EndUpdate, so the flags are back in place before the focus is restored.
            RememberAndSetAllFixed();
            BeginUpdate();

            CollectInstrumentCorrectionAndName();

            // Puts the text of the manual combinatorics parameters on the clipboard before the
            // thickness calculation, and keeps it there after the dialog closes. A clipboard held
            // by another program is only logged.
            try
            {
                Clipboard.SetDataObject(taskController.CombinatoricsParametersForManualRecipe.ToString(), true);
            }
            catch (System.Runtime.InteropServices.ExternalException clipboardException)
            {
                Log?.Warn(clipboardException.Message, clipboardException);
            }
            try
            {
                // Uses the same sample round trip as the recipe calculation: build a sample, apply
                // the entered thickness, compute solids, write it back, then predict the
                // thickness.
                Formulation formulation = new Formulation(taskController.ColorantSet);
                SampleBO sampleBO = new SampleBO();
                taskController.CombinatoricsParametersForManualRecipe.ToSampleBo(
                    sampleBO, taskController.FormulationParameters, taskController.ColorantSet, taskController.CalculationParameters.CalculationParameters[0].Volumetric);
                sampleBO.Sample[0].Thickness = GetThicknessFromInput();
                formulation.CalculateSolids(sampleBO, taskController.FormulationParameters, 
                    taskController.CalculationParameters.CalculationParameters[0].Volumetric);
                taskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(industryType, sampleBO,
                    taskController.CalculationParameters.CalculationParameters[0].Volumetric);
                taskController.PredictThickness(true);
            }
            catch (RecipeCalculationErrorException rce)
            {
                Log?.Warn(rce.Message, rce);
                MessageBoxHelper.Instance.Warning(rce.Message);
            }
            // Unlike the calculate handler, this does not fire the predicted recipe's changed
            // event or run the constraint check.
            EndUpdate();
            RestoreFixedFlags();
            gridViewRecipe.FocusedRowHandle = focusedRowHandle;
            gridViewRecipe.FocusedColumn = focusedColumn;
            Cursor = currentCursor;

            UpdateAfterPredictedRecipeChange();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A valid input marks the manual parameters as changed, predicts once more and copies the
        /// manual recipe to the standard when the controller reports them equal.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (IsValid())
            {
                taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;
                PredictRecipe();
                if (taskController.StandardIsEqualToManual)
                {
                    CopyManualToStandard();
                }
                Close();
            }
            else
            {
                // Setting DialogResult to None keeps the dialog open after failed validation.
                DialogResult = DialogResult.None;
            }
        }

        private void buttonScale_Click(object sender, EventArgs e)
        {
            Scale(true);
        }

        /// <summary>
        /// Reverts all edits, runs validation again only to refresh the validator display, drops
        /// the grid focus and refreshes the dependent displays.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            UndoChanges();
            IsValid();
            gridViewRecipe.FocusedRowHandle = int.MinValue;
            UpdateAfterPredictedRecipeChange();
        }

        /// <summary>
        /// Writes the edited formulation amount of the focused row. The value first passes through
        /// GetRepositoryItemSpinEditWithLimitChecks.
        /// </summary>
        private void repositoryItemSpinEditF_EditValueChanged(object sender, EventArgs e)
        {
            var concentration = GetRepositoryItemSpinEditWithLimitChecks(repositoryItemSpinEditF, 
                ((SnapSpinEdit)sender).DoubleValue);

            IngredientRow ingredientRow = SelectedIngredientRow;
            if (ingredientRow == null)
            {
                return;
            }

            // The 1e-7 tolerance keeps rounding noise from counting as a change. With 12.5 stored
            // and 12.50000001 entered, the difference is 1e-8, so the flag stays unchanged, but
            // the value is still written.
            if (Math.Abs(GetFormulationAmountByIndustry(ingredientRow) - concentration) > 1e-7)
            {
                predictedValueHasChanged = true;
            }

            // The amount is stored through the industry-specific setter. The deltas and the total
            // amount spinner are then recomputed from it.
            SetFormulationAmountByIndustry(ingredientRow, concentration);

            UpdateDeltaValues();
            UpdateSpinEditAmount();
            
        }

        /// <summary>
        /// Sets the lower bound of the amount editor when editing starts. In recipe mode, or when
        /// the first formulation parameter is not a batch correction, the bound is 0.
        /// </summary>
        private void repositoryItemSpinEditF_Enter(object sender, EventArgs e)
        {
            decimal minValue = -100;
            if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.Recipe || 
                taskController.FormulationParameters.FormulationParameter[0].IsNotABatchCorrection())
            {
                minValue = 0;
            }
            else
            {
                // In a batch correction the amount cannot drop below the row's physical
                // formulation. With a physical amount of 4.2, the minimum is 4.2. With no focused
                // row the bound stays at -100.
                int rowHandle = gridViewRecipe.FocusedRowHandle;
                if (rowHandle != int.MinValue)
                {
                    var ingredientRow = gridViewRecipe.GetDataRow(rowHandle) as IngredientRow;
                    if (ingredientRow != null)
                    {
                        var formulation = (double)ingredientRow["PhysicalFormulation"];
                        minValue = (decimal)formulation;
                    }
                }
            }

            repositoryItemSpinEditF.MinValue = minValue;
        }

        /// <summary>
        /// Builds a sample from the given parameters, computes its solids with the given
        /// formulation parameters and returns the total of the amount column picked by
        /// GetDataColumnName. It also reloads the given parameters from that sample.
        /// </summary>
        private double CalculateSolids(
            CombinatoricsParametersBO combinatoricsParameters, 
            FormulationParametersBO formulationsParameters)
        {
            var physicalSample = new SampleBO();
            // The sample is built with the controller's formulation parameters, while the solids
            // step below uses the formulationsParameters argument.
            combinatoricsParameters.ToSampleBo(physicalSample, 
                taskController.FormulationParameters, taskController.ColorantSet, 
                taskController.CalculationParameters.CalculationParameters[0].Volumetric);
            physicalSample.Sample[0].Thickness = GetThicknessFromInput();
            var formulation = new Formulation(taskController.ColorantSet);
            formulation.CalculateSolids(physicalSample, formulationsParameters, 
                taskController.CalculationParameters.CalculationParameters[0].Volumetric);
            var dataColumnName = GetDataColumnName();
            
            var dataColumn = physicalSample.SolidRecipe.Columns[dataColumnName];
           
            // The total is read from the solid recipe before InitWithRecipeDs reloads the
            // parameters, so it reflects the sample as calculated.
            var totalAmount = physicalSample.GetTotalAmount(dataColumn);
            combinatoricsParameters.InitWithRecipeDs(industryType, 
                physicalSample, taskController.CalculationParameters.CalculationParameters[0].Volumetric);
            return totalAmount;
        }

        /// <summary>
        /// Maps the heavy ink, paste ink and paste rest display types to their amount columns. Any
        /// other type uses FormulationConcentration.
        /// </summary>
        private string GetDataColumnName()
        {
            var colorantColumName = "FormulationConcentration";

            switch (inkDisplayType.EnumType)
            {
                case INK_DISPLAY_TYPE.HeavyInk:
                    colorantColumName = "HeavyInkAmount";
                    break;
                case INK_DISPLAY_TYPE.PasteInk:
                    colorantColumName = "PasteInkAmount";
                    break;
                case INK_DISPLAY_TYPE.PasteRest:
                    colorantColumName = "PRInkAmount";
                    break;
            }

            return colorantColumName;
        }

        /// <summary>
        /// Stores the edited formulation delta, then sets the amount to the physical formulation
        /// plus that delta, never below 0.
        /// </summary>
        private void repositoryItemSpinEditDeltaF_EditValueChanged(object sender, EventArgs e)
        {
            var value = GetRepositoryItemSpinEditWithLimitChecks(repositoryItemSpinEditDeltaF, ((SnapSpinEdit)sender).DoubleValue);
                
            IngredientRow ingredientRow = SelectedIngredientRow;
            if (ingredientRow == null)
            {
                return;
            }

            if (Math.Abs((double)ingredientRow["DeltaFormulation"] - value) > 1e-7)
            {
                predictedValueHasChanged = true;
            }

            ingredientRow["DeltaFormulation"] = value;

            // With a physical amount of 3.0 and a delta of -5, the sum is -2, so the amount is set
            // to 0 while DeltaFormulation holds -5 until UpdateDeltaValues runs.
            var newValue = (double)ingredientRow["PhysicalFormulation"] + value;

            SetFormulationAmountByIndustry(ingredientRow, Math.Max(newValue, 0));

            UpdateDeltaValues();
            UpdateSpinEditAmount();
        }

        /// <summary>
        /// Gives the delta editor the bounds that match the amount editor's bounds. In recipe or
        /// non-batch mode the delta can remove up to the physical amount: 4.2 physical gives a
        /// minimum of -4.2.
        /// </summary>
        private void repositoryItemSpinEditDeltaF_Enter(object sender, EventArgs e)
        {
            decimal minValue = -100;

            if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.Recipe ||
                taskController.FormulationParameters.FormulationParameter[0].IsNotABatchCorrection())
            {
                int rowHandle = gridViewRecipe.FocusedRowHandle;
                if (rowHandle != int.MinValue)
                {
                    var ingredientRow = gridViewRecipe.GetDataRow(rowHandle) as IngredientRow;
                    if (ingredientRow != null)
                    {
                        var formulation = (double)ingredientRow["PhysicalFormulation"];
                        minValue = (decimal)(-1 * formulation);
                    }
                }            
            }
            else
            {
                // In a batch correction only zero or positive deltas are allowed, which matches
                // the amount editor's lower bound at the physical amount.
                minValue = 0;
            }

            repositoryItemSpinEditDeltaF.MinValue = minValue;
        }

        /// <summary>
        /// Running the change handler again on leave commits the value the editor holds when focus
        /// leaves it.
        /// </summary>
        private void repositoryItemSpinEditDeltaF_Leave(object sender, EventArgs e)
        {
            repositoryItemSpinEditDeltaF_EditValueChanged(sender, e);
        }

        /// <summary>
        /// Writes the edited concentration into the row's fixConc and recomputes the deltas; unlike
        /// the amount editor, it does not update the total amount spinner.
        /// </summary>
        private void repositoryItemSpinEditC_EditValueChanged(object sender, EventArgs e)
        {
            double concentration = GetRepositoryItemSpinEditWithLimitChecks(repositoryItemSpinEditC, ((SnapSpinEdit)sender).DoubleValue);
            IngredientRow ingredientRow = SelectedIngredientRow;

            if (ingredientRow == null)
            {
                return;
            }

            if (Math.Abs(ingredientRow.fixConc - concentration) > 1e-7)
            {
                predictedValueHasChanged = true;
            }

            ingredientRow.fixConc = concentration;
            UpdateDeltaValues();
        }

        private void repositoryItemSpinEditC_Leave(object sender, EventArgs e)
        {
            repositoryItemSpinEditC_EditValueChanged(sender, e);
        }

        /// <summary>
        /// Stores the concentration delta and sets fixConc to the physical concentration plus the
        /// delta; no clamp is applied here, only the bounds set on entry.
        /// </summary>
        private void repositoryItemSpinEditDeltaC_EditValueChanged(object sender, EventArgs e)
        {
            var value = GetRepositoryItemSpinEditWithLimitChecks(repositoryItemSpinEditDeltaC, ((SnapSpinEdit)sender).DoubleValue);

            IngredientRow ingredientRow = SelectedIngredientRow;
            if (ingredientRow == null)
            {
                return;
            }

            if (Math.Abs((double)ingredientRow["DeltaConc"] - value) > 1e-7)
            {
                predictedValueHasChanged = true;
            }

            ingredientRow["DeltaConc"] = value;
            ingredientRow.fixConc = (double)ingredientRow["PhysicalConc"] + value;
            UpdateDeltaValues();
        }

        private void repositoryItemSpinEditDeltaC_Leave(object sender, EventArgs e)
        {
            repositoryItemSpinEditDeltaC_EditValueChanged(sender, e);
        }

        /// <summary>
        /// Limits the concentration delta so that the physical concentration plus the delta stays
        /// between 0 and 100. With 30 physical the range is -30 to 70; with no focused row it is
        /// -100 to 100.
        /// </summary>
        private void repositoryItemSpinEditDeltaC_Enter(object sender, EventArgs e)
        {
            decimal minValue = -100;
            decimal maxValue = 100;

            int rowHandle = gridViewRecipe.FocusedRowHandle;
            if (rowHandle != int.MinValue)
            {
                var ingredientRow = gridViewRecipe.GetDataRow(rowHandle) as IngredientRow;

                if (ingredientRow != null)
                {
                    var formulationPig = (double)ingredientRow["PhysicalConc"];
                        
                    minValue = (decimal)(formulationPig * -1);
                    maxValue = 100 + minValue;
                }
            }

            repositoryItemSpinEditDeltaC.MinValue = minValue;
            repositoryItemSpinEditDeltaC.MaxValue = maxValue;
        }

        /// <summary>
        /// Flips the row's fix flag itself, without reading the check editor's value, then resolves
        /// flag conflicts against the global fix-formulation-concentration setting, where null
        /// counts as false.
        /// </summary>
        private void repositoryItemCheckEditFixed_CheckedChanged(object sender, EventArgs e)
        {
            IngredientRow ingredientRow = SelectedIngredientRow;

            if (ingredientRow == null)
            {
                return;
            }

            ingredientRow.fix = !ingredientRow.fix;
            taskController.CombinatoricsParametersForManualRecipe.SolveFlagsConflicts(
                (!taskController.FormulationParameters.FormulationParameter[0].IsFixFormulationConcentrationNull() && taskController.FormulationParameters.FormulationParameter[0].FixFormulationConcentration), 
                ingredientRow);
            // Marks the manual parameters as changed, refreshes the calculate button, pushes the
            // row to the grid and clears the focus.
            taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;

            UpdateButtonCalculate();
            gridViewRecipe.UpdateCurrentRow();
            gridViewRecipe.FocusedRowHandle = int.MinValue;
        }

        private void repositoryItemCheckEditFixFormulationConcentration_CheckedChanged(object sender, EventArgs e)
        {
            IngredientRow ingredientRow = SelectedIngredientRow;

            if (ingredientRow == null)
            {
                return;
            }
            // A null flag counts as unchecked, so the first click sets it to true; after that each
            // click flips it.
            if(ingredientRow.IsFixFormulationConcentrationNull())
            {
                ingredientRow.FixFormulationConcentration = true;
            }
            else
            {
                ingredientRow.FixFormulationConcentration = !ingredientRow.FixFormulationConcentration;
            }
            
            taskController.CombinatoricsParametersForManualRecipe.SolveFlagsConflicts(
                (!taskController.FormulationParameters.FormulationParameter[0].IsFixFormulationConcentrationNull() && taskController.FormulationParameters.FormulationParameter[0].FixFormulationConcentration),
                ingredientRow);
            taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;

            UpdateButtonCalculate();
            gridViewRecipe.UpdateCurrentRow();
            gridViewRecipe.FocusedRowHandle = int.MinValue;
        }

        /// <summary>
        /// Finishes any open cell edit first so the pending value is in the rows before the flag
        /// conflicts are resolved.
        /// </summary>
        private void checkEditFixFormulationConcentrationSummary_CheckedChanged(object sender, EventArgs e)
        {
            FinishPendingEditor();

            // Conflicts are resolved with true before the check box state is copied into the first
            // formulation parameter below.
            taskController.CombinatoricsParametersForManualRecipe.SolveFlagsConflicts(true);

            if (checkEditFixFormulationConcentrationSummary.Checked)
            {
                // Only a checked box pushes the summary amount into the rows; unchecking changes
                // the flag alone.
                UpdateSpinEditAmount();
            }

            taskController.FormulationParameters.FormulationParameter[0].FixFormulationConcentration = checkEditFixFormulationConcentrationSummary.Checked;
        }

        /// <summary>
        /// A change to the summary spinner has an effect only while the fix box is checked;
        /// otherwise the value is ignored.
        /// </summary>
        private void spinEditFormulationConcentrationSummary_ValueChanged(object sender, EventArgs e)
        {
            if (checkEditFixFormulationConcentrationSummary.Checked)
            {
                UpdateSpinEditAmount();
            }
        }

        #endregion
    }
    #endregion
}
