/*
 * Assembles the scientific engine's correction input from a colorant set, a target standard,
 * measured physical samples and job parameters. The factory builds one ingredient set first, and
 * it is passed to every wrapper that builds a sub-DTO. The correction mode comes from the batch
 * correction mode and the addition type. A static extension sends the finished input to the engine
 * and unwraps the predicted recipe.
 */
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Extensions;
using Selratia.Computation.Matching.Factories;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Domain;
using Selratia.Domain.Constants;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// Holds only the injected ingredient-set factory and DTO wrappers; each call builds all of its
/// values afresh.
/// </summary>
public class CorrectionInputWrapper
{
    private readonly MatchingIngredientSetFactory ingredientSetFactory;
    private readonly TargetDtoWrapper targetDtoWrapper;
    private readonly SePhysicalSampleDtoWrapper physicalSampleDtoWrapper;
    private readonly IngredientSetDtoWrapper ingredientSetDtoWrapper;
    private readonly RecipeConstraintsDtoWrapper recipeConstraintsDtoWrapper;

    public CorrectionInputWrapper(MatchingIngredientSetFactory ingredientSetFactory, TargetDtoWrapper targetDtoWrapper,
        SePhysicalSampleDtoWrapper physicalSampleDtoWrapper, IngredientSetDtoWrapper ingredientSetDtoWrapper,
        RecipeConstraintsDtoWrapper recipeConstraintsDtoWrapper)
    {
        this.ingredientSetFactory = ingredientSetFactory;
        this.targetDtoWrapper = targetDtoWrapper;
        this.physicalSampleDtoWrapper = physicalSampleDtoWrapper;
        this.ingredientSetDtoWrapper = ingredientSetDtoWrapper;
        this.recipeConstraintsDtoWrapper = recipeConstraintsDtoWrapper;
    }

    public ColibriCorrectionInputDto GetCorrectionInputDto(
        ColorantSet colorantSet,
        Standard target,
        IList<Sample> physicalSamples,
        CalculationParameters calculationParameters,
        FormulationParameters formulationParameters,
        CombinatoricsParameters combinatoricsParameters,
        SpectrumCondition spectrumCondition)
    {
        // Every wrapper call below receives the ingredient set built here.
        MatchingIngredientSet ingredientSet = ingredientSetFactory
            .CreateForCorrection(colorantSet, combinatoricsParameters, formulationParameters, physicalSamples,
                calculationParameters.ScientificEngineModel, false, spectrumCondition);

        // Current ingredient amounts come only from the first physical sample, and an empty list
        // makes First throw InvalidOperationException.
        double[] currentIngredientAmounts = SePhysicalSampleDtoWrapper
            .GetIngredientAmounts(ingredientSet, physicalSamples.First());

        // Each physical sample, including the first, becomes one engine DTO in list order.
        List<ColibriSePhysicalSampleDto> physicalSample = physicalSamples
            .Select(i => physicalSampleDtoWrapper.GetSePhysicalSampleDto(ingredientSet, i, spectrumCondition)).ToList();
        ColibriTargetDto targetDto = targetDtoWrapper.GetTargetDto(target, calculationParameters, spectrumCondition, ingredientSet.HasOpticalContact);
        CorrectionModeDto correctionMode = GetCorrectionMode(formulationParameters, ingredientSet, currentIngredientAmounts);
        // The dosage falls back to a default when it is unset. The by-volume flag comes from the
        // formulation parameters, separately from the volumetric calculation flag.
        ColibriIngredientSetDto ingredientSetDto = ingredientSetDtoWrapper.GetIngredientSetDto(ingredientSet,
            formulationParameters.GetDosageOrDefault(), calculationParameters.Volumetric, SampleFormulationService.IsByVolume(formulationParameters));
        RecipeConstraintsDto recipeConstrains =
            recipeConstraintsDtoWrapper.GetRecipeConstraintsDtoForCorrection(ingredientSet, combinatoricsParameters, formulationParameters, colorantSet.GetAmountType());
        return new ColibriCorrectionInputDto(targetDto, correctionMode, physicalSample, ingredientSetDto, recipeConstrains);
    }

    /// <summary>
    /// A from-scratch correction takes precedence over the addition type and aims at the target
    /// ingredient amount derived from the ingredient set and formulation parameters. Otherwise
    /// batch-amount and colors-only corrections both use minimal addition with 0 in the position
    /// where LIMIT_DELTA_E passes the configured delta E. A target-amount correction aims at the
    /// same target amount, and any other addition type throws ApplicationException.
    /// </summary>
    public CorrectionModeDto GetCorrectionMode(IReadOnlyFormulationParameters formulationParameters,
        MatchingIngredientSet ingredientSet, double[] currentIngredientAmounts)
    {
        var batchCorrectionMode = formulationParameters.GetBatchCorrectionModeOrDefault();
        CorrectionModeDto correctionModeDto;
        var batchAdditionType = formulationParameters.GetBatchAdditionType();
        if (batchCorrectionMode == BatchCorrectionMode.FROM_SCRATCH)
        {
            correctionModeDto = new FromScratchDto(currentIngredientAmounts,
                recipeConstraintsDtoWrapper.GetTargetIngredientAmount(ingredientSet, formulationParameters));

            return correctionModeDto;
        }

        switch (batchAdditionType)
        {
            case BATCH_ADDITION_TYPE.BATCH_AMOUNT_CORRECTION:
            case BATCH_ADDITION_TYPE.COLORS_ONLY_CORRECTION:
                correctionModeDto = new MinimalAdditionDto(currentIngredientAmounts, 0);
                break;
            case BATCH_ADDITION_TYPE.TARGET_AMOUNT_CORRECTION:
                correctionModeDto = new AdditionWithTargetAmountDto(currentIngredientAmounts,
                    recipeConstraintsDtoWrapper
                        .GetTargetIngredientAmount(ingredientSet, formulationParameters));
                break;
            case BATCH_ADDITION_TYPE.LIMIT_DELTA_E:
                correctionModeDto = new MinimalAdditionDto(currentIngredientAmounts,
                    formulationParameters.GetBatchAdditionDeltaE());
                break;
            default:
                throw new ApplicationException("The selected batch addition is not supported!");
        }

        return correctionModeDto;
    }
}

/// <summary>
/// Carries only the predicted recipe from a correction run.
/// </summary>
public record CorrectionResult(PredictedRecipe PredictedRecipe);

public static class ICalcCorrectionResultExtension
{
    /// <summary>
    /// Blocks on the engine task and lets ThrowScientificEngineExceptionIfError handle an error
    /// result before any field is read. It then converts the engine's predicted recipe into the
    /// domain type.
    /// </summary>
    public static CorrectionResult CalculateMatchingCorrectionResult(this ISelratiaCalc calc,
        ColibriCorrectionInputDto correctionInput)
    {
        var resultDto = calc.CalculateCorrection(new CalculateCorrectionSeRequest(correctionInput)).Result;
        resultDto.ThrowScientificEngineExceptionIfError();
        return new CorrectionResult(resultDto.result.predicted_recipe.ToPredictedRecipe());
    }
}
