/*
 * Sets up the manual recipe dialog's input options and extra grid columns, rebalances ingredient
 * amounts so a recipe reaches its total, and runs a spectral prediction from the recipe the user
 * entered. Data starts in the task controller's combinatorics ingredient table, shown in
 * gridViewRecipe. It goes through Scale or ScaleOneRow into the business Formulation calculations,
 * and PredictRecipe then asks the controller for a prediction and refreshes the form.
 * InitDeltaColumns adds and fills the PhysicalConc and PhysicalFormulation columns that
 * IsPredictedAndPhysicalDifferent later reads, so it has to run first. RememberAndSetAllFixed
 * fills the shared fixedFlagsRememberer dictionary and RestoreFixedFlags reads it back, while the
 * isSolids flag chooses between solid percentages and formulation amounts in most methods.
 */
using System;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Temporary;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.ApplicationBlocks.UIProcess;
using Business = Selratia.BusinessLayer;
using Selratia.Biz.Datasets;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public partial class ManualRecipeInputForm : RootForm2
    {

        /// <summary>
        /// Builds a two-option radio group: value 0 is solids, and value 1 gets a label chosen by
        /// formulation type, with the weight label for any type not listed in the switch.
        /// </summary>
        private void InitRadioGroupRecipeInput()
        {
            var literals = Literals.Instance;
            // Clearing first means repeated calls replace the items instead of appending a second
            // pair.
            radioGroupRecipeInputType.Properties.Items.Clear();
            switch (formulationType)
            {
                case FORMULATION_TYPE.HEAVY_FORMULATION_TYPE:
                    radioGroupRecipeInputType.Properties.Items.AddRange(
                        new[]
                        {
                            new RadioGroupItem(0, literals.GetLiteral("SOLIDS")),
                            new RadioGroupItem(1, literals.GetLiteral("RATIO"))
                        });
                    break;
                case FORMULATION_TYPE.LATEX_HEAVY_FORMULATION_TYPE:
                    radioGroupRecipeInputType.Properties.Items.AddRange(
                        new[]
                        {
                            new RadioGroupItem(0, literals.GetLiteral("SOLIDS")),
                            new RadioGroupItem(1, literals.GetLiteral("MASTERBATCH"))
                        });
                    break;
                case FORMULATION_TYPE.BASE_INK_TYPE:
                    radioGroupRecipeInputType.Properties.Items.AddRange(
                        new[]
                        {
                            new RadioGroupItem(0, literals.GetLiteral("SOLIDS")),
                            new RadioGroupItem(1, literals.GetLiteral("PASTE"))
                        });
                    break;
                case FORMULATION_TYPE.COATING_FORMULATION_TYPE:
                    radioGroupRecipeInputType.Properties.Items.AddRange(
                        new[]
                        {
                            new RadioGroupItem(0, literals.GetLiteral("SOLIDS")),
                            new RadioGroupItem(1, literals.GetLiteral("VOLUME"))
                        });
                    break;
                case FORMULATION_TYPE.XRAY_FORMULATION_TYPE:
                    radioGroupRecipeInputType.Properties.Items.AddRange(
                        new[]
                        {
                            new RadioGroupItem(0, literals.GetLiteral("SOLIDS")),
                            new RadioGroupItem(1, literals.GetLiteral("SHOTS"))
                        });
                    break;
                default:
                    radioGroupRecipeInputType.Properties.Items.AddRange(
                        new[]
                        {
                            new RadioGroupItem(0, literals.GetLiteral("SOLIDS")),
                            new RadioGroupItem(1, literals.GetLiteral("WEIGHT"))
                        });
                    break;
            }
            labelFormulation.Text = taskController.GetFormulationControlsSelectedOptionString();

            // Absolute or scientific engine batch correction modes preselect the second option; in
            // every other mode EditValue keeps whatever it held.
            if (((BatchCorrectionMode) ((FormulationParametersDS) taskController.FormulationParameters).FormulationParameter[0]
                    .BatchCalculationMode).IsAbsoluteOrScientificEngineBatchCorrection())
            {
                radioGroupRecipeInputType.EditValue = 1;
            }

            // The handler is called directly with null sender and args, so its dependent state is
            // applied even when EditValue was left unchanged and no change event fired.
            radioGroupRecipeInputType_EditValueChanged(null, null);
        }

        /// <summary>
        /// Makes sure the ingredient table has four double columns, then fills each row with the
        /// physical sample's values and the differences between the entered values and those
        /// physical values.
        /// </summary>
        private void InitDeltaColumns()
        {
            DataColumnCollection cols =
                ((CombinatoricsParametersDS) taskController.CombinatoricsParametersForManualRecipe).Ingredient
                .Columns;
            // DataColumnCollection.Add throws on a duplicate column name, so these checks let the
            // method run again on the same table without failing.
            if (!cols.Contains("DeltaConc"))
            {
                cols.Add("DeltaConc", typeof(double));
            }

            if (!cols.Contains("DeltaFormulation"))
            {
                cols.Add("DeltaFormulation", typeof(double));
            }

            if (!cols.Contains("PhysicalConc"))
            {
                cols.Add("PhysicalConc", typeof(double));
            }

            if (!cols.Contains("PhysicalFormulation"))
            {
                cols.Add("PhysicalFormulation", typeof(double));
            }

            foreach (CombinatoricsParametersDS.IngredientRow iRow in
                     ((CombinatoricsParametersDS) taskController.CombinatoricsParametersForManualRecipe).Ingredient)
            {
                // Ingredients that the physical sample lacks are compared against zero, so their
                // delta equals the entered value.
                double physFormulationConc = 0;
                double physVolContent = 0;
                SampleDS.SolidRecipeRow physicalSampleRow = GetPhysicalSampleSolidRecipeRow(iRow.Ingredient_OID);
                if (physicalSampleRow != null)
                {
                    physFormulationConc = physicalSampleRow.FormulationConcentration;
                    // In volumetric mode the physical content is the volumetric content, with null
                    // read as 0; otherwise it is the amount as a percent.
                    if (((CalculationParametersDS) taskController.CalculationParameters).CalculationParameters[0]
                            .Volumetric)
                    {
                        physVolContent = physicalSampleRow.VolumetricContent ?? 0;
                    }
                    else
                    {
                        physVolContent = physicalSampleRow.GetAmount(AmountTypeEnum.Percent);
                    }
                }

                if (!iRow.IsfixConcNull())
                {
                    // Example: fixConc 12.5 against a physical content of 10 gives DeltaConc 2.5.
                    // A null fixConc leaves DeltaConc as it was, which on a newly added column is
                    // DBNull.
                    iRow["DeltaConc"] = iRow.fixConc - physVolContent;
                }

                if (!iRow.IsFormulationConcentrationNull())
                {
                    iRow["DeltaFormulation"] = iRow.FormulationConcentration - physFormulationConc;
                }

                // The physical values are stored even when the entered values are null, because
                // IsPredictedAndPhysicalDifferent reads them for every row.
                iRow["PhysicalConc"] = physVolContent;
                iRow["PhysicalFormulation"] = physFormulationConc;
            }
        }

        private void InitSpinEditAmount()
        {
            // The format shows up to NoDigitsFormulation optional decimals: with 3 it is
            // ########0.### and 2.12345 displays as 2.123. Substring throws if the setting is
            // negative or above 9.
            string formatStr = "########0." + "#########".Substring(0,
                ((CalculationParametersDS) taskController.CalculationParameters).CalculationParameters[0]
                .NoDigitsFormulation);
            ((RepositoryItem) spinEditAmount.Properties).DisplayFormat.FormatType = FormatType.Numeric;
            ((RepositoryItem) spinEditAmount.Properties).DisplayFormat.FormatString = formatStr;
            ((RepositoryItem) spinEditAmount.Properties).EditFormat.FormatType = FormatType.Numeric;
            ((RepositoryItem) spinEditAmount.Properties).EditFormat.FormatString = formatStr;

            // The formulation panel is shown only in ByFormulation mode.
            panelFormulation.Visible =
                (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.ByFormulation);
            UpdateSpinEditAmount();
        }

        /// <summary>
        /// Rebalances one ingredient so the recipe reaches its total. In solids mode the chosen row
        /// gets 100 minus the other rows' fixConc; otherwise it gets the starting total amount
        /// minus the other rows' amounts, as read by GetFormulationAmountByIndustry.
        /// </summary>
        private void ScaleOneRow()
        {
            // Scaling is attempted when the grid has rows in solids mode, or in recipe list mode
            // when the recipe is neither a batch correction nor PHR.
            if ((gridViewRecipe.RowCount > 0 && isSolids) ||
                (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.RecipeList &&
                 ((FormulationParametersDS) taskController.FormulationParameters).FormulationParameter[0]
                     .IsNotABatchCorrection() &&
                 !((FormulationParametersDS) taskController.FormulationParameters).FormulationParameter[0].IsPHR))
            {
                // The row at handle 0 decides whether scaling happens at all.
                var fixedRow =
                    gridViewRecipe.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow;
                CombinatoricsParametersDS.IngredientRow firstUnfixedRow = null;
                // The count of unfixed rows and the first of them are gathered in one pass over
                // every row handle.
                int numUnfixedRows = 0;
                for (int i = 0; i < gridViewRecipe.RowCount; i++)
                {
                    var row =
                        gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                    if (row != null && !row.fix)
                    {
                        numUnfixedRows++;
                        if (firstUnfixedRow == null)
                        {
                            firstUnfixedRow = row;
                        }
                    }
                }

                if (fixedRow != null)
                {
                    // Scaling happens when that top row is unfixed, or when exactly one row in the
                    // grid is unfixed.
                    if (!fixedRow.fix || numUnfixedRows == 1)
                        //if we have only one fixedRow the scaling is a little different
                    {
                        if (firstUnfixedRow == null)
                        {
                            firstUnfixedRow = fixedRow;
                        }

                        if (isSolids)
                        {
                            double fixSum = 0;
                            for (int i = 0; i < gridViewRecipe.RowCount; i++)
                            {
                                var row =
                                    gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                                if (row != null)
                                {
                                    if (row != firstUnfixedRow)
                                    {
                                        fixSum += row.fixConc;
                                    }
                                }
                            }

                            // The clamp keeps the balancing row at zero or above: other rows
                            // summing to 70 leave 30 for it, while a sum of 120 leaves 0.
                            if (fixSum > 100)
                            {
                                fixSum = 100;
                            }

                            firstUnfixedRow.fixConc = 100 - fixSum;
                        }
                        else
                        {
                            double fixSum = 0;
                            for (int i = 0; i < gridViewRecipe.RowCount; i++)
                            {
                                CombinatoricsParametersDS.IngredientRow row =
                                    gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                                if (row != null)
                                {
                                    if (row != firstUnfixedRow)
                                    {
                                        fixSum += GetFormulationAmountByIndustry(row);
                                    }
                                }
                            }

                            // Math.Max keeps the result at zero or above: a starting total of 500
                            // with the other rows summing to 420 gives 80, and a sum of 530 gives
                            // 0.
                            this.SetFormulationAmountByIndustry(firstUnfixedRow, Math.Max(0, this.totalAmountAtBeginning - fixSum));
                        }
                    }
                }
            }

            // The footer totals are refreshed even when no row was scaled.
            gridViewRecipe.UpdateTotalSummary();
        }

        /// <summary>
        /// Returns the amount that the grid edits for the current industry. For inks, display type
        /// 0, 1 or 2 selects the heavy, paste or PR ink amount; any other display type or industry
        /// returns FormulationConcentration, with null read as 0. A null row gives 0.
        /// </summary>
        private double GetFormulationAmountByIndustry(CombinatoricsParametersDS.IngredientRow row)
        {
            if (row == null)
            {
                return 0;
            }

            var amount = row.IsFormulationConcentrationNull() ? 0 : row.FormulationConcentration;
            if (this.currentIndustry == INDUSTRY_GUID.INKS)
            {
                amount = this.currentInkDisplayType switch
                {
                    0 => row.HeavyInkAmount,
                    1 => row.PasteInkAmount,
                    2 => row.PRInkAmount,
                    _ => amount
                };
            }

            return amount;
        }

        /// <summary>
        /// Writes an amount into the same field that GetFormulationAmountByIndustry reads. For inks
        /// with a display type other than 0, 1 or 2 nothing is written, whereas the getter falls
        /// back to FormulationConcentration in that case.
        /// </summary>
        private void SetFormulationAmountByIndustry(CombinatoricsParametersDS.IngredientRow row, double amount)
        {
            if (row == null)
            {
                return;
            }

            if (this.currentIndustry != INDUSTRY_GUID.INKS)
            {
                row.FormulationConcentration = amount;
                return;
            }

            switch (this.currentInkDisplayType)
            {
                case 0:
                    row.HeavyInkAmount= amount;
                    break;
                case 1:
                    row.PasteInkAmount = amount;
                    break;
                case 2:
                    row.PRInkAmount = amount;
                    break;
            }
        }

        /// <summary>
        /// Compares two grid hit-test results by their area flags, validity, row handle and column.
        /// A null on either side counts as unequal, even when both are null.
        /// </summary>
        private static bool Equals(GridHitInfo hitInfo1, GridHitInfo hitInfo2)
        {
            if (hitInfo1 == null || hitInfo2 == null)
            {
                return false;
            }

            if (hitInfo1.InColumn != hitInfo2.InColumn ||
                hitInfo1.InFilterPanel != hitInfo2.InFilterPanel ||
                hitInfo1.InGroupColumn != hitInfo2.InGroupColumn ||
                hitInfo1.InGroupPanel != hitInfo2.InGroupPanel ||
                hitInfo1.InRow != hitInfo2.InRow ||
                hitInfo1.InRowCell != hitInfo2.InRowCell ||
                hitInfo1.IsValid != hitInfo2.IsValid)
            {
                return false;
            }

            if (hitInfo1.RowHandle != hitInfo2.RowHandle ||
                hitInfo1.Column != hitInfo2.Column)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves each data row's fix and FixFormulationConcentration flags, with a null
        /// FixFormulationConcentration saved as false, and then sets both flags on every row that
        /// is in calculation.
        /// </summary>
        private void RememberAndSetAllFixed()
        {
            // Entries are keyed by the row object, and clearing first removes any entries left
            // from an earlier call.
            fixedFlagsRememberer.Clear();
            for (int i = 0; i < gridViewRecipe.DataRowCount; i++)
            {
                var row =
                    gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                if (row != null)
                {
                    fixedFlagsRememberer.Add(row, new[]
                        {row.fix, !row.IsFixFormulationConcentrationNull() && row.FixFormulationConcentration});
                    if (row.InCalculation)
                    {
                        row.fix = true;
                        row.FixFormulationConcentration = true;
                    }
                }
            }
        }

        private void RestoreFixedFlags()
        {
            for (int i = 0; i < gridViewRecipe.DataRowCount; i++)
            {
                CombinatoricsParametersDS.IngredientRow row =
                    gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                // Rows that are not in calculation keep their current flags. Rows without a saved
                // entry, such as rows added after RememberAndSetAllFixed, are skipped.
                if (row == null || !row.InCalculation || !fixedFlagsRememberer.ContainsKey(row))
                {
                    continue;
                }

                // Entry index 0 holds the saved fix flag and index 1 holds the saved
                // FixFormulationConcentration flag.
                row.fix = fixedFlagsRememberer[row][0];
                row.FixFormulationConcentration = fixedFlagsRememberer[row][1];
                //somewhere in the other code the predicted recipe row is set to be fixed. as a result the recipe might be out of spec. this fixes it. the problem is, the 
                //'FormulationCalcDS' object from library is not updated, so we need to change it here separately
                Guid id = row.Ingredient_OID;
                foreach (var solidRow in ((SampleDS) taskController.PredictedRecipe).SolidRecipe)
                {
                    // Deleted rows are skipped because reading the columns of a deleted DataRow
                    // throws.
                    if (solidRow.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    if (solidRow.Ingredient_OID == id)
                    {
                        solidRow.IsFixed = !row.IsfixNull() && row.fix;
                        solidRow.FixFormulationConcentration = !row.IsFixFormulationConcentrationNull() &&
                                                               row.FixFormulationConcentration;
                    }
                }
            }

            // Listeners are notified once, after every matching solid recipe row has been updated.
            taskController.PredictedRecipe.FireChangedEvent();

            // The grid refresh makes the restored flags visible.
            gridViewRecipe.GridControl.RefreshDataSource();
        }

        /// <summary>
        ///   do the prediction
        /// </summary>
        private bool PredictRecipe(bool isAutoPredict, bool isPredictButtonClick)
        {
            SampleBO spectroScopeSampleBeforePrediction = new SampleBO();
            // This copy is taken before anything changes, and its sample count tells whether a
            // prediction already existed.
            SampleBO originalPredictedRecipeBefotePrediction = new SampleBO(taskController.PredictedRecipe);
            taskController.CombinatoricsParametersForManualRecipe.ToSampleBo(spectroScopeSampleBeforePrediction,
                taskController.FormulationParameters, taskController.ColorantSet,
                ((CalculationParametersDS) taskController.CalculationParameters).CalculationParameters[0].Volumetric);
            // Returns false without predicting when the Predict button is disabled or hidden, so
            // AutomaticPredict leaves predictedValueHasChanged set.
            if (!buttonPredict.Enabled || !buttonPredict.Visible)
            {
                return false;
            }

            // IsValid runs with validateForButton set to Predict, and the field is reset to None
            // right after, whatever the result.
            validateForButton = Buttons.Predict;
            bool validated = IsValid();
            validateForButton = Buttons.None;
            if (!validated)
            {
                return false;
            }

            var isPredictedAndPhysicalDifferent =
                this.IsPredictedAndPhysicalDifferent();
            // When a prediction already exists and IsPredictedAndPhysicalDifferent returns true,
            // the method returns true without predicting, which still lets AutomaticPredict clear
            // predictedValueHasChanged.
            if (originalPredictedRecipeBefotePrediction.Sample.Count != 0 && isPredictedAndPhysicalDifferent)
            {
                Log?.InfoFormat(
                    "The prediction recipe has no changes compared to the physical recipe, so we do not predict.");
                return true;
            }

            // A call that is neither automatic nor a button click does not predict in recipe list
            // mode once a prediction exists.
            if (!isAutoPredict && !isPredictButtonClick &&
                originalPredictedRecipeBefotePrediction.Sample.Count != 0 &&
                taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.RecipeList)
            {
                Log?.InfoFormat("No prediction here.");
                return true;
            }

            Cursor oldCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            // In recipe list mode with the second input option, formulation types other than heavy
            // and latex heavy use the controller's absolute weight calculation. Every other case
            // goes through PredictSpectrum.
            if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.RecipeList &&
                !isSolids && ((FormulationParametersDS) taskController.FormulationParameters).FormulationParameter[0]
                              .FormulationType != (int) FORMULATION_TYPE.HEAVY_FORMULATION_TYPE &&
                ((FormulationParametersDS) taskController.FormulationParameters).FormulationParameter[0]
                    .FormulationType != (int) FORMULATION_TYPE.LATEX_HEAVY_FORMULATION_TYPE)
            {
                taskController.CalculatePredictionBasedOnAbsoluteWeight();
            }
            else
            {
                // The focused cell is saved here and put back after EndUpdate, so the user stays
                // on the cell they were editing.
                int rowHandle = gridViewRecipe.FocusedRowHandle;
                GridColumn focusedColumn = gridViewRecipe.FocusedColumn;
                BeginUpdate();

                CollectInstrumentCorrectionAndName();

                CopyAmountToFormulation();
                try
                {
                    // The ingredient table's text is copied to the clipboard. A failure, such as
                    // the clipboard being held by another process, is only logged and does not
                    // stop the prediction.
                    Clipboard.SetDataObject(taskController.CombinatoricsParametersForManualRecipe.ToString(),
                        true);
                }
                catch (Exception ex)
                {
                    Log?.Error(ex.Message);
                }

                taskController.PredictSpectrum(isSolids);

                // resupply solids to be scaled in batch corrections
                if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.RecipeList &&
                    ((FormulationParametersDS) taskController.FormulationParameters).FormulationParameter[0]
                        .IsABatchCorrection())
                {
                    // In recipe list batch corrections the predicted recipe is recalculated as a
                    // batch addition against the physical sample, and then its listeners are
                    // notified.
                    new Business.Formulation((ColorantSetDS) taskController.ColorantSet)
                        .CalculateBatchAddition(taskController.PhysicalSample,
                            taskController.PredictedRecipe,
                            taskController.FormulationParameters);
                    taskController.PredictedRecipe.FireChangedEvent();
                }

                EndUpdate();
                gridViewRecipe.FocusedRowHandle = rowHandle;
                gridViewRecipe.FocusedColumn = focusedColumn;
            }

            Cursor = oldCursor;

            // The comment from the starting sample copy is carried over onto the new predicted
            // recipe.
            taskController.PredictedRecipe.CopyComment(sampleAtBeginningCopy);

            UpdateAfterPredictedRecipeChange();

            SampleBO spectroScopeSampleAfterPrediction = new SampleBO();
            taskController.CombinatoricsParametersForManualRecipe.ToSampleBo(spectroScopeSampleAfterPrediction,
                taskController.FormulationParameters, taskController.ColorantSet,
                ((CalculationParametersDS) taskController.CalculationParameters).CalculationParameters[0].Volumetric);

            return true;
        }

        /// <summary>
        /// Returns true when the entered recipe matches the physical values stored by
        /// InitDeltaColumns. The summed absolute differences of the formulation values and of the
        /// content values must each be below 10^-NoDigitsFormulation. Example with 2 digits: the
        /// threshold is 0.01, so rows off by 0.004 and 0.003 sum to 0.007 and pass, while one row
        /// off by 0.02 fails.
        /// </summary>
        private bool IsPredictedAndPhysicalDifferent()
        {
            double totalDelta = 0;
            double physicalTotalDelta = 0;
            foreach (var row in ((CombinatoricsParametersDS) taskController.CombinatoricsParametersForManualRecipe)
                         .Ingredient)
            {
                // Null cells count as 0 on both sides. The named columns must already exist, since
                // reading a missing column throws.
                var physicalRowFormulationConc = row.IsNull("PhysicalFormulation")
                    ? 0
                    : row.Field<double>("PhysicalFormulation");
                var predictedRowFormulationCon = row.IsFormulationConcentrationNull()
                    ? 0
                    : row.FormulationConcentration;
                totalDelta += Math.Abs(physicalRowFormulationConc - predictedRowFormulationCon);

                double physicalRowVolContent = row.IsNull("PhysicalConc") ? 0 : row.Field<double>("PhysicalConc");
                double predictedVolContent = row.IsfixConcNull() ? 0 : row.fixConc;
                physicalTotalDelta += Math.Abs(physicalRowVolContent - predictedVolContent);
            }

            var thresholdDigit = Math.Pow(10, -((CalculationParametersDS) taskController.CalculationParameters)
                .CalculationParameters[0].NoDigitsFormulation);

            return physicalTotalDelta < thresholdDigit && totalDelta < thresholdDigit;
        }

        private void MakeColumnReadWrite(GridColumn gridColumn)
        {
            // Color.Empty clears any disabled colours, so the grid's default cell appearance
            // applies again.
            gridColumn.Visible = true;
            gridColumn.OptionsColumn.ReadOnly = false;
            gridColumn.OptionsColumn.AllowEdit = true;
            gridColumn.AppearanceCell.BackColor = Color.Empty;
            gridColumn.AppearanceCell.ForeColor = Color.Empty;
        }

        private void MakeColumnReadOnly(GridColumn gridColumn)
        {
            // The column stays visible but cannot be edited, and it is drawn with the form's
            // disabled colours.
            gridColumn.Visible = true;
            gridColumn.OptionsColumn.ReadOnly = true;
            gridColumn.OptionsColumn.AllowEdit = false;
            gridColumn.AppearanceCell.BackColor = disabledBackground;
            gridColumn.AppearanceCell.ForeColor = disabledForeground;
        }

        /// <summary>
        /// Looks up an ingredient's solid recipe row in the physical sample. InitDeltaColumns
        /// checks the result for null before using it.
        /// </summary>
        public SampleDS.SolidRecipeRow GetPhysicalSampleSolidRecipeRow(Guid ingredientOid)
        {
            return taskController.PhysicalSample.GetSolidRecipeRow(ingredientOid);
        }

        private void AutomaticScale()
        {
            // Scales only while auto scale is checked, and validators are not updated on this
            // path.
            if (checkEditAutoScale.Checked)
            {
                Scale(false);
            }
        }

        private void AutomaticPredict()
        {
            var check = checkAutoRecalculate.Visible &&
                   checkAutoRecalculate.Enabled &&
                   checkAutoRecalculate.Checked;
            // Runs only after a change has set predictedValueHasChanged, and only while the auto
            // recalculation box is visible, enabled and checked.
            if (predictedValueHasChanged && check)
            {
                if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.RecipeList)
                {
                    // Null amounts are first written as 0 so the summary spin edit shows the grid
                    // total: rows of 40, null and 60 give a summary of 100.
                    double amountSum = 0;
                    for (int i = 0; i < gridViewRecipe.RowCount; i++)
                    {
                        var rrow = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                        if (rrow != null && rrow.IsFormulationConcentrationNull())
                        {
                            this.SetFormulationAmountByIndustry(rrow, 0);
                        }

                        if (rrow != null)
                        {
                            amountSum += this.GetFormulationAmountByIndustry(rrow);
                        }
                    }

                    spinEditFormulationConcentrationSummary.Value = (decimal) amountSum;
                }

                // The flag is cleared only when PredictRecipe returns true, so a prediction that
                // fails validation is tried again on the next call.
                if (PredictRecipe(true, false))
                {
                    predictedValueHasChanged = false;
                }
            }
        }

        private void Scale(bool updateValidators)
        {
            // In solids mode the amount spin edit sets the total and CalculateBatch runs after
            // ScaleSolidsOnly. In the other mode the summary concentration is applied to the rows,
            // the resulting amount is stored, and CalculateSolids runs.
            if (isSolids)
            {
                taskController.SetFormulationAmount((double) spinEditAmount.Value);
                // When ScaleSolidsOnly returns false, the batch calculation, the grid refresh and
                // the follow-up updates are skipped, though validators still run if requested.
                if (!((CombinatoricsParametersDS) taskController.CombinatoricsParametersForManualRecipe)
                        .ScaleSolidsOnly())
                {
                    if (updateValidators)
                    {
                        IsValid();
                    }

                    return;
                }

                new Business.Formulation((ColorantSetDS) taskController.ColorantSet)
                    .CalculateBatch(taskController.CombinatoricsParametersForManualRecipe,
                        taskController.FormulationParameters,
                        ((CalculationParametersDS) taskController.CalculationParameters).CalculationParameters[0]
                        .Volumetric);
            }
            else
            {
                double formulationConc = (double) spinEditFormulationConcentrationSummary.Value;
                ((CombinatoricsParametersDS) taskController.CombinatoricsParametersForManualRecipe)
                    .SetFormulationConcentration(formulationConc);
                taskController.SetFormulationAmount(
                    taskController.GetFormulationAmount(taskController.CombinatoricsParametersForManualRecipe));

                new Business.Formulation((ColorantSetDS) taskController.ColorantSet).CalculateSolids(taskController
                        .CombinatoricsParametersForManualRecipe, taskController.FormulationParameters,
                    ((CalculationParametersDS) taskController.CalculationParameters).CalculationParameters[0]
                    .Volumetric);
            }

            gridViewRecipe.RefreshData();
            // A failed validation returns before the amount spin edit and the deltas are updated,
            // while the grid already shows the new values.
            if (updateValidators && !IsValid())
            {
                return;
            }

            UpdateSpinEditAmount();
            // Delta values are refreshed last, after the amounts they depend on have been
            // recalculated.
            UpdateDeltaValues();
        }

        /// <summary>
        ///   restores the initial values if the user hits "cancel"
        /// </summary>
        private void UndoChanges()
        {
            // Stores a FormulationParametersBO built from the starting parameters under this
            // controller state key.
            taskController.State["{9F2855BE-2D10-4c77-A191-1AC1A364C5D6}"] =
                new FormulationParametersBO(formulationsParametersAtBeginning);
            // The sample is reset from its saved copy and then given new GUIDs.
            sampleAtBeginning.Set(sampleAtBeginningCopy);
            sampleAtBeginning.CreateNewGuids();
            ((CombinatoricsParametersDS) taskController.CombinatoricsParametersForManualRecipe).Set(
                cpAtBeginning);
            // The fix checkbox is reset from the formulation parameters, and a null flag leaves it
            // unchecked.
            checkEditFixFormulationConcentrationSummary.Checked =
                !((FormulationParametersDS) taskController.FormulationParameters).FormulationParameter[0]
                    .IsFixFormulationConcentrationNull() &&
                ((FormulationParametersDS) taskController.FormulationParameters).FormulationParameter[0]
                .FixFormulationConcentration;
            UpdateSpinEditAmount();
            InitFormulationType();
            // The recipe list and summary are restored only when a starting copy of each was
            // saved.
            if (recipeListAtBeginning != null)
            {
                taskController.RecipeList.Set(recipeListAtBeginning);
            }

            if (recipeSummaryAtBeginning != null)
            {
                taskController.RecipeSummary.Set(recipeSummaryAtBeginning);
            }

            // Only a positive saved row handle is restored, so a saved handle of 0 or a negative
            // one leaves the summary focus where it is.
            if (focuesRecipeSummaryRowAtBeginning > 0)
            {
                taskController.RecipeResultControl.gridViewRecipeSummary.FocusedRowHandle =
                    focuesRecipeSummaryRowAtBeginning;
            }
        }

        /// <summary>
        /// Does something only when at least one ingredient is in calculation. It predicts, copies
        /// the predicted sample without its solid recipe into the standard and the target, predicts
        /// again, and then tells the result control that the state changed.
        /// </summary>
        private void CopyManualToStandard()
        {
            if (((CombinatoricsParametersDS) taskController.CombinatoricsParametersForManualRecipe)
                    .InCalculationFlagCount() > 0)
            {
                taskController.PredictSpectrum(isSolids);
                SampleBO sampleBO = new SampleBO();
                // The solid recipe is cleared on this merged copy, not on the controller's
                // predicted recipe, before the copy becomes the standard and the target.
                sampleBO.Merge(taskController.PredictedRecipe);
                sampleBO.SolidRecipe.Clear();
                taskController.Standard.Set(sampleBO, true);
                taskController.SetTarget(sampleBO, true);
                taskController.PredictSpectrum(isSolids);
                taskController.RecipeResultControl.State_StateChanged(this,
                    new StateChangedEventArgs("{855B565A-14E4-4e21-8728-404BEB1EDF4C}"));
            }
        }

        private void FinishPendingEditor()
        {
            // Closing the editor writes the active cell's pending value to the data source before
            // later code reads the rows.
            gridViewRecipe.RefreshEditor(false);
            gridViewRecipe.CloseEditor();
        }

        private void CollectInstrumentCorrectionAndName()
        {
            // The render correction is set only when a working physical sample exists and holds at
            // least one sample row.
            if (taskController.WorkingPhysicalSample != null &&
                ((SampleDS) taskController.WorkingPhysicalSample).Sample.Count > 0)
            {
                taskController.WorkingPhysicalSample
                    .SetRenderCorrection(1d, 0);
            }
        }
    }
}
