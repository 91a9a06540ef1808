/*
 * Corrects a stored sequence result against a measured physical sample and returns a
 * ClassicalSequenceCorrection. CorrectAsync loads the colorant set, resolves which ingredients
 * stay fixed, and builds a working Result carrying the physical sample and the assessment's
 * correction and calculation options. CorrectInputAsync then gathers the correction candidates. If
 * the physical sample has no solid recipes, it uses the virtual recipe correction. Otherwise it
 * uses a batch correction mode, if one applies. It picks the best candidate, or falls back to the
 * physical sample as the prediction. When the resulting batch calculation mode is an addition
 * mode, CorrectAsync finally computes the batch addition.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Permissions;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class ClassicalSequenceCorrector(
    IColibriLoggerSingleton logger,
    IFormulationService formulationService,
    IRecipeCorrector recipeCorrector,
    IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
    IIngredientUserGroupPriceService ingredientUserGroupPriceService,
    IColormatchTemplateService colormatchTemplateService,
    IFormulationParametersFactory formulationParametersFactory,
    ICorrectionOptionsService correctionOptionsService,
    IBatchCorrectionModeService batchCorrectionModeService,
    ICorrectionResultCriteriaService correctionResultCriteriaService,
    IUserState userState,
    IIngredientCombiListRepository ingredientCombiListRepository,
    ISampleFactory sampleFactory,
    IStandardFactory standardFactory,
    INonCheckingResultFactory nonCheckingResultFactory,
    IngredientMapper ingredientMapper)
    : IClassicalSequenceCorrector
{
    public async Task<ClassicalSequenceCorrection> CorrectAsync(
        Result sequence,
        Sample physicalSample,
        IAssessmentIdentifier identifier,
        IAssessmentCorrectionOptions correctionOptions,
        IAssessmentTarget target,
        CancellationToken ct)
    {
        // The colorant set is loaded first because both the fixed-ingredient resolution and the
        // correction itself need it.
        var colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(sequence.ColorantSetOid ?? Guid.Empty, ct).ConfigureAwait(false);
        var fixedIngredientOverwrites = ResolveFixedIngredientOverwritesForCorrection(correctionOptions, sequence, colorantSet);

        // The working result is built from the sequence. The physical sample passed in is handed
        // through sampleFactory.Copy before being attached, and the assessment options are written
        // into the working result's parameters.
        Result input = nonCheckingResultFactory.Create(sequence);
        input.SetPhysicalSample(sampleFactory.Copy(physicalSample));
        correctionOptionsService.SetCorrectionOptions(input.FormulationParameters, input.FormulationParameters.BatchAdditionType, correctionOptions);
        correctionOptionsService.SetCalculationOptions(input.CalculationParameters, correctionOptionsService.GetCalculationOptions(input.CalculationParameters, correctionOptions));

        // This must run after the physical sample is attached, because the decision reads that
        // sample's solid recipes.
        bool isVirtualCorrection = IsVirtualCorrectionCase(input);
        var result = await CorrectInputAsync(identifier, correctionOptions, input, colorantSet, target, fixedIngredientOverwrites, isVirtualCorrection, ct);

        // In a virtual correction, the batch addition below is based on the corrected physical
        // sample produced by the correction. Otherwise it uses the working input's physical
        // sample.
        Sample? correctedPhysicalSample = isVirtualCorrection ? sampleFactory.Copy(result.PhysicalSample) : null;
        var sampleForCalculatingBatchAddition = correctedPhysicalSample ?? input.PhysicalSample;
        // A null batch calculation mode becomes the enum's default value before the addition-mode
        // test.
        if (BatchCorrectionModeTypeSafe.FromEnumOrDefault(result.FormulationParameters.BatchCalculationMode.GetValueOrDefault()).IsAdditionMode)
        {
            var partialFormulation = formulationService.CreatePartialFormulation(colorantSet.GetIndustryOrDefault().IndustryGuid, colorantSet.SolventName, colorantSet.TechnicalBinderName, result.CalculationParameters.CoatingTypeEnum);
            formulationService.CalculateBatchAddition(partialFormulation, sampleForCalculatingBatchAddition, result.PredictedSample, result.FormulationParameters);
        }

        return new ClassicalSequenceCorrection(result.PredictedSample, correctedPhysicalSample, fixedIngredientOverwrites, colorantSet.GetAmountType());
    }

    private FixedIngredientOverwrites ResolveFixedIngredientOverwritesForCorrection(
        IAssessmentCorrectionOptions assessmentCorrectionOptions,
        Result existingSequence,
        ColorantSet colorantSet)
    {
        // A null SKU collection means the assessment gave no override, so the sequence's persisted
        // fixed flags apply. A non-null collection, even an empty one, goes through the mapper.
        if (assessmentCorrectionOptions.FixedIngredientSkus is null)
        {
            return ResolvePersistedFixedIngredientOverwrites(existingSequence.CombinatoricsParameters);
        }

        var result = ingredientMapper.ResolveFixedIngredientOverwrites(assessmentCorrectionOptions.FixedIngredientSkus, colorantSet);
        return result;
    }

    /// <summary>
    /// Collects the oids of ingredients whose FixFormulationConcentration is true; a null flag
    /// counts as not fixed. Duplicate oids collapse into one set entry.
    /// </summary>
    private static FixedIngredientOverwrites ResolvePersistedFixedIngredientOverwrites(Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParameters combinatoricsParameters) => new(
        combinatoricsParameters
            .Ingredients
            .Where(ingredient => ingredient.FixFormulationConcentration.GetValueOrDefault())
            .Select(ingredient => ingredient.IngredientOid)
            .ToHashSet(),
        overwritesPersistedFixedIngredients: true);

    /// <summary>
    /// A physical sample with zero solid recipes selects the virtual correction path.
    /// </summary>
    private static bool IsVirtualCorrectionCase(Result sequence)
        => sequence.PhysicalSample.SolidRecipes.Count == 0;

    private async Task<Result> CorrectInputAsync(
        IAssessmentIdentifier identifier,
        IAssessmentCorrectionOptions assessmentCorrectionOptions,
        Result input,
        ColorantSet colorantSet,
        IAssessmentTarget assessmentTarget,
        FixedIngredientOverwrites fixedIngredientOverwrites,
        bool isVirtualCorrection,
        CancellationToken ct)
    {
        IPartialFormulation partialFormulation = formulationService.CreatePartialFormulation(colorantSet, input.CalculationParameters.CoatingTypeEnum);
        // Solids are calculated on the input before any correction reads it, and the partial
        // formulation is reused by the fallback batch calculation.
        formulationService.CalculateSolids(partialFormulation, input);

        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices = await ingredientUserGroupPriceService.TryGetIngredientPricesAsync(userState, ct).ConfigureAwait(false);
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors = await ingredientUserGroupPriceService.TryGetConcentrationFactorsAsync(userState, ct).ConfigureAwait(false);

        // The list defaults to an empty one. If an exclude list oid is set, the first repository
        // match is used, or an empty list when none is found. Only the batch-correction path
        // receives it; the virtual path passes an empty exclude list.
        IngredientCombiList combiLimitList = new();
        if (input.CombinatoricsParameters?.IngredientCombiListData?.ExcludeListOid is { } excludeListOid)
        {
            combiLimitList = (await ingredientCombiListRepository.GetByFilterAsync(new IngredientCombiListFilterSet([excludeListOid]), ct).ConfigureAwait(false)).FirstOrDefault() ?? new();
        }

        var targetSpectrumConditions = colormatchTemplateService.GetTargetSpectrumCondition(input);
        var resultList = new List<IntermediateResult>();

        Recipe recipeInput = new([input]);

        // A null mode means the non-virtual path adds no candidates. That leaves the result list
        // empty and forces the fallback below.
        BatchCorrectionMode? batchCorrectionMode = batchCorrectionModeService.GetBatchCorrectionModes(identifier.AssessmentType, assessmentCorrectionOptions.BatchCorrectionTypeEnum);
        Sample amountSource = input.PhysicalSample;
        if (isVirtualCorrection)
        {
            // The virtual path does not check the BatchCorrection permission. Absolute correction
            // is allowed only with BatchCorrectionAbsolute, and int.MaxValue leaves the number of
            // returned corrections unbounded by this call.
            resultList.AddRange(
                recipeCorrector.VirtualRecipeCorrection(
                    recipeInput,
                    targetSpectrumConditions,
                    colorantSet,
                    ((Sample)input.TargetSample!).Substrate,
                    amountSource.Substrate,
                    false,
                    userState.Principal.HasColibriPermission(Permission.BatchCorrectionAbsolute),
                    allowAdditionalColorants: true,
                    desiredNumberOfCorrections: int.MaxValue,
                    ingredientPrices,
                    concentrationFactors,
                    excludeLists: [],
                    ct));
        }
        else if (batchCorrectionMode is not null)
        {
            // This check sits outside the try block, so the exception leaves CorrectAsync instead
            // of being logged and swallowed.
            if (!userState.Principal.HasColibriPermission(Permission.BatchCorrection))
            {
                throw new CorrectionPermissionMissingException();
            }

            var batchCorrectionModeValue = batchCorrectionMode.Value;
            try
            {
                // The chosen mode is written into the input's formulation parameters before
                // correcting. When the fallback returns the input itself, this is the mode
                // CorrectAsync later tests for addition.
                input.FormulationParameters.BatchCalculationMode = batchCorrectionModeValue;
                var innerResults = recipeCorrector.NewCorrectRecipeWithFixedIngredientOverwrites(
                    recipeInput,
                    targetSpectrumConditions,
                    colorantSet,
                    ((Sample)input.TargetSample!).Substrate,
                    amountSource.Substrate,
                    false,
                    userState.Principal.HasColibriPermission(Permission.BatchCorrectionAbsolute),
                    ingredientPrices,
                    concentrationFactors,
                    combiLimitList,
                    fixedIngredientOverwrites,
                    ct);

                logger.DebugFormat("Found '{0}' intermediate results from correction for batch correction type '{1}'.", innerResults.Count, batchCorrectionModeValue);
                resultList.AddRange(innerResults);
                logger.InfoFormat("Scientific Engine correction '{0}' executed for recipeOid '{1}'.", batchCorrectionModeValue, recipeInput.Oid);
            }
            catch (RecipeCalculationErrorException ex)
            {
                logger.Error("Recipe correction exception.", ex);
                logger.Error($"Error in production assessment using {batchCorrectionModeValue} correction: {ex.Message}");
            }
            catch (Exception ex)
            {
                logger.Error($"Fatal error in production assessment using {batchCorrectionModeValue} correction.", ex);
            }
        }

        // The ordering by DeltaEWithOffset applies to the debug output only; resultList keeps its
        // original order for the criteria service.
        foreach (var item in resultList.OrderBy(i => i.DeltaEWithOffset))
        {
            logger.DebugFormat("DeltaE: {0} | Recipe: '{1}' | Warning: '{2}'", item.DeltaEWithOffset, item.ColorantsList, item.Warning);
        }

        double? targetContrastValue = assessmentTarget.Properties.TargetContrast;

        // The criteria service may return null, for example when resultList is empty.
        IntermediateResult? bestResult = correctionResultCriteriaService.GetBestCorrectionResult(assessmentCorrectionOptions.BatchCorrectionTypeEnum, resultList, targetContrastValue);
        // Without a target amount this is NaN. Any comparison with NaN is false, so the amount
        // check below can never trigger a fallback.
        double targetAmount = assessmentCorrectionOptions.TargetAmount ?? double.NaN;
        bool fallbackNeeded = false;
        Sample? predictedSample = bestResult?.Recipe?.PredictedSample;
        if (predictedSample is null)
        {
            logger.InfoFormat("We were not able to correct recipe '{0}' for physical sample '{1}'.", recipeInput.Oid, input.PhysicalSampleOid);
            fallbackNeeded = true;
        }
        else
        {
            // The candidate's total amount is the sum of the DyeingArea amounts over all its solid
            // recipes.
            var dishArea = predictedSample.SolidRecipes.Sum(i => i.GetAmount(AmountTypeEnum.DyeingArea));
            // A tolerance of 0.001 applies. With a target of 10, a total of 10.0005 is accepted,
            // while 10.002 rejects the candidate and triggers the fallback.
            if (assessmentCorrectionOptions.BatchCorrectionTypeEnum == BatchCorrectionTypeEnum.CorrectedAmount && dishArea > 0.001 + targetAmount)
            {
                logger.InfoFormat("Correction amount is too high '{0}', could not correct sample.", dishArea);
                fallbackNeeded = true;
            }
        }

        Result? predictedResult = bestResult?.Recipe;
        if (fallbackNeeded)
        {
            logger.Info("No correction available. Using physical sample directly.");
            // The fallback builds a standard from the physical sample and predicts that sample
            // unchanged.
            Standard standard = standardFactory.Create(amountSource);
            // For a CorrectedAmount correction, all amounts are first set to the target amount
            // (NaN when none was given). The batch and its addition are then calculated on the
            // standard.
            if (assessmentCorrectionOptions.BatchCorrectionTypeEnum == BatchCorrectionTypeEnum.CorrectedAmount)
            {
                var batchParameters = formulationParametersFactory.Create(input.FormulationParameters);
                batchParameters.SetAllAmounts(targetAmount);
                formulationService.CalculateBatch(partialFormulation, standard, batchParameters, input.CalculationParameters.Volumetric);
                formulationService.CalculateBatchAddition(partialFormulation, amountSource, standard, batchParameters);
            }

            predictedSample = standard;
            // The deltaE-limit warning is removed and a correction-not-possible warning is added.
            // The updated set is serialized back onto the sample.
            var seWarnings = predictedSample.GetSeWarnings();
            seWarnings.Delete("CannotReachDeltaELimitWarning");
            seWarnings.Put("COMBINATORICS_WARNING_1_CORRECTION_NOT_POSSIBLE",
                LiteralsResx.WARNING, LiteralsResx.CORRECTION_NOT_POSSIBLE);
            predictedSample.SeWarning = seWarnings.ToSerialString();
            // The fallback returns the working input itself, now carrying the standard as its
            // predicted sample.
            predictedResult = input;
            predictedResult.SetPredictedSample(predictedSample);
        }

        // The result is non-null here. Without a fallback, predictedSample came from
        // bestResult.Recipe, so that recipe exists. With a fallback, predictedResult is the input.
        return predictedResult!;
    }
}
