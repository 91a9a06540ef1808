/*
 * Declares helpers for job recipe calculation. These filter IntermediateResult lists by limits,
 * NaN amounts, negative binder, duplicates and unrealistic batch amounts, then rank, sort and cut
 * them. Other helpers build target Standards and compute formulations. Most filters take a list
 * and return void, so their outcome shows only through the objects passed in. The exceptions are
 * SortIntermediateResults and ToIntermediateResult, which hand back lists.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;
using ISamplePoco = Selratia.Domain.Interfaces.Domain.ISamplePoco;

namespace Selratia.Domain.Interfaces.Computation;

public interface IRecipeCalcHelper
{
    /// <summary>
    /// This overload and the next take identical limit parameters, one over
    /// IList&lt;IntermediateResult&gt; and one over ICommonIntermediateResultList, so a new limit
    /// has to be added to both. costPerUnitLimit is the only nullable limit, which allows the cost
    /// check to be absent.
    /// </summary>
    void RemoveOutOfRangeRecipes(
        IList<IntermediateResult> intermediateResults,
        double maxDeltaE,
        bool isContrastEnabled,
        double contrastLowerLimit,
        double contrastUpperLimit,
        double mi1Limit,
        double mi2Limit,
        double pigmentLoadLower,
        double pigmentLoadUpper,
        double pigmentLoadFix,
        double? costPerUnitLimit,
        int numberOfDigitsColorimetry,
        RecipeCalcCompletedInfo recipeCalcCompletedInfo,
        bool volumetric,
        bool removeRecipesWithBadExpertRating,
        BatchRecipeScanType batchRecipeScanType);

    void RemoveOutOfRangeRecipes(
        ICommonIntermediateResultList intermediateResults,
        double maxDeltaE,
        bool isContrastEnabled,
        double contrastLowerLimit,
        double contrastUpperLimit,
        double mi1Limit,
        double mi2Limit,
        double pigmentLoadLower,
        double pigmentLoadUpper,
        double pigmentLoadFix,
        double? costPerUnitLimit,
        int numberOfDigitsColorimetry,
        RecipeCalcCompletedInfo recipeCalcCompletedInfo,
        bool volumetric,
        bool removeRecipesWithBadExpertRating,
        BatchRecipeScanType batchRecipeScanType);

    /// <summary>
    /// Unlike the neighbouring filters this takes a concrete List, so callers holding another IList
    /// implementation must convert first.
    /// </summary>
    void RemoveUnrealisticBatchAdditionAmountRecipes(AmountTypeEnum amountTypeEnum, List<IntermediateResult> intermediateResults);

    void RemoveNaNAmountRecipes(IList<IntermediateResult> intermediateResults);

    void RemoveNegativeBinderAmountRecipes(IList<IntermediateResult> intermediateResults);

    /// <summary>
    /// DeleteDuplicateRecipes further down has exactly the same signature, so the two are told
    /// apart only by name.
    /// </summary>
    void RemoveDuplicateRecipes(IList<IntermediateResult> intermediateResults);

    /// <summary>
    /// The weighting argument has the WeightingFactorsPoco type that GetWeightingFactors returns.
    /// The cost override is a decimal, while the filter limits are doubles.
    /// </summary>
    void CalculateRecipeRanking(
        IList<IntermediateResult> recipeSummary,
        decimal costOverride,
        WeightingFactorsPoco weightingFactors);

    /// <summary>
    /// This takes a concrete List along with a separate forceCut switch beside the target count.
    /// </summary>
    void CutRecipeList(List<IntermediateResult> intermediateResults, int numberOfRecipes, bool forceCut);

    void DeleteDuplicateRecipes(IList<IntermediateResult> intermediateResults);

    WeightingFactorsPoco GetWeightingFactors(IWeighting weighting, IWeightingInfluence weightingInfluence);

    /// <summary>
    /// This returns a List instead of void, so callers should use the returned list rather than
    /// assume the argument was reordered.
    /// </summary>
    List<IntermediateResult> SortIntermediateResults(List<IntermediateResult> intermediateResults);

    /// <summary>
    /// This builds a Standard from an existing Standard, a parallel template Result and the
    /// colorant set. The next three target members instead work from CalculationParameters.
    /// </summary>
    Standard CreateTargetFromStandardAndTemplate(
        Standard standard,
        Result parallelTemplate,
        ColorantSet colorantSet);

    /// <summary>
    /// Calculates the new corrected target sample
    /// </summary>
    Standard GetTargetCorrected(CalculationParameters calculationParameters, Standard targetSampleBo);

    double InitialIndexByExpertRating(IHasExpertSystemFactor weightingFactors, Interfaces.Domain.IHasExpertRating row);

    /// <summary>
    /// This and ApplyOffsetToTarget return void and take the newTarget Standard first, so their
    /// results are written into that object.
    /// </summary>
    void CopyValuesToTarget(Standard newTarget, Standard standard, CalculationParameters calculationParameters);

    void ApplyOffsetToTarget(Standard newTarget, CalculationParameters calculationParameters);

    double GetBatchAdditionFormulationAmount(
        ISamplePoco physicalSample,
        IFormulationParameters formulationParameterRow,
        AmountTypeEnum amountTypeEnum);

    /// <summary>
    /// This is the one member combining prices, both parameter kinds, the results list and the
    /// physical samples. It returns void.
    /// </summary>
    void CalculateFormulation(
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        ColorantSet colorantSet,
        CalculationParameters calculationParameters,
        FormulationParameters formulationParameters,
        List<IntermediateResult> intermediateResults,
        IList<Sample> physicalSamples);

    /// <summary>
    /// This turns one Recipe into a list, while CreateIntermediateResult turns one Result into a
    /// single item. Both need a SpectrumCondition.
    /// </summary>
    IList<IntermediateResult> ToIntermediateResult(Recipe recipe, SpectrumCondition spectrumCondition);

    IntermediateResult CreateIntermediateResult(Result result, SpectrumCondition spectrumCondition);

    /// <summary>
    /// This takes a SequentialGroup and a temporary results list along with pigment-load bounds. It
    /// also shares the completed-info, volumetric and scan-type arguments of
    /// RemoveOutOfRangeRecipes.
    /// </summary>
    void ApplyFilterRules(
        SequentialGroup sequentialGroup,
        List<IntermediateResult> tempResults,
        double pigmentLoadLower,
        double pigmentLoadUpper,
        double pigmentLoadFix,
        Result parallelTemplate,
        RecipeCalcCompletedInfo recipeCalcCompletedInfo,
        bool volumetric,
        BatchRecipeScanType batchRecipeScanType);
}
