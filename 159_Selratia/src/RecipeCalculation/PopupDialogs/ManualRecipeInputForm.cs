/*
 * Lets the user enter or correct a recipe by hand, editing the ingredient rows of the controller's
 * manual combinatorics parameters in a grid, either as solids concentrations or as formulation
 * amounts. Load runs its init steps in a fixed order while loadingPhase goes from 0 to 1 to 2, and
 * the input-type radio group refuses a switch on invalid input only once that phase is above 0.
 * The grid's spin editors set their bounds when entered, write the edited value into the focused
 * ingredient row, raise predictedValueHasChanged when the value moved, and refresh the delta
 * values. The calculate, thickness and OK buttons run IsValid first and then hand the work to the
 * shared RecipeCalculationController. Closing with any result other than OK undoes the changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;
using DevExpress.Skins;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Drawing;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.BusinessLayer;
using Selratia.Biz.Diagnostics.Windows;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.Temporary;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Ui.Message.Windows;
using Selratia.Framework.Interfaces;
using Selratia.Images;
using Selratia.Domain;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors;
using Selratia.Spectrometer.Abstractions;
using Selratia.Ui.Validators;
using Selratia.Biz.LocalSettings.Windows;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public partial class ManualRecipeInputForm : RootForm2
    {
        /// <summary>
        /// Values of the input-type radio group. Its EditValue is compared only with Solids to set
        /// isSolids, so any value other than 0 counts as formulation input.
        /// </summary>
        private const int Formulation = 1;
        private const int Solids = 0;

        /// <summary>
        /// Holds a bool array for each ingredient row. Being a dictionary keyed by the row, it
        /// keeps at most one entry per row.
        /// </summary>
        private readonly IDictionary<Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow, bool[]> fixedFlagsRememberer = new Dictionary<Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow, bool[]>();

        /// <summary>
        /// Starts as solids input until the radio group changes it. It is passed to the
        /// controller's calculation and thickness methods to choose between solids and formulation
        /// input.
        /// </summary>
        private bool isSolids = true;

        /// <summary>
        /// Both colors are read from the default look-and-feel skin once, when the form is built; a
        /// skin change made afterwards does not update them.
        /// </summary>
        private readonly Color disabledBackground = CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default).Colors[CommonColors.DisabledControl];
        private readonly Color disabledForeground = CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default).Colors[CommonColors.DisabledText];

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
        private DevExpress.XtraEditors.SimpleButton buttonCalculate;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private Selratia.Controls.UI.ShadePreview shadePreview1;
        private double totalAmountAtBeginning;

        private Selratia.Biz.Temporary.CombinatoricsParametersBO cpAtBeginning;
        private Selratia.BusinessObject.RecipeSummaryBO recipeSummaryAtBeginning;
        private Selratia.BusinessObject.SampleBO recipeListAtBeginning;
        /// <summary>
        /// Starts at -1, so no summary row is recorded until a value is stored here.
        /// </summary>
        private int focuesRecipeSummaryRowAtBeginning = -1;
        /// <summary>
        /// Filled in Load only outside design mode, from the colorant set's industry and the first
        /// formulation parameter row.
        /// </summary>
        private Guid currentIndustry;
        private int currentInkDisplayType;
        private Selratia.Biz.Temporary.FormulationParametersBO formulationsParametersAtBeginning;
        private Selratia.Domain.Constants.FORMULATION_TYPE formulationType;
        /// <summary>
        /// Replaced on every mouse-down in the recipe grid with the view's hit test at the pointer
        /// position.
        /// </summary>
        private GridHitInfo lastMouseDownHitInfo;
        private Selratia.Ui.Validators.CustomValidator customValidatorBinderRequired;
        private Selratia.Ui.Validators.ContainerValidator containerValidatorManuelRecipeInputForm;
        private Selratia.Ui.Validators.CustomValidator customValidatorSumOfPigmentsMustBe100;
        private Selratia.Ui.Validators.CustomValidator customValidatorSumOfFormulationConcentration;
        private DevExpress.XtraEditors.TextEdit textEditThickness;
        private DevExpress.XtraEditors.GroupControl groupBoxSubstrate;
        private DevExpress.XtraEditors.LabelControl labelBackingName;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewRecipe;
        private DevExpress.XtraEditors.RadioGroup radioGroupRecipeInputType;

        /// <summary>
        /// Passes a null controller. The Load steps inside the DesignMode check dereference
        /// taskController, so at run time the controller constructor must be used.
        /// </summary>
        public ManualRecipeInputForm()
            : this(null)
        {
        }

        /// <summary>
        /// InitializeComponent must run first, because the steps below use the controls it creates.
        /// </summary>
        public ManualRecipeInputForm(RecipeCalculationController recipeCalculationController)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            this.taskController = recipeCalculationController;
            // The two summary controls are moved into the grid control only when they have no
            // parent yet, so they sit on top of the grid and are never added twice.
            if (checkEditFixFormulationConcentrationSummary.Parent == null)
            {
                this.gridControlRecipe.Controls.Add(this.checkEditFixFormulationConcentrationSummary);
            }

            if (this.spinEditFormulationConcentrationSummary.Parent == null)
            {
                this.gridControlRecipe.Controls.Add(this.spinEditFormulationConcentrationSummary);
            }

            ImageLoader imageLoader = ImageLoader.Instance;
            this.Icon = imageLoader.GetColormatchIcon();

            // Set after InitializeComponent, so this size replaces whatever the component setup
            // gave the label.
            this.labelFormulation.Size = new Size(83, 40);
        }

        /// <summary>
        /// Initializes the data in view at first show.
        /// </summary>
        private void ManualRecipeInputForm_Load(object sender, EventArgs e)
        {
            // While loadingPhase is 0, radioGroupRecipeInputType_EditValueChanging skips
            // validation, so setting the input type during InitRadioGroupRecipeInput cannot be
            // cancelled.
            this.loadingPhase = 0;
            this.InitData();
            this.InitCombinatoricsTabs();
            this.InitUserSettings();
            this.InitDisplayFormats();
            this.InitSpinEditAmount();
            this.UpdateVisibilityOfElements();
            // Everything in this block reads taskController, which is null when the form is
            // created by the parameterless constructor.
            if (!this.DesignMode)
            {
                currentIndustry = taskController.ColorantSet.Industry_OID;
                // Only the first formulation parameter row is read; the rest of the form also uses
                // row 0 as the parameters in effect.
                currentInkDisplayType = taskController.FormulationParameters.FormulationParameter[0].InkDisplayType;
                this.InitRadioGroupRecipeInput();
                this.InitColumnCaptions();
                this.InitIncrements();
            }
            
            // Phase 1 ends initialization. From here on, a radio group switch is checked with
            // IsValid and can be cancelled.
            this.loadingPhase = 1;
            // The delta values are computed only when at least one delta column is shown, which
            // depends on the visibility set up above.
            if (colDeltaConc.Visible || colDeltaFormulation.Visible) this.UpdateDeltaValues();

            // The sample data sets are dumped only when debug logging is on, because dumping a
            // whole data set is costly.
            if (Log?.IsDebugEnabled ?? false)
            {
                Log?.Debug(DebugHelper.DumpDataSet(taskController.WorkingPhysicalSampleBacking));
                Log?.Debug(DebugHelper.DumpDataSet(taskController.WorkingPhysicalSample));
            }

            // Clearing the focus means no row starts out selected, so no cell editor is opened by
            // the first click.
            gridViewRecipe.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
            // Phase 2 marks loading as done. The shown code only tests whether the phase is above
            // 0, so 1 and 2 act the same.
            this.loadingPhase = 2;
        }

        private void ManualRecipeInputForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Reset before it get's sloppy
            if (DialogResult != DialogResult.OK)
            {
                // Any close other than OK, including the cancel button and the window's close box,
                // rolls the edits back through UndoChanges.
                UndoChanges();
            }
        }

        #region Recipe Prediction
        /// <summary>
        /// Executes the button calculate recipe action.
        /// </summary>
        private void buttonCalculateRecipe_Click(object sender, EventArgs e)
        {
            // validateForButton is Match only for this one IsValid call and is reset before the
            // possible return, so later IsValid calls from editors or other buttons see None.
            this.validateForButton = Buttons.Match;
            var valid = this.IsValid();
            this.validateForButton = Buttons.None;
            if (!valid)
            {
                return;
            }
            
            // The cursor is saved so it can be put back after the wait cursor, once the
            // calculation has finished.
            var oldWaitCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            // Store current focuesed row and focused column, it will be changed by recalculation of the recipe.
            int rowHandle = this.gridViewRecipe.FocusedRowHandle;
            DevExpress.XtraGrid.Columns.GridColumn focusedColumn = this.gridViewRecipe.FocusedColumn;
            // BeginUpdate comes before CollectInstrumentCorrectionAndName and before the
            // calculation, and EndUpdate comes after the catch, so the grid shows only the final
            // result.
            this.BeginUpdate();
            this.CollectInstrumentCorrectionAndName();
            try
            {
                // In manual correction, the recipe is predicted and checked first. Then
                // recipe-correction batch mode, or any solids input, goes to
                // CalculateManualCorrectionRecipe. For example, formulation input with another
                // batch mode goes to InternalCorrectRecipe instead.
                if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.MANUAL_CORRECTION)
                {
                    this.PredictRecipe(false, false);
                    ValidateConstraints();
                    if (this.taskController.FormulationParameters.FormulationParameter[0].BatchCalculationMode == (int)BatchCorrectionMode.RecipeCorrection || isSolids)
                    {
                        this.taskController.CalculateManualCorrectionRecipe(isSolids);
                    }
                    else
                    {
                        this.taskController.InternalCorrectRecipe(true);
                    }
                    // The delta columns are set up again after a correction, because the corrected
                    // recipe changes the values they compare against.
                    this.InitDeltaColumns();
                }
                else
                {
                    // In match mode the calculation runs only when the standard has at least one
                    // sample. Otherwise nothing is calculated, but the refresh steps below still
                    // run.
                    if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.MATCH)
                    {
                        if (this.taskController.Standard.Sample.Count > 0)
                        {
                            this.taskController.CalculateManualRecipe(this.isSolids);
                        }
                    }
                }
            }
            catch (RecipeCalculationErrorException recipeCalculationErrorException)
            {
                Log?.Warn(recipeCalculationErrorException.Message);
                MessageBoxHelper.Instance.Warning(recipeCalculationErrorException.Message);
            }

            this.EndUpdate();
            // Restore store of current focuesed row and focused column.
            this.gridViewRecipe.FocusedRowHandle = rowHandle;
            this.gridViewRecipe.FocusedColumn = focusedColumn;
            this.Cursor = oldWaitCursor;
            // The form is refreshed first and the changed event is raised next. Constraints are
            // checked last, against the recipe as it is now shown.
            this.UpdateAfterPredictedRecipeChange();
            this.taskController.PredictedRecipe.FireChangedEvent();
            ValidateConstraints();
        }

        /// <summary>
        /// Executes the button predict action.
        /// </summary>
        private void buttonPredict_Click(object sender, EventArgs e)
        {
            // Unlike the calculate button, this runs no IsValid, no BeginUpdate bracket and no
            // controller calculation. It only predicts and then checks the constraints.
            this.PredictRecipe(false, true);
            ValidateConstraints();
        }
        #endregion Recipe Prediction


        #region Calculate Thickness
        /// <summary>
        /// Executes the button calculate thickness action.
        /// </summary>
        private void buttonCalculateThickness_Click(object sender, EventArgs e)
        {
            // Same bracket as in the calculate button: validateForButton is CalcThickness only
            // during this IsValid call.
            this.validateForButton = Buttons.CalcThickness;
            var valid = this.IsValid();
            this.validateForButton = Buttons.None;
            if (!valid)
            {
                return;
            }

            // A thickness cannot be computed for a nearly opaque result. For example, a first
            // predicted sample with Contrast 0.03 gives a warning and returns before any flags or
            // the cursor are changed.
            if (this.taskController.PredictedRecipe.Sample.Count > 0 && this.taskController.PredictedRecipe.Sample[0].Contrast < 0.05)
            {
                MessageBoxHelper.Instance.Warning("CALC_THICKNESS_NOT_POSSIBLE_SOLID");
                return;
            }
            var oldWaitCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            // Store current focuesed row and focused column, it will be changed by recalculation of the recipe.
            int rowHandle = this.gridViewRecipe.FocusedRowHandle;
            DevExpress.XtraGrid.Columns.GridColumn focusedColumn = this.gridViewRecipe.FocusedColumn;
            // Called before the update bracket and undone by RestoreFixedFlags after EndUpdate.
            // The contrast return above happens before this call, so no early exit leaves the
            // flags changed.
            RememberAndSetAllFixed();
            this.BeginUpdate();
            this.CollectInstrumentCorrectionAndName();
            try
            {
                // The manual combinatorics parameters are copied to the clipboard as text before
                // the prediction runs. A clipboard held by another program is only logged.
                try
                {
                    Clipboard.SetDataObject(taskController.CombinatoricsParametersForManualRecipe.ToString(), copy: true);
                }
                catch (System.Runtime.InteropServices.ExternalException clipboardException)
                {
                    Log?.Warn(clipboardException.Message, clipboardException);
                }
                
                // Uses the same solids-or-formulation choice as the recipe calculation.
                this.taskController.PredictThickness(isSolids);
            }
            catch (RecipeCalculationErrorException recipeCalculationErrorException)
            {
                Log?.Warn(recipeCalculationErrorException.Message, recipeCalculationErrorException);
                MessageBoxHelper.Instance.Warning(recipeCalculationErrorException.Message);
            }
            // The fixed flags are restored after EndUpdate, including when PredictThickness failed
            // with a calculation error.
            this.EndUpdate();
            this.RestoreFixedFlags();
            // Restore store of current focuesed row and focused column.
            this.gridViewRecipe.FocusedRowHandle = rowHandle;
            this.gridViewRecipe.FocusedColumn = focusedColumn;
            this.Cursor = oldWaitCursor;
            this.UpdateAfterPredictedRecipeChange();
        }
        #endregion Calculate Thickness

        /// <summary>
        /// Executes the button cancel action.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes with a result other than OK unless the button's result says otherwise, so
            // FormClosing undoes the edits.
            Close();
        }

        /// <summary>
        /// Executes the button ok action.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (this.IsValid())
            {
                // The parameters are marked as changed by hand before the prediction, so the flag
                // is set even when the prediction fails and the dialog stays open.
                this.taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;
                // When the prediction fails, DialogResult is set back to None and Close is
                // skipped, so the dialog stays open with the edits kept.
                if (!this.PredictRecipe(false, false))
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
                else
                {
                    // When the controller reports that the standard equals the manual recipe, the
                    // manual values are copied into the standard before closing, so both stay the
                    // same.
                    if (taskController.StandardIsEqualToManual)
                    {
                        CopyManualToStandard();
                    }
                }
                this.Close();
            }
            else this.DialogResult = DialogResult.None;
        }

        #region Scale
        /// <summary>
        /// Executes the button scale action.
        /// </summary>
        private void buttonScale_Click(object sender, EventArgs e)
        {
            // Scaling is asked for from the button with the argument true.
            this.Scale(true);
        }
        #endregion Scale

        #region Reset
        /// <summary>
        /// Executes the button reset action.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Undoes the edits without closing. IsValid then runs again so the validators show the
            // state of the restored values, and the focus is cleared before the refresh.
            this.UndoChanges();
            this.IsValid();            
            this.gridViewRecipe.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
            this.UpdateAfterPredictedRecipeChange();
        }
        #endregion Reset

        #region Formulation Change Updates
        /// <summary>
        /// Execution of formulation concentration has changed.
        /// </summary>
        private void repositoryItemSpinEditF_EditValueChanged(object sender, EventArgs e)
        {
            // The typed value is first brought within the editor's limits. The flag is raised only
            // when it differs from the stored amount by more than 1e-7; for example, 12.5 stored
            // and 12.5000000001 typed raises nothing, but the value is still written.
            double value = GetRepositoryItemSpinEditWithLimitChecks(this.repositoryItemSpinEditF,
                ((Selratia.Controls.UI.SnapSpinEdit) sender).DoubleValue);
            
            var row = this.SelectedIngredientRow;
            if (row is null) return;
            if (Math.Abs(GetFormulationAmountByIndustry(row) - value) > 1e-7) this.predictedValueHasChanged = true;
            this.SetFormulationAmountByIndustry(row, value);
            this.UpdateDeltaValues();
            this.UpdateSpinEditAmount();
        }

        private void repositoryItemSpinEditF_Enter(object sender, EventArgs e)
        {
            // The lower bound is -100 when no row is focused. In match mode, or when the
            // parameters are not a batch correction, it is 0. Otherwise it is the row's
            // PhysicalFormulation, so a correction cannot go below the physical amount; for
            // example, a physical amount of 8 gives a minimum of 8.
            decimal minimium = -100;
            if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.MATCH || taskController.FormulationParameters.FormulationParameter[0].IsNotABatchCorrection())
            {
                minimium = 0;
            }
            else
            {
                int rowHandle = this.gridViewRecipe.FocusedRowHandle;
                if (rowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                {
                    var row = this.gridViewRecipe.GetDataRow(rowHandle) as Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow;
                    if (row != null)
                    {
                        minimium = (decimal)FromEditValueObjectToDouble(row["PhysicalFormulation"]);
                    }
                }
            }
            this.repositoryItemSpinEditF.MinValue = minimium;
        }

        private void repositoryItemSpinEditF_Leave(object sender, EventArgs e)
        {
            // Leaving the editor runs the change handler again, so the last typed value is
            // committed even when no change event came.
            this.repositoryItemSpinEditF_EditValueChanged(sender, e);
        }

        /// <summary>
        /// Execution of formulation delta concentration has changed.
        /// </summary>
        private void repositoryItemSpinEditDeltaF_EditValueChanged(object sender, EventArgs e)
        {
            double value = GetRepositoryItemSpinEditWithLimitChecks(this.repositoryItemSpinEditDeltaF,
                ((Selratia.Controls.UI.SnapSpinEdit) sender).DoubleValue);

            var row = this.SelectedIngredientRow;
            if (row is null) return;
            // DeltaFormulation is stored as typed, but the amount written is PhysicalFormulation
            // plus the delta, floored at 0. For example, a physical amount of 5 with a delta of -7
            // gives -2, which becomes 0.
            if (Math.Abs(FromEditValueObjectToDouble(row["DeltaFormulation"]) - value) > 1e-7) this.predictedValueHasChanged = true;
            row["DeltaFormulation"] = value;
            var newEntered = FromEditValueObjectToDouble(row["PhysicalFormulation"]) + value;
            this.SetFormulationAmountByIndustry(row, Math.Max(newEntered, 0));
            this.UpdateDeltaValues();
            this.UpdateSpinEditAmount();
        }

        private void repositoryItemSpinEditDeltaF_Enter(object sender, EventArgs e)
        {
            // In match mode or without a batch correction, the minimum is minus the physical
            // amount, so the amount plus the delta cannot go below 0; for example, a physical
            // amount of 5 gives -5. In a batch correction the minimum is 0, so only additions are
            // allowed. With no focused row the minimum stays -100.
            decimal minimium = -100;
            if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.MATCH || taskController.FormulationParameters.FormulationParameter[0].IsNotABatchCorrection())
            {
                int rowHandle = this.gridViewRecipe.FocusedRowHandle;
                if (rowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                {
                    var row = this.gridViewRecipe.GetDataRow(rowHandle) as Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow;
                    if (row != null)
                    {
                        var phys = FromEditValueObjectToDouble(row["PhysicalFormulation"]);
                        minimium = (decimal)(-1 * phys);
                    }
                }
            }
            else
            {
                minimium = 0;
            }
            this.repositoryItemSpinEditDeltaF.MinValue = minimium;
        }

        private void repositoryItemSpinEditDeltaF_Leave(object sender, EventArgs e)
        {
            // Commits the delta on leaving the cell, in the same way as the other editors.
            this.repositoryItemSpinEditDeltaF_EditValueChanged(sender, e);
        }

        /// <summary>
        /// Execution of formulation concentration has changed.
        /// </summary>
        private void repositoryItemSpinEditC_EditValueChanged(object sender, EventArgs e)
        {
            double value = GetRepositoryItemSpinEditWithLimitChecks(this.repositoryItemSpinEditC,
                ((Selratia.Controls.UI.SnapSpinEdit) sender).DoubleValue);

            var row = this.SelectedIngredientRow;
            if (row is null) return;
            // A null fixConc counts as 0 in the comparison, so entering 0 into an empty cell does
            // not raise the flag.
            if (Math.Abs((row.IsfixConcNull() ? 0 : row.fixConc) - value) > 1e-7) this.predictedValueHasChanged = true;
            row.fixConc = value;
            this.UpdateDeltaValues();
        }

        private void repositoryItemSpinEditC_Leave(object sender, EventArgs e)
        {
            this.repositoryItemSpinEditC_EditValueChanged(sender, e);
        }

        /// <summary>
        /// Execution of formulation delta concentration has changed.
        /// </summary>
        private void repositoryItemSpinEditDeltaC_EditValueChanged(object sender, EventArgs e)
        {
            double value = GetRepositoryItemSpinEditWithLimitChecks(this.repositoryItemSpinEditDeltaC,
                ((Selratia.Controls.UI.SnapSpinEdit) sender).DoubleValue);

            var row = this.SelectedIngredientRow;
            if (row is null) return;
            // The entered delta is stored, and fixConc becomes PhysicalConc plus the delta; for
            // example, a physical concentration of 20 with a delta of 5 gives 25.
            if (Math.Abs(FromEditValueObjectToDouble(row["DeltaConc"]) - value) > 1e-7) this.predictedValueHasChanged = true;
            row["DeltaConc"] = value;
            var phys = FromEditValueObjectToDouble(row["PhysicalConc"]);
            row.fixConc = phys + value;
            this.UpdateDeltaValues();
        }

        private void repositoryItemSpinEditDeltaC_Leave(object sender, EventArgs e)
        {
            this.repositoryItemSpinEditDeltaC_EditValueChanged(sender, e);
        }

        private void repositoryItemSpinEditDeltaC_Enter(object sender, EventArgs e)
        {
            // The bounds keep PhysicalConc plus the delta within 0 to 100. For example, a physical
            // concentration of 30 gives a range of -30 to 70. With no focused row the range is
            // -100 to 100.
            decimal minimium = -100, maximum = 100;
            int rowHandle = this.gridViewRecipe.FocusedRowHandle;
            if (rowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
            {
                if (this.gridViewRecipe.GetDataRow(rowHandle) is Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow row)
                {
                    var phys = FromEditValueObjectToDouble(row["PhysicalConc"]);
                    minimium = (decimal)(phys * -1);
                    maximum = 100 + minimium;
                }
            }
            this.repositoryItemSpinEditDeltaC.MinValue = minimium;
            this.repositoryItemSpinEditDeltaC.MaxValue = maximum;
        }
        #endregion Formulation Change Updates

        private void repositoryItemCheckEditFixed_CheckedChanged(object sender, EventArgs e)
        {
            var row = this.SelectedIngredientRow;
            if (row is null) return;
            // The row's fix flag is flipped instead of read from the editor. The conflict check
            // then gets the global fix-formulation flag, with null counted as false, together with
            // this row.
            row.fix = !row.fix;
            this.taskController.CombinatoricsParametersForManualRecipe.SolveFlagsConflicts
                (!this.taskController.FormulationParameters.FormulationParameter[0].IsFixFormulationConcentrationNull() && 
                 this.taskController.FormulationParameters.FormulationParameter[0].FixFormulationConcentration, row);
            this.taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;
            this.UpdateButtonCalculate();

            // UpdateCurrentRow pushes the changed flags to the grid. Clearing the focus then
            // closes the cell, so the next click starts a new toggle.
            this.gridViewRecipe.UpdateCurrentRow();
            this.gridViewRecipe.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
        }

        private void repositoryItemCheckEditFixFormulationConcentration_CheckedChanged(object sender, EventArgs e)
        {
            var row = this.SelectedIngredientRow;
            if (row is null) return;
            // A null flag counts as false, so the first click sets it to true.
            if (row.IsFixFormulationConcentrationNull())
            {
                row.FixFormulationConcentration = true;
            }
            else
            {
                row.FixFormulationConcentration = !row.FixFormulationConcentration;
            }

            this.taskController.CombinatoricsParametersForManualRecipe.SolveFlagsConflicts
                (!this.taskController.FormulationParameters.FormulationParameter[0].IsFixFormulationConcentrationNull() && 
                 this.taskController.FormulationParameters.FormulationParameter[0].FixFormulationConcentration, row);
            this.taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;
            this.UpdateButtonCalculate();

            this.gridViewRecipe.UpdateCurrentRow();
            this.gridViewRecipe.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
        }

        private void checkEditFixFormulationConcentrationSummary_CheckedChanged(object sender, EventArgs e)
        {
            // Any open cell edit is committed before the flags are resolved. The global
            // FixFormulationConcentration is written only after SolveFlagsConflicts and
            // UpdateSpinEditAmount, so those still see the previous value of the parameter.
            this.FinishPendingEditor();
            this.taskController.CombinatoricsParametersForManualRecipe.SolveFlagsConflicts(true);

            if (this.checkEditFixFormulationConcentrationSummary.Checked == true)
                this.UpdateSpinEditAmount();

            this.taskController.FormulationParameters.FormulationParameter[0].FixFormulationConcentration =
                this.checkEditFixFormulationConcentrationSummary.Checked;
        }

        private void spinEditFormulationConcentrationSummary_ValueChanged(object sender, EventArgs e)
        {
            // A change to the summary value updates the amount only while the summary is fixed.
            if (this.checkEditFixFormulationConcentrationSummary.Checked == true)
            {
                this.UpdateSpinEditAmount();
            }
        }

        private void checkAutoRecalculate_CheckedChanged(object sender, EventArgs e)
        {
            // The check box state is saved in the user settings as soon as it changes.
            UserSettings.Instance.AutoRecalculate = this.checkAutoRecalculate.Checked;
        }

        private void checkEditAutoScale_CheckedChanged(object sender, EventArgs e)
        {
            // The check box state is saved in the user settings as soon as it changes.
            UserSettings.Instance.AutoScaling = this.checkEditAutoScale.Checked;
        }

        private void radioGroupRecipeInputType_EditValueChanged(object sender, EventArgs e)
        {
            // The cast needs a boxed int in EditValue. The choice is stored in the user settings,
            // any open cell is committed, and then the visibility of the columns and controls is
            // updated.
            this.isSolids = (int)this.radioGroupRecipeInputType.EditValue == Solids;
            UserSettings.Instance.ManualRecipeInputType = (int)this.radioGroupRecipeInputType.EditValue;
            this.FinishPendingEditor();

            UpdateVisibilityOfElements();
        }

        private void radioGroupRecipeInputType_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // After loading, a switch of the input type is refused while the current input fails
            // validation.
            if (loadingPhase > 0 && !this.IsValid()) e.Cancel = true;
        }

        /// <summary>
        /// 0 while Load is running, 1 after initialization, and 2 once the grid focus has been
        /// cleared.
        /// </summary>
        private int loadingPhase;
        private Selratia.BusinessObject.SampleBO sampleAtBeginning;
        private Selratia.BusinessObject.SampleBO sampleAtBeginningCopy;
        /// <summary>
        /// Tells IsValid which button asked for validation. It is None outside the button handlers.
        /// </summary>
        private Buttons validateForButton = Buttons.None;
        /// <summary>
        /// While true, spinEditAmount_EditValueChanged does nothing.
        /// </summary>
        private bool disableChangedEvent = false;

        private void spinEditAmount_EditValueChanged(object sender, EventArgs e)
        {
            if (this.disableChangedEvent == false)
            {
                // The new total amount goes to the controller first. The batch for the manual
                // parameters is then recalculated, using the volumetric setting from the first
                // calculation parameter row, before the summary reads the total back.
                this.taskController.SetFormulationAmount((double)this.spinEditAmount.Value);

                (new Selratia.BusinessLayer.Formulation(taskController.ColorantSet)).CalculateBatch(taskController.CombinatoricsParametersForManualRecipe, taskController.FormulationParameters,
                    taskController.CalculationParameters.CalculationParameters[0].Volumetric);

                // The summary shows the total that the batch calculation produced, not the typed
                // amount, and IsValid then checks the result.
                this.spinEditFormulationConcentrationSummary.Value =
                    (decimal)taskController.GetTotalFormulationAmount(taskController.CombinatoricsParametersForManualRecipe);
                this.IsValid();
            }
        }

        private void gridViewRecipe_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // The color column is painted entirely by the helper, and the method returns so the
            // zero check below does not apply to it.
            if (e.Column == this.colDisplayColor)
            {
                C5.Windows.Utils.DevExpressHelperWin.DrawColorPreview(e);
                return;
            }

            // DBNull is checked before the cast to double. A paste concentration whose size is
            // below 1e-7, such as 0.00000001, is marked handled, so the default painting is
            // skipped and the cell shows blank.
            if (e.Column == this.colPasteConc && e.CellValue != DBNull.Value && Math.Abs((double)e.CellValue) < 1e-7)
            {
                e.Handled = true;
            }
        }

        private void gridViewRecipe_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void gridViewRecipe_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender is DevExpress.XtraGrid.Views.Grid.GridView view)
            {
                // Hit info is in view coordinates, computed from the mouse event's X and Y.
                this.lastMouseDownHitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
            }
        }

        private DevExpress.XtraGrid.Columns.GridColumn colFixFormulationConcentration;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditFixFormulationConcentration;
        private DevExpress.XtraGrid.Columns.GridColumn colHeavyInkAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colPasteInkAmount;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit doubleInputCellEditor;
        private DevExpress.XtraGrid.Columns.GridColumn colSequence;
        private DevExpress.XtraGrid.Columns.GridColumn colPRInkAmount;
        private DevExpress.XtraEditors.SimpleButton buttonCalculateThickness;
        private DevExpress.XtraEditors.SimpleButton buttonPredict;
        private DevExpress.XtraEditors.GroupControl groupBoxInputType;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControlManualRecipe;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditRemove;
        private DevExpress.XtraGrid.Columns.GridColumn colRemove;
        private Selratia.Ui.Validators.CustomValidator noNegativValuesValidator;
        private Selratia.Ui.Validators.RangeValidator validatorThickness;
        private Selratia.Controls.UI.RepositoryItemSnapSpinEdit repositoryItemSpinEditF;
        private Selratia.Controls.UI.RepositoryItemSnapSpinEdit repositoryItemSpinEditC;
        private DevExpress.XtraEditors.LabelControl labelThicknessUnit;
        private DevExpress.XtraEditors.SimpleButton buttonReset;
        private DevExpress.XtraEditors.SimpleButton buttonOk;
        /// <summary>
        /// This control and the check box below are moved into the grid control by the constructor
        /// when they have no parent.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit spinEditFormulationConcentrationSummary;
        private DevExpress.XtraEditors.CheckEdit checkEditFixFormulationConcentrationSummary;
        private Selratia.Ui.Validators.CustomValidator customValidatorBinderNoChange;
        private DevExpress.XtraGrid.Columns.GridColumn colDeltaConc;
        private DevExpress.XtraGrid.Columns.GridColumn colDeltaFormulation;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditFixed;
        /// <summary>
        /// Edits the total formulation amount. Its change handler recalculates the batch and
        /// updates the summary spin edit.
        /// </summary>
        private Selratia.Controls.UI.SnapSpinEdit spinEditAmount;
        /// <summary>
        /// Its state is copied to UserSettings.AutoRecalculate on every change.
        /// </summary>
        internal DevExpress.XtraEditors.CheckEdit checkAutoRecalculate;
        private DevExpress.XtraEditors.LabelControl labelFormulation;
        private DevExpress.XtraEditors.PanelControl panelThickness;
        private DevExpress.XtraEditors.PanelControl panelFormulation;
        private DevExpress.XtraEditors.LabelControl labelControlWarnings;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Indicates if the predicted value has changed, due to changes in a predictec solid numeric value.
        /// </summary>
        private bool predictedValueHasChanged;
        private DevExpress.XtraEditors.SimpleButton buttonScale;
        /// <summary>
        /// Its state is copied to UserSettings.AutoScaling on every change.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit checkEditAutoScale;
        private Selratia.Ui.Validators.CustomValidator customValidatorAreEnteredValuesFeasible;
        /// <summary>
        /// The bounds are set from the focused row's PhysicalConc each time the editor is entered.
        /// </summary>
        private Selratia.Controls.UI.RepositoryItemSnapSpinEdit repositoryItemSpinEditDeltaC;
        /// <summary>
        /// The minimum is set on entry from the recipe mode and the row's PhysicalFormulation.
        /// </summary>
        private Selratia.Controls.UI.RepositoryItemSnapSpinEdit repositoryItemSpinEditDeltaF;
    }
}
