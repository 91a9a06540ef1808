/*
 * Computes a formulation for one sample in one of two directions through the scientific engine and
 * writes the results back onto the sample's solid recipe rows and its serialized info and warning
 * strings. Calculate reads the ordered recipe rows once, builds a per-row pigment parameter list,
 * then either sends batch input and stores the returned paste amounts (Solids2Batch) or sends
 * paste amounts and stores the returned concentrations (Batch2Solids). The static helpers build
 * the engine inputs, and the two concentration helpers treat a binder or energiser in the first
 * row differently from later rows. Warnings and recipe info are parsed from and re-serialized to
 * the sample's strings, so earlier keys survive unless deleted here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Computation.Formulation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Computation.Matching.Calculation;

public class SeFormulationWrapper : ISeFormulationWrapper
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ISubFormulationService subFormulationService;
    private readonly ISelratiaCalc calc;

    public SeFormulationWrapper(
        IColibriLoggerSingleton logger,
        ISubFormulationService subFormulationService,
        ISelratiaCalc calc)
    {
        this.logger = logger;
        this.subFormulationService = subFormulationService;
        this.calc = calc;
    }
    public void Calculate(CalcMode mode, ISamplePoco sampleRow, IFormulationParameters formulationParams, bool volumetric)
    {
        var recipeRows = sampleRow.GetOrderedSolidRecipes().ToArray();
        // Any null row aborts the whole calculation before anything on the sample is changed.
        if (recipeRows.Any(r => r == null!))
        {
            throw new ApplicationException("There is a solid recipe row which is null!");
        }
        var sKeyValues = KeyValuePairs.FromSerialString(sampleRow.SeWarning);

        var formulationType = formulationParams.GetFormulationTypeOrDefault(); //MEMO: einmalig abfangen, da bei der Abfrage "formulationParams.FormulationType" eine DB-Abfrage erfolgt.
        List<PigmentFormulationParameterDto?> pigments;
        if (formulationType == FORMULATION_TYPE.Concentrate ||
            formulationType == FORMULATION_TYPE.Masterbatch)
        {
            // Masterbatch and concentrate formulations allow at most one binder row; with two or
            // more, only the warning is stored and no engine call is made.
            int numberOfBinder = 0;
            foreach (var recipeRow in recipeRows)
            {
                if (recipeRow?.GetIngredientType() == IngredientType.Binder)
                {
                    numberOfBinder++;
                }
            }
            if (numberOfBinder > 1)
            {
                sKeyValues.Delete("ONLY_1_BINDER_WARNING");
                sKeyValues.Put("ONLY_1_BINDER_WARNING", LiteralsResx.WARNING, LiteralsResx.ONLY_ONE_BINDER_SUPPORTED_FOR_MASTERBATCH);
                // SeWarning is written here because the early return skips the write at the end of
                // the method.
                sampleRow.SeWarning = sKeyValues.ToSerialString();
                return;
            }
        }
        // The list stays index-aligned with recipeRows, and the index is passed on so the first
        // row can be treated as the carrier (see GetConcentration and GetBinderConcentration).
        pigments = recipeRows.Select((recipe, index) =>
                recipe == null
                    ? null
                    : new PigmentFormulationParameterDto(
                        concentration: GetConcentration(recipe, index),
                        binder_concentration: GetBinderConcentration(recipe, index),
                        density: recipe.GetIngredientDensityOrDefault()))
            .ToList();
        if (mode == CalcMode.Solids2Batch)
        {
            sKeyValues.Delete("Formulation"); //MEMO: Leeren, falls auch eine Meldung angezeigt wird
            var batchInput = GetBatchInputDto(recipeRows, formulationParams);
            // The engine call is asynchronous and .Result blocks until it completes; an
            // engine-side error becomes an ApplicationException and leaves the sample's strings
            // unchanged.
            var response = calc.Batch(new BatchSeRequest(batchInput, pigments)).Result;
            if (response.is_error)
            {
                throw new ApplicationException("error message:" + response.error.error_message);
            }
            var batchResult = response.result;
            var se_return_codes = response.diagnostics.return_code;
            // A non-negative return code counts as success; negative codes take the failure branch
            // below.
            if (se_return_codes >= 0)
            {
                // The loop stops at the shorter of the two lengths, so with 4 rows and 3 paste
                // values the fourth row keeps its previous formulation amount.
                for (var col = 0; (col < recipeRows.Length) && (col < batchResult.paste.Length); col++) //auf die Anzahl von Paste und nicht auf BatchInput umgestellt.
                {
                    var row = recipeRows[col];
                    if (row != null)
                    {
                        row.SetAmount(batchResult.paste[col], AmountTypeEnum.Formulation);
                        // Any earlier addition is reset to 0, so the formulation amount alone
                        // holds the batch result.
                        row.SetAddition(0, AmountTypeEnum.Formulation);
                    }
                }
                var recipesInfo = KeyValuePairs.FromSerialString(sampleRow.RecipeInfo);
                var isConcentrate = formulationType == FORMULATION_TYPE.Concentrate;
                var isMasterBatch = formulationType == FORMULATION_TYPE.Masterbatch;
                // Pigment load is computed from the rows after the new formulation amounts have
                // been written above.
                var pigmentLoad = subFormulationService.CalculatePigmentLoad(sampleRow.GetOrderedSolidRecipes(), volumetric);
                recipesInfo.Delete("PIGMENT_LOAD");
                recipesInfo.Put("PIGMENT_LOAD", LiteralsResx.PIGMENT_LOAD, pigmentLoad.ToString("f2") + " %");
                if ((isConcentrate || isMasterBatch))
                {
                    var mbProduction = 0.0;
                    foreach (var row in recipeRows)
                    {
                        if (row != null && (row.GetIngredientType() == IngredientType.Pigment || row.GetIngredientType() == IngredientType.SelfExtendingDye ||
                            row.GetIngredientType() == IngredientType.Energiser))
                        {
                            var formulation = row.GetAmount(AmountTypeEnum.Formulation);
                            var concentration = row.GetIngredientConcOrDefault();
                            // Sums the coloring share of each pigment, self-extending dye or
                            // energiser row, e.g. amount 20 at 50 % concentration adds 10.
                            mbProduction += formulation * concentration / 100.0;
                        }
                    }
                    // The sum is turned into a percentage of the masterbatch production amount,
                    // e.g. 10 / 200 * 100 = 5 %.
                    mbProduction /= formulationParams.GetMasterBatchProductionOrDefault();
                    mbProduction *= 100;
                    if (isMasterBatch)
                    {
                        recipesInfo.Put("MB_PIGMENT_LOAD", LiteralsResx.MB_PIGMENT_LOAD, mbProduction.ToString("f2") + " %");
                    }
                    else
                    {
                        recipesInfo.Put("CONCENTRATE_PIGMENT_LOAD", LiteralsResx.CONCENTRATE_PIGMENT_LOAD, mbProduction.ToString("f2") + " %");
                    }
                    sKeyValues.Delete("DOSAGE_WARNING_CORRECTION_NOT_RECOMMENDED"); //MEMO Korrigierte Mengen sind zulässig, da man bei Masterbatch und Konzentrat innerhalb der Systematik nur davon ausgehen kann, wenn aus Sicht des Masterbatchdesign von den angeforderten Dosierungen abgewichen werden muss.
                    sKeyValues.Delete("DOSAGE_WARNING_CORRECTION_NOT_POSSIBLE");
                    sKeyValues.Delete("DOSAGE_WARNING_ADAPTED_TO_FIT_MAX_PIGMENTLOAD");
                    recipesInfo.Delete("DOSAGE");
                    recipesInfo.Put("DOSAGE", LiteralsResx.DOSAGE, batchResult.dosage.ToString("f2") + " %");
                    // A tolerance of 1e-6 keeps rounding noise from triggering the warning, e.g.
                    // dosage 2.0000005 against a maximum of 2 gives 1.9999995, which is not
                    // greater.
                    if (batchResult.dosage - 10E-7 > formulationParams.GetMasterBatchDosageOrDefault())
                    {
                        sKeyValues.Put("DOSAGE_WARNING_ADAPTED_TO_FIT_MAX_PIGMENTLOAD", LiteralsResx.WARNING, LiteralsResx.DOSAGE_ADAPTED_TO_FIT_MAX_PIGMENTLOAD);
                    }
                }
                // The density result is shown with four decimals, while the load and dosage values
                // above use two.
                var avgDensity = SubFormulationService.GetDensity(sampleRow, Constants.DensityIgnoreGuid);
                recipesInfo.Delete("AVERAGE_DENSITY");
                recipesInfo.Put("AVERAGE_DENSITY", LiteralsResx.AVERAGE_DENSITY, avgDensity.ToString("f4"));
                sampleRow.RecipeInfo = recipesInfo.ToSerialString();
            }
            else
            {
                var addFpMessage = "";
                // Only codes -2 and -3 get an extra explanation line; any other negative code
                // shows just the failure text and the code.
                if (se_return_codes == -2)
                {
                    logger.Debug("Singular matrix in Calculate with mode " + mode + "!");
                    addFpMessage = "\n" + LiteralsResx.SINGULAR_MATRIX;
                }
                else if (se_return_codes == -3)
                {
                    logger.Debug("Unknown Ansatz in Calculate with mode " + mode + "!");
                    addFpMessage = "\n" + LiteralsResx.UNKNOWN_BATCHMODE_WRONGDOSAGE_OR_NORECIPE;
                }
                sKeyValues.Put("Formulation", LiteralsResx.FORMULATION,
                    LiteralsResx.Failed + addFpMessage + " (rc=" + se_return_codes + ")");
                // On failure every row's formulation amount is zeroed so no stale batch result
                // remains.
                foreach (var row in recipeRows)
                {
                    row.SetAmount(0, AmountTypeEnum.Formulation);
                }
            }

        }
        else if (mode == CalcMode.Batch2Solids)
        {
            var solidInput = GetSolidInputDto(recipeRows, formulationParams);
            // With no recipe rows there is nothing to send, so the engine is skipped and only the
            // warnings are written back.
            if (solidInput.number_of_pigments > 0)
            {
                var response = calc.Solids(new SolidsSeRequest(solidInput, pigments)).Result;
                if (response.is_error)
                {
                    throw new ApplicationException("error message:" + response.error.error_message);
                }
                for (var col = 0; col < recipeRows.Length; col++)
                {
                    // Result element col is stored as row col's concentration, relying on the
                    // engine returning one value per input row in the same order.
                    recipeRows[col]?.SetAmount(response.result.concentration[col], AmountTypeEnum.Concentration);
                }
            }
        }
        sampleRow.SeWarning = sKeyValues.ToSerialString();
    }


    /// <summary>
    /// Builds the batch input from the rows' concentration amounts; pig holds the row indices
    /// 0..n-1, so the engine's paste array maps back to rows by position.
    /// </summary>
    public static BatchInputDto GetBatchInputDto(IEnumerable<ISolidRecipe> recipeRows, IFormulationParameters formulationParameters)
    {
        var recipeRowsList = recipeRows.ToList();

        return new BatchInputDto
        (
            formulation: SampleFormulationService.GetSampleFormulationDtoOrDefault(formulationParameters),
            concentration: recipeRowsList.Select(r => r.GetAmount(AmountTypeEnum.Concentration)).ToArray(),
            number_of_pigments: recipeRowsList.Count,
            pig: recipeRowsList.Select((_, i) => i).ToArray()
        );
    }

    /// <summary>
    /// Mirror of GetBatchInputDto for the reverse direction: sends the rows' formulation amounts as
    /// paste, plus dosage and by_volume from the sample formulation parameters.
    /// </summary>
    public static SolidsInputDto GetSolidInputDto(IEnumerable<ISolidRecipe> recipeRows, IFormulationParameters formulationParameters)
    {
        var recipeRowsList = recipeRows.ToList();
        var sampleParams = SampleFormulationService.GetSampleFormulationDtoOrDefault(formulationParameters);
        return new SolidsInputDto
        (
            dosage: sampleParams.dosage,
            by_volume: sampleParams.by_volume,
            number_of_pigments: recipeRowsList.Count,
            paste: recipeRowsList.Select(r => r.GetAmount(AmountTypeEnum.Formulation)).ToArray(),
            pig: recipeRowsList.Select((_, i) => i).ToArray()
        );
    }

    /// <summary>
    /// A binder or energiser in the first row contributes no pigment concentration, a later binder
    /// reports its binder concentration in this slot, and every other row uses its ingredient
    /// concentration.
    /// </summary>
    public static double GetConcentration(IReadonlySolidRecipe solidRecipe, int index)
    {
        return solidRecipe.GetIngredientType() switch
        {
            IngredientType.Binder when index == 0 => 0,
            IngredientType.Energiser when index == 0 => 0,
            IngredientType.Binder => solidRecipe.GetIngredientBindConcOrDefault(),
            _ => solidRecipe.GetIngredientConcOrDefault()
        };
    }

    /// <summary>
    /// First-row binder reports its binder concentration, later binders report 0, a first-row
    /// energiser counts as 100 % binder, and every other row, including a later energiser, reports
    /// its own binder concentration.
    /// </summary>
    public static double GetBinderConcentration(ISolidRecipe solidRecipe, int index)
    {
        return solidRecipe.GetIngredientType() switch
        {
            IngredientType.Binder when index == 0 => solidRecipe.GetIngredientBindConcOrDefault(),
            IngredientType.Binder => 0,
            IngredientType.Energiser when index == 0 => 100,
            _ => solidRecipe.GetIngredientBindConcOrDefault(),
        };
    }
}
