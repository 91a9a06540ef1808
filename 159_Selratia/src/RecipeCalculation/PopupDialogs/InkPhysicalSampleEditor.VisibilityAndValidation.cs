/*
 * Drives an ink physical-sample editor form: it chooses which grid columns, tabs and panels are
 * visible, runs the validators on the manual recipe grid, and keeps the working physical sample in
 * step with what the user types. Edits flow from the recipe grid's ingredient rows through
 * ToSampleBo into TaskController.WorkingPhysicalSample, and the editor service then recomputes
 * solids, totals and batch amount there. Results go back to the spin and text edits, and a
 * total-amount change also rebuilds the grid rows from the sample. Most handlers call ToSampleBo
 * before the service call, so the service works on current grid values, and they read the
 * volumetric flag from the first calculation-parameters row.
 */
using Selratia.BusinessLayer;
using static DevExpress.XtraEditors.TextEdit;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui.Validators;
using Selratia.Biz;
using Selratia.Biz.Recipe;
using C5;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.Controls.UI;
using Selratia.Framework;
using Selratia.Library.Backend.Abstractions;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using Ingredient = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using IngredientRow = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow;
using Label = DevExpress.XtraEditors.LabelControl;
using Selratia.Biz.Datasets.ColorantSetDSTableAdapters;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models;
using Selratia.Ui.Message;
using System.Runtime.InteropServices;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using DevExpress.XtraReports.UI;
using JetBrains.Annotations;
using BindingSource = System.Windows.Forms.BindingSource;
using GridColumnSortOrder = DevExpress.Data.ColumnSortOrder;
using Visibility = Selratia.Biz.Recipe.Visibility;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public partial class InkPhysicalSampleEditor : RootForm2
    {

        /// <summary>
        /// Only SELECTED_BINDERS mode gets a layout; the other two branches throw, so the column
        /// setup after the if chain runs only for that mode. The grey header and light grey cell
        /// colours are applied to the concentration and ink-amount columns before they are hidden
        /// further down.
        /// </summary>
        private void UpdateVisibilityOfElements()
        {
            _ = formulationRow.BatchCalculationMode;
            if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SELECTED_BINDERS)
            {
                panelThickness.Enabled = true;
                colFix.Visible = false;
                buttonSavePhysicalSample.Visible = true;
                buttonClose.Visible = true;
                buttonMeasure.Visible = true;
                buttonManual.Visible = true;
                buttonCopyFrom.Visible = true;
                checkAutoRecalculate.Visible = false;
                panelFormulation.Visible = true;
                panelName.Visible = true;
                colConcentration.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
                colConcentration.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(224, 224, 224); ;
                colFormulationConcentration.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
                colFormulationConcentration.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(224, 224, 224); ;
                colHeavyInkAmount.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
                colHeavyInkAmount.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(224, 224, 224); ;
                colPasteInkAmount.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
                colPasteInkAmount.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(224, 224, 224); ;
                colPRInkAmount.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
                colPRInkAmount.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(224, 224, 224); ;

                SetEnableDisableAndVisibilityAccordingToRecipeInputType();
            }
            else if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.COLORANTS_FROM_CORRECTION_TABLE)
            {
                throw new InvalidOperationException();
            }
            else
            {
                throw new InvalidOperationException();
            }

            // Every amount and delta column is hidden first; the ink branch below then shows at
            // most one ink-amount column.
            colConcentration.Visible = false;
            colFormulationConcentration.Visible = false;
            colHeavyInkAmount.Visible = false;
            colPasteInkAmount.Visible = false;
            colPRInkAmount.Visible = false;
            colDeltaConc.Visible = false;
            colDeltaFormulation.Visible = false;
            // The ink-amount column shown below is given the visible index colRemove held, so it
            // lands at the remove column's place in the grid.
            int lastIndex = colRemove.VisibleIndex;

            // For inks, currentInkDisplayType picks the column: 0 shows heavy ink, 1 paste, 2
            // print-ready, and any other value leaves all three hidden. Paints/coatings and
            // plastics throw; any other industry keeps every amount column hidden.
            if (Selratia.Domain.Constants.INDUSTRY_GUID.INKS == this.industryType.IndustryGuid)
            {
                switch (this.currentInkDisplayType)
                {
                    case 0:
                        colHeavyInkAmount.Visible = true;
                        colHeavyInkAmount.VisibleIndex = lastIndex;
                        break;
                    case 1:
                        colPasteInkAmount.Visible = true;
                        colPasteInkAmount.VisibleIndex = lastIndex;
                        break;
                    case 2:
                        colPRInkAmount.Visible = true;
                        colPRInkAmount.VisibleIndex = lastIndex;
                        break;
                }
            }
            else if (Selratia.Domain.Constants.INDUSTRY_GUID.PAINTS_COATINGS == this.industryType.IndustryGuid ||
                     Selratia.Domain.Constants.INDUSTRY_GUID.PLASTICS == this.industryType.IndustryGuid)
            {
                throw new InvalidOperationException(String.Format("Wrong industry '{0}'.", this.industryType));
            }

            // The total-amount spin edit can be edited only in SELECTED_BINDERS mode.
            snapSpinEditTotalAmount.Enabled = TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SELECTED_BINDERS;
        }

        /// <summary>
        /// Needs at least one ColorantsControlState row in the colormatch template, because row 0
        /// is read without a check. A null state column counts as DISABLED, so a tab whose state
        /// was never stored is handled like a disabled one. Runs again on every tab page change of
        /// the ingredient source control.
        /// </summary>
        private void UpdateTabVisibility()
        {
            ColormatchTemplateDS.ColorantsControlStateRow controlState = taskController.ColormatchTemplate.ColorantsControlState[0];
            GUI_ELEMENT_STATE bindersAdditivesState = (GUI_ELEMENT_STATE)(controlState.IsBindersAdditivesStateNull() ? (int)GUI_ELEMENT_STATE.DISABLED : controlState.BindersAdditivesState);
            GUI_ELEMENT_STATE blackWhiteEffectsState = (GUI_ELEMENT_STATE)(controlState.IsBlackWhiteEffectsStateNull() ? (int)GUI_ELEMENT_STATE.DISABLED : controlState.BlackWhiteEffectsState);
            GUI_ELEMENT_STATE colorantsState = (GUI_ELEMENT_STATE)(controlState.IsColorantsStateNull() ? (int)GUI_ELEMENT_STATE.DISABLED : controlState.ColorantsState);
            GUI_ELEMENT_STATE leftoversState = (GUI_ELEMENT_STATE)(controlState.IsLeftoverStateNull() ? (int)GUI_ELEMENT_STATE.DISABLED : controlState.LeftoverState);

            Visibility.SetVisibility(this.tabBindersAdditives, bindersAdditivesState);
            Visibility.SetVisibility(this.tabBlackWhiteEffects, blackWhiteEffectsState);
            Visibility.SetVisibility(this.tabColorants, colorantsState);
            Visibility.SetVisibility(this.tabLeftovers, leftoversState);
        }

        #region Other Public Features

        /// <summary>
        /// Returns whatever the physical sample's GetSolidRecipeRow returns for the ingredient OID;
        /// UpdateDeltaValues treats a null result as an ingredient missing from the physical
        /// sample.
        /// </summary>
        public SampleDS.SolidRecipeRow GetPhysicalSampleSolidRecipeRow(Guid ingredientOID)
        {
            return TaskController.PhysicalSample.GetSolidRecipeRow(ingredientOID);
        }

        /// <summary>
        /// Adds the four helper columns to the Ingredient table only when they are absent, because
        /// DataColumnCollection.Add throws on a duplicate name, so this method can be called again
        /// and again.
        /// </summary>
        private void UpdateDeltaValues()
        {
            DataColumnCollection columns = this.taskController.CombinatoricsParametersForManualRecipe.Ingredient.Columns;
            if (!columns.Contains("DeltaConc"))
                columns.Add("DeltaConc", typeof(double));
            if (!columns.Contains("DeltaFormulation"))
                columns.Add("DeltaFormulation", typeof(double));
            if (!columns.Contains("PhysicalConc"))
                columns.Add("PhysicalConc", typeof(double));
            if (!columns.Contains("PhysicalFormulation"))
                columns.Add("PhysicalFormulation", typeof(double));
            foreach (CombinatoricsParametersDS.IngredientRow recipeRow in this.taskController.CombinatoricsParametersForManualRecipe.Ingredient)
            {
                // Physical values stay 0 when the physical sample has no solid-recipe row for the
                // ingredient, so the delta then equals the recipe value.
                double physicalFormulationConcentration = 0;
                double physicalConcentration = 0;
                SampleDS.SolidRecipeRow row = this.GetPhysicalSampleSolidRecipeRow(recipeRow.Ingredient_OID);
                if (row != null)
                {
                    physicalFormulationConcentration = row.FormulationConcentration;
                    // Volumetric mode compares against VolumetricContent, with null counted as 0,
                    // and weight mode compares against Concentration. Example: fixConc 12.5 and a
                    // physical Concentration of 10 give DeltaConc 2.5.
                    if (taskController.CalculationParameters.CalculationParameters[0].Volumetric)
                    {
                        physicalConcentration = row.VolumetricContent ?? 0;
                    }
                    else
                    {
                        physicalConcentration = row.Concentration;
                    }
                }
                // A delta is written only when the recipe value is not null; otherwise the cell
                // keeps its previous content. The physical columns below are written for every
                // row.
                if (!recipeRow.IsfixConcNull())
                    recipeRow["DeltaConc"] = recipeRow.fixConc - physicalConcentration;
                if (!recipeRow.IsFormulationConcentrationNull())
                    recipeRow["DeltaFormulation"] = recipeRow.FormulationConcentration - physicalFormulationConcentration;
                recipeRow["PhysicalConc"] = physicalConcentration;
                recipeRow["PhysicalFormulation"] = physicalFormulationConcentration;
            }
        }


        /// <summary>
        /// The concentration and delta captions show their unit in brackets, with Δ marking a
        /// difference, and each ink-amount caption joins a localized short ink name with the
        /// localized weight unit.
        /// </summary>
        private void SetColumnCaptions()
        {
            colFormulationConcentration.Caption = "[" + LiteralsResx.WEIGHT + "]";
            colConcentration.Caption = "[%]";
            colDeltaConc.Caption = "[Δ%]";
            colDeltaFormulation.Caption = "[Δ" + LiteralsResx.WEIGHT + "]";
            colPasteInkAmount.Caption = LiteralsResx.PASTE + "[" + LiteralsResx.WEIGHT + "]";
            colHeavyInkAmount.Caption = Selratia.Localization.Abstractions.LiteralsResx.HEAVY_INK_SHORTCUT + "["
                                        + Selratia.Localization.Abstractions.LiteralsResx.WEIGHT + "]";
            colPRInkAmount.Caption = Selratia.Localization.Abstractions.LiteralsResx.PRINT_READY_INK_SHORTCUT + "["
                                     + Selratia.Localization.Abstractions.LiteralsResx.WEIGHT + "]";
        }

        #endregion

        #region ButtonClick

        /// <summary>
        /// Starts a spectrum measurement with the two messages and two keys and the controller's
        /// current state as parent state; no data object is passed.
        /// </summary>
        void Measure(string message1, string message2, string key1, string key2)
        {
            EMeasApi.MeasureSpectrum(new TaskArgumentContainer
            {
                Message = message1,
                Message2 = message2,
                DataObject = null,
                ParentState = TaskController.State,
                ParentObjectKey = key1,
                ParentObjectKey2 = key2
            });
        }
        #endregion

        #region Validation

        /// <summary>
        /// The same total is passed as all four amounts, so every amount kind on the formulation
        /// row gets the value from the total-amount spin edit.
        /// </summary>
        private void CalculateWorkingPhysicalSample()
        {
            var totalAmount = snapSpinEditTotalAmount.DoubleValue;
            formulationRow.SetAmountBasedOnSolidRecipe(totalAmount, totalAmount, totalAmount, totalAmount);

            CombinatoricsParametersBO combinatoricsParameters = TaskController.CombinatoricsParametersForManualRecipe;
            IsValid();
            // Converts the recipe grid's ingredient rows into the working physical sample, using
            // the form's formulationDs rather than TaskController.FormulationParameters, which the
            // other handlers here use.
            combinatoricsParameters.ToSampleBo(
                TaskController.WorkingPhysicalSample,
                formulationDs,
                TaskController.ColorantSet,
                TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
           
            // Thickness is written after the conversion, converted to millimetres, and is NaN when
            // the input cannot be read; Sample must already have a row 0.
            TaskController.WorkingPhysicalSample.Sample[0].Thickness = GetThicknessFromInput();
        }

        /// <summary>
        /// Runs the container's validators in order and stops at the first one that fails, logging
        /// it, so validators after it are not run. With no validators at all the result is false,
        /// because isValid starts false.
        /// </summary>
        public bool IsValid()
        {
            var isValid = false;
            foreach (BaseValidator validatorControl in this.containerValidatorManuelRecipeInputForm.GetValidators())
            {
                validatorControl.Validate();
                isValid = validatorControl.IsValid;
                if (!isValid)
                {
                    Log?.Debug("Validator failed: " + validatorControl);
                    break;
                }
            }
            return isValid;
        }

        private Ingredient GetFirstBinderRow()
        {
            return GetFirstIngredientRow(IngredientType.Binder);
        }

        /// <summary>
        /// Scans the rows as the grid view presents them, in view order, and returns the first row
        /// of the given ingredient type, or null when none matches.
        /// </summary>
        private Ingredient GetFirstIngredientRow(IngredientType ingredientType)
        {
            for (int i = 0; i < this.gridViewRecipe.RowCount; i++)
            {
                Ingredient row = this.gridViewRecipe.GetDataRow(i) as Ingredient;
                if (row.IngredientType == (int)ingredientType) { return row; }
            }
            return null;
        }

        /// <summary>
        /// Passes when the grid holds at least one binder row or at least one leftover row.
        /// </summary>
        private void customValidatorBinderOrLeftOverRequired_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = GetFirstIngredientRow(IngredientType.Binder) != null ||
                      GetFirstIngredientRow(IngredientType.Leftover) != null;
        }

        private void customValidatorSumOfPigmentsMustBe100_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
        }

        private void customValidatorSumOfPigments_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = false;
            for (int i = 0; i < this.gridViewRecipe.RowCount; i++)
            {
                Ingredient row = gridViewRecipe.GetDataRow(i) as Ingredient;
                if (row.IngredientType == (int)IngredientType.Colorant ||
                    row.IngredientType == (int)IngredientType.Additive ||
                    row.IngredientType == (int)IngredientType.Leftover)
                {
                    // Null formulation concentrations on colorant, additive and leftover rows are
                    // written back as 0, so running this validator changes the grid's data.
                    if (row.IsFormulationConcentrationNull())
                    {
                        row.FormulationConcentration = 0;
                    }
                    else if (row.FormulationConcentration > 0)
                    {
                        e.Valid = true;
                        break;
                    }
                }
            }
            e.Valid = true;
        }

        /// <summary>
        /// In SELECTED_BINDERS mode the working sample must hold at least one spectrum; in any
        /// other mode this validator passes.
        /// </summary>
        private void PhysicalSampleSpectrumValidator_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
            if (TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.SELECTED_BINDERS)
            {
                e.Valid &= (TaskController.WorkingPhysicalSample.Sample_Spectrum.Count > 0);
            }
        }

        /// <summary>
        /// Reads each row's amount for the current ink display type and fails on the first negative
        /// value; rows that are not ingredient rows are skipped.
        /// </summary>
        private void noNegativValuesValidator_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            e.Valid = true;
            for (int i = 0; i < this.gridViewRecipe.RowCount; i++)
            {
                if (gridViewRecipe.GetDataRow(i) is Ingredient row && row.GetAmount(CurrentAmountType().Enum) < 0)
                {
                    e.Valid = false;
                    return;
                }
            }
        }

        #endregion

        private void tabControlIngredientSource_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            UpdateTabVisibility();
        }

        /// <summary>
        /// Default drawing is suppressed only for the fix column's footer cell, but the summary
        /// check box and spin editor are hidden on every footer cell draw.
        /// </summary>
        private void gridViewRecipe_CustomDrawFooterCell(object sender, DevExpress.XtraGrid.Views.Grid.FooterCellCustomDrawEventArgs e)
        {
            if (e.Column == this.colFix)
                e.Handled = true;
            checkEditFixSummary.Visible = false;
            spinEditSummary.Visible = false;
        }

        private void checkEditFixSummary_CheckedChanged(object sender, EventArgs e)
        {
            this.summaryFixed = this.checkEditFixSummary.Checked;
        }

        /// <summary>
        /// Pushes the grid into the working sample, lets the service recompute solids for the new
        /// input type and return the total, then rounds it to NoDigitsFormulation digits (123.4567
        /// with 2 digits becomes 123.46) before it is shown and the batch amount is refreshed.
        /// </summary>
        private void radioGroupRecipeInputType_SelectedIndexChanged(object sender, EventArgs e)
        {
            TaskController.CombinatoricsParametersForManualRecipe.ToSampleBo(
                TaskController.WorkingPhysicalSample,
                TaskController.FormulationParameters,
                TaskController.ColorantSet,
                TaskController.CalculationParameters.CalculationParameters[0].Volumetric);

            double totalAmount = PhysicalSampleEditorService.UpdateSolidsAfterRecipeInputTypeChange(
                TaskController.WorkingPhysicalSample,
                TaskController.FormulationParameters,
                TaskController.ColorantSet,
                TaskController.CalculationParameters.CalculationParameters[0].Volumetric);

            totalAmount = Math.Round(totalAmount, TaskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation);
            SetEnableDisableAndVisibilityAccordingToRecipeInputType();
            snapSpinEditTotalAmount.DoubleValue = totalAmount;
            UpdateBatchAmount();
        }

        /// <summary>
        /// Index 0 is the per-ingredient input: the recipe grid is editable and the total panel
        /// hidden. Any other index shows the total panel and locks the grid.
        /// </summary>
        private void SetEnableDisableAndVisibilityAccordingToRecipeInputType()
        {
            panelControlTotalAmount.Visible = radioGroupRecipeInputType.SelectedIndex != 0;
            splitContainerControlManualRecipe.Enabled = radioGroupRecipeInputType.SelectedIndex == 0;
        }

        /// <summary>
        /// The grid is pushed into the working sample first, so the service checks the withdrawal
        /// against current amounts. The service returns a pair: Item1 is the verdict and Item2 the
        /// message, which is assigned on every run.
        /// </summary>
        private void customValidatorWithdrawal_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
        {
            TaskController.CombinatoricsParametersForManualRecipe.ToSampleBo(
                TaskController.WorkingPhysicalSample,
                TaskController.FormulationParameters,
                TaskController.ColorantSet,
                TaskController.CalculationParameters.CalculationParameters[0].Volumetric);

            var customValidatorResult = PhysicalSampleEditorService.CustomValidatorWithdrawalValidating(TaskController.WorkingPhysicalSample, snapSpinEditWithdrawalAmount.DoubleValue, CurrentAmountType().Enum);
            e.Valid = customValidatorResult.Item1;
            customValidatorWithdrawal.ErrorMessage = customValidatorResult.Item2;
        }

        /// <summary>
        /// In Total input mode this is a round trip. The grid goes into the sample, solids are
        /// computed, the service scales the amounts to the new total, and InitWithRecipeDs rebuilds
        /// the grid rows from the scaled sample. The batch amount is refreshed in every input mode.
        /// </summary>
        private void snapSpinEditTotalAmount_EditValueChanged(object sender, EventArgs e)
        {
            if (GetInputType() == InputType.Total)
            {
                TaskController.CombinatoricsParametersForManualRecipe.ToSampleBo(
                    TaskController.WorkingPhysicalSample,
                    TaskController.FormulationParameters,
                    TaskController.ColorantSet,
                    TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
                new Formulation(TaskController.ColorantSet)
                    .CalculateSolids(
                        TaskController.WorkingPhysicalSample,
                        TaskController.FormulationParameters,
                        TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
                PhysicalSampleEditorService.UpdateAmountAfterTotalAmountChange(
                    TaskController.WorkingPhysicalSample,
                    TaskController.FormulationParameters,
                    snapSpinEditTotalAmount.DoubleValue,
                    TaskController.ColorantSet,
                    TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
                TaskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(
                    industryType,
                    TaskController.WorkingPhysicalSample,
                    TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
            }
            UpdateBatchAmount();
        }

        private void WithdrawalValueChanged(object sender, EventArgs e)
        {
            // Negative withdrawal amounts are clamped to 0 before being stored as the sample's
            // SamplingAmount.
            if (snapSpinEditWithdrawalAmount.DoubleValue < 0)
                snapSpinEditWithdrawalAmount.DoubleValue = 0;
            ReadWithdrawalAmountFromUi();
            UpdateBatchAmount();
        }

        private void ReadWithdrawalAmountFromUi()
        {
            TaskController.WorkingPhysicalSample.Sample[0].SamplingAmount = snapSpinEditWithdrawalAmount.DoubleValue;
        }

        /// <summary>
        /// The service computes BatchAmount on Sample row 0 for the current amount type, and the
        /// text edit then shows that stored value.
        /// </summary>
        private void UpdateBatchAmount()
        {
            PhysicalSampleEditorService.UpdateBatchAmount(
                TaskController.WorkingPhysicalSample,
                CurrentAmountType().Enum);
            textEditBatchAmount.EditValue = TaskController.WorkingPhysicalSample.Sample[0].BatchAmount;
        }

        /// <summary>
        /// Maps the first formulation-parameter row's ink display type, or its default, to an
        /// amount type; the batch-amount updates and the negative-value validator all read amounts
        /// through it.
        /// </summary>
        private AmountType CurrentAmountType()
        {
            return AmountType.GetAmountTypeFromInkDisplayType(TaskController.FormulationParameters.FormulationParameter[0].GetInkDisplayTypeOrDefault());
        }

        private WeightMode CurrentWeightMode()
        {
            return (TaskController.FormulationParameters.FormulationParameter[0].GetWeightMode());
        }

        /// <summary>
        /// The count checks skip the update while the sample has no Sample or SolidRecipe rows.
        /// Otherwise the batch amount is updated before the full recalculation of the working
        /// sample.
        /// </summary>
        private void gridView_CustomCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (TaskController.WorkingPhysicalSample.Sample.Count > 0 // avoid exceptions during initialization
                && TaskController.WorkingPhysicalSample.SolidRecipe.Count > 0)
            {
                PhysicalSampleEditorService.UpdateBatchAmount(TaskController.WorkingPhysicalSample, CurrentAmountType().Enum);
                CalculateWorkingPhysicalSample();
            }
        }

        /// <summary>
        /// The unboxing cast throws when EditValue is null or holds a boxed type other than double;
        /// the exception is logged and NaN is returned, which CalculateWorkingPhysicalSample then
        /// stores as the sample thickness.
        /// </summary>
        private double GetThicknessFromInput()
        {
            try
            {
                return ThicknessUnit.ThicknessToMillimeter((double)this.textEditThickness.EditValue, taskController.GetThicknessUnit());
            }
            catch (Exception exception)
            {
                Log?.Error(exception);
                return double.NaN;
            }
        }

        /// <summary>
        /// For PLAIN formulations the total-amount spin edit's value is copied into
        /// formulationRow.Volume before the components container is disposed, while the control can
        /// still be read.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (formulationType == FORMULATION_TYPE.PLAIN)
            {
                formulationRow.Volume = (double)snapSpinEditTotalAmount.Value;
            }


            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
