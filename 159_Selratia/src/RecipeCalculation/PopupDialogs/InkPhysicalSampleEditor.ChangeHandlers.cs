/*
 * Event handlers of the ink physical sample editor dialog that keep the manual-recipe ingredient
 * grid, the total batch amount and the shade preview in step with the task controller's data. Grid
 * edits go through repositoryItemSpinEdit_Leave. It writes concentrations and their deltas against
 * the stored physical sample, may update the working physical sample, and recomputes the amount
 * through SetAmountToSumOfFormulationConcentration. State change notifications arrive through
 * State_StateChanged, which moves each one onto the UI thread and then rebuilds the ingredient
 * tabs, the working sample rows or the preview spectra. The handlers share the loadingPhase
 * counter, which holds back amount updates and manual-change marking until it reaches 2, and the
 * withinEditValueChange flag, which blocks re-entrant edits.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.Framework;
using Selratia.Ui.Validators;
using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Biz.LocalSettings;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.Biz.LocalSettings.Windows;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public partial class InkPhysicalSampleEditor : RootForm2
    {

        /// <summary>
        /// Recomputes the batch amount from the net formulation concentrations of the manual
        /// recipe. For shot formulations it writes the result into the formulation row's Volume;
        /// otherwise it pushes it into the total amount spinner.
        /// </summary>
        private void SetAmountToSumOfFormulationConcentration()
        {
            // Because && binds tighter than ||, this skips in three cases: loading has not reached
            // phase 2, the mode is solid spectrum entry while the first formulation parameter is
            // not a batch correction, or the formulation panel is hidden.
            if (loadingPhase < 2 ||
                TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_SPECTRUM_ENTRY &&
                TaskController.FormulationParameters.FormulationParameter[0].IsNotABatchCorrection() ||
                panelFormulation.Visible == false)
            {
                return;
            }
            // A detached or deleted row cannot be written to, so the amount is then left
            // unchanged.
            if (formulationRow.RowState != DataRowState.Detached && formulationRow.RowState != DataRowState.Deleted)
            {
                // Use the NET-Formulation concentration for the calculation of the batch amount (and for display of total amount)
                var newTotalAmount = TaskController.GetFormulationAmount(TaskController.CombinatoricsParametersForManualRecipe);
                // Clamps the amount to the range -1e20 to 1e20, so an extreme computed value
                // cannot reach the row or the spinner.
                newTotalAmount = Math.Max(newTotalAmount, -1e20);
                newTotalAmount = Math.Min(newTotalAmount, 1e20);
                if (formulationType == FORMULATION_TYPE.Shots)
                {
                    // Shot weight is the shot volume divided by 1000 and then by the shot
                    // fraction. For example, ShotVolume 500 and ShotFraction 2 give 0.25, so an
                    // amount of 4 gives a Volume of 1.
                    double shotWeight = (double)(formulationRow.ShotVolume / 1000 / (double)formulationRow.ShotFraction);
                    formulationRow.Volume = (double)(newTotalAmount * shotWeight);
                }
                else
                {
                    SetSpinTotalAmount(newTotalAmount);
                }
            }
        }

        /// <summary>
        /// Picks a rounded step of 1, 2, 5 or 10 times a power of ten for a value, aiming at about
        /// a fiftieth of it, but never below minimumInterval or 0.0001.
        /// </summary>
        private static double CalcInterval(double value, double minimumInterval)
        {
            double interval = Math.Max(value / 50, minimumInterval);
            // The cast truncates toward zero. For example, value 1000 gives interval 20, Log10
            // about 1.30, exponent 0 and factor 1, so the scaled 20 falls in the last branch and
            // the result is 10. Value 25 with a small minimum gives 0.5, Log10 about -0.30
            // truncates to 0, exponent -1 and factor 0.1, so the scaled 5 maps to 5 and the result
            // is 0.5.
            int exponent = (int)Math.Log10(interval) - 1;
            double decimalFactor = Math.Pow(10, exponent);
            double formatedInterval = interval / decimalFactor;
            if (formatedInterval >= 1 && formatedInterval <= 1.5)
            {
                formatedInterval = 1;
            }
            else if (formatedInterval > 1.5 && formatedInterval < 3.5)
            {
                formatedInterval = 2;
            }
            else if (formatedInterval < 8)
            {
                formatedInterval = 5;
            }
            else
            {
                formatedInterval = 10;
            }
            // The 0.0001 floor keeps the returned step positive and not tiny, whatever the
            // rounding above produced.
            return Math.Max(formatedInterval * decimalFactor, 0.0001);
        }

        /// <summary>
        /// Accepts every value, so controls bound through this validator never block focus changes.
        /// </summary>
        private void customValidatorBinderNoChange_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
        }

        /// <summary>
        /// Leaving the recipe grid recomputes the batch amount, so pending concentration edits are
        /// reflected in the total.
        /// </summary>
        private void gridViewRecipe_LostFocus(object sender, EventArgs e)
        {
            SetAmountToSumOfFormulationConcentration();
        }

        /// <summary>
        /// Stores the checkbox state in the per-user settings, so the choice persists beyond this
        /// dialog.
        /// </summary>
        private void checkAutoRecalculate_CheckedChanged(object sender, EventArgs e)
        {
            UserSettings.Instance.AutoRecalculate = this.checkAutoRecalculate.Checked;
        }

        /// <summary>
        /// Applies the value of the focused recipe cell to its ingredient row. It keeps each
        /// absolute column and its matching delta column consistent with the stored physical
        /// sample's solid recipe, updates the working physical sample in solid recipe entry mode,
        /// and recomputes the amount when the concentration changes.
        /// </summary>
        private void repositoryItemSpinEdit_Leave(object sender, EventArgs e)
        {
            // Guards against re-entry, because writing row values below can raise further edit
            // events that land here again.
            if (this.withinEditValueChange)
            {
                return;
            }
            this.withinEditValueChange = true;
            // Marks the manual recipe as edited by the user before any value is written.
            TaskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;
            int focusedRowHandle = gridViewRecipe.FocusedRowHandle;
            GridColumn focusedColumn = gridViewRecipe.FocusedColumn;

            double value; // new concentration value
            // The handler can also receive cell-value-changed arguments; the new value is then
            // taken from them rather than from the spin editor that sent the event.
            if (e is DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs cellValueChangedEventArgs)
            {
                value = (double)cellValueChangedEventArgs.Value;
            }
            else
            {
                value = ((SnapSpinEdit)sender).DoubleValue;
            }

            if (focusedRowHandle != int.MinValue/*FocusedRowHandle can be -2147483648 when the solid amount is accessed by ESC in the recipe percent value*/)
            {
                var ingredientRow = this.gridViewRecipe.GetDataRow(focusedRowHandle) as CombinatoricsParametersDS.IngredientRow;
                if (ingredientRow != null && ingredientRow.RowState != DataRowState.Deleted)
                {
                    // Delta columns exist only in some dataset layouts, so the cross-update
                    // between absolute and delta values runs only when the table has
                    // DeltaFormulation.
                    if (ingredientRow.Table.Columns.Contains("DeltaFormulation"))
                    {
                        var physicalSampleSolidRecipeRow = this.GetPhysicalSampleSolidRecipeRow(ingredientRow.Ingredient_OID);
                        // With no stored solid recipe row for this ingredient, both originals stay
                        // 0, so each delta equals the absolute value and the reverse.
                        var originalConc = 0.0;
                        var originalFormulationConc = 0.0;

                        if (physicalSampleSolidRecipeRow != null)
                        {
                            originalConc = physicalSampleSolidRecipeRow.Concentration;
                            originalFormulationConc = physicalSampleSolidRecipeRow.FormulationConcentration;
                        }
                        // Each delta is the new value minus the stored original. For example, an
                        // original concentration of 10 edited to 12 stores DeltaConc 2, while
                        // entering a DeltaConc of -3 sets fixConc to 7.
                        if (focusedColumn == colFormulationConcentration)
                            ingredientRow["DeltaFormulation"] = value - originalFormulationConc;

                        if (focusedColumn == colConcentration)
                            ingredientRow["DeltaConc"] = value - originalConc;

                        if (focusedColumn == colDeltaFormulation)
                            ingredientRow.FormulationConcentration = originalFormulationConc + value;

                        if (focusedColumn == colDeltaConc)
                            ingredientRow.fixConc = originalConc + value;
                    }

                    if (TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_RECIPE_ENTRY)
                    {
                        UpdatePhysicalSample(focusedColumn, ingredientRow, value);
                    }

                    // A concentration edit also becomes the formulation concentration, which feeds
                    // the amount recomputation that follows.
                    if (focusedColumn == colConcentration)
                    {
                        ingredientRow.FormulationConcentration = value;
                        SetAmountToSumOfFormulationConcentration();
                    }
                }
            }
            this.withinEditValueChange = false;
        }

        /// <summary>
        /// Copies the edited value into the ingredient column that matches the focused grid column,
        /// then rebuilds the working physical sample. The rebuild runs even when no column matched
        /// or the row is null.
        /// </summary>
        private void UpdatePhysicalSample(GridColumn focusedColumn, 
            CombinatoricsParametersDS.IngredientRow ingredientRow, double value)
        {
            if ((focusedColumn == colFormulationConcentration) && (ingredientRow != null))
            {
                ingredientRow.FormulationConcentration = value;
            }
            else if ((focusedColumn == colPasteInkAmount) && (ingredientRow != null))
            {
                ingredientRow.PasteInkAmount = value;
            }
            else if ((focusedColumn == colHeavyInkAmount) && (ingredientRow != null))
            {
                ingredientRow.HeavyInkAmount = value;
            }
            else if ((focusedColumn == colPRInkAmount) && (ingredientRow != null))
            {
                ingredientRow.PRInkAmount = value;
            }
            this.CalculateWorkingPhysicalSample();
        }

        /// <summary>
        /// Sets the spin editor's lower bound when a cell starts editing. Delta concentration cells
        /// may go as low as the negative of the row's current fixConc; all other cells stop at 0.
        /// </summary>
        private void repositoryItemSpinEditC_Enter(object sender, EventArgs e)
        {
            if (gridViewRecipe.FocusedColumn == colDeltaConc)
            {
                // Kept as the floor when no row can be read. For example, a row with fixConc 30
                // instead gets a minimum of -30.
                decimal minval = -100;
                var focusedRowHandle = gridViewRecipe.FocusedRowHandle;

                if (focusedRowHandle != int.MinValue/*FocusedRowHandle can be -2147483648 when the solid amount is accessed by ESC in the recipe percent value*/)
                {
                    if (this.gridViewRecipe.GetDataRow(focusedRowHandle) is CombinatoricsParametersDS.IngredientRow ingredientRow)
                    {
                        minval = (decimal)(-ingredientRow.fixConc);
                    }
                }
                this.repositoryItemSpinEditC.MinValue = minval;
            }
            else
            {
                this.repositoryItemSpinEditC.MinValue = 0;
            }
        }

        /// <summary>
        /// Routes controller state notifications by key to the matching refresh handler. Each one
        /// is queued onto the UI thread with BeginInvoke when raised from another thread, or called
        /// directly otherwise.
        /// </summary>
        public void State_StateChanged(object sender, StateChangedEventArgs e)
        {
            object[] args1 = { sender, e };
            switch (e.Key)
            {
                case "{1983B2C3-2871-4fd1-8004-F425E5BF2CC5}":
                    if (this.InvokeRequired) { this.BeginInvoke(new EventHandler(this.OnColorantSetChanged), args1); }
                    else { this.OnColorantSetChanged(sender, e); }
                    break;
                case "{ABCD4287-F090-430f-B3EF-B4F138FA59BF}":
                    if (this.InvokeRequired) { this.BeginInvoke(new EventHandler(this.OnTargetChanged), args1); }
                    else { this.OnTargetChanged(sender, e); }
                    break;
                case "{DEAEBDA2-0E48-4158-B25B-6A2A6B49D7FC}":
                    // Backing, spectrum and sample notifications are acted on only in solid recipe
                    // entry or solid spectrum entry mode; in other modes they are ignored.
                    if ((this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_RECIPE_ENTRY) ||
                        (this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_SPECTRUM_ENTRY))
                    {
                        if (this.InvokeRequired) { this.BeginInvoke(new EventHandler(this.OnPhysicalSampleBackingChanged), args1); }
                        else { this.OnPhysicalSampleBackingChanged(sender, e); }
                    }
                    break;
                case "{56266BA9-87FE-474b-B553-42272E2E6B88}":
                    if ((this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_RECIPE_ENTRY) ||
                        (this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_SPECTRUM_ENTRY))
                    {
                        if (this.InvokeRequired) { this.BeginInvoke(new EventHandler(this.OnPhysicalSampleWhiteSpectrumChanged), args1); }
                        else { this.OnPhysicalSampleWhiteSpectrumChanged(sender, e); }
                    }
                    break;
                case "{78FB5B8D-0B24-4fff-A686-57F95E3DD149}":
                    if ((this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_RECIPE_ENTRY) ||
                        (this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_SPECTRUM_ENTRY))
                    {
                        if (this.InvokeRequired) { this.BeginInvoke(new EventHandler(this.OnPhysicalSampleBlackSpectrumChanged), args1); }
                        else { this.OnPhysicalSampleBlackSpectrumChanged(sender, e); }
                    }
                    break;
                case "{02E231C9-CB0A-4f34-9138-3FF4E038B929}":
                    if ((this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_RECIPE_ENTRY) ||
                        (this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_SPECTRUM_ENTRY))
                    {
                        if (this.InvokeRequired) { this.BeginInvoke(new EventHandler(this.OnPhysicalSampleChanged), args1); }
                        else { this.OnPhysicalSampleChanged(sender, e); }
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the manual recipe from the controller's combinatorics parameters and the
        /// working physical sample. It also takes the starting snapshots and rebinds the recipe
        /// grid and the ingredient source tabs.
        /// </summary>
        private void OnColorantSetChanged(object sender, EventArgs e)
        {
            // BeginUpdate and EndUpdate bracket the rebinding, so the form redraws once at the
            // end.
            this.BeginUpdate();
            TaskController.CombinatoricsParametersForManualRecipe.Set((CombinatoricsParametersDS)TaskController.CombinatoricsParameters);

            sampleAtBeginningCopy = new SampleBO();
            // Snapshots of the sample and formulation parameters as they are when the colorant set
            // changes, kept for later use by the dialog.
            formulationsParametersAtBeginning = new FormulationParametersBO((FormulationParametersDS)TaskController.FormulationParameters);

            SampleBO workingSample = new SampleBO();
            if (TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SOLID_RECIPE_ENTRY)
            {
                workingSample.Set((SampleDS)TaskController.WorkingPhysicalSample);
                sampleAtBeginning = TaskController.PhysicalSample;
                sampleAtBeginningCopy.Set((SampleDS)TaskController.WorkingPhysicalSample);
            }
            else 
            {
                // This rebuild supports only solid recipe entry; any other mode throws before the
                // grid is touched.
                throw new ArgumentOutOfRangeException("ManualRecipeMode",
                    this.TaskController.ManualRecipeMode, "Wrong mode");
            }

            // A sample with solid recipe rows seeds the ingredients from that recipe; otherwise
            // the recipe starts empty.
            if (workingSample.SolidRecipe.Count > 0)
            {
                TaskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(
                    industryType, workingSample, 
                    TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
            }
            else
            {

                TaskController.CombinatoricsParametersForManualRecipe.InitWithRecipe(
                industryType, null, TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
            }

            // The XML dump is built only when debug logging is on, because serializing the dataset
            // costs time.
            if (Log?.IsDebugEnabled == true)
            {
                var ms = new MemoryStream();
                this.TaskController.CombinatoricsParametersForManualRecipe.WriteXml(ms);
                Log?.Debug(System.Text.Encoding.ASCII.GetString(ms.ToArray()));
            }

            this.gridControlRecipe.DataSource = this.TaskController.CombinatoricsParametersForManualRecipe.Ingredient;

            // Filters the grid so only ingredients with InCalculation set to true are shown.
            this.colInCalculation.FilterInfo = new ColumnFilterInfo(ColumnFilterType.Value, null,
                "[InCalculation] = true", "[InCalculation] = true");
            this.gridViewRecipe.ApplyColumnsFilter();

            this.controlBindersAdditives.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlBWEffects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlColorants.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlLeftovers.Dock = System.Windows.Forms.DockStyle.Fill;

            this.controlBindersAdditives.IsManualRecipeColorantSelection = true;
            this.controlBWEffects.IsManualRecipeColorantSelection = true;
            this.controlColorants.IsManualRecipeColorantSelection = true;
            this.controlLeftovers.IsManualRecipeColorantSelection = true;

            // Tab pages are removed and added back only for the ingredient groups present in the
            // manual recipe.
            this.tabControlIngredientSource.TabPages.Clear();

            foreach (var ingredientGroupRow in TaskController.CombinatoricsParametersForManualRecipe.IngredientGroup)
            {
                // Group IDs 0 and 1 map to the binder and additive tab, 2 and 4 to the black and
                // white effects tab, 3 to colorants and 5 to leftovers; any other ID adds no tab.
                switch (ingredientGroupRow.IngredientGroupID)
                {
                    case 0: // Binder
                    case 1: // Additives
                        // These flags are only ever set to true in this method, never reset, so a
                        // tab shown after an earlier call is added again on a later one.
                        this.tabBindersAdditivesDone = true;
                        break;
                    case 2: // BWeffects
                    case 4: // Special Effects
                        this.tabBlackWhiteEffectsDone = true;
                        break;
                    case 3: // Colorants
                        this.tabColorantsDone = true;
                        break;
                    case 5: // Leftover
                        this.tabLeftoversDone = true;
                        break;
                }
            }

            if (this.tabBindersAdditivesDone)
            {
                this.tabControlIngredientSource.TabPages.Add(tabBindersAdditives);
                this.controlBindersAdditives.RecipeWizardMode = TaskController.RecipeWizardMode;
                this.controlBindersAdditives.DataSource = this.TaskController.CombinatoricsParametersForManualRecipe;
            }

            if (this.tabBlackWhiteEffectsDone)
            {
                this.tabControlIngredientSource.TabPages.Add(tabBlackWhiteEffects);
                this.controlBWEffects.RecipeWizardMode = TaskController.RecipeWizardMode;
                this.controlBWEffects.DataSource = this.TaskController.CombinatoricsParametersForManualRecipe;
            }

            if (this.tabColorantsDone)
            {
                this.tabControlIngredientSource.TabPages.Add(tabColorants);
                this.controlColorants.RecipeWizardMode = TaskController.RecipeWizardMode;
                this.controlColorants.DataSource = this.TaskController.CombinatoricsParametersForManualRecipe;
            }

            if (this.tabLeftoversDone)
            {
                this.tabControlIngredientSource.TabPages.Add(tabLeftovers);
                this.controlLeftovers.RecipeWizardMode = TaskController.RecipeWizardMode;
                this.controlLeftovers.DataSource = this.TaskController.CombinatoricsParametersForManualRecipe;
            }

            // The colorants tab is preferred as the initial selection; otherwise the first added
            // tab is selected.
            if (this.tabColorantsDone)
            {
                this.tabControlIngredientSource.SelectedTabPage = this.tabColorants;
            }
            else
            {
                tabControlIngredientSource.SelectedTabPageIndex = 0;
            }

            this.EndUpdate();
            // Formulation type setup runs after EndUpdate, on the freshly bound recipe.
            InitFormulationType();

            // Baseline copies of the manual recipe and its formulation amount, taken after
            // everything above is initialized.
            this.cpAtBeginning = new CombinatoricsParametersBO((CombinatoricsParametersDS)TaskController.CombinatoricsParametersForManualRecipe);
            this.totalAmountAtBeginning = TaskController.GetFormulationAmount(TaskController.CombinatoricsParametersForManualRecipe);
        }

        /// <summary>
        /// Reacts only to changes of the InCalculation column.
        /// </summary>
        private void Ingredient_ColumnChanged(object sender, DataColumnChangeEventArgs columnChangeEventArgs)
        {
            if (columnChangeEventArgs.Column != TaskController.CombinatoricsParametersForManualRecipe.Ingredient.InCalculationColumn)
            {
                return;
            }
            switch (this.TaskController.ManualRecipeMode)
            {
                case MANUAL_RECIPE_INPUT_MODE.SOLID_SPECTRUM_ENTRY:
                    // In solid spectrum entry mode, switching an ingredient into the calculation
                    // after loading reaches phase 2 marks the recipe as manually changed.
                    // Switching one out, and changes in the other modes, leave the flag alone.
                    if (this.loadingPhase > 1 && (bool)columnChangeEventArgs.ProposedValue)
                    {
                        TaskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;
                    }
                    break;
                case MANUAL_RECIPE_INPUT_MODE.SOLID_RECIPE_ENTRY:
                    break;
                case MANUAL_RECIPE_INPUT_MODE.CMYKLCPAST_SOLID:
                    break;
            }
        }

        /// <summary>
        /// Reads the thickness before Clear, then fills the newly added row with it and with the
        /// white spectrum's L, a, b, C and h. The technology comes from the backing and
        /// falls back to colorant when none is set.
        /// </summary>
        private void OnPhysicalSampleWhiteSpectrumChanged(object sender, EventArgs e)
        {
            Log?.Debug("Enter InkPhysicalSampleEditor.OnPhysicalSampleWhiteSpectrumChanged");

            var workingSample = this.TaskController.WorkingPhysicalSample;
            // Sample[0] must exist here, since its thickness is read before the dataset is
            // cleared.
            var workingsSampleThickness = workingSample.Sample[0].Thickness;
            workingSample.Clear();
            var workingSampleRow = workingSample.AddEmptySampleRow(SAMPLE_TYPE.SOLIDSPECTRUM);
            // A backing without a technology value gives the diffuse scatterer technology.
            int workingSampleTechnology = this.TaskController.WorkingPhysicalSampleBacking.Sample[0].IsTechnologyNull() ? 
                (int)SAMPLE_TECHNOLOGY.Diffuse_scatterer : this.TaskController.WorkingPhysicalSampleBacking.Sample[0].Technology;
            workingSampleRow.Technology = workingSampleTechnology;
            workingSampleRow.Thickness = workingsSampleThickness;
            workingSampleRow.L = this.TaskController.WorkingPhysicalSampleWhiteSpectrum.Spectrum[0].L;
            workingSampleRow.a = this.TaskController.WorkingPhysicalSampleWhiteSpectrum.Spectrum[0].a;
            workingSampleRow.b = this.TaskController.WorkingPhysicalSampleWhiteSpectrum.Spectrum[0].b;
            workingSampleRow.C = this.TaskController.WorkingPhysicalSampleWhiteSpectrum.Spectrum[0].C;
            workingSampleRow.h = this.TaskController.WorkingPhysicalSampleWhiteSpectrum.Spectrum[0].h;

            // Attaches the white spectrum to the working sample as its over-white spectrum.
            workingSample.SetOverWhiteSpectrum(this.TaskController.WorkingPhysicalSampleWhiteSpectrum, 0);
        }

        private void OnPhysicalSampleBlackSpectrumChanged(object sender, EventArgs e)
        {
            Log?.Debug("Enter InkPhysicalSampleEditor.OnPhysicalSampleBlackSpectrumChanged");

            // Attaches the black spectrum only if the working sample has none yet, so an existing
            // over-black spectrum is kept.
            if (this.TaskController.WorkingPhysicalSample.NumberOfOverBlackSpectras == 0)
            {
                // The spectrum is linked to the first spectrum row of the first sample, so that
                // row must already exist.
                this.TaskController.WorkingPhysicalSample.SetOverBlackSpectrum(
                    this.TaskController.WorkingPhysicalSampleBlackSpectrum,
                    this.TaskController.WorkingPhysicalSample.Sample[0].GetSample_SpectrumRows()[0]);
            }
        }

        /// <summary>
        /// Refreshes the preview's physical sample spectra and, while loadingPhase is 0, shows the
        /// sample thickness in the user's unit.
        /// </summary>
        private void OnPhysicalSampleChanged(object sender, EventArgs e)
        {
            Log?.Debug("Enter InkPhysicalSampleEditor.OnPhysicalSampleChanged");

            // BeginInit and EndInit bracket the changes, so the preview updates once.
            this.shadePreview1.BeginInit();
            if (this.TaskController.WorkingPhysicalSample != null &&
                this.TaskController.WorkingPhysicalSample.Sample.Count > 0)
            {
                var OPlength = this.TaskController.WorkingPhysicalSample.NumberOfOverWhiteSpectras;
                var OPBlackLength = this.TaskController.WorkingPhysicalSample.NumberOfOverBlackSpectras;

                // With only over-white spectra, the white spectrum fills both preview slots. With
                // no over-white spectra at all, both slots keep their previous values.
                if (OPlength > 0 && OPBlackLength == 0)
                {
                    this.shadePreview1.OverWhiteSpectraPhysicalSample = this.TaskController.WorkingPhysicalSample.OverWhiteSpectrum;
                    this.shadePreview1.OverBlackSpectraPhysicalSample = this.TaskController.WorkingPhysicalSample.OverWhiteSpectrum;// Bug#2538 - hardcoding only white spectrum
                }
                else
                    if (OPlength > 0 && OPBlackLength > 0)
                    {
                        this.shadePreview1.OverWhiteSpectraPhysicalSample = this.TaskController.WorkingPhysicalSample.OverWhiteSpectrum;
                        this.shadePreview1.OverBlackSpectraPhysicalSample = this.TaskController.WorkingPhysicalSample.OverBlackSpectrum;
                    }

                if (this.loadingPhase == 0)
                {
                    THICKNESS_UNIT thicknessUnit = TaskController.GetThicknessUnit();
                    // Sample thickness is held in millimetres and converted into the configured
                    // display unit.
                    double thickness = ThicknessUnit.ThicknessFromMillimeter(
                        this.TaskController.WorkingPhysicalSample.Sample[0].Thickness, thicknessUnit);
                    this.textEditThickness.EditValue = thickness;
                    var displayUnit = ThicknessUnit.FromEnumOrDefault(thicknessUnit);
                    this.labelThicknessUnit.Text = displayUnit.DisplayNameShort;
                }
            }
            else
            {
                // With no working sample, or one without rows, both physical sample slots of the
                // preview are cleared.
                this.shadePreview1.OverWhiteSpectraPhysicalSample = null;
                this.shadePreview1.OverBlackSpectraPhysicalSample = null;
            }

            this.shadePreview1.EndInit();
        }

        /// <summary>
        /// Shows the backing name and its spectra in the preview. A missing or empty backing leaves
        /// the label and the preview slots unchanged.
        /// </summary>
        private void OnPhysicalSampleBackingChanged(object sender, EventArgs e)
        {
            Log?.Debug("Enter PhysicalSampleControl.OnPhysicalSampleBackingChanged");
            this.shadePreview1.BeginInit();
            if (this.TaskController.WorkingPhysicalSampleBacking != null &&
                this.TaskController.WorkingPhysicalSampleBacking.Sample.Count > 0)
            {
                this.labelBackingName.Text = this.TaskController.WorkingPhysicalSampleBacking.Sample[0].Name;

                var len = this.TaskController.WorkingPhysicalSampleBacking.NumberOfOverWhiteSpectras;
                var blackLen = this.TaskController.WorkingPhysicalSampleBacking.NumberOfOverBlackSpectras;

                // Same rule as for the sample: white only fills both slots, both present fills
                // each slot with its own spectrum, and no white clears both.
                if (len > 0 && blackLen == 0)
                {
                    this.shadePreview1.BackingWhite = this.TaskController.WorkingPhysicalSampleBacking.OverWhiteSpectrum;
                    this.shadePreview1.BackingBlack = this.TaskController.WorkingPhysicalSampleBacking.OverWhiteSpectrum;// Hardcoding as white
                }
                else if (len > 0 && blackLen > 0)
                {
                    this.shadePreview1.BackingWhite = this.TaskController.WorkingPhysicalSampleBacking.OverWhiteSpectrum;
                    this.shadePreview1.BackingBlack = this.TaskController.WorkingPhysicalSampleBacking.OverBlackSpectrum;
                }
                else
                {
                    this.shadePreview1.BackingWhite = null;
                    this.shadePreview1.BackingBlack = null;
                }
            }
            this.shadePreview1.EndInit();
        }

        /// <summary>
        /// Shows the corrected target's spectra as the preview standard. Does nothing when there is
        /// no corrected target or it has no rows.
        /// </summary>
        private void OnTargetChanged(object sender, EventArgs e)
        {
            if (this.TaskController.TargetCorrected != null &&
                this.TaskController.TargetCorrected.Sample.Count > 0)
            {
                this.shadePreview1.BeginInit();
                var OPlength = this.TaskController.TargetCorrected.NumberOfOverWhiteSpectras;
                var OPBlackLength = this.TaskController.TargetCorrected.NumberOfOverBlackSpectras;

                if (OPlength > 0 && OPBlackLength == 0)
                {
                    this.shadePreview1.OverWhiteSpectraStandard = this.TaskController.TargetCorrected.OverWhiteSpectrum;
                    this.shadePreview1.OverBlackSpectraStandard = this.TaskController.TargetCorrected.OverWhiteSpectrum; // Hardcoding as white
                }
                else if ((OPlength > 0) && (OPBlackLength > 0))
                {
                    this.shadePreview1.OverWhiteSpectraStandard = this.TaskController.TargetCorrected.OverWhiteSpectrum;
                    this.shadePreview1.OverBlackSpectraStandard = this.TaskController.TargetCorrected.OverBlackSpectrum;
                }
                else
                {
                    this.shadePreview1.OverWhiteSpectraStandard = null;
                    this.shadePreview1.OverBlackSpectraStandard = null;
                }
                this.shadePreview1.EndInit();

                // The spectra come from the corrected target, but while loadingPhase is 0 the
                // thickness shown is read from Target, converted from millimetres.
                if (this.loadingPhase == 0)
                {
                    THICKNESS_UNIT thicknessUnit = TaskController.GetThicknessUnit();
                    double thickness = ThicknessUnit.ThicknessFromMillimeter(
                        this.TaskController.Target.Sample[0].Thickness, thicknessUnit);
                    this.textEditThickness.EditValue = thickness;
                    var displayUnit = ThicknessUnit.FromEnumOrDefault(thicknessUnit);
                    this.labelThicknessUnit.Text = displayUnit.DisplayNameShort;
                }
            }
        }

        /// <summary>
        /// Before closing, the manual recipe is copied to the standard only when the controller
        /// reports the standard as equal to the manual recipe.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            if (TaskController.StandardIsEqualToManual)
            {
                CopyManualToStandard();
            }
            Close();
        }

        /// <summary>
        /// Copies the predicted manual recipe into both the standard and the target. Runs only when
        /// at least one ingredient is in the calculation.
        /// </summary>
        private void CopyManualToStandard()
        {
            if (TaskController.CombinatoricsParametersForManualRecipe.InCalculationFlagCount() > 0)
            {
                bool wait = false;
                // Predicts with wait set to false; the predicted recipe is then merged into a new
                // sample.
                TaskController.PredictSpectrum(wait);
                var tempRecipe = new SampleBO();
                tempRecipe.Merge(TaskController.PredictedRecipe);
                tempRecipe.SolidRecipe.Clear(); //required if we have both recipe entry and target lab
                // The same recipe-free sample becomes both the standard and the target.
                TaskController.Standard.Set(tempRecipe,true);
                TaskController.SetTarget(tempRecipe,true);
                // Predicts a second time after the target has been replaced, and then notifies the
                // recipe result control through its state change handler.
                TaskController.PredictSpectrum(wait);
                TaskController.RecipeResultControl.State_StateChanged(this,new StateChangedEventArgs("{855B565A-14E4-4e21-8728-404BEB1EDF4C}"));
            }
        }
    }
}
