/*
 * Lets a user type an ink recipe by hand in a grid and keeps that recipe scaled, checked and
 * predicted while they edit. Grid edits change the manual recipe parameters held by the task
 * controller. Scaling writes the amount from the amount spin edit into the formulation parameters
 * and recalculates the batch. IsValid first runs automatic scaling and then the form's validators.
 * PredictRecipe then recomputes solids and batch, predicts the spectrum and refreshes the
 * predicted recipe. The remaining methods save and restore fixed flags, undo every change from
 * stored snapshots, copy the manual result into the standard and show concentration-limit
 * warnings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Ui.Validators;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public partial class InkManualRecipeInputForm : RootForm2
    {
        #region Fields


        #endregion

        /// <summary>
        /// Makes the concentrations add up to 100 by giving one row whatever the other rows leave.
        /// With rows at 20 and 30 plus one free row, the free row gets 100 - 50 = 50. The grid's
        /// total summary is refreshed on every call, even when nothing is rebalanced.
        /// </summary>
        private void ScaleOneRow()
        {
            // The && terms bind tighter than ||, so any grid with rows passes this check whatever
            // the mode is.
            if (gridViewRecipe.RowCount > 0
             || taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.ButtonFormulation
             && taskController.FormulationParameters.FormulationParameter[0].IsNotABatchCorrection()
             && !taskController.FormulationParameters.FormulationParameter[0].IsPHR)
            {
                // Despite its name, this is the row at grid position 0.
                var lastRow = gridViewRecipe.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow;

                // Remembers the first row that is not fixed and counts all such rows. The count
                // decides below whether a single free row exists.
                CombinatoricsParametersDS.IngredientRow unlockedRow = null;
                int countUnlockedRows = 0;
                for (int i = 0; i < gridViewRecipe.RowCount; i++)
                {
                    var row = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                    if (row != null
                        && !row.fix)
                    {
                        countUnlockedRows++;
                        if (unlockedRow == null)
                        {
                            unlockedRow = row;
                        }
                    }
                }

                if (lastRow != null)
                {
                    // Rebalancing runs only if the first grid row is free or exactly one row is
                    // free. With two free rows where the first row is fixed, nothing changes.
                    if (!lastRow.fix
                        || countUnlockedRows == 1)
                    {
                        // Uses the first grid row as the target when the loop found no free row.
                        if (unlockedRow == null)
                        {
                            unlockedRow = lastRow;
                        }

                        double sumFixedConcentration = 0.0;
                        // Adds up the fixConc of every row except the target. Other free rows
                        // count as fixed here.
                        for (int i = 0; i < gridViewRecipe.RowCount; i++)
                        {
                            var row = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                            if (row != null
                                && row != unlockedRow)
                            {
                                sumFixedConcentration += row.fixConc;
                            }
                        }
                        // Clamps the sum so the target never goes negative. With others summing to
                        // 120, the sum becomes 100 and the target gets 0.
                        if (sumFixedConcentration > 100)
                        {
                            sumFixedConcentration = 100.0;
                        }
                        unlockedRow.fixConc = 100.0 - sumFixedConcentration;
                    }
                }
            }
            gridViewRecipe.UpdateTotalSummary();
        }

        /// <summary>
        /// Reads a row's amount in the unit chosen by amountType, so the value depends on the
        /// amount type currently selected. A null row reads as 0.
        /// </summary>
        private double GetFormulationAmountByIndustry(CombinatoricsParametersDS.IngredientRow row)
        {
            if (row == null)
            {
                return 0;
            }
            return row.GetAmount(this.amountType.Enum);
        }

        /// <summary>
        /// Writes the amount in the unit chosen by amountType. A null row is ignored.
        /// </summary>
        private void SetFormulationAmountByIndustry(CombinatoricsParametersDS.IngredientRow row, double amount)
        {
            if (row == null)
            {
                return;
            }
            row.SetAmount(amount, this.amountType.Enum);
        }

        /// <summary>
        /// Compares two grid hit infos field by field on location flags, validity, row handle and
        /// column. Returns false if either side is null, even when both are null.
        /// </summary>
        private static bool Equals(DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo1, DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo2)
        {
            if (hitInfo1 == null || hitInfo2 == null)
            {
                return false;
            }
            if (hitInfo1.InColumn != hitInfo2.InColumn)
            {
                return false;
            }
            if (hitInfo1.InFilterPanel != hitInfo2.InFilterPanel)
            {
                return false;
            }
            if (hitInfo1.InGroupColumn != hitInfo2.InGroupColumn)
            {
                return false;
            }
            if (hitInfo1.InGroupPanel != hitInfo2.InGroupPanel)
            {
                return false;
            }
            if (hitInfo1.InRow != hitInfo2.InRow)
            {
                return false;
            }
            if (hitInfo1.InRowCell != hitInfo2.InRowCell)
            {
                return false;
            }
            if (hitInfo1.IsValid != hitInfo2.IsValid)
            {
                return false;
            }
            if (hitInfo1.RowHandle != hitInfo2.RowHandle)
            {
                return false;
            }
            if (hitInfo1.Column != hitInfo2.Column)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves each row's fix and FixFormulationConcentration flags, then locks every row that is
        /// in the calculation. Call RestoreFixedFlags afterwards to undo this. Calling this twice
        /// before a restore would overwrite the saved flags with the locked ones.
        /// </summary>
        private void RememberAndSetAllFixed()
        {
            fixedFlagsRememberer.Clear();
            for (int i = 0; i < gridViewRecipe.DataRowCount; i++)
            {
                var ingredientRow = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                if (ingredientRow != null)
                {
                    // Index 0 holds fix and index 1 holds FixFormulationConcentration. A null
                    // FixFormulationConcentration is stored as false. The dictionary key is the
                    // row object itself.
                    fixedFlagsRememberer.Add(ingredientRow, new bool[]
                        {
                            ingredientRow.fix,
                            ingredientRow.IsFixFormulationConcentrationNull() ? false : ingredientRow.FixFormulationConcentration
                        });

                    if (ingredientRow.InCalculation)
                    {
                        ingredientRow.fix = true;
                        ingredientRow.FixFormulationConcentration = true;
                    }
                }
            }

        }

        /// <summary>
        /// Puts the saved flags back only on rows that are still in the calculation and were saved
        /// by RememberAndSetAllFixed. It then copies the flags onto the matching solid recipe rows
        /// of the predicted recipe.
        /// </summary>
        private void RestoreFixedFlags()
        {
            for (int i = 0; i < gridViewRecipe.DataRowCount; i++)
            {
                var ingredientRow = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;

                if (ingredientRow != null
                    && ingredientRow.InCalculation
                    && fixedFlagsRememberer.ContainsKey(ingredientRow))
                {
                    ingredientRow.fix = fixedFlagsRememberer[ingredientRow][0];
                    ingredientRow.FixFormulationConcentration = fixedFlagsRememberer[ingredientRow][1];

                    var ingredientOid = ingredientRow.Ingredient_OID;
                    // Matches predicted solid recipe rows by Ingredient_OID and skips deleted
                    // rows, because reading fields of a deleted DataRow throws.
                    foreach (SampleDS.SolidRecipeRow solidRecipeRow in this.taskController.PredictedRecipe.SolidRecipe)
                    {
                        if (solidRecipeRow.RowState != System.Data.DataRowState.Deleted
                            && solidRecipeRow.Ingredient_OID == ingredientOid)
                        {
                            // A null fix or FixFormulationConcentration on the ingredient row
                            // counts as false on the solid recipe row.
                            solidRecipeRow.IsFixed = !ingredientRow.IsfixNull() && ingredientRow.fix;
                            solidRecipeRow.FixFormulationConcentration = !ingredientRow.IsFixFormulationConcentrationNull()
                                                                          && ingredientRow.FixFormulationConcentration;
                        }
                    }
                }
            }
            // Listeners of the predicted recipe and the grid only see the restored flags after
            // this event and the data source refresh.
            this.taskController.PredictedRecipe.FireChangedEvent();
            this.gridViewRecipe.GridControl.RefreshDataSource();
        }

        /// <summary>
        /// Recalculates the manual recipe and predicts its spectrum. Returns false without
        /// predicting if the predict button is disabled or hidden or a validator fails.
        /// </summary>
        private bool PredictRecipe()
        {
            // Builds a temporary sample from the manual parameters and the entered thickness. The
            // formulation amount becomes the weight before solids and batch are calculated, and
            // the result is loaded back into the manual recipe parameters.
            var formulation = new Formulation(this.taskController.ColorantSet);
            var sampleBO = new SampleBO();
            this.taskController.CombinatoricsParametersForManualRecipe.ToSampleBo(sampleBO,
                                                                         this.taskController.FormulationParameters,
                                                                         this.taskController.ColorantSet,
                                                                         this.taskController.CalculationParameters.CalculationParameters[0].Volumetric);
            sampleBO.Sample[0].Thickness = GetThicknessFromInput();

            var amount = this.taskController.GetFormulationAmount(this.taskController.CombinatoricsParametersForManualRecipe);
            this.taskController.FormulationParameters.FormulationParameter[0].SetWeight(amount);
            formulation.CalculateSolids(sampleBO, this.taskController.FormulationParameters, this.taskController.CalculationParameters.CalculationParameters[0].Volumetric);
            formulation.CalculateBatch(sampleBO, this.taskController.FormulationParameters, this.taskController.CalculationParameters.CalculationParameters[0].Volumetric);
            this.taskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(industryType,
                                                                            sampleBO,
                                                                            this.taskController.CalculationParameters.CalculationParameters[0].Volumetric);

            // The manual recipe parameters have already been recalculated at this point, even on
            // the paths that return false.
            if (buttonPredict.Enabled == false
               || buttonPredict.Visible == false)
            {
                return false;
            }

            // IsValid also runs automatic scaling, so the data can change again here.
            if (!IsValid())
            {
                return false;
            }

            var cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            // Saves the focused cell so it can be restored after the grid update below.
            var handle = gridViewRecipe.FocusedRowHandle;
            var column = gridViewRecipe.FocusedColumn;
            BeginUpdate();
            CollectInstrumentCorrectionAndName();
            CopyAmountToFormulation();
            try
            {
                // Puts the manual recipe text on the clipboard. A clipboard failure is only logged
                // and does not stop the prediction.
                Clipboard.SetDataObject(this.taskController.CombinatoricsParametersForManualRecipe.ToString(), true);
            }
            catch (Exception e)
            {
                Log?.Error(e.Message);
            }
            this.taskController.PredictSpectrum(true);
            // For a batch correction in formulation mode, the batch addition is computed against
            // the physical sample once the prediction is done.
            if (this.taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.ButtonFormulation
                && this.taskController.FormulationParameters.FormulationParameter[0].IsABatchCorrection())
            {
                formulation.CalculateBatchAddition(this.taskController.PhysicalSample,
                                                          this.taskController.PredictedRecipe,
                                                          this.taskController.FormulationParameters);
                this.taskController.PredictedRecipe.FireChangedEvent();
            }

            EndUpdate();
            gridViewRecipe.FocusedRowHandle = handle;
            gridViewRecipe.FocusedColumn = column;
            this.Cursor = cursor;
            // Copies the comment from the snapshot copy of the starting sample onto the newly
            // predicted recipe.
            this.taskController.PredictedRecipe.CopyComment(this.sampleAtBeginningCopy);
            UpdateAfterPredictedRecipeChange();
            return true;
        }

        public SampleDS.SolidRecipeRow GetPhysicalSampleSolidRecipeRow(Guid ingredientOid)
        {
            return this.taskController.PhysicalSample.GetSolidRecipeRow(ingredientOid);
        }

        /// <summary>
        /// Scales without running validators, which keeps IsValid → AutomaticScale → Scale from
        /// calling IsValid again.
        /// </summary>
        private void AutomaticScale()
        {
            if (checkEditAutoScale.Checked)
            {
                Scale(false);
            }
        }

        /// <summary>
        /// Checks <see cref="predictedValueHasChanged"/>. Shall only called after an event of XtraGrid.
        /// Will not be called when event of UI is coded. (e.g. for fix-checkbox. In that case an other mechanism is used)
        /// </summary>
        private void AutomaticPredict()
        {
            // The flag is cleared only when the prediction really ran. After a refused prediction,
            // the next grid event tries again.
            if (this.predictedValueHasChanged
                && this.checkAutoRecalculate.Visible
                && this.checkAutoRecalculate.Enabled
                && this.checkAutoRecalculate.Checked)
            {
                if (PredictRecipe())
                {
                    this.predictedValueHasChanged = false;
                }
            }
        }

        /// <summary>
        /// Writes the spin edit amount into the formulation parameters and recalculates the batch.
        /// With updateValidators set, it validates and skips the amount and delta updates if
        /// validation fails.
        /// </summary>
        private void Scale(bool updateValidators)
        {
            var amount = (double)this.spinEditAmount.Value;
            // for other and batch: Scale based on the defaults for waterbased ink
            this.taskController.FormulationParameters.FormulationParameter[0].SetAmountBasedOnSolidRecipe(amount, amount, amount, amount);
            // When ScaleSolidsOnly reports false, the batch is not recalculated. Only validation
            // may run.
            if (!this.taskController.CombinatoricsParametersForManualRecipe.ScaleSolidsOnly())
            {
                if (updateValidators)
                {
                    IsValid();
                }
                return;
            }

            var formulation = new Formulation(this.taskController.ColorantSet);
            formulation.CalculateBatch(this.taskController.CombinatoricsParametersForManualRecipe,
                                       this.taskController.FormulationParameters,
                                       this.taskController.CalculationParameters.CalculationParameters[0].Volumetric);
            // The grid shows the recalculated values only after RefreshData.
            gridViewRecipe.RefreshData();

            if (updateValidators && !IsValid())
            {
                return;
            }

            UpdateSpinEditAmount();
            UpdateDeltaValues();
        }

        /// <summary>
        /// Rolls the form back to the snapshots it holds. This covers the formulation parameters,
        /// starting sample, manual parameters, recipe list, recipe summary and focused summary row.
        /// </summary>
        private void UndoChanges()
        {
            // The formulation parameters are replaced in the task controller state with a copy of
            // the stored ones, so later edits do not change the snapshot.
            this.taskController.State["{9F2855BE-2D10-4c77-A191-1AC1A364C5D6}"] = new FormulationParametersBO(this.formulationsParametersAtBeginning);
            this.sampleAtBeginning.Set(this.sampleAtBeginningCopy);
            // The restored sample gets fresh GUIDs after being set from its copy.
            this.sampleAtBeginning.CreateNewGuids();
            this.taskController.CombinatoricsParametersForManualRecipe.Set(this.cpAtBeginning);
            // A null FixFormulationConcentration shows as unchecked.
            this.checkEditFixFormulationConcentrationSummary.Checked = this.taskController.FormulationParameters.FormulationParameter[0].IsFixFormulationConcentrationNull()
                                                                      ? false
                                                                      : this.taskController.FormulationParameters.FormulationParameter[0].FixFormulationConcentration;
            UpdateSpinEditAmount();
            InitFormulationType();

            // restore piece of backend-state
            this.taskController.RecipeList.Set(recipeListAtBeginning);
            this.taskController.RecipeSummary.Set(recipeSummaryAtBeginning);

            // A stored focus of 0 or below leaves the summary grid's focus where it is.
            if (focuesRecipeSummaryRowAtBeginning > 0)
            {
                this.taskController.RecipeResultControl.gridViewRecipeSummary.FocusedRowHandle = focuesRecipeSummaryRowAtBeginning;
            }
        }

        /// <summary>
        /// Turns the current manual recipe into the standard and the target. This is skipped when
        /// no ingredient is in the calculation.
        /// </summary>
        private void CopyManualToStandard()
        {
            if (this.taskController.CombinatoricsParametersForManualRecipe.InCalculationFlagCount() > 0)
            {
                var formulation = new Formulation(this.taskController.ColorantSet);

                var sampleBO = new SampleBO();
                this.taskController.CombinatoricsParametersForManualRecipe.ToSampleBo(sampleBO,
                                                                             this.taskController.FormulationParameters,
                                                                             this.taskController.ColorantSet,
                                                                             this.taskController.CalculationParameters.CalculationParameters[0].Volumetric);
                sampleBO.Sample[0].Thickness = GetThicknessFromInput();

                formulation.CalculateSolids(sampleBO, this.taskController.FormulationParameters, this.taskController.CalculationParameters.CalculationParameters[0].Volumetric);
                this.taskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(industryType,
                                                                                sampleBO,
                                                                                this.taskController.CalculationParameters.CalculationParameters[0].Volumetric);
                this.taskController.PredictSpectrum(true);
                // The standard keeps the predicted sample data but gets no solid recipe rows.
                var samplePredicted = new SampleBO();
                samplePredicted.Merge(this.taskController.PredictedRecipe);
                samplePredicted.SolidRecipe.Clear();

                this.taskController.Standard.Set(samplePredicted, true);
                this.taskController.SetTarget(samplePredicted, true);
                // Predicts again because the standard and the target have just changed. The recipe
                // result control is then told about the state change.
                this.taskController.PredictSpectrum(true);
                this.taskController.RecipeResultControl.State_StateChanged(this, new StateChangedEventArgs("{855B565A-14E4-4e21-8728-404BEB1EDF4C}"));
            }
        }

        /// <summary>
        /// Closes the active grid editor so the typed value is written to the data row before
        /// anything reads it.
        /// </summary>
        private void FinishPendingEditor()
        {
            gridViewRecipe.RefreshEditor(false);
            gridViewRecipe.CloseEditor();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resets the render correction of the working physical sample to factor 1.0 and offset
        /// 0.0. This only happens when that sample exists and holds at least one sample row.
        /// </summary>
        private void CollectInstrumentCorrectionAndName()
        {
            if (this.taskController.WorkingPhysicalSample != null
                && this.taskController.WorkingPhysicalSample.Sample.Count > 0)
            {
                this.taskController.WorkingPhysicalSample.SetRenderCorrection(1.0, 0.0);
            }
        }

        /// <summary>
        /// Copies the spin edit amount into all four amount slots, but only if the formulation
        /// panel is visible and the amount is above zero. An amount of 0 leaves the parameters
        /// unchanged.
        /// </summary>
        private void CopyAmountToFormulation()
        {
            if (this.panelFormulation.Visible
                && this.spinEditAmount.Value > 0.0m)
            {
                var amount = (double)this.spinEditAmount.Value;
                this.taskController.FormulationParameters.FormulationParameter[0].SetAmountBasedOnSolidRecipe(amount, amount, amount, amount);
            }
        }

        /// <summary>
        /// Checks each grid row's concentration against the limits and the fixed value of the same
        /// ingredient in the main combinatorics parameters. Any messages are shown in place of the
        /// substrate group box.
        /// </summary>
        private void ValidateConstraints()
        {
            var text = new StringBuilder();
            if (this.gridViewRecipe.RowCount > 0)
            {
                for (int i = 0; i < this.gridViewRecipe.RowCount; i++)
                {
                    var tmp = this.gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                    if (tmp != null)
                    {
                        var ingredientOid = tmp.Ingredient_OID;
                        var fixConc = tmp.fixConc;
                        // Rows whose ingredient is not in the main parameters are not checked.
                        var orig = this.taskController.CombinatoricsParameters.Ingredient.FindByIngredient_OID(ingredientOid);
                        if (orig != null)
                        {
                            string name = orig.Name;
                            // The checks are exclusive, so each row adds at most one message. A
                            // row above its upper limit is never also reported for differing from
                            // its fixed value.
                            if (fixConc > orig.UpperConcLimit)
                            {
                                string msg = LiteralsResx.CONCENTRATION_TOO_HIGH;
                                text.Append(string.Format(msg, name, orig.UpperConcLimit)).Append("\n");
                            }
                            else if (fixConc < orig.LowConcLimit)
                            {
                                string msg = LiteralsResx.CONCENTRATION_TOO_LOW;
                                text.Append(string.Format(msg, name, orig.LowConcLimit)).Append("\n");

                            }
                            else if (orig.fix && Math.Abs(fixConc - orig.fixConc) > 0.0000001)
                            {
                                string msg = LiteralsResx.CONCENTRATION_NOT_EQUAL_TO_FIXED;
                                text.Append(string.Format(msg, name, orig.fixConc)).Append("\n");
                            }
                        }
                    }
                }
            }

            // Every message ends in a newline, so a length below 2 means no messages were written.
            if (text.Length < 2)
            {
                labelControlWarnings.Visible = false;
                groupBoxSubstrate.Visible = true;
                return;
            }
            // Removes the last newline. For example, "A\nB\n" becomes "A\nB".
            text.Length -= 1;
            groupBoxSubstrate.Visible = false;
            labelControlWarnings.Text = text.ToString();
            labelControlWarnings.Visible = true;
        }

        private void UpdateRepositorySpinEditsOfRecipeGrid()
        {
            colHeavyInkAmount.OptionsColumn.AllowFocus = true;
            colPasteInkAmount.OptionsColumn.AllowFocus = true;
            colPRInkAmount.OptionsColumn.AllowFocus = true;
        }

        private CombinatoricsParametersDS.IngredientRow SelectedIngredientRow
        {
            get
            {
                var handle = gridViewRecipe.FocusedRowHandle;
                return GetIngredientRow(handle);
            }
        }

        /// <summary>
        /// Turns a grid row handle into a data source index and uses it as the index into the
        /// manual recipe's Ingredient table. A negative index, as for a group or invalid handle,
        /// gives null.
        /// </summary>
        private CombinatoricsParametersDS.IngredientRow GetIngredientRow(int handle)
        {
            var index = gridViewRecipe.GetDataSourceRowIndex(handle);
            if (index < 0)
            {
                return null;
            }
            return this.taskController.CombinatoricsParametersForManualRecipe.Ingredient[index];
        }

        /// <summary>
        /// Clamps a value into the editor's range. With MinValue 0 and MaxValue 100, 120 becomes
        /// 100 and -5 becomes 0.
        /// </summary>
        private static double GetRepositoryItemSpinEditWithLimitChecks(RepositoryItemSnapSpinEdit editor, double newValue)
        {
            if (newValue > (double)editor.MaxValue)
            {
                newValue = (double)editor.MaxValue;
            }
            else if (newValue < (double)editor.MinValue)
            {
                newValue = (double)editor.MinValue;
            }
            return newValue;
        }

        /// <summary>
        /// Returns true only if every validator passes. Validators after the first failure are not
        /// run, so their state stays as it was.
        /// </summary>
        public bool IsValid()
        {
            //must be validated first because otherwise some old values are still set in the ds; then validation succeeds !!!!
            AutomaticScale();

            bool isValidated = true;
            var enumerator = this.containerValidatorManuelRecipeInputForm.GetValidators().GetEnumerator();
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Validate();
                isValidated = enumerator.Current.IsValid;
                if (!isValidated)
                {
                    Log?.Debug("Validator failed: " + enumerator.Current?.ToString());
                    break;
                }
            }
            return isValidated;
        }

        /// <summary>
        /// Searches for the first row (in the XtraGrid) which has the given <paramref name="ingredientType"/>.
        /// </summary>
        /// <returns>The <see cref="CombinatoricsParametersDS.IngredientRow"/> if it was found. Else null</returns>
        private CombinatoricsParametersDS.IngredientRow GetFirstIngredientRow(IngredientType ingredientType)
        {
            for (int i = 0; i < gridViewRecipe.RowCount; i++)
            {
                var row = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;

                if (row != null
                    && row.IngredientType == (int)ingredientType)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches for all rows (in the XtraGrid) which has the given <paramref name="ingredientType"/>.
        /// </summary>
        /// <returns>The list of <see cref="CombinatoricsParametersDS.IngredientRow"/>s which was found else empty list</returns>
        private List<CombinatoricsParametersDS.IngredientRow> GetAllIngredientRows(IngredientType ingredientType)
        {
            var retVal = new List<CombinatoricsParametersDS.IngredientRow>();
            for (int i = 0; i < gridViewRecipe.RowCount; i++)
            {
                if (gridViewRecipe.GetDataRow(i) is CombinatoricsParametersDS.IngredientRow row
                    && row.IngredientType == (int)ingredientType)
                {
                    retVal.Add(row);
                }
            }
            return retVal;
        }

        private void customValidatorBinderOrLeftOverRequired_Validating(object sender, Selratia.Ui.Validators.CustomValidator.ValidatingCancelEventArgs e)
        {
            // Valid if the grid has at least one binder row or, failing that, at least one
            // leftover row.
            var row = GetFirstIngredientRow(IngredientType.Binder) ?? GetFirstIngredientRow(IngredientType.Leftover);
            e.Valid = row != null;
        }

        /// <summary>
        /// Only matters in formulation mode. Every binder of the physical sample must still appear
        /// as a binder or leftover row with the same Ingredient_OID. Removing one is invalid, while
        /// adding more is allowed.
        /// </summary>
        private void customValidatorBinderNoChange_Validating(object sender, Selratia.Ui.Validators.CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;

            if (this.taskController.ManualRecipeMode != MANUAL_RECIPE_INPUT_MODE.ButtonFormulation)
            {
                return;
            }

            // only changes in 'Recipe Input per Formulation' are restricted
            List<SampleDS.SolidRecipeRow> binderSolidRecipeRows = SampleBO.GetAllBinderSolidRecipeRows(this.taskController.PhysicalSample.Sample[0]);
            var tmpList = GetAllIngredientRows(IngredientType.Binder);
            tmpList.AddRange(GetAllIngredientRows(IngredientType.Leftover));

            foreach (var solidRecipeRow in binderSolidRecipeRows)
            {
                if (tmpList.FirstOrDefault(i => i.Ingredient_OID == solidRecipeRow.Ingredient_OID) == null)
                {
                    Log?.DebugFormat("Could not find binder with Name '{0}' and Ingredient_OID ({1}) in the list of solid recipes. Invalid.",
                        solidRecipeRow.IngredientName, solidRecipeRow.Ingredient_OID);
                    e.Valid = false;
                    return;
                }
            }
        }

        private void customValidatorSumOfPigmentsMustBe100_Validating(object sender, Selratia.Ui.Validators.CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
        }

        private void customValidatorSumOfFormulationConcentration_Validating(object sender, Selratia.Ui.Validators.CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
        }

        /// <summary>
        /// Checks amounts in the unit matching the current ink display type. Null rows are skipped,
        /// and the first negative amount makes the form invalid.
        /// </summary>
        private void customValidatorNoNegativValuesValidator_Validating(object sender, Selratia.Ui.Validators.CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
            for (int i = 0; i < gridViewRecipe.RowCount; i++)
            {
                var row = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;

                var amountNullable = row?.GetAmount(AmountType.GetAmountTypeFromInkDisplayType(inkDisplayType.EnumType).Enum);

                if (amountNullable != null
                    && amountNullable < 0)
                {
                    e.Valid = false;
                    Log?.Debug("Negative amount entered - invalid.");
                    return;
                }
            }
        }

        private void customValidatorAreEnteredValuesFeasible_Validating(object sender, Selratia.Ui.Validators.CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
        }
    }
}
