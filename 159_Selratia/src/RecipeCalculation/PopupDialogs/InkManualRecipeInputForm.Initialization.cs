/*
 * Prepares the manual recipe input dialog for inks. It works on the task controller's datasets,
 * mainly the manual-recipe combinatorics parameters and their Ingredient table, which the recipe
 * grid and the ingredient tabs are bound to. InitData copies the predicted recipe or the physical
 * sample into that table, sets default fix and in-calculation flags for the current mode, and
 * keeps copies of the starting state in fields. It then calls InitFormulationType, which sets
 * inkDisplayType and amountType, and InitDeltaColumns, which adds computed physical and delta
 * columns to the table. The other methods set column visibility and order, number formats,
 * increments, captions, the input-type radio group and the thickness editor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Biz.Temporary;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors.Repository;
using Selratia.Specify.Domain.Models.SampleAggregate;
using DevExpress.XtraEditors.Controls;
using ThicknessUnit=Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public partial class InkManualRecipeInputForm : RootForm2
    {
        /// <summary>
        /// Shows or hides buttons and grid columns for the manual recipe mode and the ink display
        /// type, then moves every visible column to the end in a fixed order, which sets the final
        /// column layout.
        /// </summary>
        private void UpdateVisibilityOfElements()
        {
            // Only the first FormulationParameter row is read, so that table must hold at least
            // one row or the indexer throws. The stored int is cast to BatchCorrectionMode; it is
            // used only in the batch correction branch.
            BatchCorrectionMode batchMode = (BatchCorrectionMode)taskController.FormulationParameters.FormulationParameter[0].BatchCalculationMode;
            // Any mode other than FIRSTSHOT and BATCH_CORRECTION leaves the buttons and panels as
            // they already are.
            switch (taskController.ManualRecipeMode)
            {

                case MANUAL_RECIPE_INPUT_MODE.FIRSTSHOT:
                    panelThickness.Enabled = false;
                    colFix.Visible = true;
                    buttonOk.Visible = true;
                    buttonCancel.Visible = true;
                    buttonCalculate.Visible = true;
                    buttonReset.Visible = true;
                    buttonPredict.Visible = true;
                    buttonCalculateThickness.Visible = true;

                    panelFormulation.Visible = true;


                    // Only first-shot mode calls UpdateButtonCalculate; batch correction relabels
                    // the same button with the CORRECT text instead.
                    UpdateButtonCalculate();

                    break;
                case MANUAL_RECIPE_INPUT_MODE.BATCH_CORRECTION:
                    panelThickness.Enabled = false;
                    colFix.Visible = true;
                    radioGroupRecipeInputType.Enabled = true;
                    buttonOk.Visible = true;
                    buttonCancel.Visible = true;
                    buttonCalculate.Visible = true;
                    buttonCalculate.Text = LiteralsResx.CORRECT;
                    buttonReset.Visible = true;
                    buttonCalculateThickness.Visible = false;
                    // In batch correction the formulation panel is shown only when the stored mode
                    // reports IsNotABatchCorrection.
                    panelFormulation.Visible = batchMode.IsNotABatchCorrection();

                    break;
            }
            // The mode-specific colFix setting above is overridden further down, where colFix is
            // set hidden, so the column ends hidden in both modes.
            colConcentration.Visible = false;
            colFormulationConcentration.Visible = false;


            colHeavyInkAmount.Visible = false;
            colPasteInkAmount.Visible = false;
            colPRInkAmount.Visible = false;

            colDeltaConc.Visible = false;
            colDeltaFormulation.Visible = false;

            colFixFormulationConcentration.Visible = false;

            // This forces the input type to formulation amount and hides the group box, overriding
            // any value set earlier, such as the user setting loaded by InitUserSettings.
            groupBoxInputType.Visible = false;
            radioGroupRecipeInputType.EditValue = (int)RECIPE_INPUT_TYPE.FORMULATION_AMOUNT;
            // Exactly one amount column is shown for each known ink display type; any other value
            // leaves all three amount columns hidden.
            switch (inkDisplayType.EnumType)
            {
                case INK_DISPLAY_TYPE.HeavyInk:
                    colHeavyInkAmount.Visible = true;
                    break;
                case INK_DISPLAY_TYPE.PrintReadyInk:
                    colPRInkAmount.Visible = true;
                    break;
                case INK_DISPLAY_TYPE.INPUT_PASTE:
                    colPasteInkAmount.Visible = true;
                    break;
            }

            colFixFormulationConcentration.Visible = false;
            colFix.Visible = false;
            spinEditFormulationConcentrationSummary.Visible = false;
            panelFormulation.Enabled = true;
            // Setting VisibleIndex to int.MaxValue moves a column to the last position, so running
            // these steps in sequence lays out the visible columns in the order of the checks,
            // from display color to remove. The Visible guards matter because in the DevExpress
            // grid, assigning a non-negative VisibleIndex to a hidden column makes it visible.
            if (colDisplayColor.Visible)
            {
                colDisplayColor.VisibleIndex = int.MaxValue;
            }
            if (colDisplayColor.Visible)
            {
                colDisplayColor.VisibleIndex = int.MaxValue;
            }
            if (colIngredient.Visible)
            {
                colIngredient.VisibleIndex = int.MaxValue;
            }
            if (colFix.Visible)
            {
                colFix.VisibleIndex = int.MaxValue;
            }
            if (colConcentration.Visible)
            {
                colConcentration.VisibleIndex = int.MaxValue;

            }
            if (colDeltaConc.Visible)
            {
                colDeltaConc.VisibleIndex = int.MaxValue;
            }

            if (colFixFormulationConcentration.Visible)
            {

                colFixFormulationConcentration.VisibleIndex = int.MaxValue;
            }

            if (colFormulationConcentration.Visible)
            {
                colFormulationConcentration.VisibleIndex = int.MaxValue;
            }
            if (colDeltaFormulation.Visible)
            {
                colDeltaFormulation.VisibleIndex = int.MaxValue;
            }
            if (colPasteConc.Visible)
            {

                colPasteConc.VisibleIndex = int.MaxValue;
            }


            if (colPasteInkAmount.Visible)
            {
                colPasteInkAmount.VisibleIndex = int.MaxValue;
            }
            if (colPRInkAmount.Visible)
            {
                colPRInkAmount.VisibleIndex = int.MaxValue;
            }
            if (colHeavyInkAmount.Visible)
            {
                colHeavyInkAmount.VisibleIndex = int.MaxValue;
            }
            if (colRemove.Visible)
            {
                colRemove.VisibleIndex = int.MaxValue;
            }
            // Runs once the column layout above is final.
            UpdateRepositorySpinEditsOfRecipeGrid();
        }

        /// <summary>
        /// Builds the editable manual-recipe ingredient table from the controller's current recipe
        /// and keeps copies of the starting state in fields. The work runs between BeginUpdate and
        /// EndUpdate; the formulation type and delta columns are set up afterwards.
        /// </summary>
        [SuppressMessage("Design", "CC0091:Use static method", Justification = "Generated code.")]
        private void InitData()
        {

            // make sure the whole sample and its children records are
            // reset and not bound to the main form (from where this form is
            // opened)
            BeginUpdate();
            // The manual parameters are reloaded from the main combinatorics parameters only while
            // the user has not changed them, so earlier manual edits survive reopening the dialog.
            if (taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged == false)
            {
                taskController.CombinatoricsParametersForManualRecipe.Set(taskController.CombinatoricsParameters);
            }
            // The copy constructors fill the starting-state fields with separate objects.
            // sampleAtBeginning, assigned below, holds a reference to the controller's own sample
            // instead.
            sampleAtBeginningCopy = new SampleBO();
            formulationsParametersAtBeginning = new FormulationParametersBO(taskController.FormulationParameters);
            recipeSummaryAtBeginning = new RecipeSummaryBO(taskController.RecipeSummary);
            recipeListAtBeginning = new SampleBO(taskController.RecipeList);

            SampleBO recipeCopy = new SampleBO();
            // The predicted recipe is the source when it has samples, and also in first-shot mode
            // even when it is empty. Otherwise the physical sample is used, with the fixed
            // ingredients of the first-shot prediction laid over it when such a prediction exists.
            // Example: batch correction with an empty predicted recipe takes the else branch.
            if (taskController.PredictedRecipe.Sample.Count > 0 || taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.FIRSTSHOT)
            {
                recipeCopy.Set(taskController.PredictedRecipe);
                sampleAtBeginning = taskController.PredictedRecipe;
                sampleAtBeginningCopy.Set(taskController.PredictedRecipe);
                focuesRecipeSummaryRowAtBeginning = taskController.RecipeResultControl.gridViewRecipeSummary.FocusedRowHandle;
            }
            else
            {
                recipeCopy.Set(taskController.PhysicalSample);
                sampleAtBeginningCopy.Set(taskController.PhysicalSample);
                sampleAtBeginning = taskController.PhysicalSample;
                if (taskController.FirstshotPredictedRecipe.Sample.Count > 0)
                {
                    recipeCopy.SetFixedIngredients(taskController.FirstshotPredictedRecipe);
                }
            }
            
            // The recipe copy is passed only when it has solid recipe rows, otherwise null. The
            // volumetric flag comes from the first CalculationParameters row.
            taskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(industryType, recipeCopy.SolidRecipe.Count > 0 ? recipeCopy : null, taskController.CalculationParameters.CalculationParameters[0].Volumetric);
            
            // The manual parameters are serialized to XML only when debug logging is enabled, so
            // the cost is skipped otherwise.
            if (Log !=null && Log.IsDebugEnabled)
            {
                var streamDebug = new MemoryStream();
                taskController.CombinatoricsParametersForManualRecipe.WriteXml(streamDebug);
                Log?.Debug(Encoding.ASCII.GetString(streamDebug.ToArray()));
            }

            UpdateThicknessEdit();

            // First shot with no ingredient flagged for calculation seeds defaults. Ingredients
            // marked Mandatory in the main parameters are switched into the calculation. FixPaste
            // ingredients get fixConc 100 and every amount column set to the total formulation
            // amount; for example, an amount of 500 sets FormulationConcentration, HeavyInkAmount,
            // PasteInkAmount and PRInkAmount to 500. FindByIngredient_OID returns null for an
            // unknown id, so every manual ingredient must exist in the main parameters.
            if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.FIRSTSHOT && taskController.CombinatoricsParametersForManualRecipe.InCalculationFlagCount() == 0)
            {
                double formulationAmount = taskController.FormulationParameters.GetAmount();
                foreach (CombinatoricsParametersDS.IngredientRow ingredient in taskController.CombinatoricsParametersForManualRecipe.Ingredient)
                {
                    Guid ingredientOid = ingredient.Ingredient_OID;
                    CombinatoricsParametersDS.IngredientRow parentRow = taskController.CombinatoricsParameters.Ingredient.FindByIngredient_OID(ingredientOid);
                    if (parentRow.Mandatory)
                    {
                        ingredient.InCalculation = true;
                    }
                    if (parentRow.IngredientType == (int)IngredientType.FixPaste)
                    {
                        ingredient.fixConc = 100;
                        ingredient.FormulationConcentration = formulationAmount;
                        ingredient.HeavyInkAmount = formulationAmount;
                        ingredient.PasteInkAmount = formulationAmount;
                        ingredient.PRInkAmount = formulationAmount;
                    }
                }
            }
            else if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.BATCH_CORRECTION)
            {
                // For concentration-based batch correction, unless the user already edited the
                // rows, the first row and the FixPaste rows get FixFormulationConcentration
                // mirrored from InCalculation, and their concentration fix is cleared. Example:
                // InCalculation true gives FixFormulationConcentration true and fix false.
                if (!taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged && taskController.FormulationParameters.FormulationParameter[0].BatchCalculationMode == (int)BatchCorrectionMode.ConcentrationBase)
                {
                    for (int i = 0; i < taskController.CombinatoricsParametersForManualRecipe.Ingredient.Count; i++)
                    {
                        CombinatoricsParametersDS.IngredientRow ingredient = taskController.CombinatoricsParametersForManualRecipe.Ingredient[i];
                        // Deleted rows are skipped because reading their values throws. The index
                        // still counts deleted rows, so i == 0 is the first row of the table,
                        // whether or not it is deleted.
                        if (ingredient.RowState != DataRowState.Deleted)
                        {
                            if (i == 0 || ingredient.IngredientType == (int)IngredientType.FixPaste)
                            {
                                // Null flags are set to false before they are read, because typed
                                // DataSet getters throw on DBNull.
                                if (ingredient.IsFixFormulationConcentrationNull())
                                {
                                    ingredient.FixFormulationConcentration = false;
                                }
                                if (ingredient.IsInCalculationNull())
                                {
                                    ingredient.InCalculation = false;
                                }
                                ingredient.FixFormulationConcentration = ingredient.InCalculation;
                                ingredient.fix = false;
                            }
                        }
                    }
                }
            }

            UpdateShadePreview();

            EndUpdate();

            // These run after EndUpdate. InitFormulationType sets inkDisplayType, which
            // UpdateVisibilityOfElements reads to pick the amount column.
            InitFormulationType();
            InitDeltaColumns();

            // The snapshot and the starting total amount are taken after the defaults above but
            // before the conversion below, so cpAtBeginning still holds any formulation-amount
            // fixes that the loop turns into concentration fixes.
            cpAtBeginning = new CombinatoricsParametersBO(taskController.CombinatoricsParametersForManualRecipe);
            totalAmountAtBeginning = taskController.GetFormulationAmount(taskController.CombinatoricsParametersForManualRecipe);
            // When the in-calculation rows carry both fixed concentrations and fixed formulation
            // amounts, each row with FixFormulationConcentration true is changed to a
            // concentration fix instead.
            if (taskController.CombinatoricsParametersForManualRecipe.DoInCalculationRowsAlsoHaveFixedConcentrations() &&
                taskController.CombinatoricsParametersForManualRecipe.DoInCalculationRowsAlsoHaveFixedFormulationAmounts())
            {
                foreach (CombinatoricsParametersDS.IngredientRow ingredientRow in taskController.CombinatoricsParametersForManualRecipe.Ingredient)
                {
                    if (!ingredientRow.IsFixFormulationConcentrationNull() && ingredientRow.FixFormulationConcentration == true)
                    {
                        ingredientRow.FixFormulationConcentration = false;
                        ingredientRow.fix = true;
                    }
                }
            }

        }

        /// <summary>
        /// Fills the thickness editor in the user's thickness unit. It reads the first predicted
        /// recipe sample, else the first target sample, converting from millimeters. With neither
        /// present, it uses 0.1, taken directly in the display unit without conversion.
        /// </summary>
        private void UpdateThicknessEdit()
        {
            // set the thickness edit value and unit
            Selratia.Specify.Domain.Models.SampleAggregate.THICKNESS_UNIT thickUnit = taskController.GetThicknessUnit();
            double thickness = 0.1;
            if (taskController.PredictedRecipe.Sample.Count > 0)
            {
                thickness = Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessFromMillimeter(taskController.PredictedRecipe.Sample[0].Thickness, thickUnit);
            }
            else if (taskController.Target.Sample.Count > 0)
            {
                thickness = Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessFromMillimeter(taskController.Target.Sample[0].Thickness, thickUnit);
            }

            textEditThickness.EditValue = thickness;
            // FromEnumOrDefault gives a unit for the label even when the controller's enum value
            // has no match.
            ThicknessUnit unit = ThicknessUnit.FromEnumOrDefault(thickUnit);
            labelThicknessUnit.Text = unit.DisplayNameShort;
        }

        /// <summary>
        /// Converts the editor value back to millimeters. Any failure returns NaN after logging, so
        /// callers must check for NaN. Examples are a null EditValue, or a boxed value that is not
        /// a double, such as a decimal or a string, which the unboxing cast rejects.
        /// </summary>
        private double GetThicknessFromInput()
        {
            try
            {
                return ThicknessUnit.ThicknessToMillimeter((double)textEditThickness.EditValue, taskController.GetThicknessUnit());
            }
            catch (Exception ex)
            {
                Log?.Error(ex);
                return double.NaN;
            }
        }
        /// <summary>
        /// Binds the recipe grid to the manual Ingredient table, shows only rows flagged for
        /// calculation, and adds an ingredient-source tab only for the ingredient groups present.
        /// </summary>
        [SuppressMessage("Design", "CC0091:Use static method", Justification = "Generated code.")]
        private void InitCombinatoricsTabs()
        {
            gridControlRecipe.DataSource = taskController.CombinatoricsParametersForManualRecipe.Ingredient;

            // With this custom column filter, the grid shows only rows whose InCalculation is
            // true, so a row appears or disappears when that flag changes.
            const string filterString = "[InCalculation] = true";
            colInCalculation.FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo(DevExpress.XtraGrid.Columns.ColumnFilterType.Custom, null, filterString, filterString);
            gridViewRecipe.ApplyColumnsFilter();

            controlBindersAdditives.Dock = DockStyle.Fill;
            controlBWEffects.Dock = DockStyle.Fill;
            controlColorants.Dock = DockStyle.Fill;
            controlLeftovers.Dock = DockStyle.Fill;

            controlBindersAdditives.IsManualRecipeColorantSelection = true;
            controlBWEffects.IsManualRecipeColorantSelection = true;
            controlColorants.IsManualRecipeColorantSelection = true;
            controlLeftovers.IsManualRecipeColorantSelection = true;

            // The tabs are cleared and added again, so only the present groups get a tab. The
            // order of the Add calls below sets the tab order: binders and additives, black and
            // white, colorants, leftovers.
            tabControlIngredientSource.TabPages.Clear();

            // For each possible ingredient group if no ingredients of this type exist
            // then this tab will not be displayed 
            bool showBindersPage = false;
            bool showWhiteBlackPage = false;
            bool showColorantsPage = false;
            bool showLeftoversPage = false;

            // we analyse if a certain ingredient group has any member in
            // the recipe. If yes we add the tab otherwise we don't add the
            // tab.
            foreach (CombinatoricsParametersDS.IngredientGroupRow ingredientGroup in taskController.CombinatoricsParametersForManualRecipe.IngredientGroup)
            {
                // Binder and Additive groups share one page; group ids not listed here add no tab.
                switch (ingredientGroup.IngredientGroupID)
                {
                    case (int)IngredientGroupType.IngredientGroupTypeEnum.Binder:
                    case (int)IngredientGroupType.IngredientGroupTypeEnum.Additive:
                        showBindersPage = true;
                        break;
                    case (int)IngredientGroupType.IngredientGroupTypeEnum.BlackAndWhite:
                        showWhiteBlackPage = true;
                        break;
                    case (int)IngredientGroupType.IngredientGroupTypeEnum.Colorant:
                        showColorantsPage = true;
                        break;
                    case (int)IngredientGroupType.IngredientGroupTypeEnum.Leftover:
                        showLeftoversPage = true;
                        break;
                }
            }

            // Now all insert the tabs
            if (showBindersPage)
            {
                tabControlIngredientSource.TabPages.Add(tabBindersAdditives);
                controlBindersAdditives.RecipeWizardMode = taskController.RecipeWizardMode;
                controlBindersAdditives.DataSource = taskController.CombinatoricsParametersForManualRecipe;
            }

            if (showWhiteBlackPage)
            {
                tabControlIngredientSource.TabPages.Add(tabBlackWhiteEffects);
                controlBWEffects.RecipeWizardMode = taskController.RecipeWizardMode;
                controlBWEffects.DataSource = taskController.CombinatoricsParametersForManualRecipe;
            }

            if (showColorantsPage)
            {
                tabControlIngredientSource.TabPages.Add(tabColorants);
                controlColorants.RecipeWizardMode = taskController.RecipeWizardMode;
                controlColorants.DataSource = taskController.CombinatoricsParametersForManualRecipe;
            }

            if (showLeftoversPage)
            {
                tabControlIngredientSource.TabPages.Add(tabLeftovers);
                controlLeftovers.RecipeWizardMode = taskController.RecipeWizardMode;
                controlLeftovers.DataSource = taskController.CombinatoricsParametersForManualRecipe;
            }

            // The colorants tab is preselected when present, otherwise the first tab that was
            // added.
            if (showColorantsPage)
            {
                tabControlIngredientSource.SelectedTabPage = tabColorants;
            }
            else
            {
                tabControlIngredientSource.SelectedTabPageIndex = 0;
            }
        }

        /// <summary>
        /// Reads the first formulation parameter row. The summary spin edit is set to the total
        /// amount of the manual parameters; the fix check box is unchecked when the stored flag is
        /// null. inkDisplayType falls back to a default when the stored value cannot be used, and
        /// amountType is derived from it.
        /// </summary>
        private void InitFormulationType()
        {
            formulationType = (FORMULATION_TYPE)(taskController.FormulationParameters.FormulationParameter[0].FormulationType);
            spinEditFormulationConcentrationSummary.Value = (decimal)taskController.GetTotalFormulationAmount(taskController.CombinatoricsParametersForManualRecipe);
            checkEditFixFormulationConcentrationSummary.Checked = !taskController.FormulationParameters.FormulationParameter[0].IsFixFormulationConcentrationNull() && taskController.FormulationParameters.FormulationParameter[0].FixFormulationConcentration;

            inkDisplayType = taskController.FormulationParameters.FormulationParameter[0].GetInkDisplayTypeSafeOrDefault();
            amountType = AmountType.GetAmountTypeFromInkDisplayType(inkDisplayType.EnumType);
        }


        /// <summary>
        /// Loads the saved input type, auto recalculate and auto scaling choices into their
        /// controls.
        /// </summary>
        private void InitUserSettings()
        {
            radioGroupRecipeInputType.EditValue = UserSettings.Instance.ManualRecipeInputType;
            checkAutoRecalculate.Checked = UserSettings.Instance.AutoRecalculate;
            checkEditAutoScale.Checked = UserSettings.Instance.AutoScaling;
        }

        /// <summary>
        /// Weight columns use NoDigitsFormulation and concentration columns use
        /// NoDigitsConcentration. For example, 2 digits gives "f2" for cells and "{0:f2}" for
        /// summaries.
        /// </summary>
        private void InitDisplayFormats()
        {
            string ingrWeightFormatString = "f" + taskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
            string ingrWeightSummaryFormatString = "{0:f" + taskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation + "}";
            string ingrConcFormatString = "f" + taskController.CalculationParameters.CalculationParameters[0].NoDigitsConcentration;
            string ingrConcSummaryFormatString = "{0:f" + taskController.CalculationParameters.CalculationParameters[0].NoDigitsConcentration + "}";

            colFormulationConcentration.DisplayFormat.FormatString = ingrWeightFormatString;
            colFormulationConcentration.SummaryItem.DisplayFormat = ingrWeightSummaryFormatString;
            colDeltaFormulation.DisplayFormat.FormatString = ingrWeightFormatString;
            colDeltaFormulation.SummaryItem.DisplayFormat = ingrWeightSummaryFormatString;

            colHeavyInkAmount.DisplayFormat.FormatString = ingrWeightFormatString;
            colHeavyInkAmount.SummaryItem.DisplayFormat = ingrWeightSummaryFormatString;
            colPRInkAmount.DisplayFormat.FormatString = ingrWeightFormatString;
            colPRInkAmount.SummaryItem.DisplayFormat = ingrWeightSummaryFormatString;
            colPasteInkAmount.DisplayFormat.FormatString = ingrWeightFormatString;
            colPasteInkAmount.SummaryItem.DisplayFormat = ingrWeightSummaryFormatString;

            colConcentration.DisplayFormat.FormatString = ingrConcFormatString;
            colConcentration.SummaryItem.DisplayFormat = ingrConcSummaryFormatString;

            colDeltaConc.DisplayFormat.FormatString = ingrConcFormatString;
            colDeltaConc.SummaryItem.DisplayFormat = ingrConcSummaryFormatString;

            // The mask keeps as many zeros as there are digits; 3 gives "######0.000" and 0 gives
            // "######0.". A digit count above 9 makes Substring throw ArgumentOutOfRangeException.
            string editMaskIngrWeigth = "######0." + "000000000".Substring(0, taskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation);
            string displFormatIngWeight = "f" + taskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
            string editMaskIngrConc = "######0." + "000000000".Substring(0, taskController.CalculationParameters.CalculationParameters[0].NoDigitsConcentration);
            string displFormatIngrConc = "f" + taskController.CalculationParameters.CalculationParameters[0].NoDigitsConcentration;
            UpdateRepositoryItemEditMask(repositoryItemSpinEditF, editMaskIngrWeigth, displFormatIngWeight);
            UpdateRepositoryItemEditMask(repositoryItemSpinEditDeltaF, editMaskIngrWeigth, displFormatIngWeight);
            UpdateRepositoryItemEditMask(repositoryItemSpinEditC, editMaskIngrConc, displFormatIngrConc);
            UpdateRepositoryItemEditMask(repositoryItemSpinEditDeltaC, editMaskIngrConc, displFormatIngrConc);
        }

        /// <summary>
        /// The first format becomes the edit mask; the second is used for both the display and the
        /// edit format.
        /// </summary>
        private void UpdateRepositoryItemEditMask(RepositoryItemSnapSpinEdit repoItem, string format1, string format2)
        {
            repoItem.Mask.EditMask = format1;
            repoItem.DisplayFormat.FormatString = format2;
            repoItem.EditFormat.FormatString = format2;
        }

        /// <summary>
        /// Sets the spin step of the three ink amount columns to one unit of the last shown digit;
        /// for example, 3 digits gives 10^-3 = 0.001.
        /// </summary>
        private void InitIncrements()
        {
            try
            {
                var digits = taskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
                // If a column editor is not a RepositoryItemSpinEdit, the cast throws. The
                // exception is logged as a warning, and the remaining assignments are skipped.
                decimal newIncrement = Convert.ToDecimal(Math.Pow(10,-digits));
                ((RepositoryItemSpinEdit)colHeavyInkAmount.RealColumnEdit).Increment = newIncrement;
                ((RepositoryItemSpinEdit)colPRInkAmount.RealColumnEdit).Increment = newIncrement;
                ((RepositoryItemSpinEdit)colPasteInkAmount.RealColumnEdit).Increment = newIncrement;
            }
            catch(Exception exp)
            {
                Log?.Warn("Could not set increment values.", exp);
            }
        }

        /// <summary>
        /// The fix captions reuse the captions of the concentration columns, so those must be set
        /// first, as they are here.
        /// </summary>
        private void InitColumnCaptions()
        {
            colFormulationConcentration.Caption = "[" + LiteralsResx.WEIGHT + "]";
            colConcentration.Caption = "[%]";

            colDeltaConc.Caption = "[Δ%]";
            colDeltaFormulation.Caption = "[Δ" + LiteralsResx.WEIGHT + "]";

            colPasteInkAmount.Caption = LiteralsResx.PASTE+ "[" + LiteralsResx.WEIGHT + "]";
            colHeavyInkAmount.Caption = LiteralsResx.HEAVY_INK_SHORTCUT + "[" + LiteralsResx.WEIGHT + "]";
            colPRInkAmount.Caption = LiteralsResx.PRINT_READY_INK_SHORTCUT + "[" + LiteralsResx.WEIGHT + "]";

            colFixFormulationConcentration.Caption = LiteralsResx.FIX + colFormulationConcentration.Caption;
            colFix.Caption = LiteralsResx.FIX + colConcentration.Caption;
        }

        /// <summary>
        /// Offers solids or weight as the input type. Absolute batch correction forces weight. The
        /// change handler is then called directly with null sender and arguments, so dependent
        /// controls update even when the value did not change; the handler must accept nulls.
        /// </summary>
        private void InitRadioGroupRecipeInput()
        {
            radioGroupRecipeInputType.Properties.Items.Clear();
            radioGroupRecipeInputType.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem((int)RECIPE_INPUT_TYPE.SOLIDS, LiteralsResx.SOLIDS),
                new RadioGroupItem((int)RECIPE_INPUT_TYPE.FORMULATION_AMOUNT, LiteralsResx.WEIGHT)
            });
            labelFormulation.Text = taskController.GetFormulationControlsSelectedOptionString();

            if (((BatchCorrectionMode)taskController.FormulationParameters.FormulationParameter[0].BatchCalculationMode).IsAbsoluteBatchCorrection())
            {
                radioGroupRecipeInputType.EditValue = (int)RECIPE_INPUT_TYPE.FORMULATION_AMOUNT;
            }
            radioGroupRecipeInputType_EditValueChanged(null, null);
        }

        /// <summary>
        /// Adds untyped runtime columns to the Ingredient table when they are missing, so repeated
        /// calls do not add duplicates. It then stores, for each row, the physical sample's values
        /// and the difference between the manual and the physical values.
        /// </summary>
        private void InitDeltaColumns()
        {

            DataColumnCollection cc = taskController.CombinatoricsParametersForManualRecipe.Ingredient.Columns;
            if (!cc.Contains("DeltaConc"))
            {
                cc.Add("DeltaConc", typeof(double));
            }
            if (!cc.Contains("DeltaFormulation"))
            {
                cc.Add("DeltaFormulation", typeof(double));
            }
            if (!cc.Contains("PhysicalConc"))
            {
                cc.Add("PhysicalConc", typeof(double));
            }
            if (!cc.Contains("PhysicalFormulation"))
            {
                cc.Add("PhysicalFormulation", typeof(double));
            }

            foreach (CombinatoricsParametersDS.IngredientRow ingredientRow in taskController.CombinatoricsParametersForManualRecipe.Ingredient)
            {
                double physFormulation = 0;
                double physConcentration = 0;
                // When the physical sample has no solid recipe row for this ingredient, both
                // physical values stay 0, so each delta equals the manual value.
                SampleDS.SolidRecipeRow sampleClipboardSolidRecipe = GetPhysicalSampleSolidRecipeRow(ingredientRow.Ingredient_OID);
                if (sampleClipboardSolidRecipe != null)
                {
                    physFormulation = sampleClipboardSolidRecipe.FormulationConcentration;
                    // In volumetric mode the physical concentration is the volumetric content,
                    // with null read as 0; otherwise it is the plain concentration.
                    if (taskController.CalculationParameters.CalculationParameters[0].Volumetric == true)
                    {
                        physConcentration = sampleClipboardSolidRecipe.VolumetricContent.GetValueOrDefault();
                    }
                    else
                    {
                        physConcentration = sampleClipboardSolidRecipe.Concentration;
                    }
                }

                // Example: fixConc 12 with a physical concentration of 10 gives DeltaConc 2. A
                // null manual value leaves the delta cell as it was.
                if (!ingredientRow.IsfixConcNull())
                {
                    ingredientRow["DeltaConc"] = ingredientRow.fixConc - physConcentration;
                }
                if (!ingredientRow.IsFormulationConcentrationNull())
                {
                    ingredientRow["DeltaFormulation"] = ingredientRow.FormulationConcentration - physFormulation;
                }

                ingredientRow["PhysicalConc"] = physConcentration;
                ingredientRow["PhysicalFormulation"] = physFormulation;
            }
        }

        /// <summary>
        /// Sets the amount spin edit format with optional digits, so trailing zeros are hidden; 2
        /// digits gives "########0.##". The formulation panel is shown only in first-shot mode;
        /// this and UpdateVisibilityOfElements both set that panel, so whichever runs last decides.
        /// </summary>
        private void InitSpinEditAmount()
        {
            string formatString = "########0." + "#########".Substring(0, taskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation);
            spinEditAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            spinEditAmount.Properties.DisplayFormat.FormatString = formatString;
            spinEditAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            spinEditAmount.Properties.EditFormat.FormatString = formatString;
            panelFormulation.Visible = taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.FIRSTSHOT;
            UpdateSpinEditAmount();
        }

    }
}
