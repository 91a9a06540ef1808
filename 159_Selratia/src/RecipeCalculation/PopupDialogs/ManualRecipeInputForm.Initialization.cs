/*
 * Prepares the manual recipe input dialog. It snapshots the task controller's sample, formulation
 * parameters, recipe summary and combinatorics parameters when the dialog opens, then seeds the
 * working ingredient table (CombinatoricsParametersForManualRecipe) from the predicted recipe or
 * the physical sample. That working table is the shared state: the recipe grid and every
 * ingredient-source tab are bound to it, and the seeding and flag rules below write into it. The
 * remaining methods set the grid's column visibility, editability, order, captions, number formats
 * and spin increments. formulationType is assigned only in InitFormulationType and is read by
 * UpdateVisibilityOfElements and InitColumnCaptions, so those two give results for a stale type if
 * they run before it.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz.Temporary;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using Constants = Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    ///  <summary>
    ///  This form is used for manual recipe input.
    ///  </summary>
    public partial class ManualRecipeInputForm : RootForm2
    {
        /// <summary>
        ///  Updates the visibility and state of UI elements based on mode settings,
        ///  such as batch correction mode and manual recipe mode.
        ///  </summary>
        private void UpdateVisibilityOfElements()
        {
            // Only the first FormulationParameter row is consulted, and the batch mode read here
            // is used only to decide whether the formulation panel shows in manual correction.
            Domain.Constants.BatchCorrectionMode correctionMode =
                (Domain.Constants.BatchCorrectionMode)
                    taskController.FormulationParameters.FormulationParameter[0].BatchCalculationMode;

            // A mode that matches neither case leaves the buttons and panels as they were; the
            // column logic below still runs for it.
            switch (taskController.ManualRecipeMode)
            {
                case Constants.MANUAL_RECIPE_INPUT_MODE.RECIPE_INPUT_MODE:
                    panelThickness.Enabled = false;

                    colFix.Visible = true;

                    buttonOk.Visible = true;
                    buttonCancel.Visible = true;
                    buttonCalculate.Visible = true;
                    buttonReset.Visible = true;
                    buttonPredict.Visible = true;
                    buttonCalculateThickness.Visible = true;

                    panelFormulation.Visible = true;

                    // In recipe input mode UpdateButtonCalculate decides the calculate button's
                    // state. In correction mode the same button is relabelled with the CORRECT
                    // literal instead.
                    UpdateButtonCalculate();

                    break;

                case Constants.MANUAL_RECIPE_INPUT_MODE.MANUAL_CORRECTION:
                    panelThickness.Enabled = false;

                    colFix.Visible = true;

                    radioGroupRecipeInputType.Enabled = true;

                    buttonOk.Visible = true;
                    buttonCancel.Visible = true;
                    buttonCalculate.Visible = true;
                    buttonCalculate.Text = LiteralsResx.CORRECT;
                    buttonReset.Visible = true;
                    buttonCalculateThickness.Visible = false;

                    // In manual correction the formulation panel is shown only when
                    // IsNotABatchCorrection reports that the batch mode is not a batch correction.
                    panelFormulation.Visible = correctionMode.IsNotABatchCorrection();
                    break;
            }

            // Resets the amount, delta and fixed-formulation columns to hidden before the industry
            // branch, so each call starts from the same state. For an industry matching neither
            // branch they stay hidden.
            colConcentration.Visible = false;
            colFormulationConcentration.Visible = false;
            colHeavyInkAmount.Visible = false;
            colPasteInkAmount.Visible = false;
            colPRInkAmount.Visible = false;

            colDeltaConc.Visible = false;
            colDeltaFormulation.Visible = false;

            colFixFormulationConcentration.Visible = false;

            // For inks the input-type choice is hidden and forced to formulation amount. Through
            // the check further down, this also disables panelFormulation whatever the user's
            // saved input type was.
            if(Constants.INDUSTRY_GUID.INKS == currentIndustry)
            {
                groupBoxInputType.Visible = false;
                radioGroupRecipeInputType.EditValue = (int)Constants.RECIPE_INPUT_TYPE.FORMULATION_AMOUNT;

                // Exactly one ink amount column is shown for the three known display types; any
                // other value of currentInkDisplayType shows none of them.
                switch (currentInkDisplayType)
                {
                    case (int)Constants.INK_DISPLAY_TYPE.HeavyInk:
                        colHeavyInkAmount.Visible = true;
                        break;
                    case (int)Constants.INK_DISPLAY_TYPE.PasteInk:
                        colPasteInkAmount.Visible = true;
                        break;
                    case (int)Constants.INK_DISPLAY_TYPE.PrintReadyInk:
                        colPRInkAmount.Visible = true;
                        break;
                }

                // For inks the formulation-concentration fix column replaces colFix, so only one
                // fix column is visible.
                colFixFormulationConcentration.Visible = true;
                colFix.Visible = false;
            }
            else if (Constants.INDUSTRY_GUID.PAINTS_COATINGS == currentIndustry ||
                     Constants.INDUSTRY_GUID.PLASTICS == currentIndustry)
            {
                // The two fix columns are kept mutually exclusive here. The column for the current
                // basis (concentration for solids) is editable only while HasColAtLeastOneValue
                // finds no true value in the other fix column. When it finds one, a tooltip
                // explains why the column is locked.
                if(isSolids)
                {
                    MakeColumnReadWrite(colConcentration);
                    MakeColumnReadOnly(colFixFormulationConcentration);
                    MakeColumnReadOnly(colFormulationConcentration);
                    if(HasColAtLeastOneValue(colFixFormulationConcentration, true))
                    {
                        MakeColumnReadOnly(colFix);
                        colFix.ToolTip = LiteralsResx.DISABLED_FIXED_FORMULATION;
                    }
                    else
                    {
                        MakeColumnReadWrite(colFix);
                        // Clearing the tooltip removes the lock explanation left by an earlier
                        // call, once the other fix column no longer has a set value.
                        colFix.ToolTip = "";
                    }
                    // Delta columns are configured only in manual correction when the form's
                    // formulationType equals the type of the first physical sample. Sample[0] must
                    // therefore exist when this runs in correction mode.
                    if(taskController.ManualRecipeMode == Constants.MANUAL_RECIPE_INPUT_MODE.MANUAL_CORRECTION && 
                        (int)formulationType == taskController.PhysicalSample.Sample[0].FormulationType)
                    {
                        MakeColumnReadWrite(colDeltaConc);
                        MakeColumnReadOnly(colDeltaFormulation);
                    }
                }
                else
                {
                    MakeColumnReadOnly(colFix);
                    MakeColumnReadOnly(colConcentration);
                    MakeColumnReadWrite(colFormulationConcentration);

                    // Mirror of the solids case: the fixed-formulation column is locked with an
                    // explanatory tooltip while any concentration fix is set.
                    if(HasColAtLeastOneValue(colFix, true))
                    {
                        MakeColumnReadOnly(colFixFormulationConcentration);
                        colFixFormulationConcentration.ToolTip = LiteralsResx.DISABLED_FIXED_CONC;
                    }
                    else
                    {
                        MakeColumnReadWrite(colFixFormulationConcentration);
                        colFixFormulationConcentration.ToolTip = "";
                    }
                    if(taskController.ManualRecipeMode == Constants.MANUAL_RECIPE_INPUT_MODE.MANUAL_CORRECTION && 
                       (int)formulationType == taskController.PhysicalSample.Sample[0].FormulationType)
                    {
                        MakeColumnReadOnly(colDeltaConc);
                        MakeColumnReadWrite(colDeltaFormulation);
                    }
                    // The formulation delta column becomes visible only when the persistence
                    // manager is this concrete type, and only on the non-solids path.
                    if (taskController.GetColibriPersistenceManager() is Selratia.Data.Core.ColorQualityForRecipeEditPersistenceManager)
                    {
                        colDeltaFormulation.Visible = true;
                    }
                }
            }
            
            // The panel is disabled exactly when the input type is formulation amount. The (int)
            // unboxing requires EditValue to hold a boxed int.
            panelFormulation.Enabled = !((int)radioGroupRecipeInputType.EditValue ==
                                        (int)Constants.RECIPE_INPUT_TYPE.FORMULATION_AMOUNT);

            // Setting VisibleIndex to Int32.MaxValue moves a column behind all columns already
            // visible. Running these blocks in sequence therefore fixes the left-to-right order,
            // from display color through to colRemove. The Visible checks are needed because
            // assigning a non-negative VisibleIndex would also make a hidden column visible.
            if(colDisplayColor.Visible)
            {
                colDisplayColor.VisibleIndex = Int32.MaxValue;
            }

            if(colDisplayColor.Visible)
            {
                colDisplayColor.VisibleIndex = Int32.MaxValue;
            }

            if(colIngredient.Visible)
            {
                colIngredient.VisibleIndex = Int32.MaxValue;
            }

            if(colFix.Visible)
            {
                colFix.VisibleIndex = Int32.MaxValue;
            }

            if(colConcentration.Visible)
            {
                colConcentration.VisibleIndex = Int32.MaxValue;
            }

            if(colDeltaConc.Visible)
            {
                colDeltaConc.VisibleIndex = Int32.MaxValue;
            }

            if(colFixFormulationConcentration.Visible)
            {
                colFixFormulationConcentration.VisibleIndex = Int32.MaxValue;
            }

            if(colFormulationConcentration.Visible)
            {
                colFormulationConcentration.VisibleIndex = Int32.MaxValue;
            }

            if(colDeltaFormulation.Visible)
			{
				colDeltaFormulation.VisibleIndex = Int32.MaxValue;
			}

            if(colPasteConc.Visible)
            {
                colPasteConc.VisibleIndex = Int32.MaxValue;
            }

            if(colPasteInkAmount.Visible)
            {
                colPasteInkAmount.VisibleIndex = Int32.MaxValue;
            }

            if(colPRInkAmount.Visible)
            {
                colPRInkAmount.VisibleIndex = Int32.MaxValue;
            }

            if(colHeavyInkAmount.Visible)
            {
                colHeavyInkAmount.VisibleIndex = Int32.MaxValue;
            }

            if(colRemove.Visible)
            {
                colRemove.VisibleIndex = Int32.MaxValue;
            }

            // The spin editors are refreshed last, after visibility and read-only states are
            // final.
            UpdateRepositorySpinEditsOfRecipeGrid();
        }

        /// <summary>
        ///  Initializes the state and data used for manual recipe input.
        ///  Sets up copies of original values, ensures valid formula parameters,
        ///  initializes thickness settings, and prepares UI-ready summaries.
        ///  Handles corrections and manual input mode changes.
        ///  </summary>
        private void InitData()
        {
            // Opens the update bracket that EndUpdate closes after the shade preview.
            // InitFormulationType and the steps after it run outside the bracket.
            BeginUpdate();
            // The working table is reloaded from CombinatoricsParameters only while it is not
            // ManuallyChanged, so the user's earlier manual edits survive reopening the dialog.
            if(taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged == false)
            {
                taskController.CombinatoricsParametersForManualRecipe.Set(taskController.CombinatoricsParameters);
            }

            // sampleAtBeginning will reference the controller's own object, while
            // sampleAtBeginningCopy is a separate SampleBO filled through Set.
            sampleAtBeginningCopy = new SampleBO();
            formulationsParametersAtBeginning =
                new FormulationParametersBO(taskController.FormulationParameters);
            SampleBO sample = new SampleBO();

            // In manual correction no recipe summary or recipe list is recorded at the start, so
            // code reading these fields must accept null.
            if(taskController.ManualRecipeMode == Constants.MANUAL_RECIPE_INPUT_MODE.MANUAL_CORRECTION)
            {
                recipeSummaryAtBeginning = null;
                recipeListAtBeginning = null;
            }
            else
            {
                recipeSummaryAtBeginning = new RecipeSummaryBO(taskController.RecipeSummary);
                recipeListAtBeginning = new SampleBO(taskController.RecipeList);
            }

            // The predicted recipe is the source when it has samples, and always in recipe input
            // mode even when it is empty. Only in this case is the focused recipe-summary row
            // remembered. Otherwise the physical sample is used, and fixed ingredients are taken
            // from the first-shot prediction when that prediction has samples.
            if (taskController.PredictedRecipe.Sample.Count > 0 || 
                taskController.ManualRecipeMode == Constants.MANUAL_RECIPE_INPUT_MODE.RECIPE_INPUT_MODE)
            {
                sample.Set(taskController.PredictedRecipe);
                sampleAtBeginning = taskController.PredictedRecipe;
                sampleAtBeginningCopy.Set(taskController.PredictedRecipe);
                focuesRecipeSummaryRowAtBeginning = taskController.RecipeResultControl.gridViewRecipeSummary.FocusedRowHandle;        
            }
            else
            {
                sample.Set(taskController.PhysicalSample);
                sampleAtBeginningCopy.Set(taskController.PhysicalSample);
                sampleAtBeginning = taskController.PhysicalSample;
                if(taskController.FirstshotPredictedRecipe.Sample.Count > 0)
                {
                    sample.SetFixedIngredients(taskController.FirstshotPredictedRecipe);
                }
            }
            // The sample is passed only when it has solid-recipe rows; otherwise null is passed.
            // Industry comes from the colorant set and the volumetric flag from the first
            // CalculationParameters row.
            if (sample.SolidRecipe.Count >0)
            {
                taskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(
              Selratia.Domain.Constants.IndustryTypeSafe.FromGuid(this.taskController.ColorantSet.Industry_OID),
              sample,
              taskController.CalculationParameters.CalculationParameters[0].Volumetric);
            }
            else
            {
                taskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(
              Selratia.Domain.Constants.IndustryTypeSafe.FromGuid(this.taskController.ColorantSet.Industry_OID),
             null,
              taskController.CalculationParameters.CalculationParameters[0].Volumetric); 
            }

            // When debug logging is on, the whole working dataset is serialized as XML into memory
            // and logged as text. Nothing is serialized when Log is null or debug is off.
            if(Log?.IsDebugEnabled == true)
            {
                MemoryStream memStream = new MemoryStream();
                taskController.CombinatoricsParametersForManualRecipe.WriteXml(memStream as Stream);
                Log?.Debug(System.Text.Encoding.ASCII.GetString(memStream.ToArray()));
            }

            // Thickness is refreshed after the working table is seeded.
            UpdateThicknessEdit();

            if (taskController.ManualRecipeMode == Constants.MANUAL_RECIPE_INPUT_MODE.RECIPE_INPUT_MODE)
            {
                // Defaults apply only in recipe input mode when no ingredient is marked
                // InCalculation. Mandatory ingredients are switched on. Base ingredients get
                // fixConc 100 and the formulation amount in all four amount fields; for an amount
                // of 1000, a base row shows 1000 whichever amount column is visible.
                if(taskController.CombinatoricsParametersForManualRecipe.InCalculationFlagCount() == 0)
				{
					double amount =
						taskController.FormulationParameters.GetAmount();
					foreach (CombinatoricsParametersDS.IngredientRow row in taskController.CombinatoricsParametersForManualRecipe.Ingredient)
					{
						Guid ingredient_OID = row.Ingredient_OID;
						// Mandatory and IngredientType are read from the original table rather
						// than the working row. Each working row needs a counterpart with the same
						// Ingredient_OID there, because FindBy returns null when none exists.
						CombinatoricsParametersDS.IngredientRow rowOriginal =
							taskController.CombinatoricsParameters.Ingredient.FindByIngredient_OID(
								ingredient_OID);
						if (rowOriginal.Mandatory)
						{
							row.InCalculation = true;
						}

						if (rowOriginal.IngredientType == (int)IngredientType.Base)
						{
							row.fixConc = 100.0;
							row.FormulationConcentration = amount;
							row.HeavyInkAmount = amount;
							row.PasteInkAmount = amount;
							row.PRInkAmount = amount;
						}
					}
				}
			}
            else if(taskController.ManualRecipeMode == Constants.MANUAL_RECIPE_INPUT_MODE.MANUAL_CORRECTION)
            {
                // Applies only to an unchanged working table in the fixed-base, keep-ratios batch
                // mode. For the first row and for every base row, the fixed-formulation flag is
                // made to mirror InCalculation and the concentration fix is cleared. For example,
                // an included base row ends with FixFormulationConcentration true and fix false.
                if(taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged == false &&
                   taskController.FormulationParameters.FormulationParameter[0].BatchCalculationMode ==
                   (int)Constants.BatchCorrectionMode.WithFixedBaseColorAndWithKeepingRatios)
                {
                    for(int i = 0; 
                        i < taskController.CombinatoricsParametersForManualRecipe.Ingredient.Count;
                        i++)
                    {
                        CombinatoricsParametersDS.IngredientRow row = 
                            taskController.CombinatoricsParametersForManualRecipe.Ingredient[i];
                        // Deleted rows are skipped because reading a field of a deleted DataRow
                        // throws.
                        if(row.RowState != DataRowState.Deleted)
                        {
                            // The first row is treated like a base row even when its
                            // IngredientType differs.
                            if(i == 0 || row.IngredientType == (int)IngredientType.Base)
                            {
                                // Null flags are defaulted to false first, because reading a
                                // DBNull column through a typed-dataset property throws instead of
                                // returning false.
                                if (row.IsFixFormulationConcentrationNull())
                                {
                                    row.FixFormulationConcentration = false;
                                }
                                if (row.IsInCalculationNull())
                                {
                                    row.InCalculation = false;
                                }
                                row.FixFormulationConcentration = row.InCalculation;
                                
                                row.fix = false;
                            }
                        }
                    }
                }
            }

            // The shade preview is refreshed once the seeded values are in place, before
            // EndUpdate.
            UpdateShadePreview();

            EndUpdate();

            // Sets formulationType, which the visibility and caption logic read.
            InitFormulationType();
            InitDeltaColumns();

            // The start snapshot and total amount are taken after seeding but before the fix-flag
            // adjustment below. Rows changed by that adjustment therefore already differ from
            // cpAtBeginning.
            cpAtBeginning =
                new CombinatoricsParametersBO(taskController.CombinatoricsParametersForManualRecipe);
            totalAmountAtBeginning =
                taskController.GetFormulationAmount(taskController.CombinatoricsParametersForManualRecipe);

            // When the rows in calculation carry both fixed concentrations and fixed formulation
            // amounts, every fixed-formulation flag is turned into a concentration fix. A row with
            // FixFormulationConcentration true ends with it false and fix true, so that row holds
            // only one kind of fix.
            if(taskController.CombinatoricsParametersForManualRecipe.DoInCalculationRowsAlsoHaveFixedConcentrations() &&
                taskController.CombinatoricsParametersForManualRecipe.DoInCalculationRowsAlsoHaveFixedFormulationAmounts())
            {
                foreach(CombinatoricsParametersDS.IngredientRow ingredient in taskController.CombinatoricsParametersForManualRecipe.Ingredient)
                {
                    if(!ingredient.IsFixFormulationConcentrationNull() && ingredient.FixFormulationConcentration)
                    {
                        ingredient.FixFormulationConcentration = false;
                        ingredient.fix = true;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the thickness input and unit label displayed in the UI.
        /// Determines the appropriate thickness value and unit based on task controller settings.
        /// </summary>
        private void UpdateThicknessEdit()
        {
            var thicknessUnit = taskController.GetThicknessUnit();
            // 0.1 in the chosen unit is shown when neither the predicted recipe nor the target has
            // a sample. Otherwise the first sample's millimetre thickness is converted into the
            // unit, with the prediction taking precedence.
            var thickness = .1d;
            if (taskController.PredictedRecipe.Sample.Count > 0)
            {
                thickness = Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessFromMillimeter(
                    taskController.PredictedRecipe.Sample[0].Thickness,
                    thicknessUnit);
            }
            else if (taskController.Target.Sample.Count > 0)
            {
                thickness = Specify.Domain.Models.SampleAggregate.ThicknessUnit.ThicknessFromMillimeter(
                    taskController.Target.Sample[0].Thickness,
                    thicknessUnit);
            }

            textEditThickness.EditValue = thickness;

            // The label shows the short display name of the unit resolved from the same
            // thicknessUnit value used for the conversion.
            var unit = Specify.Domain.Models.SampleAggregate.ThicknessUnit.FromEnumOrDefault(thicknessUnit);
            labelThicknessUnit.Text = unit.DisplayNameShort;
        }


        /// <summary>
        /// Initializes the ingredient source tabs used in the manual recipe input form.
        /// Filters and displays colorant controls based on available ingredient groups.
        /// </summary>
        private void InitCombinatoricsTabs()
        {
            //Recipe Tab
            gridControlRecipe.DataSource = taskController.CombinatoricsParametersForManualRecipe.Ingredient;

            // The recipe grid lists only ingredients with InCalculation true. Rows switched on or
            // off through the ingredient tabs, which share this table, appear in or disappear from
            // the grid.
            colInCalculation.FilterInfo =
                new ColumnFilterInfo(
                    ColumnFilterType.Custom, null, "[InCalculation] = true",
                    "[InCalculation] = true");
            gridViewRecipe.ApplyColumnsFilter();

            // All four selection controls are configured whether or not their tab is added below.
            controlBindersAdditives.Dock = DockStyle.Fill;
            controlBWEffects.Dock = DockStyle.Fill;
            controlColorants.Dock = DockStyle.Fill;
            controlLeftovers.Dock = DockStyle.Fill;

            controlBindersAdditives.IsManualRecipeColorantSelection = true;
            controlBWEffects.IsManualRecipeColorantSelection = true;
            controlColorants.IsManualRecipeColorantSelection = true;
            controlLeftovers.IsManualRecipeColorantSelection = true;

            // Tabs are rebuilt from scratch. Only groups present in the working table get a tab,
            // and the Add order below fixes the tab order regardless of the order of the group
            // rows. Repeated group rows only set a flag again, and unlisted group IDs add nothing.
            tabControlIngredientSource.TabPages.Clear();
            bool doBAT = false;
            bool doBW = false;
            bool doCOL = false;
            bool doLOP = false;
            foreach (CombinatoricsParametersDS.IngredientGroupRow ingredientGroupRow in
                     taskController.CombinatoricsParametersForManualRecipe.IngredientGroup)
            {
                switch (ingredientGroupRow.IngredientGroupID)
                {
                    // Binder and Additive share one tab, as do BlackAndWhite and Effect.
                    case (int)Constants.IngredientGroupType.IngredientGroupTypeEnum.Binder:
                    case (int)Constants.IngredientGroupType.IngredientGroupTypeEnum.Additive:
                        doBAT = true;
                        break;
                    case (int)Constants.IngredientGroupType.IngredientGroupTypeEnum.BlackAndWhite:
                    case (int)Constants.IngredientGroupType.IngredientGroupTypeEnum.Effect:
                        doBW = true;
                        break;
                    case (int)Constants.IngredientGroupType.IngredientGroupTypeEnum.Colorant:
                        doCOL = true;
                        break;
                    case (int)Constants.IngredientGroupType.IngredientGroupTypeEnum.Leftover:
                        doLOP = true;
                        break;
                }
            }

            // Each shown control is bound to the same working dataset as the recipe grid, so a
            // selection made in a tab changes what the grid's filter shows.
            if (doBAT)
            {
                tabControlIngredientSource.TabPages.Add(tabBindersAdditives);
                controlBindersAdditives.RecipeWizardMode = taskController.RecipeWizardMode;
                controlBindersAdditives.DataSource = taskController.CombinatoricsParametersForManualRecipe;
            }

            if (doBW)
            {
                tabControlIngredientSource.TabPages.Add(tabBlackWhiteEffects);
                controlBWEffects.RecipeWizardMode = taskController.RecipeWizardMode;
                controlBWEffects.DataSource = taskController.CombinatoricsParametersForManualRecipe;
            }

            if (doCOL)
            {
                tabControlIngredientSource.TabPages.Add(tabColorants);
                controlColorants.RecipeWizardMode = taskController.RecipeWizardMode;
                controlColorants.DataSource = taskController.CombinatoricsParametersForManualRecipe;
            }

            if (doLOP)
            {
                tabControlIngredientSource.TabPages.Add(tabLeftovers);
                controlLeftovers.RecipeWizardMode = taskController.RecipeWizardMode;
                controlLeftovers.DataSource = taskController.CombinatoricsParametersForManualRecipe;
            }

            // The colorants tab is preselected when present; otherwise the first added tab is
            // selected.
            if (doCOL)
            {
                tabControlIngredientSource.SelectedTabPage = tabColorants;
            }
            else
            {
                tabControlIngredientSource.SelectedTabPageIndex = 0;
            }
        }


        ///  <summary>
        ///  Initializes the formulation type and updates formulation amount displays.
        ///  Sets the formulation type, concentration value, and fix state based on task controller settings.
        ///  </summary>
        private void InitFormulationType()
        {
            // The type comes from the first FormulationParameter row, cast to the enum.
            formulationType = (Constants.FORMULATION_TYPE)taskController.FormulationParameters.FormulationParameter[0].FormulationType;
            // The summary shows the total amount of the working table. The explicit decimal
            // conversion throws for a NaN or out-of-range double.
            spinEditFormulationConcentrationSummary.Value =
                (decimal)taskController.GetTotalFormulationAmount(
                    taskController.CombinatoricsParametersForManualRecipe);
            // A null fix flag counts as unchecked.
            checkEditFixFormulationConcentrationSummary.Checked =
                !taskController.FormulationParameters.FormulationParameter[0].IsFixFormulationConcentrationNull() &&
                taskController.FormulationParameters.FormulationParameter[0].FixFormulationConcentration;
        }

        ///  <summary>
        ///  Initializes user interface settings from persisted user preferences.
        ///  Restores recipe input type, auto-recalculate toggle and auto-scaling toggle
        ///  based on user's saved preferences.
        ///  </summary>
        private void InitUserSettings()
        {
            // Restores the saved preferences. If UpdateVisibilityOfElements runs afterwards for
            // inks, it overrides the restored input type with formulation amount.
            radioGroupRecipeInputType.EditValue = UserSettings.Instance.ManualRecipeInputType;
            checkAutoRecalculate.Checked = UserSettings.Instance.AutoRecalculate;
            checkEditAutoScale.Checked = UserSettings.Instance.AutoScaling;
        }

        /// <summary>
        ///  Initializes display formats for formulation and concentration fields.
        ///  Configures formatting strings, summary displays, and editor masks for numeric inputs
        ///  based on current calculation parameters for digits and concentration precision.
        /// </summary>
        private void InitDisplayFormats()
        {
            // Digit counts become standard numeric format strings; with NoDigitsFormulation 3 the
            // cell format is "f3" and the summary format "{0:f3}".
            string formulationFormatString = "f" + 
                taskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
            string formulationSummaryFormatString = "{0:f" +
                                                     taskController.CalculationParameters.CalculationParameters[0].
                                                         NoDigitsFormulation + "}";
            string concentrationFormatString = "f" +
                                                      taskController.CalculationParameters.CalculationParameters[0].
                                                          NoDigitsConcentration;
            string concentrationSummaryFormatString = "{0:f" +
                                                              taskController.CalculationParameters.
                                                                  CalculationParameters[0].
                                                                  NoDigitsConcentration + "}";
            colFormulationConcentration.DisplayFormat.FormatString = formulationFormatString;
            colFormulationConcentration.SummaryItem.DisplayFormat = formulationSummaryFormatString;

            colDeltaFormulation.DisplayFormat.FormatString = formulationFormatString;
            colDeltaFormulation.SummaryItem.DisplayFormat = formulationSummaryFormatString;

            
            colHeavyInkAmount.DisplayFormat.FormatString = formulationFormatString;
            colHeavyInkAmount.SummaryItem.DisplayFormat = formulationSummaryFormatString;
            colPRInkAmount.DisplayFormat.FormatString = formulationFormatString;
            colPRInkAmount.SummaryItem.DisplayFormat = formulationSummaryFormatString;
            colPasteInkAmount.DisplayFormat.FormatString = formulationFormatString;
            colPasteInkAmount.SummaryItem.DisplayFormat = formulationSummaryFormatString;
            
            colConcentration.DisplayFormat.FormatString = concentrationFormatString;
            colConcentration.SummaryItem.DisplayFormat = concentrationSummaryFormatString;
            
            colDeltaConc.DisplayFormat.FormatString = concentrationFormatString;
            colDeltaConc.SummaryItem.DisplayFormat = concentrationSummaryFormatString;

            // The mask takes as many zeros after the point as there are digits: 2 gives
            // "######0.00", and 0 gives "######0." with a bare point. Substring requires a count
            // from 0 to 9 and throws outside that range.
            string editMaskFormulation = "######0." +
                                              "000000000".Substring(0,
                                                  taskController.CalculationParameters.CalculationParameters[0].
                                                      NoDigitsFormulation);
            string displayFormatFormulation = "f" +
                                                   taskController.CalculationParameters.CalculationParameters[0].
                                                       NoDigitsFormulation;

            string editMaskConcentration = "######0." +
                                               "000000000".Substring(0,
                                                   taskController.CalculationParameters.CalculationParameters[0].
                                                       NoDigitsConcentration);
            string displayFormatConcentration = "f" +
                                                    taskController.CalculationParameters.CalculationParameters[0].
                                                        NoDigitsConcentration;


            // Formulation precision goes to the formulation and formulation-delta spin editors,
            // concentration precision to the concentration and concentration-delta editors.
            UpdateRepositoryItemEditMask(
                repositoryItemSpinEditF,
                editMaskFormulation,
                displayFormatFormulation);
            UpdateRepositoryItemEditMask(
                repositoryItemSpinEditDeltaF,
                editMaskFormulation,
                displayFormatFormulation);
            UpdateRepositoryItemEditMask(
                repositoryItemSpinEditC,
                editMaskConcentration,
                displayFormatConcentration);
            UpdateRepositoryItemEditMask(
                repositoryItemSpinEditDeltaC,
                editMaskConcentration,
                displayFormatConcentration);
        }

        /// <summary>
        /// The same string is used for display and editing, so a value keeps the same number of
        /// decimals when the editor opens.
        /// </summary>
        private void UpdateRepositoryItemEditMask(RepositoryItemSnapSpinEdit repoItem, string format1, string format2)
        {
            repoItem.Mask.EditMask = format1;
            repoItem.DisplayFormat.FormatString = format2;
            repoItem.EditFormat.FormatString = format2;
        }

        /// <summary>
        ///  Sets increment values for formulation and concentration column spin editors
        ///  based on calculation parameters. Uses decimal precision defined by the number
        ///  of digits required for each format. Logs a warning if any error occurs.
        /// </summary>
        private void InitIncrements()
        {
            try
            {
                int noDigits = taskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
                // The spin step equals one unit in the last displayed digit: 2 digits give 10^-2,
                // a step of 0.01.
                decimal increment = Convert.ToDecimal(Math.Pow(10, -noDigits));
                ((RepositoryItemSpinEdit)colFormulationConcentration.RealColumnEdit).Increment = increment;
                ((RepositoryItemSpinEdit)colDeltaFormulation.RealColumnEdit).Increment = increment;

                // A cast fails if a column's RealColumnEdit is not a RepositoryItemSpinEdit. The
                // catch then logs a warning, and increments assigned before the failing cast stay
                // in place.
                int noDigits2 = taskController.CalculationParameters.CalculationParameters[0].NoDigitsConcentration;
                decimal increment2 = Convert.ToDecimal(Math.Pow(10, -noDigits2));
                ((RepositoryItemSpinEdit)colConcentration.RealColumnEdit).Increment = increment2;
                ((RepositoryItemSpinEdit)colDeltaConc.RealColumnEdit).Increment = increment2;
            }
            catch (Exception exp)
            {
                Log?.Warn("Could not set increment values.", exp);
            }
        }

        ///  <summary>
        ///  Initializes column captions for ingredient and total amount columns based on the form's mode
        ///  (e.g., formulation type, industrial sector, or ink-specific amounts).
        ///  </summary>
        private void InitColumnCaptions()
        {
            // Captions depend on formulationType, which must already be set. Ink amount captions
            // change only in the WEIGHT_VOLUME and default cases; other types leave them as they
            // were.
            Selratia.Localization.Abstractions.Literals literals = Selratia.Localization.Abstractions.Literals.Instance;
            switch (formulationType)
            {
                case Constants.FORMULATION_TYPE.PigmentRatio:
                    colFormulationConcentration.Caption = "[" + literals.GetLiteral("RATIO") + "]";
                    colConcentration.Caption = "[" + "%" + "]";
                    colDeltaConc.Caption = "[Δ" + "%" + "]";
                    colDeltaFormulation.Caption = "[Δ" + literals.GetLiteral("RATIO") + "]";
                    break;
                case Constants.FORMULATION_TYPE.Masterbatch:
                    colFormulationConcentration.Caption = literals.GetLiteral("MASTERBATCH_ABBREV") + "[" + literals.GetLiteral("WEIGHT") + "]";
                    colConcentration.Caption = "[" + "%" + "]";
                    colDeltaConc.Caption = "[Δ" + "%" + "]";
                    colDeltaFormulation.Caption = "[Δ" + literals.GetLiteral("WEIGHT") + "]";
                    break;
                case Constants.FORMULATION_TYPE.PASTE:
                    colFormulationConcentration.Caption = literals.GetLiteral("PASTE") + "[" + literals.GetLiteral("WEIGHT") + "]";
                    colConcentration.Caption = "[" + "%" + "]";
                    colDeltaConc.Caption = "[Δ" +  "2" + "%" + "]";
                    colDeltaFormulation.Caption = "[Δ" + literals.GetLiteral("WEIGHT") + "]";
                    break;
                case Constants.FORMULATION_TYPE.WEIGHT_VOLUME:
                    colFormulationConcentration.Caption = "[" + literals.GetLiteral("VOLUME") + "]";
                    colConcentration.Caption = "[" + "%" + "]";
                    colDeltaConc.Caption = "[Δ" + "%" + "]";
                    colDeltaFormulation.Caption = "[Δ" + literals.GetLiteral("VOLUME") + "]";
                    colPasteInkAmount.Caption = literals.GetLiteral("PASTE") + "[" + literals.GetLiteral("VOLUME") + "]";
                    colHeavyInkAmount.Caption = literals.GetLiteral("HEAVY_INK_SHORTCUT") + "[" + literals.GetLiteral("VOLUME") + "]";
                    colPRInkAmount.Caption = literals.GetLiteral("PRINT_READY_INK_SHORTCUT") + "[" + literals.GetLiteral("VOLUME") + "]";
                    break;
                case Constants.FORMULATION_TYPE.Shots:
                    colFormulationConcentration.Caption = "[" + literals.GetLiteral("SHOTS") + "]";
                    colDeltaFormulation.Caption = "[Δ" + literals.GetLiteral("SHOTS") + "]";
                    colConcentration.Caption = "[" + "%" + "]";
                    colDeltaConc.Caption = "[Δ" + "%" + "]";
                    break;
                default:
                    colFormulationConcentration.Caption = "[" + literals.GetLiteral("WEIGHT") + "]";
                    colConcentration.Caption = "[" + "%" + "]";
                    colDeltaConc.Caption = "[Δ" + "%" + "]";
                    colDeltaFormulation.Caption = "[Δ" + literals.GetLiteral("WEIGHT") + "]";
                    colPasteInkAmount.Caption = literals.GetLiteral("PASTE") + "[" + literals.GetLiteral("WEIGHT") + "]";
                    colHeavyInkAmount.Caption = literals.GetLiteral("HEAVY_INK_SHORTCUT") + "[" + literals.GetLiteral("WEIGHT") + "]";
                    colPRInkAmount.Caption = literals.GetLiteral("PRINT_READY_INK_SHORTCUT") + "[" + literals.GetLiteral("WEIGHT") + "]";
                    break;
            }

            // The fix captions are built from the captions just assigned, so they must come after
            // the switch; in the default case colFix reads as the FIX literal followed by "[%]".
            colFixFormulationConcentration.Caption = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("FIX") + colFormulationConcentration.Caption;
            colFix.Caption = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("FIX") + colConcentration.Caption;
        }
    }
}
