/*
 * Filters, scores, trims and enriches lists of candidate colour recipes (IntermediateResult), and
 * builds the target standards those recipes are compared against. CreateIntermediateResult turns
 * each recipe Result into colour coordinates, colour differences, metamerism indices and contrast
 * measured against the target spectrum. The Remove* and Delete* methods then drop candidates in
 * place, mostly by walking the list from the end so earlier indexes stay valid.
 * CalculateRecipeRanking writes a weighted Index per candidate; a lower Index sorts first in
 * SortIntermediateResults and survives CutRecipeList. The target builders copy a standard, then
 * layer template and standard values onto it in a fixed order before offsets are applied.
 */
using IColorimetryEngine = Selratia.Domain.Interfaces.Computation.IColorimetryEngine;
using IDeltaECmcCalculator = Selratia.Domain.Interfaces.Computation.IDeltaECmcCalculator;
using IDeltaE94Calculator = Selratia.Domain.Interfaces.Computation.IDeltaE94Calculator;
using System.Globalization;
using System.Text;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// Holds only injected services and keeps no per-call state, so every method works purely on its
/// arguments and mutates the lists and samples passed to it.
/// </summary>
public class RecipeCalcHelper : IRecipeCalcHelper
{
    /// <summary>
    /// Receives the debug messages explaining why each candidate was removed, as well as warnings
    /// when a colour difference cannot be computed.
    /// </summary>
    private readonly Selratia.Domain.Interfaces.Services.IColibriLoggerSingleton log;
    private readonly ISampleService sampleService;
    private readonly ISerializationService serializationService;
    private readonly IWeightingFactorsPocoService weightingFactorsPocoService;
    private readonly IFormulationService formulationService;
    private readonly IVolumetricGravimetricService volumetricGravimetricService;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;
    private readonly ISubFormulationService subFormulationService;
    private readonly IDeltaE2000Calculator deltaE2000Calculator;
    private readonly IDeltaECmcCalculator deltaECmcCalculator;
    private readonly IDeltaE94Calculator deltaE94Calculator;
    private readonly IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator;
    private readonly IColorimetryEngine colorimetryEngine;
    private readonly INonCheckingResultFactory nonCheckingResultFactory;
    private readonly IStandardFactory standardFactory;
    private readonly ILimitFactory limitFactory;
    /// <summary>
    /// Passed together with instrumentTypeService to GetMeasurement when CreateIntermediateResult
    /// picks the spectrum matching the requested spectrum condition.
    /// </summary>
    private readonly IColibriStatusPoco colibriStatus;

    private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;
    private readonly IInstrumentTypeService instrumentTypeService;

    /// <summary>
    /// Stores each dependency as given; no null checks are made here, so a missing service only
    /// fails when a method first uses it.
    /// </summary>
    public RecipeCalcHelper(
        Selratia.Domain.Interfaces.Services.IColibriLoggerSingleton log,
        ISampleService sampleService,
        ISerializationService serializationService,
        IWeightingFactorsPocoService weightingFactorsPocoService,
        IFormulationService formulationService,
        IVolumetricGravimetricService volumetricGravimetricService,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator,
        ISubFormulationService subFormulationService,
        IDeltaE2000Calculator deltaE2000Calculator,
        IDeltaECmcCalculator deltaECmcCalculator,
        IDeltaE94Calculator deltaE94Calculator,
        IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator,
        IColorimetryEngine colorimetryEngine,
        INonCheckingResultFactory nonCheckingResultFactory,
        IStandardFactory standardFactory,
        ILimitFactory limitFactory,
        IColibriStatusPoco colibriStatus,
        IStdIlluminantObserverMapper stdIlluminantObserverMapper,
        IInstrumentTypeService instrumentTypeService)
    {
        this.log = log;
        this.sampleService = sampleService;
        this.serializationService = serializationService;
        this.weightingFactorsPocoService = weightingFactorsPocoService;
        this.formulationService = formulationService;
        this.volumetricGravimetricService = volumetricGravimetricService;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.subFormulationService = subFormulationService;
        this.deltaE2000Calculator = deltaE2000Calculator;
        this.deltaECmcCalculator = deltaECmcCalculator;
        this.deltaE94Calculator = deltaE94Calculator;
        this.contrastOpacityTransparencyCalculator = contrastOpacityTransparencyCalculator;
        this.colorimetryEngine = colorimetryEngine;
        this.nonCheckingResultFactory = nonCheckingResultFactory;
        this.standardFactory = standardFactory;
        this.limitFactory = limitFactory;
        this.colibriStatus = colibriStatus;
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
        this.instrumentTypeService = instrumentTypeService;
    }

    #region RemoveUnrealisticBatchAdditionAmountRecipes

    /// <summary>
    /// Removes candidates whose predicted sample needs an implausibly large addition, and mutates
    /// the list passed in. It walks from the end so RemoveAt(i) never shifts an element that is
    /// still to be visited.
    /// </summary>
    public void RemoveUnrealisticBatchAdditionAmountRecipes(AmountTypeEnum amountTypeEnum, List<IntermediateResult> intermediateResults)
    {
        for (var i = intermediateResults.Count - 1; i >= 0; i--)
        {
            var result = intermediateResults[i];

            // Sums over all solid recipes of the predicted sample, in the unit chosen by
            // amountTypeEnum: the added amount, the mixed amount, and the formulation
            // concentrations of the white and the black variant, where missing concentrations
            // count as 0.
            var additionSum = result.Recipe.PredictedSample.SolidRecipes.Sum(sr => sr.GetAddition(amountTypeEnum));
            var mixedValue = result.Recipe.PredictedSample.SolidRecipes.Sum(sr => sr.GetAmount(amountTypeEnum));
            var concInWhiteSum = result.Recipe.PredictedSample.SolidRecipes.Sum(sr => sr.FormulationConcentration ?? 0);
            var concInBlackSum = result.Recipe.PredictedSample.SolidRecipes.Sum(sr => sr.FormulationConcentration1 ?? 0);

            var removeRecipe = false;
            // The 0.0000001 guards keep near-zero sums out of the ratio test. For example, an
            // addition sum of 25 against a mixed sum of 10 exceeds 2 × 10 and removes the recipe,
            // while 15 against 10 keeps it. The second rule removes a recipe when the black
            // concentration sum is more than twice the white sum.
            if (additionSum > 0.0000001 && mixedValue > 0.0000001 && additionSum > 2 * mixedValue)
            {
                removeRecipe = true;
            }
            else if (concInBlackSum > 0.0000001 && concInBlackSum > 0.0000001 && concInBlackSum > 2 * concInWhiteSum)
            {
                removeRecipe = true;
            }

            if (removeRecipe)
            {
                // The message prints the addition sum and the black concentration sum side by
                // side, because either rule may have triggered the removal.
                log.DebugFormat("Removed recipe '{0}' from list of corrections because the addition of '{1}' resp. '{2}' exceeds factor of '{3}'.", result.ColorantsList, additionSum, concInBlackSum, 2d);
                intermediateResults.RemoveAt(i);
            }
        }
    }

    #endregion

    #region RemoveNaNAmountRecipes

    /// <summary>
    /// Drops every candidate whose Conc0 to Conc5 text contains the formatted NaN symbol. These are
    /// strings, so the test is a substring match rather than a numeric check.
    /// </summary>
    public void RemoveNaNAmountRecipes(IList<IntermediateResult> intermediateResults)
    {
        // Process from the end of the list to the beginning. This way, the index of the remaining elements does not change.
        for (var x = intermediateResults.Count - 1; x >= 0; x--)
        {
            // Local helper; element may be null when slot x no longer exists after an earlier call
            // in the same iteration removed the last element.
            void RemoveIfContainsNaN(Func<IntermediateResult, string> concStringDelegate, IntermediateResult element)
            {
                if (element == null)
                {
                    return;
                }

                var conc = concStringDelegate(element);
                if (conc == null)
                {
                    return;
                }

                // Formats NaN with the current culture so the search token matches however the
                // concentration strings were formatted under that culture.
                var NaN = double.NaN.ToString("#.#");
                if (!conc.Contains(NaN))
                {
                    return;
                }

                log.DebugFormat("Removed recipe with NaN ingredient: '{0}'.", element.ColorantsList);
                // Removes by reference rather than by index, so the element goes away even though
                // the later calls for this x then look at whatever moved into slot x.
                intermediateResults.Remove(element);
            }

            // Each of the six concentration columns is checked in turn, and the element is re-read
            // from slot x each time. After a removal, the next check therefore sees the element
            // that shifted into x, or null when x was the last index.
            RemoveIfContainsNaN(ir => ir.Conc0, intermediateResults.ElementAtOrDefault(x));
            RemoveIfContainsNaN(ir => ir.Conc1, intermediateResults.ElementAtOrDefault(x));
            RemoveIfContainsNaN(ir => ir.Conc2, intermediateResults.ElementAtOrDefault(x));
            RemoveIfContainsNaN(ir => ir.Conc3, intermediateResults.ElementAtOrDefault(x));
            RemoveIfContainsNaN(ir => ir.Conc4, intermediateResults.ElementAtOrDefault(x));
            RemoveIfContainsNaN(ir => ir.Conc5, intermediateResults.ElementAtOrDefault(x));
        }
    }

    #endregion

    #region RemoveNegativeBinderAmountRecipes

    /// <summary>
    /// Removes candidates whose first binder ingredient has a negative amount in any of the known
    /// amount types; a candidate whose predicted sample has no binder is logged as an error and
    /// kept.
    /// </summary>
    public void RemoveNegativeBinderAmountRecipes(IList<IntermediateResult> intermediateResults)
    {
        // i is the candidate's list index, so the helper can remove by index; the outer loop runs
        // backwards, which keeps i valid after a removal.
        void RemoveIfBinderNegative(Sample s, int i)
        {
            var firstCalculatedBinder = s.SolidRecipes.FirstOrDefault(sr => sr.IngredientType == IngredientType.Binder);
            if (firstCalculatedBinder == null)
            {
                log.ErrorFormat("No binder for sample '{0}' ({1}).", s.Name, s.Oid);
                return;
            }

            // Checks every amount type and stops at the first negative one, so a candidate is
            // removed at most once.
            foreach (var amountType in AmountType.AllAmountTypes)
            {
                var amount = firstCalculatedBinder.GetAmount(amountType.Enum);
                if (amount < 0)
                {
                    log.DebugFormat("Binder '{0}' has negative amount of '{1}' ({2}) and corresponding recipe is therefore removed.", firstCalculatedBinder.IngredientName, amount, amountType);
                    intermediateResults.RemoveAt(i);
                    return;
                }
            }
        }

        // Only the list is null-checked; a candidate with a null Recipe or PredictedSample would
        // still fail inside the loop.
        Check.ArgumentNullCheck(intermediateResults, nameof(intermediateResults), nameof(RemoveNegativeBinderAmountRecipes));
        for (var i = intermediateResults.Count - 1; i >= 0; i--)
        {
            RemoveIfBinderNegative(intermediateResults[i].Recipe.PredictedSample, i);
        }
    }

    #endregion

    #region RemoveDuplicateRecipes

    /// <summary>
    /// Keeps one candidate per ColorantsList string and removes the others. Because the loop runs
    /// from the end, the last occurrence is the one kept: for lists A1, B, A2 it keeps A2 and B and
    /// removes A1.
    /// </summary>
    public void RemoveDuplicateRecipes(IList<IntermediateResult> intermediateResults)
    {
        var hash = new HashSet<string>();
        for (var i = intermediateResults.Count - 1; i >= 0; --i)
        {
            var ingredientsHash = intermediateResults[i].ColorantsList;
            // The key is the exact ColorantsList text, so two lists that differ only in order or
            // spacing both stay.
            if (hash.Contains(ingredientsHash))
            {
                log.DebugFormat("Removed recipe with already existing ingredient hash '{0}'.", ingredientsHash);
                intermediateResults.RemoveAt(i);
            }
            else
            {
                hash.Add(ingredientsHash);
            }
        }
    }

    #endregion

    #region RemoveOutOfRangeRecipes

    /// <summary>
    ///     Removes intermediateResult instances that out of any type of ranges
    /// </summary>
    /// <param name="intermediateResults">A list of intermediateResult instances that is checked</param>
    /// <param name="maxDeltaE">Upper limit of delta E value (normal or special delta E based on maxDeltaEType)</param>
    /// <param name="isContrastEnabled">Is contrast enabled</param>
    /// <param name="contrastLowerLimit">Lower limit.</param>
    /// <param name="contrastUpperLimit">Upper limit.</param>
    /// <param name="mi1Limit">Upper limit of mi1 value</param>
    /// <param name="mi2Limit">Upper limit of mi2 value</param>
    /// <param name="pigmentLoadLower">Lower limit of pigment load</param>
    /// <param name="pigmentLoadUpper">Upper limit of pigment load</param>
    /// <param name="pigmentLoadFix">Fixed target value for pigment load</param>
    /// <param name="costPerUnitLimit">Upper limit of cost per unit</param>
    /// <param name="numberOfDigitsColorimetry">Checked values are rounded to this number of digits</param>
    /// <param name="recipeCalcCompletedInfo">Information about recipe calculation</param>
    /// <param name="volumetric"><c>True</c> if the volumetric mode is enabled.</param>
    /// <param name="removeRecipesWithBadExpertRating"><c>True</c> if recipes with a bad expert system rating shall be removed.</param>
    public void RemoveOutOfRangeRecipes(IList<IntermediateResult> intermediateResults, double maxDeltaE,
        bool isContrastEnabled, double contrastLowerLimit, double contrastUpperLimit,
        double mi1Limit, double mi2Limit, double pigmentLoadLower, double pigmentLoadUpper,
        double pigmentLoadFix, double? costPerUnitLimit, int numberOfDigitsColorimetry, RecipeCalcCompletedInfo recipeCalcCompletedInfo, bool volumetric, bool removeRecipesWithBadExpertRating, BatchRecipeScanType batchRecipeScanType)
    {
        // Wraps the concrete list in CommonIntermediateResultList, so removals made by the
        // interface-based overload below reach the caller's list directly.
        RemoveOutOfRangeRecipes(new CommonIntermediateResultList(intermediateResults), maxDeltaE, isContrastEnabled,
            contrastLowerLimit, contrastUpperLimit, mi1Limit, mi2Limit, pigmentLoadLower, pigmentLoadUpper,
            pigmentLoadFix, costPerUnitLimit, numberOfDigitsColorimetry, recipeCalcCompletedInfo, volumetric,
            removeRecipesWithBadExpertRating, batchRecipeScanType);
    }

    /// <summary>
    /// Revmoves intermediate results out of any type of ranges
    /// </summary>
    /// <param name="intermediateResults">A list of intermediateResult instances that is checked</param>
    /// <param name="maxDeltaE">Upper limit of delta E value (normal or special delta E based on maxDeltaEType)</param>
    /// <param name="isContrastEnabled">Is contrast enabled</param>
    /// <param name="contrastLowerLimit">Lower limit.</param>
    /// <param name="contrastUpperLimit">Upper limit.</param>
    /// <param name="mi1Limit">Upper limit of mi1 value</param>
    /// <param name="mi2Limit">Upper limit of mi2 value</param>
    /// <param name="pigmentLoadLower">Lower limit of pigment load</param>
    /// <param name="pigmentLoadUpper">Upper limit of pigment load</param>
    /// <param name="pigmentLoadFix">Fixed target value for pigment load</param>
    /// <param name="costPerUnitLimit">Upper limit of cost per unit</param>
    /// <param name="numberOfDigitsColorimetry">Checked values are rounded to this number of digits</param>
    /// <param name="recipeCalcCompletedInfo">Information about recipe calculation</param>
    /// <param name="volumetric"><c>True</c> if the volumetric mode is enabled.</param>
    /// <param name="removeRecipesWithBadExpertRating"><c>True</c> if recipes with a bad expert system rating shall be removed.</param>
    /// <param name="batchRecipeScanType">Type of batch scan to determine which limits need to be checked.</param>
    public void RemoveOutOfRangeRecipes(ICommonIntermediateResultList intermediateResults, double maxDeltaE,
        bool isContrastEnabled, double contrastLowerLimit, double contrastUpperLimit,
        double mi1Limit, double mi2Limit, double pigmentLoadLower, double pigmentLoadUpper,
        double pigmentLoadFix, double? costPerUnitLimit, int numberOfDigitsColorimetry, RecipeCalcCompletedInfo recipeCalcCompletedInfo, bool volumetric, bool removeRecipesWithBadExpertRating, BatchRecipeScanType batchRecipeScanType)
    {
        // Collects the detail and summary texts that are appended to FilterOutReason once the loop
        // ends.
        List<string> logMessages = [];
        // A null cost limit becomes double.MaxValue, so the cost branch can never fire in that
        // case.
        var restrictedCostPerUnitLimit = costPerUnitLimit ?? double.MaxValue;
        for (var i = intermediateResults.Count - 1; i >= 0; i--)
        {
            // Values are rounded before comparison. With 2 digits a Delta E of 1.004 becomes 1.0
            // and passes a limit of 1.0, while 1.006 becomes 1.01 and fails it.
            var contrast = Math.Round(intermediateResults[i].GetContrast(), numberOfDigitsColorimetry);
            var deltaE = Math.Round(intermediateResults[i].GetDeltaEWithOffset(), numberOfDigitsColorimetry);
            var mi1 = Math.Round(intermediateResults[i].GetMetamericIndex1(), numberOfDigitsColorimetry);
            var mi2 = Math.Round(intermediateResults[i].GetMetamericIndex2(), numberOfDigitsColorimetry);
            var cost = Convert.ToDouble(intermediateResults[i].GetCostPerUnit());
            var expertRating = intermediateResults[i].GetExpertRating();
            // Only GREEN and UNDEFINED ratings survive when bad-rating removal is on; every other
            // rating marks the candidate.
            var removeRecipeOnExpertRating = removeRecipesWithBadExpertRating && expertRating != EXPERTSYSTEM_RATING.GREEN && expertRating != EXPERTSYSTEM_RATING.UNDEFINED;
            var result = intermediateResults.GetPredictedSample(i);
            // The null-forgiving operator assumes every candidate has a predicted sample; a null
            // one would throw here.
            var hasNegativeInkAmountForBinder = result!.HasNegativeInkAmountForBinder();
            var markForRemoval = false;

            // The limit checks form an else-if chain, so only the first failing limit is logged
            // and counted per candidate. Comparisons with NaN are false, so a NaN value passes
            // these limit checks and reaches the NaN branch instead; by the same rule, a NaN limit
            // such as maxDeltaE disables its own check. The MI1 and MI2 limits apply only to the
            // Standards scan type.
            if (isContrastEnabled && (contrast < contrastLowerLimit || contrast > contrastUpperLimit))
            {
                log.DebugFormat("Removing recipe due to contrast limit. Contrast='{0}'; Upper='{1}'; Lower='{2}'; Combination='{3}'.", contrast, contrastLowerLimit, contrastUpperLimit, intermediateResults[i].GetColorantsList());
                markForRemoval = true;
                recipeCalcCompletedInfo.NumContrastLimitExceeded++;
            }
            else if (deltaE > maxDeltaE)
            {
                log.DebugFormat("Removing recipe due to Delta E limit. DeltaE='{0}'; MaxDeltaE='{1}'; Combination='{2}'.", deltaE, maxDeltaE, intermediateResults[i].GetColorantsList());
                markForRemoval = true;
                recipeCalcCompletedInfo.NumDeltaELimitExceeded++;
            }
            else if (batchRecipeScanType == BatchRecipeScanType.Standards && mi1 > mi1Limit)
            {
                log.DebugFormat("Removing recipe due to Metamerism 1 limit. MI1='{0}'; MI1 Limit='{1}'; Combination='{2}'.", mi1, mi1Limit, intermediateResults[i].GetColorantsList());
                markForRemoval = true;
                recipeCalcCompletedInfo.NumMi1LimitExceeded++;
            }
            else if (batchRecipeScanType == BatchRecipeScanType.Standards && mi2 > mi2Limit)
            {
                log.DebugFormat("Removing recipe due to Metamerism 2 limit. MI2='{0}'; MI2 Limit='{1}'; Combination='{2}'.", mi2, mi2Limit, intermediateResults[i].GetColorantsList());
                markForRemoval = true;
                recipeCalcCompletedInfo.NumMi2LimitExceeded++;
            }
            else if (cost > restrictedCostPerUnitLimit)
            {
                log.DebugFormat("Removing recipe due to cost per unit limit. Cost='{0}'; Cost Limit='{1}'; Combination='{2}'.", cost, restrictedCostPerUnitLimit, intermediateResults[i].GetColorantsList());
                markForRemoval = true;
                recipeCalcCompletedInfo.NumCostLimitExceeded++;
            }
            else if (removeRecipeOnExpertRating)
            {
                markForRemoval = true;
                log.DebugFormat("Removed recipe '{0}' because of bad expert rating.", intermediateResults[i].GetColorantsList());
            }
            else if (double.IsNaN(contrast) || double.IsNaN(deltaE) || double.IsNaN(mi1) || double.IsNaN(mi2))
            {
                // Reached only when none of the limit branches above fired, since a NaN value
                // fails every comparison.
                markForRemoval = true;
                logMessages.Add($"One of the values to be checked for limits is null: Contrast '{contrast}'; DeltaE '{deltaE}'; MI1 '{mi1}'; MI2 '{mi2}'. \n");
                log.DebugFormat("Removed recipe '{0}' because of NaN values.", intermediateResults[i].GetColorantsList());
            }
            else if (hasNegativeInkAmountForBinder)
            {
                markForRemoval = true;
                // Picks the first binder in ordered position purely for the message, so its name
                // may be missing, which the null-conditional access tolerates.
                var negativeSolidRecipe = result.GetOrderedSolidRecipes().FirstOrDefault(sr => sr.GetIngredientType() == IngredientType.Binder);
                logMessages.Add($"Negative amount for '{negativeSolidRecipe?.IngredientName}'. Warning(s): {result.GetSeWarnings().ToSingleLineString()}.\n");
                log.DebugFormat("Removed recipe '{0}' because of negative ink amount for binder.", intermediateResults[i].GetColorantsList());
            }

            // Pigment load (fix only applies to correction)
            if (!double.IsNaN(pigmentLoadLower) && !double.IsNaN(pigmentLoadUpper))
            {
                // The pigment-load checks run independently of the chain above. A candidate
                // already marked can therefore still add to the pigment-load counters, and either
                // check is skipped when its bound is NaN.
                var pigmentLoad = subFormulationService.CalculatePigmentLoad(result.GetOrderedSolidRecipes(), volumetric);
                PigmentLoadValidator.ValidatePigmentLoadRange(pigmentLoad, numberOfDigitsColorimetry,
                    pigmentLoadLower, pigmentLoadUpper, out var withinRange, out var checkedPigmentLoad);
                if (!withinRange)
                {
                    log.DebugFormat("Removing recipe due to pigment load. PigmentLoad='{0}'; Lower='{1}'; Upper='{2}'; Combination='{3}'.", checkedPigmentLoad, pigmentLoadLower, pigmentLoadUpper, intermediateResults[i].GetColorantsList());
                    markForRemoval = true;
                    recipeCalcCompletedInfo.NumPigmentLoadLimitExceeded++;
                }
            }

            // A fixed pigment-load target applies whenever pigmentLoadFix is a number;
            // PigmentLoadValidator decides how far the rounded load may deviate from it.
            if (!double.IsNaN(pigmentLoadFix))
            {
                var pigmentLoad = subFormulationService.CalculatePigmentLoad(result.GetOrderedSolidRecipes(), volumetric);
                PigmentLoadValidator.ValidatePigmentLoadFix(pigmentLoad, numberOfDigitsColorimetry, pigmentLoadFix,
                    out var isMatch, out var deviation);
                if (!isMatch)
                {
                    log.DebugFormat("Removing recipe due to pigment load. Deviation='{0}'; Fix='{1}'; Combination='{2}'.", deviation, pigmentLoadFix, intermediateResults[i].GetColorantsList());
                    markForRemoval = true;
                    recipeCalcCompletedInfo.NumPigmentLoadFixExceeded++;
                }
            }

            // Removal happens once per candidate, after all checks, so a candidate failing several
            // checks is removed only once.
            if (markForRemoval)
            {
                intermediateResults.RemoveAt(i);
            }
        }

        // The counters live on recipeCalcCompletedInfo and are only ever incremented here, so
        // counts left from earlier calls on the same object also trigger these summary lines.
        if (recipeCalcCompletedInfo.NumContrastLimitExceeded > 0)
        {
            logMessages.Add($"Recipe filtered out because contrast was not in the range of {contrastLowerLimit} to {contrastUpperLimit}. \n");
        }
        if (recipeCalcCompletedInfo.NumDeltaELimitExceeded > 0)
        {
            logMessages.Add($"Recipe filtered out because DeltaE was not below the limit of {maxDeltaE}. ");
        }
        if (recipeCalcCompletedInfo.NumMi1LimitExceeded > 0)
        {
            logMessages.Add($"Recipe filtered out because MI1 was not below the limit of {mi1Limit}. ");
        }
        if (recipeCalcCompletedInfo.NumMi2LimitExceeded > 0)
        {
            logMessages.Add($"Recipe filtered out because MI2 was not below the limit of {mi2Limit}. ");
        }
        if (recipeCalcCompletedInfo.NumCostLimitExceeded > 0)
        {
            logMessages.Add($"Recipe filtered out because cost was not below the limit of {costPerUnitLimit}. ");
        }
        if (recipeCalcCompletedInfo.NumPigmentLoadFixExceeded > 0)
        {
            logMessages.Add($"Recipe filtered out because pigment load fix could not fulfill the target of {pigmentLoadFix}. ");
        }
        if (recipeCalcCompletedInfo.NumPigmentLoadLimitExceeded > 0)
        {
            logMessages.Add($"Recipe filtered out because pigment load fix could not in the range of {pigmentLoadLower} to {pigmentLoadUpper}. ");
        }

        // Appends rather than replaces, so the reasons from several filter passes accumulate on
        // the same info object.
        recipeCalcCompletedInfo.FilterOutReason += string.Concat(logMessages);
    }

    #endregion

    #region CalculateRecipeRanking

    /// <summary>
    /// Computes each candidate's Index as a weighted penalty sum, where lower is better: an
    /// expert-rating base, plus Delta E, the contrast deviation, three metamerism terms and
    /// relative cost, each multiplied by its weighting factor. An empty list returns without
    /// changes.
    /// </summary>
    public void CalculateRecipeRanking(IList<IntermediateResult> recipeSummary, decimal costOverride, WeightingFactorsPoco weightingFactors)
    {
        if (recipeSummary.Count == 0)
        {
            return;
        }

        decimal avgCost = 0.0m;
        // A positive costOverride replaces the average cost used to normalise cost; otherwise the
        // mean CostPerUnit of all candidates is used.
        if (costOverride > 0.0m)
        {
            avgCost = costOverride;
        }
        else
        {
            avgCost += recipeSummary.Sum(row => row.CostPerUnit);
            avgCost /= recipeSummary.Count;

            // Make sure avgCost is not 0 - usually when you are correcting a formulation that pretty much exactly matches the standard.
            // Requires that we don't use this average unless we actually use this cost
            if (avgCost < 0.001m)
            {
                // An average below 0.001 becomes 1.0, which prevents a division by zero in the
                // cost term.
                avgCost = 1.0m;
            }
        }

        foreach (var row in recipeSummary)
        {
            // Candidates built from artificial spectra use ColorInconstancy2 to ColorInconstancy4
            // instead of the metamerism indices. First() requires at least one measurement holding
            // at least one over-white spectrum, otherwise it throws.
            var ressurect = row.Recipe.PredictedSample.Measurements.First().SpectraOverWhite.First().SpectrumCondition.OriginType == SpectrumOriginType.Artificial.OriginId;
            var calculation = InitialIndexByExpertRating(weightingFactors, row);

            calculation += row.DeltaEWithOffset * weightingFactors.DeltaEWeightingFactor;

            // The contrast term applies only when contrast optimisation is active and then needs
            // the target's contrast; CreateIntermediateResult sets that value to 0 when the target
            // has none, so the throw is reached only for candidates built elsewhere.
            if (!row.WasContrastOptimizationDisabled)
            {
                if (row.ContrastOfCorrectedTargetSample == null)
                {
                    throw new ApplicationException("Contrast must not be null!");
                }

                // Uses the absolute deviation, so a candidate whose contrast is 0.05 above or 0.05
                // below the target receives the same penalty.
                calculation += Math.Abs((row.Contrast - row.ContrastOfCorrectedTargetSample.Value) * weightingFactors.ContrastWeightingFactor);
            }

            calculation += (ressurect ? row.ColorInconstancy2 : row.MetamericIndex1) * weightingFactors.Metamerism1WeightingFactor;
            calculation += (ressurect ? row.ColorInconstancy3 : row.MetamericIndex2) * weightingFactors.Metamerism2WeightingFactor;
            calculation += (ressurect ? row.ColorInconstancy4 : row.MetamericIndex3) * weightingFactors.Metamerism3WeightingFactor;

            // Cost is taken relative to the average. With costs 2 and 4, the average is 3, so the
            // second candidate adds 4/3 × CostWeightingFactor and the first adds 2/3 ×
            // CostWeightingFactor.
            calculation += (double)(row.CostPerUnit / avgCost) * weightingFactors.CostWeightingFactor;

            row.Index = calculation;
            log.DebugFormat("Correction Recipe ({0}) with Index '{1}' and content '{2}'.", row.SampleOid, row.Index, row.ColorantsList);
        }
    }

    /// <summary>
    /// Starting penalty taken from the expert rating. With an ExpertSystemFactor of 10, RED gives
    /// 10, ORANGE gives 5, YELLOW gives 1, and GREEN, UNDEFINED or any other rating gives 0.
    /// </summary>
    public double InitialIndexByExpertRating(IHasExpertSystemFactor weightingFactors, IHasExpertRating row)
    {
        double initialIndex;
        switch (row.GetExpertRating())
        {
            case EXPERTSYSTEM_RATING.RED:
                initialIndex = weightingFactors.ExpertSystemFactor;
                break;

            case EXPERTSYSTEM_RATING.ORANGE:
                initialIndex = weightingFactors.ExpertSystemFactor / 2.0;
                break;

            case EXPERTSYSTEM_RATING.YELLOW:
                initialIndex = weightingFactors.ExpertSystemFactor / 10.0;
                break;

            default:
                initialIndex = 0.0;
                break;
        }

        return initialIndex;
    }

    #endregion

    #region CutRecipeList

    /// <summary>
    /// Keeps the candidates with the numberOfRecipes smallest distinct Index values, after exact
    /// duplicates are removed. Ties can leave more than numberOfRecipes candidates; forceCut then
    /// trims them down to the exact count.
    /// </summary>
    public void CutRecipeList(List<IntermediateResult> intermediateResults, int numberOfRecipes, bool forceCut)
    {
        DeleteDuplicateRecipes(intermediateResults);
        // Returns before any sorting when the deduplicated list already fits, so the list order
        // stays as it was.
        if (intermediateResults.Count <= numberOfRecipes)
        {
            return;
        }

        // The set sorts the Index values ascending and holds each exact double value once, so
        // equal scores count as a single slot.
        var uniqueIndexesSortedAsc = new SortedSet<double>();

        foreach (var intermediateResult in intermediateResults)
        {
            var index = intermediateResult.Index;

            if (!uniqueIndexesSortedAsc.Contains(index))
            {
                uniqueIndexesSortedAsc.Add(index);
            }
        }

        var cuttedIndex = 0.0;
        // cuttedIndex ends up as the largest Index that is kept. When there are fewer distinct
        // values than numberOfRecipes, the enumerator runs out and every value is kept.
        var recipesOfInterest = new HashSet<double>();
        using (var uniqueIndexes = uniqueIndexesSortedAsc.GetEnumerator())
        {
            for (var i = 0; i < numberOfRecipes; i++)
            {
                if (!uniqueIndexes.MoveNext())
                {
                    break;
                }

                cuttedIndex = uniqueIndexes.Current;
                recipesOfInterest.Add(cuttedIndex);
            }
        }

        // Drops every candidate whose Index is not among the chosen values. For indices 1, 2, 2, 3
        // and 4 with numberOfRecipes 2, this keeps 1, 2 and 2.
        for (var i = intermediateResults.Count - 1; i >= 0; --i)
        {
            var index = intermediateResults[i].Index;
            if (!recipesOfInterest.Contains(index))
            {
                intermediateResults.RemoveAt(i);
            }
        }

        var difference = intermediateResults.Count - numberOfRecipes;
        // Continuing that example, difference is 1 and forceCut removes, from the end, one
        // candidate whose Index is at least 2, leaving exactly two.
        if (forceCut && difference > 0)
        {
            for (var i = intermediateResults.Count - 1; i >= 0 && difference > 0; --i)
            {
                if (intermediateResults[i].Index >= cuttedIndex)
                {
                    intermediateResults.RemoveAt(i);
                    --difference;
                }
            }
        }
    }

    #endregion

    #region DeleteDuplicateRecipes

    /// <summary>
    /// Removes candidates whose predicted samples share the same ingredients, concentrations and
    /// rounded Index, and keeps the first one encountered. Samples already marked as deleted are
    /// skipped: they are neither compared nor removed.
    /// </summary>
    public void DeleteDuplicateRecipes(IList<IntermediateResult> intermediateResults)
    {
        // Collects the keys seen so far; only membership matters here, not order.
        var allIds = new SortedSet<string>();
        for (var i = 0; i < intermediateResults.Count; i++)
        {
            var sample = intermediateResults[i].Recipe.PredictedSample;
            if (sample.TrackingState == TrackingState.Deleted)
            {
                continue;
            }

            // Collect ingredients and quantities
            var solidRecipes = sample.SolidRecipes.ToArray();
            // Ingredient ids and concentrations are gathered in two separately sorted sets. The
            // key therefore records which ids and which concentration values occur, not which
            // value belongs to which id, and equal concentrations collapse into one entry.
            var ingredients = new SortedSet<string>();
            var concentrations = new SortedSet<string>();
            foreach (var solidRecipe in solidRecipes)
            {
                // Ingredients at or below a concentration of 0.00005 are left out of the key, so
                // traces do not make otherwise equal recipes look different.
                if (solidRecipe.Concentration > 0.00005)
                {
                    ingredients.Add(solidRecipe.IngredientOid.ToString());
                    if (solidRecipe.Concentration == null)
                    {
                        throw new Exception("Concentration was null.");
                    }

                    concentrations.Add(solidRecipe.Concentration.Value.ToString("F2", CultureInfo.InvariantCulture));
                }
            }

            // The capacity is only a size estimate for the builder and has no effect on the
            // resulting key.
            var combination = new StringBuilder(40 * ingredients.Count + 10 * concentrations.Count + 10);
            foreach (var ingredient in ingredients)
            {
                combination.Append(ingredient);
            }

            combination.Append("_");
            foreach (var concentration in concentrations)
            {
                combination.Append(concentration);
            }

            // The Index is rounded to a whole number, so for example 2.6 and 3.4 both contribute
            // "3", while 3.4 and 3.6 differ.
            combination.Append("_" + intermediateResults[i].Index.ToString("F0", CultureInfo.InvariantCulture));
            var hash = combination.ToString();

            if (allIds.Contains(hash))
            {
                intermediateResults.RemoveAt(i);
                // Stepping back one position keeps the forward loop on the element that shifted
                // into slot i after the removal.
                i--;
            }
            else
            {
                allIds.Add(hash);
            }
        }
    }

    #endregion

    #region GetWeightingFactors

    /// <summary>
    /// Requires all five weighting values on the group and throws listing them when any is null;
    /// the three metamerism display flags and the contrast-optimisation flag come from
    /// weightingInfluence unchanged.
    /// </summary>
    public WeightingFactorsPoco GetWeightingFactors(IWeighting weighting, IWeightingInfluence weightingInfluence)
    {
        // Unify weighting from recipes
        if (weighting.SortWeightMode == null || weighting.ContrastWeighting == null || weighting.CostWeighting == null ||
            weighting.DeltaEWeighting == null || weighting.MetamerismWeighting == null)
        {
            throw new ApplicationException($"SequentialGroup weighting values are not all set. " +
                                           $"ContrastWeighting: {weighting.ContrastWeighting}, CostWeighting: {weighting.CostWeighting}, DeltaEWeighting: {weighting.DeltaEWeighting}, MetamerismWeighting: {weighting.MetamerismWeighting}, SortWeightMode: {weighting.SortWeightMode}");
        }

        // Weighting
        return weightingFactorsPocoService.CreateWeightingFactorsPoco(
            weighting.SortWeightMode.Value,
            weighting.DeltaEWeighting.Value,
            weighting.ContrastWeighting.Value,
            weighting.MetamerismWeighting.Value,
            weighting.CostWeighting.Value,
            weightingInfluence.ShowMetamerism1,
            weightingInfluence.ShowMetamerism2,
            weightingInfluence.ShowMetamerism3,
            weightingInfluence.DisableContrastOptimization);
    }

    #endregion

    #region SortIntermediateResults

    /// <summary>
    /// Returns a new list ordered by ascending Index and leaves the input untouched. OrderBy is
    /// stable, so candidates with equal Index keep their relative order.
    /// </summary>
    public List<IntermediateResult> SortIntermediateResults(List<IntermediateResult> intermediateResults)
    {
        return [.. intermediateResults.OrderBy(i => i.Index)];
    }

    #endregion

    #region CreateTargetFromStandardAndTemplate

    /// <summary>
    /// Builds a fresh target from a standard and a template result. The order of steps matters:
    /// template contrast, thickness, titer, topcoat and offsets are set first, CopyValuesToTarget
    /// may then overwrite them with standard values, and ApplyOffsetToTarget runs last so it sees
    /// the final offsets and the first light as CopyValuesToTarget may have changed it.
    /// </summary>
    public Standard CreateTargetFromStandardAndTemplate(Standard standard, Result parallelTemplate,
        ColorantSet colorantSet)
    {
        var newTarget = standardFactory.Create(standard);
        // The copy must not carry the standard's folder samples over to the new target.
        newTarget.FolderSamples.ClearIKnowWhatIAmDoing();

        CollectContrastThicknessTiter(newTarget, parallelTemplate, colorantSet);
        CollectLabChOffsetAndCorrection(newTarget, parallelTemplate);

        // The substrate is only replaced when the template's target has one; otherwise the copy
        // keeps its own.
        if (parallelTemplate.TargetSample.Substrate != null)
        {
            newTarget.SetSubstrate(parallelTemplate.TargetSample.Substrate);
        }

        CopyValuesToTarget(newTarget, standard, parallelTemplate.CalculationParameters);
        ApplyOffsetToTarget(newTarget, parallelTemplate.CalculationParameters);

        return newTarget;
    }

    #endregion

    #region GetTargetCorrected

    /// <summary>
    /// Returns a copy of the target with the instrument correction and offset from the parameters
    /// applied. For the two CORRECTED_RENDERED render modes, a separately corrected sample copy is
    /// returned instead, so the caller's target object itself is not modified by these steps.
    /// </summary>
    public Standard GetTargetCorrected(CalculationParameters calculationParameters, Standard targetSampleBo)
    {
        var standardNew = standardFactory.Create(targetSampleBo);

        standardNew.SetRenderCorrection(calculationParameters.DefaultInstrumentCorrection,
            calculationParameters.DefaultInstrumentOffset);

        var correctedTargetSampleBo = standardNew;

        var renderCorrectionType = calculationParameters.GetRenderCorrectionType();
        if (renderCorrectionType == RENDER_CORRECTION_TYPE.CORRECTED_RENDERED ||
            renderCorrectionType == RENDER_CORRECTION_TYPE.CORRECTED_RENDERED_CONTRACT_ENHANCEMENT_28032006)
        {
            correctedTargetSampleBo = sampleService.CopySampleToCorrected(standardNew, renderCorrectionType);
        }

        // A NaN contrast counts as missing just like null; when the original has no contrast
        // either, the value becomes 1.0.
        if (IsNullOrNaN(correctedTargetSampleBo.Contrast))
        {
            // Only take the contrast from the targetSampleBo, if calculated contrast is null
            // The Problem is, that the corrected sample (PreviewSample) will always have a contrast, so everywhere
            // where the contrast of the target sample will be rendered would show a wrong value
            correctedTargetSampleBo.Contrast = IsNullOrNaN(targetSampleBo!.Contrast) ? 1.0 : targetSampleBo.Contrast;
            log.DebugFormat("Calculated contrast from correctedTargetBo is null, we take '{0}' (from the template).", correctedTargetSampleBo.Contrast);
        }

        // Standard values and offsets are applied to whichever object is returned, the corrected
        // copy or the plain one, with targetSampleBo serving as the source standard.
        CopyValuesToTarget(correctedTargetSampleBo, targetSampleBo, calculationParameters);
        ApplyOffsetToTarget(correctedTargetSampleBo, calculationParameters);

        return correctedTargetSampleBo;
    }

    #endregion

    #region GetBatchAdditionFormulationAmount

    /// <summary>
    /// Returns the batch addition as a percentage of a reference amount chosen by the weight mode.
    /// Throws when the sample has no binder; a missing batch amount is treated as 100.
    /// </summary>
    public double GetBatchAdditionFormulationAmount(ISamplePoco physicalSample, IFormulationParameters formulationParameterRow, AmountTypeEnum amountTypeEnum)
    {
        var target = SampleFormulationService.GetTargetAmount(formulationParameterRow);
        var weightMode = formulationParameterRow.GetWeightMode();

        var firstCalculatedBinder = physicalSample.GetOrderedSolidRecipes().FirstOrDefault(i => i.GetIngredientType() == IngredientType.Binder);
        if (firstCalculatedBinder == null)
        {
            throw new InvalidOperationException("Missing binder in sample '" + physicalSample.GetName() + "'!");
        }

        var binderAmount = firstCalculatedBinder.GetAmount(amountTypeEnum);
        var mixedAmount = physicalSample.GetBatchAmount() ?? 100;

        switch (weightMode.Enum)
        {
            case WeightMode.WeightModeEnum.FixedBatchWeight:
                // For example, a target of 120 against a mixed amount of 100 gives an addition of
                // 20.
                return 100 * (target - mixedAmount) / mixedAmount; // in addition to the complete batch amount

            case WeightMode.WeightModeEnum.TargetWeight:
                // For example, a target of 60 with a binder amount of 50 gives 100 × 10 / 50 = 20.
                return 100 * (target - binderAmount) / binderAmount; // in addition to the binder amount

            // The reference is binder plus the first black colorant; First() throws when the
            // sample contains no black colorant.
            case WeightMode.WeightModeEnum.TargetWeightMatting:
                // Surely black amount
                var firstCalculatedBlack = physicalSample.GetOrderedSolidRecipes()
                    .First(i => i.GetIngredientType() == IngredientType.Colorant && i.GetIngredientColorGroup() == ColorGroup.Black).GetAmount(amountTypeEnum);
                // In addition to the black amount
                return 100 * (target - binderAmount - firstCalculatedBlack) / (binderAmount + firstCalculatedBlack);

            // Here the target amount is not used at all: the summed mixture weight is compared
            // with the binder amount instead.
            case WeightMode.WeightModeEnum.MixtureWeight:
                // Ignore Labmatch ingredients and black because they are not part of the cost/production calc
                var mixtureWeight = physicalSample.GetOrderedSolidRecipes()
                    .Where(i => i.GetIngredientType() != IngredientType.LabmatchOffset &&
                                i.GetIngredientType() != IngredientType.Additional && i.GetIngredientType() != IngredientType.BlackColorant)
                    .Sum(i => i.GetAmount(amountTypeEnum));

                return 100 * (mixtureWeight - binderAmount) / binderAmount; // in addition to the binder amount

            default:
                throw new ArgumentOutOfRangeException("Enum", weightMode.Enum, weightMode.ToString());
        }
    }

    #endregion

    #region CalculateFormulation

    /// <summary>
    /// Completes formulation data for all candidates: batch amounts on their predicted samples, on
    /// the physical samples for the ink industry, a batch addition for corrections, then volumetric
    /// content and finally cost. An empty candidate list returns before anything is computed.
    /// </summary>
    public void CalculateFormulation(IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices, ColorantSet colorantSet, CalculationParameters calculationParameters, FormulationParameters formulationParameters, List<IntermediateResult> intermediateResults, IList<Sample> physicalSamples)
    {
        if (intermediateResults.Count == 0)
        {
            return;
        }

        // One partial formulation, built from the colorant set's industry, solvent and technical
        // binder names, is shared by all the batch calculations below.
        var pf = formulationService.CreatePartialFormulation(colorantSet.GetIndustryOrDefault().IndustryGuid, colorantSet.SolventName, colorantSet.TechnicalBinderName, calculationParameters.CoatingTypeEnum);
        formulationService.CalculateBatch(pf, intermediateResults.Select(i => i.Recipe.PredictedSample).ToList(), formulationParameters, calculationParameters.Volumetric);

        if (colorantSet.GetIndustryOrDefault().IsInkIndustry)
        {
            formulationService.CalculateBatch(pf, physicalSamples, formulationParameters, calculationParameters.Volumetric);
        }

        // A batch correction reads physicalSamples[0] and the first candidate, so the physical
        // sample list must not be empty in that case.
        if (formulationParameters.IsABatchCorrection())
        {
            formulationService.CalculateBatchAddition(pf, physicalSamples[0], intermediateResults[0].Recipe.PredictedSample, formulationParameters);
        }

        var showAbsoluteCost = calculationParameters.ShowAbsoluteCost;
        var volumetric = calculationParameters.Volumetric;
        // Runs after the batch calculations so that CalculateCost sees volumetric content derived
        // from the amounts just computed.
        volumetricGravimetricService.FromSolidsToVolumetricContent(intermediateResults.Select(i => i.Recipe.PredictedSample));
        formulationService.CalculateCost(ingredientPrices, colorantSet, formulationParameters, intermediateResults, showAbsoluteCost, volumetric);
    }

    #endregion

    #region ToIntermediateResult

    /// <summary>
    /// Creates one IntermediateResult per recipe result, in the same order as the recipe's results,
    /// all using the same spectrum condition.
    /// </summary>
    public IList<IntermediateResult> ToIntermediateResult(Recipe recipe, SpectrumCondition spectrumCondition)
    {
        var result = new List<IntermediateResult>(recipe.Results.Count);
        foreach (var resultRow in recipe.Results)
        {
            var oneResult = CreateIntermediateResult(resultRow, spectrumCondition);
            result.Add(oneResult);
        }

        return result;
    }

    /// <summary>
    /// Fills an IntermediateResult with colour coordinates, colour differences, metamerism indices
    /// and contrast of the physical (or, failing that, predicted) sample against the target. When
    /// either spectrum is missing it returns a result that carries only the Recipe, after logging a
    /// warning.
    /// </summary>
    public IntermediateResult CreateIntermediateResult(Result result, SpectrumCondition spectrumCondition)
    {
        var intermediateResult = new IntermediateResult { Recipe = nonCheckingResultFactory.Create(result) };

        // The first light provides the main illuminant and observer; lights two to four, when
        // present, provide the metamerism illuminants further below.
        var l = result.CalculationParameters.Lights?.FirstOrDefault();

        // Each spectrum is taken from the measurement matching the spectrum condition when one is
        // found; otherwise the first over-white spectrum of the first measurement is used.
        var sample = result.TargetSample?.GetMeasurement(spectrumCondition, colibriStatus, instrumentTypeService)?.GetDefaultSpectrum() ?? result.TargetSample?.Measurements?.FirstOrDefault()?.SpectraOverWhite?.FirstOrDefault();
        var sampleClone = result.PhysicalSample?.GetMeasurement(spectrumCondition, colibriStatus, instrumentTypeService)?.GetDefaultSpectrum() ?? result.PhysicalSample?.Measurements?.FirstOrDefault()?.SpectraOverWhite?.FirstOrDefault();
        var predicted = result.PredictedSample?.GetMeasurement(spectrumCondition, colibriStatus, instrumentTypeService)?.GetDefaultSpectrum() ?? result.PredictedSample?.Measurements?.FirstOrDefault()?.SpectraOverWhite?.FirstOrDefault();
        // Without a physical sample, the predicted sample stands in as the colour being compared.
        if (sampleClone == null)
        {
            sampleClone = predicted;
        }

        if (sampleClone == null || sample == null)
        {
            log.Warn("Cannot calculate DeltaE.");
            return intermediateResult;
        }

        // Falls back to the global illuminant and observer when the parameters define no light.
        var illuminant = StdIlluminant.FromString(l?.Illuminant ?? Selratia.Domain.Computation.ColorimetryGlobals.Illuminant);
        var observer = StdObserver.FromInt(l?.Observer ?? Selratia.Domain.Computation.ColorimetryGlobals.Observer);

        var nativeSampleSpectrum = sample.GetReadOnlySpectrum();
        var nativeSampleCloneSpectrum = sampleClone.GetReadOnlySpectrum();

        var medSample = colorCoordinateCalculator.LabChFromSpectrum(nativeSampleSpectrum.ToArray(), illuminant, observer, spectrumCondition.GetBandpassCorrectedState());
        var colorSampleClone = colorCoordinateCalculator.LabChFromSpectrum(nativeSampleCloneSpectrum.ToArray(), illuminant, observer, spectrumCondition.GetBandpassCorrectedState());

        // The difference runs from the target coordinates to the compared sample; the coordinates
        // stored below are those of the compared sample, not of the target.
        var deltaLabMklSample = colorDifferenceCalculator.DeltaLabCH(medSample, colorSampleClone);

        intermediateResult.L = colorSampleClone.L;
        intermediateResult.a = colorSampleClone.a;
        intermediateResult.b = colorSampleClone.b;
        intermediateResult.C = colorSampleClone.C;
        intermediateResult.h = colorSampleClone.h;
        intermediateResult.DeltaE = deltaLabMklSample.DeltaE;
        intermediateResult.DeltaL = deltaLabMklSample.DeltaL;
        intermediateResult.DeltaA = deltaLabMklSample.DeltaA;
        intermediateResult.DeltaB = deltaLabMklSample.DeltaB;
        intermediateResult.DeltaC = deltaLabMklSample.DeltaC;
        intermediateResult.DeltaH = deltaLabMklSample.DeltaH;

        var illuminantObserver = StdIlluminantObserver.TryFromIllAndObs(illuminant, observer);
        var computeIlluminantObserver = stdIlluminantObserverMapper.ToCompute(illuminantObserver);

        // CIEDE2000 and E94 take the three weighting constants K1 to K3, while CMC takes only K1
        // and K2 from the same parameters.
        var cie2000 = deltaE2000Calculator.Calculate(
            medSample.ToLabChDto(computeIlluminantObserver),
            colorSampleClone.ToLabChDto(computeIlluminantObserver),
            result.CalculationParameters.K1,
            result.CalculationParameters.K2,
            result.CalculationParameters.K3);

        intermediateResult.DeltaE00 = cie2000.DeltaE2000;

        var cmc = deltaECmcCalculator.CalcCmc(medSample, colorSampleClone, result.CalculationParameters.K1, result.CalculationParameters.K2);
        intermediateResult.DeltaECmc = cmc.DeltaCMC;

        var deltaE94 = deltaE94Calculator.CalcE94(medSample, colorSampleClone, result.CalculationParameters.K1, result.CalculationParameters.K2, result.CalculationParameters.K3);
        intermediateResult.DeltaE94 = deltaE94.DeltaE94;

        // With, for example, three lights, indices 1 and 2 use lights 2 and 3 while index 3 falls
        // back to its default illuminant; a missing Lights list uses all three defaults.
        var metamersIlluminant1 = result.CalculationParameters.Lights?.Count > 1 ? result.CalculationParameters.Lights[1].GetStdIlluminant() : Selratia.Domain.Constants.Constants.DefaultMetamerismIndexIlluminant1;
        intermediateResult.MetamericIndex1 = colorimetryEngine.IndexOfMetamerism(
            nativeSampleSpectrum,
            nativeSampleCloneSpectrum,
            observer,
            illuminant,
            metamersIlluminant1, spectrumCondition.GetBandpassCorrectedState());
        var metamersIlluminant2 = result.CalculationParameters.Lights?.Count > 2 ? result.CalculationParameters.Lights[2].GetStdIlluminant() : Selratia.Domain.Constants.Constants.DefaultMetamerismIndexIlluminant2;
        intermediateResult.MetamericIndex2 = colorimetryEngine.IndexOfMetamerism(
            nativeSampleSpectrum,
            nativeSampleCloneSpectrum,
            observer,
            illuminant,
            metamersIlluminant2, spectrumCondition.GetBandpassCorrectedState());
        var metamersIlluminant3 = result.CalculationParameters.Lights?.Count > 3 ? result.CalculationParameters.Lights[3].GetStdIlluminant() : Selratia.Domain.Constants.Constants.DefaultMetamerismIndexIlluminant3;
        intermediateResult.MetamericIndex3 = colorimetryEngine.IndexOfMetamerism(
            nativeSampleSpectrum,
            nativeSampleCloneSpectrum,
            observer,
            illuminant,
            metamersIlluminant3, spectrumCondition.GetBandpassCorrectedState());

        // Contrast is computed only when the compared spectrum has an over-black spectrum;
        // otherwise the property keeps its default value.
        var overBlackSpectrum = sampleClone.OverblackSpectrum;
        if (overBlackSpectrum != null)
        {
            intermediateResult.Contrast = contrastOpacityTransparencyCalculator.Contrast(
                colorSampleClone,
                colorCoordinateCalculator.LabChFromSpectrum(overBlackSpectrum.SpectralData, illuminant, observer, spectrumCondition.GetBandpassCorrectedState()));
        }

        // DeltaEWithOffset is the value later limited and ranked. Only CMC, E94 and E2000 select
        // their own formula; CIELab and every other listed type use the plain DeltaE.
        var deltaType = result.CalculationParameters.GetDeltaType();
        switch (deltaType)
        {
            case DELTA_TYPE.CIELab:
                intermediateResult.DeltaEWithOffset = intermediateResult.DeltaE;
                break;

            case DELTA_TYPE.CMC:
                intermediateResult.DeltaEWithOffset = intermediateResult.DeltaECmc;
                break;

            case DELTA_TYPE.E94:
                intermediateResult.DeltaEWithOffset = intermediateResult.DeltaE94;
                break;

            case DELTA_TYPE.E2000:
                intermediateResult.DeltaEWithOffset = intermediateResult.DeltaE00;
                break;

            case DELTA_TYPE.EUCLIDEAN:
            case DELTA_TYPE.DEAB:
            case DELTA_TYPE.DEFZ:
            case DELTA_TYPE.Hunter:
            case DELTA_TYPE.Lab:
            case DELTA_TYPE.LCH:
            case DELTA_TYPE.DEFR:
            case DELTA_TYPE.DIN99:
            case DELTA_TYPE.DEDIN99D:
            case DELTA_TYPE.DEDIN99E:
            case DELTA_TYPE.DEDIN99BCMNG:
            case DELTA_TYPE.DEDIN99BCM:
            case DELTA_TYPE.DEDIN99NG:
            case DELTA_TYPE.DECIE2000OFFSET:
            case DELTA_TYPE.DEAPPARENCE:
                intermediateResult.DeltaEWithOffset = intermediateResult.DeltaE;
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(deltaType), deltaType, "Unknown delta type.");
        }

        // Falls back to 0 when the target or its contrast is missing, so this value is never null
        // for results built here.
        intermediateResult.ContrastOfCorrectedTargetSample = result.TargetSample?.Contrast ?? 0;

        // Copies the result's custom properties into the recipe as a dictionary.
        intermediateResult.Recipe.CustomProperties = result.CustomProperties.ToDictionary();

        return intermediateResult;
    }

    #endregion

    #region ApplyFilterRules

    /// <summary>
    /// Validates a sequential group's limits and hands them, together with the template's digit
    /// count and expert-rating setting, to RemoveOutOfRangeRecipes. Throws when the Delta E or
    /// metamerism limits are unset, or when contrast is enabled without both bounds.
    /// </summary>
    public void ApplyFilterRules(SequentialGroup sequentialGroup, List<IntermediateResult> tempResults, double pigmentLoadLower, double pigmentLoadUpper, double pigmentLoadFix, Result parallelTemplate, RecipeCalcCompletedInfo recipeCalcCompletedInfo, bool volumetric, BatchRecipeScanType batchRecipeScanType)
    {
        if (sequentialGroup.DeltaELimit == null || sequentialGroup.Metamerism1Limit == null || sequentialGroup.Metamerism2Limit == null)
        {
            throw new Exception($"Some SequentialGroup limit values are not set. " +
                                $"DeltaELimit: '{sequentialGroup.DeltaELimit}', Metamerism1Limit: '{sequentialGroup.Metamerism1Limit}', Metamerism2Limit: '{sequentialGroup.Metamerism2Limit}'.");
        }

        if (sequentialGroup.GetIsContrastEnabled())
        {
            if (sequentialGroup.ContrastLower == null || sequentialGroup.ContrastUpper == null)
            {
                throw new Exception($"The contrast is enabled but lower/upper limits are not set. " +
                                    $" ContrastLower: '{sequentialGroup.ContrastLower}', ContrastUpper: '{sequentialGroup.ContrastUpper}'");
            }
        }

        // With no expert-system parameters on the template, bad-rated recipes are removed by
        // default.
        var removeRecipesWithBadExpertRating = parallelTemplate.ExpertSystemParameters?.GetRemoveRecipesWithBadExpertRating() ?? true;

        // After the checks above, the NaN fallbacks only satisfy the nullable types. The contrast
        // bounds of 0 and 100 take effect only when contrast is disabled, where
        // RemoveOutOfRangeRecipes does not use them.
        RemoveOutOfRangeRecipes(tempResults,
            sequentialGroup.DeltaELimit ?? Double.NaN,
            sequentialGroup.GetIsContrastEnabled(),
            sequentialGroup.ContrastLower ?? 0,
            sequentialGroup.ContrastUpper ?? 100,
            sequentialGroup.Metamerism1Limit ?? Double.NaN,
            sequentialGroup.Metamerism2Limit ?? Double.NaN,
            pigmentLoadLower, pigmentLoadUpper, pigmentLoadFix, sequentialGroup.CostLimit,
            parallelTemplate.CalculationParameters.NoDigitsColorimetry, recipeCalcCompletedInfo, volumetric, removeRecipesWithBadExpertRating, batchRecipeScanType);
    }

    #endregion

    #region Helper Stuff

    /// <summary>
    /// True for a null value or for NaN, so both cases count as a missing contrast.
    /// </summary>
    private bool IsNullOrNaN(double? dbl)
    {
        return rule1();
        bool rule1() => dbl == null || double.IsNaN((double)dbl);
    }

    /// <summary>
    /// A template without target contrast yields NaN, and values below 0.01 are raised to 0.01, so
    /// for example 0.004 becomes 0.01.
    /// </summary>
    private static void SetContrast(Sample newTarget, Result parallelTemplate)
    {
        var contrast = parallelTemplate.TargetSample?.Contrast;

        if (contrast == null)
        {
            newTarget.Contrast = double.NaN;
            return;
        }

        // Fix contrast if it is too low
        newTarget.Contrast = (contrast < 0.01 ? 0.01 : contrast);
    }

    private static void SetThickness(Sample newTarget, Result parallelTemplate)
    {
        newTarget.Thickness = parallelTemplate.TargetSample.Thickness;
    }

    private static void SetTopcoat(Sample newTarget, Result parallelTemplate)
    {
        newTarget.Topcoat = parallelTemplate.TargetSample.Topcoat;
    }

    /// <summary>
    /// When the colorant set uses a titer and the template target has none, the titer comes from
    /// the colorant set's default or else from its sub-industry's default, and the topcoat is
    /// cleared. Without titer support the titer is cleared. When the template target already has a
    /// titer, newTarget's titer is left unchanged here.
    /// </summary>
    private void SetTiter(Sample newTarget, Result parallelTemplate, ColorantSet colorantSet)
    {
        if (colorantSet.HasTiter())
        {
            if (parallelTemplate.TargetSample.Titer == null)
            {
                log.Debug("No titer defined on target.");
                if (colorantSet.DefaultTiter == null)
                {
                    log.Debug("No titer defined on ColorantSet.");
                    // The sub-industry fallback needs SubIndustryOid set and throws, naming the
                    // template's colorant set, when it is not.
                    if (colorantSet.SubIndustryOid == null)
                    {
                        throw new ApplicationException("SubIndustryOid of ColorantSet " + parallelTemplate.ColorantSetOid + " was null.");
                    }

                    newTarget.Titer = colorantSet.GetSubIndustryOrDefault().DefaultTiter;
                }
                else
                {
                    newTarget.Titer = colorantSet.DefaultTiter;
                }
            }

            newTarget.Topcoat = null;
        }
        else
        {
            newTarget.Titer = null;
        }
    }

    /// <summary>
    /// Applies the template values in this sequence: contrast, thickness, titer, then topcoat.
    /// </summary>
    private void CollectContrastThicknessTiter(Sample newTarget, Result parallelTemplate, ColorantSet colorantSet)
    {
        SetContrast(newTarget, parallelTemplate);
        SetThickness(newTarget, parallelTemplate);
        SetTiter(newTarget, parallelTemplate, colorantSet);
        SetTopcoat(newTarget, parallelTemplate);
    }

    /// <summary>
    /// Resets the offsets through the sample service before copying the template's L, a, b, C and h
    /// offsets. It then stamps the template's instrument correction on every over-white spectrum
    /// and its over-black partner, and stores the instrument offset as the render correction.
    /// </summary>
    private void CollectLabChOffsetAndCorrection(Standard newTarget, Result parallelTemplate)
    {
        sampleService.SetOffsetToZero(newTarget);

        newTarget.Offset_L = parallelTemplate.TargetSample.Offset_L;
        newTarget.Offset_a = parallelTemplate.TargetSample.Offset_a;
        newTarget.Offset_b = parallelTemplate.TargetSample.Offset_b;
        newTarget.Offset_C = parallelTemplate.TargetSample.Offset_C;
        newTarget.Offset_h = parallelTemplate.TargetSample.Offset_h;

        var instrumentCorrection = parallelTemplate.CalculationParameters.DefaultInstrumentCorrection;
        var instrumentOffset = parallelTemplate.CalculationParameters.DefaultInstrumentOffset;

        foreach (var measurement in newTarget.Measurements)
        {
            foreach (var overWhiteSpectrum in measurement.SpectraOverWhite)
            {
                overWhiteSpectrum.InstrumentCorrection = instrumentCorrection;
                if (overWhiteSpectrum.OverblackSpectrum != null)
                {
                    overWhiteSpectrum.OverblackSpectrum.InstrumentCorrection = instrumentCorrection;
                }
            }
        }

        newTarget.RenderCorrection = instrumentOffset;
    }

    /// <summary>
    /// Overrides target values from the standard when the parameter flags ask for it, and does
    /// nothing when the target or the parameters are null. Limits taken from the standard also
    /// rewrite the first light and the DeltaType on calculationParameters, which changes them for
    /// every later user of that object.
    /// </summary>
    public void CopyValuesToTarget(Standard? newTarget, Standard standard, CalculationParameters calculationParameters)
    {
        if (newTarget == null || calculationParameters == null)
        {
            return;
        }

        // Only a positive thickness from the standard replaces the target's thickness.
        if (calculationParameters.ThicknessFromStandard && standard.Thickness != null && standard.Thickness > 0)
        {
            newTarget.Thickness = standard.Thickness;
        }

        // Null offsets on the standard become 0 rather than leaving the target's existing offsets
        // in place.
        if (calculationParameters.OffsetsFromStandard)
        {
            newTarget.Offset_L = standard.Offset_L ?? 0;
            newTarget.Offset_a = standard.Offset_a ?? 0;
            newTarget.Offset_b = standard.Offset_b ?? 0;
            newTarget.Offset_C = standard.Offset_C ?? 0;
            newTarget.Offset_h = standard.Offset_h ?? 0;
        }

        // Only the first limit drives the light and DeltaType, although all limits are copied onto
        // the target. Lights must contain at least one entry, and a null observer on that limit
        // throws.
        if (calculationParameters.LimitsFromStandard && standard.Limits.Count > 0)
        {
            var limit = standard.Limits.First();
            var light = calculationParameters.Lights.First();
            light.Illuminant = limit.Light!;
            if (limit.Observer == null)
            {
                throw new ApplicationException("limit.Observer was null in CopyValuesToTarget");
            }
            light.Observer = limit.Observer.Value;
            calculationParameters.DeltaType = sampleService.GetDeltaType(limit);

            // The target's own limits are replaced wholesale by copies of the standard's, not
            // merged with them.
            newTarget.Limits.ClearIKnowWhatIAmDoing();
            newTarget.AddLimits(limitFactory.Copy(standard.Limits));
        }
    }

    /// <summary>
    /// Runs only when offsets are to be hidden from the result and the target actually has offsets;
    /// it then shifts the spectra by the offsets under the first light's illuminant and observer.
    /// </summary>
    public void ApplyOffsetToTarget(Standard? newTarget, CalculationParameters calculationParameters)
    {
        if (!calculationParameters.HideOffsetsFromResult || !sampleService.HasOffsets(newTarget))
        {
            return;
        }

        sampleService.ConvertOffsetToShiftedSpectra(newTarget, new IlluminantObserverPoco
        {
            Illuminant = StdIlluminant.FromString(calculationParameters.Lights.First().Illuminant),
            Observer = StdObserver.FromInt(calculationParameters.Lights.First().Observer)
        });
    }

    /// <summary>
    /// Adapter exposing an IList of IntermediateResult through ICommonIntermediateResultList; it
    /// holds a reference to the list, not a copy, so every removal through the adapter changes the
    /// caller's list directly.
    /// </summary>
    private class CommonIntermediateResultList : ICommonIntermediateResultList
    {
        private readonly IList<IntermediateResult> intermediateResults;

        public CommonIntermediateResultList(IList<IntermediateResult> intermediateResults)
        {
            Check.ArgumentNullCheck(intermediateResults, nameof(intermediateResults), ".ctor");
            this.intermediateResults = intermediateResults;
        }

        public ICommonIntermediateResult this[int index]
        {
            get
            {
                return intermediateResults[index];
            }
        }

        public int Count
        {
            get { return intermediateResults.Count; }
        }

        public void RemoveAt(int index)
        {
            intermediateResults.RemoveAt(index);
        }

        /// <summary>
        /// Delegates to the element's own GetPredictedSample, which RemoveOutOfRangeRecipes needs
        /// for the pigment-load and binder checks.
        /// </summary>
        public ISamplePoco GetPredictedSample(int index)
        {
            return intermediateResults[index].GetPredictedSample();
        }
    }

    #endregion
}
