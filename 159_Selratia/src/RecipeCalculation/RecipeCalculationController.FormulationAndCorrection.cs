/*
 * Handles the formulation side of recipe calculation: it builds the recipe grid data and its print
 * table from the predicted recipe and the physical sample, runs batch, addition and cost
 * calculations, and performs a correction-recipe calculation. Most methods read the same shared
 * state: the first FormulationParameter row, the first CalculationParameters row, the ColorantSet,
 * PredictedRecipe and PhysicalSample. A correction runs either on the caller's thread or on a
 * BackgroundWorker that hands the work to SelratiaThreading.CorrectDispatcher. Its result replaces
 * PredictedRecipe, and the method then ends by calling CalculateFormulation. UpdateFormulationData
 * rebuilds everything from scratch, and the print table it produces depends on which recipe grid
 * columns are visible at that moment.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using Selratia.Ui;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraSplashScreen;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using CombinatoricsParametersBO = Selratia.Biz.Temporary.CombinatoricsParametersBO;

namespace Selratia.RecipeCalculation;

public partial class RecipeCalculationController : ControllerBase
{
    #region Data class instances

    #region FormulationParameters

    /// <summary>
    /// Empties the grid data and all five print-table collections together, so a rebuild never
    /// mixes old rows, captions or sums with new ones.
    /// </summary>
    internal void ClearFormulationData()
    {
        FormulationData.Clear();
        FormulationTitles.Clear();
        FormulationCaptions.Clear();
        FormulationColors.Clear();
        FormulationValues.Clear();
        FormulationSums.Clear();
    }

    /// <summary>
    /// Rebuilds the recipe grid's data (FormulationData: one row per ingredient of the predicted
    /// recipe, then the ingredients only the physical sample has) from the first sample of the
    /// predicted recipe and of the physical sample, and from it the formulation print table
    /// (FormulationTitles/Captions/Colors/Values/Sums) over the recipe grid's visible columns.
    /// Cells the samples do not give stay empty.
    /// </summary>
    public void UpdateFormulationData()
    {
        ClearFormulationData();

        // Takes the first Sample row that is not deleted. The result is null when PredictedRecipe
        // is null or every row is deleted, and RecipeRows then yields nothing for it.
        var predictedSample = PredictedRecipe?.Sample.FirstOrDefault(r => r.RowState != DataRowState.Deleted);
        var physicalSample = PhysicalSample?.Sample.FirstOrDefault(r => r.RowState != DataRowState.Deleted);
        // Amounts display as solids only when the first formulation parameter is of Solid type;
        // with no parameter rows this is false.
        var displayAmountsAsSolids = FormulationParameters.FormulationParameter.Count > 0 &&
                                     FormulationParameters.FormulationParameter[0].FormulationType == (int)FORMULATION_TYPE.Solid;

        // Keyed by ingredient OID, so an ingredient present in both samples shares one grid row.
        // Ingredients found only in the physical sample are appended after the predicted ones.
        var rowsByIngredient = new Dictionary<Guid, FormulationDataDS.FormulationRow>();

        // Returns the existing row for the ingredient or creates one. The descriptive fields
        // (name, rating, price, concentrations) are written only on creation, so for a shared
        // ingredient they come from the predicted sample. Sequence is Count + 1 taken before the
        // add, giving 1-based creation order: three predicted ingredients get 1, 2 and 3, and a
        // physical-only ingredient then gets 4.
        FormulationDataDS.FormulationRow RowOf(SampleDS.SolidRecipeRow recipeRow)
        {
            if (rowsByIngredient.TryGetValue(recipeRow.Ingredient_OID, out var existing))
            {
                return existing;
            }

            var row = FormulationData.Formulation.NewFormulationRow();
            row.Sequence = FormulationData.Formulation.Count + 1;
            row.Name = recipeRow.IngredientName;
            row.DisplayAmountsAsSolids = displayAmountsAsSolids;
            if (!recipeRow.IsExpertRatingNull()) row.ExpertRating = recipeRow.ExpertRating;
            if (!recipeRow.IsColorPreviewNull()) row.ColorPreview = recipeRow.ColorPreview;
            if (!recipeRow.IsIsFixedNull()) row.IsFixed = recipeRow.IsFixed;
            if (!recipeRow.IsProductCodeNull()) row.ProductCode = recipeRow.ProductCode;
            if (!recipeRow.IsIngredientBindConcNull()) row.IngredientBinderConc = recipeRow.IngredientBindConc;
            if (!recipeRow.IsIngredientConcNull()) row.IngredientConc = recipeRow.IngredientConc;
            if (!recipeRow.IsIngredientPriceNull()) row.IngredientCost = recipeRow.IngredientPrice;
            FormulationData.Formulation.AddFormulationRow(row);
            rowsByIngredient[recipeRow.Ingredient_OID] = row;
            return row;
        }

        // Yields the sample's non-deleted solid recipe rows ordered by their Sequence, or nothing
        // for a null sample.
        static IEnumerable<SampleDS.SolidRecipeRow> RecipeRows(SampleDS.SampleRow sampleRow) =>
            sampleRow == null
                ? Enumerable.Empty<SampleDS.SolidRecipeRow>()
                : sampleRow.GetSolidRecipeRows().Where(r => r.RowState != DataRowState.Deleted).OrderBy(r => r.Sequence);

        // The predicted sample fills the Predicted* amount and addition columns. A null value in
        // the source leaves the cell empty.
        foreach (var recipeRow in RecipeRows(predictedSample))
        {
            var row = RowOf(recipeRow);
            if (!recipeRow.IsConcentrationNull()) row.PredictedConc = recipeRow.Concentration;
            if (recipeRow.VolumetricContent.HasValue) row.PredictedConcVolumetric = recipeRow.VolumetricContent.Value;
            if (!recipeRow.IsFormulationConcentrationNull()) row.PredictedAmount = recipeRow.FormulationConcentration;
            if (!recipeRow.IsFormulationConcentration_1Null()) row.PredictedAddition = recipeRow.FormulationConcentration_1;
            if (!recipeRow.IsPasteInkAmountNull()) row.PredictedPasteInkAmount = recipeRow.PasteInkAmount;
            if (!recipeRow.IsHeavyInkAmountNull()) row.PredictedHeavyInkAmount = recipeRow.HeavyInkAmount;
            if (!recipeRow.IsPRInkAmountNull()) row.PredictedPRInkAmount = recipeRow.PRInkAmount;
            if (!recipeRow.IsPasteInkAdditionNull()) row.PredictedPasteInkAddition = recipeRow.PasteInkAddition;
            if (!recipeRow.IsHeavyInkAdditionNull()) row.PredictedHeavyInkAddition = recipeRow.HeavyInkAddition;
            if (!recipeRow.IsPRInkAdditionNull()) row.PredictedPRInkAddition = recipeRow.PRInkAddition;
        }

        // The physical sample fills only concentrations and amounts; its rows carry no addition
        // columns.
        foreach (var recipeRow in RecipeRows(physicalSample))
        {
            var row = RowOf(recipeRow);
            if (!recipeRow.IsConcentrationNull()) row.PhysicalSampleConc = recipeRow.Concentration;
            if (recipeRow.VolumetricContent.HasValue) row.PhysicalSampleConcVolumetric = recipeRow.VolumetricContent.Value;
            if (!recipeRow.IsFormulationConcentrationNull()) row.PhysicalSampleAmount = recipeRow.FormulationConcentration;
            if (!recipeRow.IsPasteInkAmountNull()) row.PhysicalSamplePasteInkAmount = recipeRow.PasteInkAmount;
            if (!recipeRow.IsHeavyInkAmountNull()) row.PhysicalSampleHeavyInkAmount = recipeRow.HeavyInkAmount;
            if (!recipeRow.IsPRInkAmountNull()) row.PhysicalSamplePRInkAmount = recipeRow.PRInkAmount;
        }

        // Commits the rebuilt rows before the print table reads them, so no rows are left pending
        // as added.
        FormulationData.AcceptChanges();
        UpdateFormulationPrintTable(physicalSample, predictedSample);
    }

    /// <summary>
    /// The formulation print table follows the recipe grid: one column per visible grid column
    /// bound to FormulationData (caption as the grid shows it; the physical sample amount column
    /// names the physical sample's unit), titled and coloured by the sample it shows, the numbers
    /// in the formulation's number of digits ("-" for zero), and a sum under each number column.
    /// </summary>
    private void UpdateFormulationPrintTable(SampleDS.SampleRow physicalSample, SampleDS.SampleRow predictedSample)
    {
        // Without the result control or its grid view, the print table stays empty after the clear
        // above.
        var view = RecipeResultControl?.gridViewRecipe;
        if (view == null)
        {
            return;
        }

        // Takes the first NoDigitsFormulation characters of nine '#' signs, so the count must lie
        // between 0 and 9. For example, 3 gives "########0.###", which prints at most three
        // decimals.
        string format = "########0." + "#########".Substring(0, CalculationParameters.CalculationParameters[0].NoDigitsFormulation);
        var table = FormulationData.Formulation;
        // Keeps visible grid columns that are bound to a Formulation table column, excluding the
        // colour preview column, in on-screen order.
        var columns = view.VisibleColumns
            .Where(c => table.Columns.Contains(c.FieldName) && c.FieldName != table.ColorPreviewColumn.ColumnName)
            .OrderBy(c => c.VisibleIndex)
            .ToList();

        foreach (var column in columns)
        {
            // Title and colour are chosen from the field name prefix; the solvent amount column
            // counts as predicted. Other columns, such as the name, get an empty title and white.
            bool isPhysical = column.FieldName.StartsWith("PhysicalSample", StringComparison.Ordinal);
            bool isPredicted = column.FieldName.StartsWith("Predicted", StringComparison.Ordinal) || column.FieldName == table.SolventAmountColumn.ColumnName;
            // The physical sample amount column shows the physical sample's unit in brackets
            // instead of the grid caption.
            FormulationCaptions.Add(column.FieldName == table.PhysicalSampleAmountColumn.ColumnName ? GetPhysSampleCaption(column.Caption) : column.Caption);
            FormulationTitles.Add(isPhysical ? Literals.GetLiteral("PHYSYCAL SAMPLE") : isPredicted ? Literals.GetLiteral("PREDICTED") : string.Empty);
            FormulationColors.Add(isPhysical ? PreviewColor(physicalSample) : isPredicted ? PreviewColor(predictedSample) : Color.White);
        }

        // A column's sum stays null until it sees a double or decimal value. Columns holding only
        // text or empty cells therefore print an empty sum, while a numeric column summing to 0
        // prints "-".
        var sums = new double?[columns.Count];
        foreach (var row in table.Where(r => r.RowState != DataRowState.Deleted))
        {
            var values = new List<string>(columns.Count);
            for (int i = 0; i < columns.Count; i++)
            {
                // Dispatches on the runtime type of the cell. A decimal is converted to double;
                // for example, decimal cost values 1.5 and 2.25 add to 3.75. Any other type, such
                // as an int or a string, is printed with the current culture and is not summed.
                object value = row[columns[i].FieldName];
                switch (value)
                {
                    case double number:
                        values.Add(FormatDouble(number, format));
                        sums[i] = (sums[i] ?? 0) + number;
                        break;
                    case decimal money:
                        values.Add(FormatDouble((double)money, format));
                        sums[i] = (sums[i] ?? 0) + (double)money;
                        break;
                    case DBNull:
                        values.Add(string.Empty);
                        break;
                    default:
                        values.Add(Convert.ToString(value, CultureInfo.CurrentCulture));
                        break;
                }
            }

            // Each row's list holds one entry per caption, in the same column order.
            FormulationValues.Add(values);
        }

        foreach (var sum in sums)
        {
            FormulationSums.Add(sum.HasValue ? FormatDouble(sum.Value, format) : string.Empty);
        }
    }

    /// <summary>
    /// The first colour of the sample's colour preview; white without a sample or preview.
    /// </summary>
    private static Color PreviewColor(SampleDS.SampleRow sampleRow)
    {
        // Returns white for a missing sample or a null preview.
        if (sampleRow == null || sampleRow.IsColorPreviewNull())
        {
            return Color.White;
        }

        // Uses only the first preview column and its first colour; an empty result at either step
        // also gives white.
        var helper = new global::C5.Utils.DevExpressHelper();
        var previewColumns = helper.GetColorPreviewColumns(sampleRow.ColorPreview);
        var colors = previewColumns == null || previewColumns.Length == 0 ? null : helper.GetColorsOfPreviewColumn(previewColumns[0]);
        return colors == null || colors.Length == 0 ? Color.White : colors[0];
    }

    private static string FormatDouble(double val, string format)
    {
        // Values within 1e-08 of zero print as "-", so 0.000000005 shows "-". Otherwise the value
        // is formatted with the current culture, so 12.3456 with "0.##" gives "12.35".
        if (Math.Abs(val) < 1e-08)
        {
            return "-";
        }

        return val.ToString(format);
    }

    /// <summary>
    /// Reads the first Sample row of PhysicalSample. Weight, Masterbatch and Additive all give the
    /// weight unit. Other formulation types, a null type or an empty sample keep the caption passed
    /// in.
    /// </summary>
    private string GetPhysSampleCaption(string caption)
    {
        if (PhysicalSample.Sample.Count > 0 && !PhysicalSample.Sample[0].IsFormulationTypeNull())
        {
            switch ((FORMULATION_TYPE)PhysicalSample.Sample[0].FormulationType)
            {
                case FORMULATION_TYPE.Weight:
                    caption = "[" + Literals.GetLiteral("WEIGHT") + "]";
                    break;

                case FORMULATION_TYPE.PigmentRatio:
                    caption = "[" + Literals.GetLiteral("RATIO") + "]";
                    break;

                case FORMULATION_TYPE.Volume:
                    caption = "[" + Literals.GetLiteral("VOLUME") + "]";
                    break;

                case FORMULATION_TYPE.Masterbatch:
                case FORMULATION_TYPE.Additive:
                    caption = "[" + Literals.GetLiteral("WEIGHT") + "]";
                    break;

                case FORMULATION_TYPE.Shots:
                    caption = "[" + Literals.GetLiteral("SHOTS") + "]";
                    break;
            }
        }
        return caption;
    }


    /// <summary>
    /// Writes the computed amount into the edit box that belongs to the current formulation type.
    /// Shots prints the full value in the current culture, while the other types use the digit
    /// format. PigmentRatio and any unlisted type write nothing. CollectFormulationParameters runs
    /// in every case.
    /// </summary>
    internal void UpdateFormulationAmount(CombinatoricsParametersBO combinatoricsParameters)
    {
        double amount = GetFormulationAmount(combinatoricsParameters);
        string format = "########0." + "#########".Substring(0, CalculationParameters.CalculationParameters[0].NoDigitsFormulation);
        switch ((FORMULATION_TYPE)FormulationParameters.FormulationParameter[0].FormulationType)
        {
            case FORMULATION_TYPE.Weight:
                FormulationControl.weightFormulationControl.textEditWeight.EditValue = amount.ToString(format);
                break;

            case FORMULATION_TYPE.Volume:
                FormulationControl.volumeFormulationControl.textEditVolume.EditValue = amount.ToString(format);
                break;

            case FORMULATION_TYPE.Masterbatch:
                FormulationControl.masterbatchControl.textEditProductionWeight.EditValue = amount.ToString(format);
                break;

            case FORMULATION_TYPE.Additive:
                FormulationControl.concentrateFormulationControl.textEditConcentrateProductionWeight.EditValue = amount.ToString(format);
                break;

            case FORMULATION_TYPE.Shots:
                FormulationControl.shotFormulationControl.textEditAmount.EditValue = amount.ToString(CultureInfo.CurrentCulture);
                break;
        }

        CollectFormulationParameters();
    }

    internal void SetFormulationAmount(double amount)
    {
        // The same amount is passed for all four amount arguments.
        FormulationParameters.FormulationParameter[0].SetAmountBasedOnSolidRecipe(amount, amount, amount, amount);
    }

    internal double GetFormulationAmount(CombinatoricsParametersBO combinatoricsParameters)
    {
        // The industry is taken from ColorantSet; a null ColorantSet passes a null OID to
        // FromGuid.
        return subFormulationService.GetFormulationAmount(combinatoricsParameters, FormulationParameters.FormulationParameter[0],
            IndustryTypeSafe.FromGuid(ColorantSet?.Industry_OID));
    }

    internal string GetFormulationControlsSelectedOptionString()
    {
        // The text comes from the formulation type. Volume and Shots read the volume display name
        // of the selected scale-to mode, and Weight reads its plain display name. Solid and any
        // other type fall back to the generic formulation literal.
        switch ((FORMULATION_TYPE)FormulationParameters.FormulationParameter[0].FormulationType)
        {
            case FORMULATION_TYPE.PigmentRatio:
                return Literals.GetLiteral("RATIO");

            case FORMULATION_TYPE.Volume:
                return WeightMode.GetFromEnumOrDefault((WeightMode.WeightModeEnum) FormulationControl.volumeFormulationControl.radioGroupScaleTo.EditValue!).VolumeDisplayName;

            case FORMULATION_TYPE.Weight:
                return WeightMode.GetFromEnumOrDefault((WeightMode.WeightModeEnum) FormulationControl.weightFormulationControl.radioGroupScaleTo.EditValue!).DisplayName;

            case FORMULATION_TYPE.Masterbatch:
                return Literals.GetLiteral("MASTERBATCH");

            case FORMULATION_TYPE.Additive:
                return Literals.GetLiteral("PASTE");

            case FORMULATION_TYPE.Shots:
                return WeightMode.GetFromEnumOrDefault((WeightMode.WeightModeEnum) FormulationControl.shotFormulationControl.radioGroupScaleTo.EditValue!).VolumeDisplayName;
            default:
                return Literals.GetLiteral("FORMULATION");
        }
    }

    internal double GetTotalFormulationAmount(CombinatoricsParametersBO combiParams)
    {
        // Works on a new SampleBO built from the combinatorics parameters, so the controller's own
        // recipes are not batched here. The batch step runs only when BatchCalculationMode is 0;
        // otherwise the sum is taken from the unbatched concentrations.
        var recipeClone = new SampleBO();
        combiParams.ToSampleBo(recipeClone, FormulationParameters, ColorantSet, CalculationParameters.CalculationParameters[0].Volumetric);

        if (FormulationParameters.FormulationParameter[0].BatchCalculationMode == 0)
        {
            new Formulation(ColorantSet).CalculateBatch(recipeClone, FormulationParameters, CalculationParameters.CalculationParameters[0].Volumetric);
        }

        return recipeClone.SumOfFormulationConcentration;
    }

    #endregion

    /// <summary>
    /// Result containers replaced at the start of each InternalCorrectRecipe run and filled by the
    /// correction calculation.
    /// </summary>
    public RecipeSummaryBO TempRecipeSummary => tempRecipeSummary;
    public SampleBO TempRecipeList => tempRecipeList;

    #endregion Data class instances

    public void CalculateFormulation()
    {
        // Without a colorant set, or with an empty one, nothing is recalculated.
        if (ColorantSet == null || ColorantSet.ColorantSet.Count == 0)
        {
            return;
        }

        var measurementCondition = CalculationParameters.CalculationParameters[0];

        var volumetric = measurementCondition.Volumetric;

        var formulationCalc = new Formulation(ColorantSet);
        // Batches are calculated first, so the addition and cost steps see the new amounts.
        formulationCalc.CalculateBatch(PredictedRecipe, FormulationParameters, volumetric);
        formulationCalc.CalculateBatch(RecipeList, FormulationParameters, volumetric);

        // The batch addition needs both a physical sample and a predicted recipe, and runs only in
        // batch-correction mode.
        if (FormulationParameters.FormulationParameter[0].IsABatchCorrection() && PhysicalSample.Sample.Count > 0 &&
            PredictedRecipe.Sample.Count > 0)
        {
            formulationCalc.CalculateBatchAddition(PhysicalSample, PredictedRecipe, FormulationParameters);
        }

        var absoluteCost = measurementCondition.ShowAbsoluteCost;
        // Each recipe is converted to volumetric content before its cost is calculated. Only the
        // RecipeList cost call also fills RecipeSummary.
        Formulation.FromSolidsToVolumetricContent(RecipeList);
        Formulation.CalculateCost(ColorantSet, FormulationParameters, RecipeList, RecipeSummary, absoluteCost, volumetric);

        Formulation.FromSolidsToVolumetricContent(PredictedRecipe);
        Formulation.CalculateCost(ColorantSet, FormulationParameters, PredictedRecipe, absoluteCost, volumetric);

        Formulation.FromSolidsToVolumetricContent(PhysicalSample);
        Formulation.CalculateCost(ColorantSet, FormulationParameters, PhysicalSample, absoluteCost, volumetric);

        // Runs last, so RecipeInfo reflects the recalculated predicted recipe.
        SampleBO.SetFirstSampleRecipeInfo(PredictedRecipe, RecipeInfo);
    }

    #region Calculation of Recipe

    internal void CalculateCorrectionRecipe(VoidExceptionCallback callBack)
    {
        // With invalid formulation input the user is sent back to the formulation step, and the
        // callback receives null without any correction running.
        if (!FormulationControl.IsValid())
        {
            ToFormulation();
            callBack?.Invoke(null);
            return;
        }

        CollectDataForCorrection();
        // Without a callback the correction runs on the caller's thread and any exception reaches
        // the caller.
        if (callBack == null)
        {
            InternalCorrectRecipe(false);
            return;
        }

        // The callback travels as the worker argument. DoWork passes it on through e.Result, and
        // the completed handler calls it with e.Error, so an exception thrown during the work
        // reaches the callback.
        var asyncCorrector = new BackgroundWorker();
        asyncCorrector.DoWork += asyncCorrector_DoWork;
        asyncCorrector.RunWorkerCompleted += asyncCorrector_RunWorkerCompleted;
        asyncCorrector.RunWorkerAsync(callBack);
    }

    private void asyncCorrector_DoWork(object sender, DoWorkEventArgs e)
    {
        // The name is set only when empty, since a pooled thread can come back already named.
        if (System.Threading.Thread.CurrentThread.Name == null) System.Threading.Thread.CurrentThread.Name = "AsyncCorrector";

        e.Result = e.Argument;
        // The correction itself runs through CorrectDispatcher.Invoke, and the worker thread waits
        // for it to finish.
        SelratiaThreading.CorrectDispatcher.Invoke(() =>
        {
            InternalCorrectRecipe(false);
        });
    }

    private static void asyncCorrector_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        ((VoidExceptionCallback)e.Result).Invoke(e.Error);
    }

    internal void InternalCorrectRecipe(bool calledFromManualEditor)
    {
        bool manualEditorIsUsed = false;
        PredictedRecipe.ManuallyChangedRecipe = false;
        var correctionMode = FormulationParameters.FormulationParameter[0].GetBatchCorrectionModeOrDefault();

        // True when the predicted recipe has a first sample with at least one solid recipe row.
        var solidrecipeInPredictedRecipe = (PredictedRecipe != null && PredictedRecipe.Sample.Count > 0 && PredictedRecipe.Sample[0].GetSolidRecipeRows().Length != 0);

        if (!calledFromManualEditor)
        {
            // I need to Clone CombinatoricsParameters here since there are settings stored in it and I cannot call CollectCombinatoricsParameters
            // since the user might have chosen to recalculate in combinatorics not CalculationSheet
            CombinatoricsParametersForManualRecipe.Set(CombinatoricsParameters);
        }

        // The starting recipe is the predicted recipe when called from the manual editor with
        // solids present. Otherwise it is the physical sample, with its fix flags adjusted for the
        // correction mode.
        var recipeWithPossiblyImportantFixed = new SampleBO();
        List<SampleDS.SolidRecipeRow> colsToUnfix = null;
        if ((solidrecipeInPredictedRecipe && PredictedRecipe.ManuallyChangedRecipe) || ((solidrecipeInPredictedRecipe) && (calledFromManualEditor)))
        {
            recipeWithPossiblyImportantFixed.Set(PredictedRecipe);
            manualEditorIsUsed = true;
        }
        else
        {
            recipeWithPossiblyImportantFixed.Set(PhysicalSample);
            // In binder mode, fixed ingredients of type 1 are unfixed for the calculation and
            // remembered, so that their rows in the result are fixed again afterwards.
            if (correctionMode == BatchCorrectionMode.BINDER)
            {
                colsToUnfix = recipeWithPossiblyImportantFixed.SolidRecipe.Where(sr => sr.Ingredient_Type == 1 &&
                                                                                       sr.GetFixFormulationConcentration()).ToList();
                foreach (var solidRecipeRow in colsToUnfix)
                {
                    solidRecipeRow.FixFormulationConcentration = false;
                }
            }
            else if(correctionMode.IsAbsoluteOrScientificEngineBatchCorrection())
            {
                if (!FormulationParameters.FormulationParameter[0].IsBatchCorrAllowLeftoversNull())
                {
                    recipeWithPossiblyImportantFixed.SetLeftoverFixedFormulationConcentrationInSolidRecipeRows(
                        !FormulationParameters.FormulationParameter[0].BatchCorrAllowLeftovers);
                }

                if (correctionMode == BatchCorrectionMode.BOTH_BINDERS_AND_LEFT_OVERS)
                {
                    recipeWithPossiblyImportantFixed.SetBindersFixFormulationConcentrationInSolidRecipeRows(true);
                }

                CombinatoricsParametersForManualRecipe.InitInCalculationFlagsFromRecipe(recipeWithPossiblyImportantFixed);

                foreach (var ingredient in CombinatoricsParametersForManualRecipe.Ingredient)
                {
                    if (ingredient.InCalculation)
                    {
                        if (correctionMode == BatchCorrectionMode.BOTH_BINDERS_AND_LEFT_OVERS && ingredient.IsBinder())
                        {
                            ingredient.FixFormulationConcentration = true;
                        }

                        if (!FormulationParameters.FormulationParameter[0].IsBatchCorrAllowLeftoversNull() && ingredient.IsLeftOver())
                        {
                            ingredient.FixFormulationConcentration = !FormulationParameters.FormulationParameter[0].BatchCorrAllowLeftovers || ingredient.FixFormulationConcentration;
                        }
                    }
                }
            }

            // After the mode-specific flags are set, concentrations, in-calculation flags and fix
            // flags are loaded from the starting recipe into the combinatorics parameters.
            CombinatoricsParametersForManualRecipe.InitWithConcentration(recipeWithPossiblyImportantFixed.Sample[0],
                CalculationParameters.CalculationParameters[0].Volumetric);

            CombinatoricsParametersForManualRecipe.InitInCalculationFlagsFromRecipe(recipeWithPossiblyImportantFixed);
            CombinatoricsParametersForManualRecipe.CopyFixFlagsFrom(recipeWithPossiblyImportantFixed);
        }

        tempRecipeList = new SampleBO();
        tempRecipeSummary = new RecipeSummaryBO();

        // The previous exception and the predicted sample's engine warnings are cleared, so this
        // run reports only its own.
        RecipeCalcException = null;

        if (PredictedRecipe != null && PredictedRecipe.Sample.Count > 0)
        {
            PredictedRecipe.SetSEWarnings(PredictedRecipe.Sample[0].Sample_OID, new KeyValuePairs());
        }

        try
        {
            // The calculation receives a TargetBO set from TargetCorrected with its solid recipe
            // rows removed.
            var targetCorrected = new TargetBO();
            targetCorrected.Set(TargetCorrected);
            targetCorrected.SolidRecipe.Clear();
            colormatch.CalculateCorrectionRecipeV3(TempRecipeList, TempRecipeSummary, PhysicalSampleForCorrection, PhysicalSampleBacking, targetCorrected, ColorantSet,
                Backing, CalculationParameters, ExpertSystemParameters, FormulationParameters, CombinatoricsParametersForManualRecipe);

            // An empty result only shows a message. The code after it still runs and can leave the
            // predicted recipe without samples.
            if (TempRecipeList.Sample.Count == 0)
            {
                MessageBoxHelper.Instance.Information("No correction found!");
            }

            if (colsToUnfix != null && colsToUnfix.Count > 0)
            {
                foreach (var solidRow in colsToUnfix)
                {
                    var solidRecipeRow = TempRecipeList.FindSolidRecipeRowByIngredientOid(solidRow.Ingredient_OID);
                    if (solidRecipeRow != null)
                    {
                        solidRecipeRow.FixFormulationConcentration = true;
                    }
                }
            }

            // For inks the result is batched right away.
            if (ColorantSet.IsInks)
            {
                var form = new Formulation(ColorantSet);
                form.CalculateBatch(TempRecipeList, FormulationParameters, CalculationParameters.CalculationParameters[0].Volumetric);
            }
        }
        catch (UserFriendlyException userFriendlyException)
        {
            Log?.Error(userFriendlyException.Message, userFriendlyException);
            MessageBoxHelper.Instance.Error(userFriendlyException.Reason);
            return;
        }

        var volumetric = CalculationParameters.CalculationParameters[0].Volumetric;

        // Applies in absolute or scientific-engine mode, except for volumetric Shots in
        // both-binders mode. Ingredients fixed both in the parameters and in the result switch
        // from IsFixed to a fixed formulation concentration, and the parameters are then reloaded
        // from the result.
        if (!(volumetric &&
              FormulationParameters.FormulationParameter[0].GetFormulationTypeOrDefault() == FORMULATION_TYPE.Shots &&
              correctionMode == BatchCorrectionMode.BOTH_BINDERS_AND_LEFT_OVERS) &&
            correctionMode.IsAbsoluteOrScientificEngineBatchCorrection())
        {
            foreach (var ingredient in TempRecipeList.SolidRecipe.Where(s => s.RowState != DataRowState.Deleted))
            {
                var combiParameter = CombinatoricsParametersForManualRecipe.Ingredient.FindByIngredient_OID(ingredient.Ingredient_OID);
                if (combiParameter != null && combiParameter.FixFormulationConcentration && ingredient.IsFixed)
                {
                    ingredient.IsFixed = false;
                    ingredient.FixFormulationConcentration = true;
                }
            }

            CombinatoricsParametersForManualRecipe.InitWithRecipeDs(IndustryTypeSafe.FromGuid(ColorantSet.Industry_OID), TempRecipeList, CalculationParameters.CalculationParameters[0].Volumetric);
        }

        // In batch correction the amount controls are refreshed, unless addition type 2 is chosen
        // while the limit-addition panel is enabled.
        if (correctionMode.IsABatchCorrection())
        {
            if (FormulationParameters.FormulationParameter[0].BatchAdditionType != 2 ||
                !FormulationControl.panelControlLimitBatchAddition.Enabled)
            {
                UpdateFormulationAmount(CombinatoricsParametersForManualRecipe);
            }
        }

        // The outgoing predicted recipe is merged into GarbageSamples only when its Sample_OID is
        // not already there, so one sample is stored once.
        if (PredictedRecipe != null && PredictedRecipe.Sample.Count > 0 && GarbageSamples.Sample.FindBySample_OID(PredictedRecipe.Sample[0].Sample_OID) == null)
        {
            Log?.Info($"InternalCorrectRecipe GarbageSamples + PredictedRecipe {PredictedRecipe.Sample[0].Sample_OID}");
            Log?.DebugFormat("InternalCorrectRecipe GarbageSamples + PredictedRecipe {0}", PredictedRecipe.Sample[0].Sample_OID);
            GarbageSamples.Merge(PredictedRecipe);
        }

        // Comment fields move from the old predicted recipe before it is overwritten. The manual
        // flag records whether the predicted recipe was the starting point.
        TempRecipeList.CopyCommentFieldsToSolidRecipe(PredictedRecipe);
        TempRecipeList.ManuallyChangedRecipe = manualEditorIsUsed;

        if (PredictedRecipe != null)
        {
            // The predicted recipe takes the result's content, its rows are marked as added, and
            // the selected result row points at its new sample OID.
            PredictedRecipe.Set(TempRecipeList);

            DataSetHelper.SetAllRowsToAdded(PredictedRecipe);

            if (PredictedRecipe.Sample.Count > 0)
            {
                SelectedResultRow.Predicted_Sample_OID = PredictedRecipe.Sample[0].Sample_OID;
            }

            PredictedRecipe.CopySomeFieldsToSolidRecipe(ColorantSet);
        }

        // Batches, additions and costs are recalculated for the new predicted recipe.
        CalculateFormulation();
    }

    /// <summary>
    /// These four entry points differ only in the MANUAL_RECIPE_CALC_MODE they pass to
    /// CalculateManualRecipe.
    /// </summary>
    internal void CalculateManualRecipe(bool inputIsSolids)
    {
        CalculateManualRecipe(inputIsSolids, MANUAL_RECIPE_CALC_MODE.Calculate);
    }

    internal void PredictThickness(bool inputIsSolids)
    {
        CalculateManualRecipe(inputIsSolids, MANUAL_RECIPE_CALC_MODE.THICKNESS);
    }

    internal void PredictSpectrum(bool inputIsSolids)
    {
        CalculateManualRecipe(inputIsSolids, MANUAL_RECIPE_CALC_MODE.SPECTRUM);
    }

    internal void CalculateManualCorrectionRecipe(bool inputIsSolids)
    {
        CalculateManualRecipe(inputIsSolids, MANUAL_RECIPE_CALC_MODE.CORRECTION);
    }

    #endregion
}
