/*
 * Corrects a color quality assessment's sample against its target recipe, and also maintains the
 * job's custom properties. CorrectAsync runs one of two correctors. Virtual correction is used
 * when the job measurement matching the sample has an empty ingredient list; physical batch
 * correction is used when a batch correction mode exists. It orders the intermediate results by
 * DeltaEWithOffset and lets the criteria service pick the best one. If no corrected sample comes
 * back, or an all-correction exceeds the target amount, it returns the no-correction sample
 * instead; a virtual correction also writes back the best result's physical sample. Custom
 * property updates copy values onto matching properties, check only the updated types, and save
 * only when those are valid.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.ColorHub.Abstractions;
using Selratia.Compute.Attributes;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Spectrometer.Abstractions.Interfaces;
using System.Linq;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public partial class ColorQualityAssessmentJobService : AssessmentJobService, IColorQualityAssessmentJobService
{
    /// <summary>
    /// Builds a job measurement from the sample whose recipe holds only ingredients resolved from
    /// the colorant set by product code, then gives it the target measurement's Id and the
    /// identifier's SampleId as its name.
    /// </summary>
    private JobMeasurement? CreateJobMeasurement(IAssessmentIdentifier identifier,
        ColorQuality colorQuality,
        Sample sample,
        JobMeasurementRecipe jobMeasurementRecipe,
        ColorantSet colorantSet,
        JobMeasurement targetJobMeasurement,
        MeasurementClassification classification)
    {
        // SingleOrDefault throws if the factory yields more than one measurement; zero
        // measurements give null, which is handled below.
        var sampleJobMeasurement = jobMeasurementFactory
            .CreateFromClassicSample(sample.ToCQSample<CQSample>(),
                colorQuality.DefaultCondition,
                colorQuality.JobTypeEnum)
            .SingleOrDefault();
        if (sampleJobMeasurement == null)
        {
            throw new ProductionAssessmentException("Could not find any predicted job measurement in correction.");
        }

        sampleJobMeasurement.Classification = classification;

        var createdJobMeasurementRecipe = jobMeasurementRecipeFactory.Create(jobMeasurementRecipe);
        List<JobRecipeIngredient> newIngs = [];
        foreach (var solidRecipe in sample.SolidRecipes)
        {
            // Each solid recipe entry must match exactly one colorant set ingredient by product
            // code; both a duplicate match and no match log a distinct message and throw
            // IngredientNotFoundException.
            var ings = colorantSet
                .ColorantSetIngredient
                .Where(x => x.Ingredient.ProductCode == solidRecipe.ProductCode)
                .Select(i => i.Ingredient)
                .ToArray();

            if (ings.Length > 1)
            {
                logger.ErrorFormat(
                    "Could not find unique ingredient with product code '{0}' in ColorantSet '{1}'.",
                    solidRecipe.ProductCode,
                    colorantSet.Name);
                throw new Selratia.Produce.ProductionAssessment.Domain.Exceptions.IngredientNotFoundException(solidRecipe.ProductCode);
            }

            // After the length check ings holds zero or one element, so SingleOrDefault cannot
            // throw here.
            var ing = ings.SingleOrDefault();
            if (ing == null)
            {
                logger.ErrorFormat(
                    "Could not find ingredient with code '{0}' in ColorantSet '{1}'.",
                    solidRecipe.ProductCode,
                    colorantSet.Name);
                throw new Selratia.Produce.ProductionAssessment.Domain.Exceptions.IngredientNotFoundException(solidRecipe.ProductCode);
            }

            // The amount is stored as a solid amount, and the sequence is copied so the sample's
            // ingredient order carries over.
            var ingredientRef = jobRecipeIngredientFactory.Create(
                jobMeasurementRecipe.FormulationParameters,
                ing,
                null,
                null);
            ingredientRef.SetAmount(solidRecipe.GetAmount(AmountTypeEnum.Solid), AmountTypeEnum.Solid);
            ingredientRef.SetSequence(solidRecipe.Sequence);
            newIngs.Add(ingredientRef);
        }

        // The recipe copy is emptied first so that it ends up holding only the ingredients built
        // from the sample's solid recipes.
        createdJobMeasurementRecipe.Ingredients.ClearIKnowWhatIAmDoing();
        createdJobMeasurementRecipe.AddIngredients(newIngs);

        sampleJobMeasurement.SetJobMeasurementRecipe(createdJobMeasurementRecipe);
        sampleJobMeasurement.Id = targetJobMeasurement.Id;
        sampleJobMeasurement.Name = identifier.SampleId;
        return sampleJobMeasurement;
    }

    /// <summary>
    /// Gathers intermediate correction results from either the virtual or the physical corrector,
    /// picks the best one and validates it. It returns the corrected predicted sample, or the
    /// no-correction sample when nothing valid was found.
    /// </summary>
    private async Task<Sample?> CorrectAsync(
        IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        ColorQuality colorQuality,
        IAssessmentIdentifier identifier,
        IAssessmentCorrectionOptions assessmentCorrectionOptions,
        FixedIngredientOverwrites? fixedIngredientOverwrites,
        JobMeasurementRecipe jobMeasurementRecipe,
        JobMeasurement sampleJobMeasurement,
        JobMeasurement targetJobMeasurement,
        ColorantSet colorantSet,
        JobSequence? currentJobSequence,
        CancellationToken ct = default)
    {
        // This flag is passed to both correctors; it is separate from the BatchCorrection
        // permission that gates the physical path.
        var hasBatchCorrectionAbsolutePermission =
            userState.Principal.HasColibriPermission(Permission.BatchCorrectionAbsolute);

        // User group prices and concentration factors are fetched once and passed to either
        // corrector as lists.
        var costs = await ingredientUserGroupPriceService.TryGetIngredientPricesAsync(userState, ct);
        var strengths = await ingredientUserGroupPriceService.TryGetConcentrationFactorsAsync(userState, ct);

        IngredientCombiList ingredientCombiList = new();
        // The exclude list is loaded only when the recipe's combinatorics parameters name one; a
        // missing id or an empty lookup leaves an empty list. The virtual corrector ignores it and
        // always receives an empty combi list.
        if (jobMeasurementRecipe.CombinatoricsParameters.IngredientCombiListData?.ExcludeListOid is { } oid)
        {
            ingredientCombiList = (await ingredientCombiListRepository
                .GetByFilterAsync(new IngredientCombiListFilterSet([oid]), ct)).FirstOrDefault() ?? new IngredientCombiList();
        }

        List<IntermediateResult> intermediateResults = new();

        // A null mode with a non-virtual case skips correction entirely, so the results stay empty
        // and the method falls through to the no-correction sample.
        var batchCorrectionModes = batchCorrectionModeService.GetBatchCorrectionModes(
            identifier.AssessmentType,
            assessmentCorrectionOptions.BatchCorrectionTypeEnum
        );

        // virtual correction
        if (IsVirtualCorrectionCase(assessmentJobWithTargetAndPhysical, colorQuality))
        {
            // The virtual path has no BatchCorrection permission check, unlike the physical path
            // below.
            intermediateResults.AddRange(
                jobRecipeCorrector.CorrectWithVirtualRecipeCorrection(
                    [sampleJobMeasurement],
                    targetJobMeasurement,
                    colorQuality.Substrate,
                    colorantSet,
                    hasBatchCorrectionAbsolutePermission,
                    10,
                    colorQuality.Settings.TemplateData.GetRecipeCorrectionDeltaAttributeType().DeltaType,
                    strengths.ToList(),
                    costs.ToList(),
                    [], // combi list
                    ct
                )
            );
        }
        // physical correction
        else if (batchCorrectionModes != null)
        {
            // This throw sits outside the try block, so a missing permission reaches the caller
            // instead of being logged.
            if (!userState.Principal.HasColibriPermission(Permission.BatchCorrection))
            {
                throw new CorrectionPermissionMissingException();
            }

            var correctionMode = batchCorrectionModes.Value;
            try
            {
                FormulationOptionsDto correctionOptions =
                    correctionOptionsService.GetCorrectionOptions(
                        assessmentCorrectionOptions,
                        jobMeasurementRecipe.FormulationParameters);
                // Both calls change jobMeasurementRecipe in place, and they run before the
                // corrector is invoked.
                SetCorrectionOptions(jobMeasurementRecipe, correctionOptions, correctionMode);
                SetCalculationOptions(jobMeasurementRecipe, assessmentCorrectionOptions);

                var cr = jobRecipeCorrector.CorrectWithoutPredictionWithFixedIngredientOverwrites(
                    [sampleJobMeasurement],
                    targetJobMeasurement,
                    colorQuality.Substrate,
                    colorantSet,
                    hasBatchCorrectionAbsolutePermission,
                    colorQuality.Settings.TemplateData.GetRecipeCorrectionDeltaAttributeType().DeltaType,
                    strengths.ToList(),
                    costs.ToList(),
                    ingredientCombiList,
                    fixedIngredientOverwrites,
                    ct);

                logger.DebugFormat(
                    "Found '{0}' intermediate results from correction for batch correction type '{1}'.",
                    cr.Count,
                    correctionMode);

                intermediateResults.AddRange(cr);

                logger.InfoFormat(
                    "Scientific Engine correction '{0}' executed for colorQualityOid '{1}'.",
                    correctionMode,
                    colorQuality.Oid);
            }
            catch (RecipeCalculationErrorException e)
            {
                // Correction errors are logged and swallowed; any results from this branch are
                // lost, and the empty list leads to the no-correction fallback.
                logger.ErrorFormat("Recipe Calculation Error in production assessment using {0} correction: {1}", correctionMode, e);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Error in production assessment using {0} correction: {1}", correctionMode, e);
            }
        }

        // Ascending order puts the smallest DeltaEWithOffset first; the debug loop below logs the
        // results in this order.
        var orderedCorrections = intermediateResults
            .OrderBy(i => i.DeltaEWithOffset)
            .ToList();

        foreach (var correction in orderedCorrections)
        {
            logger.DebugFormat(
                "DeltaE: {0} | Recipe: '{1}' | Warning: '{2}'",
                correction.DeltaEWithOffset,
                correction.ColorantsList,
                correction.Warning);
        }

        // The criteria service picks from the ordered list using the batch correction type and the
        // target's contrast, and may return null.
        var bestCorrectionResult = correctionResultCriteriaService.GetBestCorrectionResult(
            assessmentCorrectionOptions.BatchCorrectionTypeEnum,
            orderedCorrections,
            assessmentJobWithTargetAndPhysical.Target.Properties.TargetContrast
        );

        var isInvalidCorrection = false;
        Sample? correctedSample = bestCorrectionResult?.Recipe?.PredictedSample;
        if (correctedSample == null)
        {
            logger.InfoFormat("We were not able to correct color quality '{0}'.", identifier.BatchId);
            isInvalidCorrection = true;
        }
        else
        {
            // Check correction amount from total correction amount of the created sample, it has to be smaller or smaller equals than
            // the target amount of the assessment to be a valid correction.
            var amountType = colorantSet.GetAmountType().Enum;
            // A missing TargetAmount becomes NaN, and any comparison with NaN is false, so the
            // amount check never rejects in that case. With a target of 100, a total of 100.0005
            // passes and 100.002 fails the 0.001 tolerance.
            var targetAmount = assessmentCorrectionOptions.TargetAmount ?? Double.NaN;
            var totalCorrectionAmount = correctedSample.SolidRecipes.Sum(i => i.GetAmount(amountType));
            if (assessmentCorrectionOptions.BatchCorrectionTypeEnum == BatchCorrectionTypeEnum.AllCorrection &&
                totalCorrectionAmount > 0.001 + targetAmount)
            {
                logger.InfoFormat("Correction amount is too high '{0}', could not correct sample.", totalCorrectionAmount);
                isInvalidCorrection = true;
            }
        }

        if (isInvalidCorrection)
        {
            // Invalid or missing corrections return this sample rather than null or an exception.
            return GetSampleForCorrectionWithNoCorrection(
                identifier,
                assessmentCorrectionOptions,
                currentJobSequence,
                colorantSet);
        }

        // In the virtual case the best result must also carry a physical sample; it is written
        // back before the corrected sample is returned, and its absence throws.
        if (IsVirtualCorrectionCase(assessmentJobWithTargetAndPhysical, colorQuality))
        {
            var pPhysicalSample = bestCorrectionResult?.Recipe?.PhysicalSample;
            if (pPhysicalSample == null)
            {
                throw new PhysicalSampleMissingException(identifier.BatchId);
            }

            Sample physicalSample = pPhysicalSample;
            await OverwritePhysicalSample(colorQuality, identifier, physicalSample, ct);
        }

        return correctedSample;
    }

    /// <summary>
    /// True only when the matching job measurement and its recipe both exist and the ordered
    /// ingredient list is empty; a null anywhere makes the comparison null == 0, which is false.
    /// </summary>
    private bool IsVirtualCorrectionCase(
        IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        ColorQuality colorQuality)
    {
        var jm = FindJobMeasurementBySampleId(colorQuality, assessmentJobWithTargetAndPhysical.Identifier.SampleId);

        var ings = jm?.MeasurementRecipe?.GetOrderedIngredients();
        return ings?.Count == 0;
    }

    /// <summary>
    /// Builds the predicted-stage job for a colorimetric job without a recipe. Predicted values
    /// mirror the physical measurement, the substrate is built from the job's filter, and the
    /// status starts new; no correction is run.
    /// </summary>
    private IAssessmentJobBase CalculatePredictionForColorimetricWithoutRecipeAssessmentAsync(
        IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        IAssessmentIdentifier identifier,
        IAssessmentJobProperties jobProperties,
        IAssessmentPhysical assessmentPhysical)
    {
        var sampleEvaluations = assessmentSampleEvaluationFactory.Create(
            identifier,
            jobProperties,
            assessmentJobWithTargetAndPhysical.Target,
            assessmentPhysical.Measurement
        );

        AssessmentSubstrate substrate = CreateFakeSubstrate(jobProperties.Filter);
        var predicted = CreateFakePredicted(assessmentPhysical);

        var jobWithTargetAndPhysicalAndPredictedAndSubstrate =
            new AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(
                assessmentJobWithTargetAndPhysical.Identifier,
                assessmentJobWithTargetAndPhysical.Properties,
                assessmentJobWithTargetAndPhysical.Target,
                assessmentPhysical,
                sampleEvaluations,
                substrate,
                predicted,
                assessmentJobWithTargetAndPhysical.PhysicalEvaluations,
                new AssessmentStatus()
            );

        return jobWithTargetAndPhysicalAndPredictedAndSubstrate;
    }


    /// <summary>
    /// Applies new custom property values to a fully loaded color quality and saves it. Unknown
    /// property types are logged and skipped. Only invalid properties whose type was part of this
    /// update block the save, by throwing CustomPropertyMissingValuesException.
    /// </summary>
    public override async Task UpdateAndSaveCustomPropertiesAsync(IAssessmentIdentifier identifier, IEnumerable<AssessmentCustomPropertyUpd> newCustomProperties, CancellationToken ct = default)
    {
        var colorQuality = await colorQualityAssessmentJobInternalService.GetColorQualityFullLoadedAsync(identifier.BatchId, ct);
        if (colorQuality == null)
        {
            logger.InfoFormat("Could not find job with batch ID '{0}'.", identifier.BatchId);
            throw new AssessmentJobNotFoundException(identifier.BatchId);
        }

        // The input is materialized because it is enumerated twice, once to apply values and once
        // to filter invalid properties.
        AssessmentCustomPropertyUpd[] newCps = [.. newCustomProperties];
        foreach (var newCustomProperty in newCps)
        {
            var cp = colorQuality.DomainCustomProperties.FirstOrDefault(p => p.PropertyTypeId == newCustomProperty.PropertyTypeId);
            if (cp == null)
            {
                logger.DebugFormat("Could not find property for ID '{0}'.", newCustomProperty.PropertyTypeId);
                continue;
            }

            cp.PropertyValue = newCustomProperty.Value;
        }

        // Validation runs after all values are assigned, and it is restricted to the updated type
        // IDs, so unrelated invalid properties do not block the save.
        var invalidProps = colorQuality.GetInvalidProperties(selratiaClaimsPrincipalProvider, customPropertyBizService)
            .Where(ip => newCps.Any(cp => cp.PropertyTypeId == ip.Item1.PropertyTypeId))
            .ToList();

        if (invalidProps.Count > 0)
        {
            throw new CustomPropertyMissingValuesException(
                invalidProps.Select(p => p.Item1.PropertyTypeId ?? ""));
        }

        await colorQualityAssessmentJobInternalService.SaveJobAsync(colorQuality, ct);
    }

    /// <summary>
    /// Loads the entity and checks its custom properties against what the stored assessment request
    /// asked for.
    /// </summary>
    public override async Task<bool> HasValidCustomPropertiesAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        var colorQuality = await GetEntityInternalAsync(identifier, ct);
        return HasValidRequestedCustomProperties(colorQuality, identifier);
    }

    /// <summary>
    /// Templates always pass. Without a stored request, the job is valid only if no property is
    /// invalid; with one, only invalid properties whose type ID was requested count, with a null
    /// type ID compared as an empty string.
    /// </summary>
    private bool HasValidRequestedCustomProperties(ColorQuality colorQuality, IAssessmentIdentifier identifier)
    {
        if (colorQuality.IsTemplate)
        {
            return true;
        }

        var defined = colorQuality.GetInvalidProperties(selratiaClaimsPrincipalProvider, customPropertyBizService);
        var allowedTypeIds = assessmentRequestKeeper.Get(identifier)?.Properties;
        if (allowedTypeIds == null)
        {
            return defined.Count == 0;
        }

        var requestedTypeIds = allowedTypeIds.Select(p => p.PropertyTypeId).ToHashSet();
        return !defined.Any(i => requestedTypeIds.Contains(i.Item1.PropertyTypeId ?? ""));
    }

    /// <summary>
    /// The predicted part reuses the physical measurement, recipe components and color preview,
    /// with correction info built from an empty string.
    /// </summary>
    private static AssessmentPredicted CreateFakePredicted(
        IAssessmentPhysical assessmentPhysical)
    {
        var predicted = new AssessmentPredicted(
            assessmentPhysical.Measurement,
            assessmentPhysical.RecipeComponents,
            assessmentPhysical.ColorPreview,
            new AssessmentCorrectionInfo("")
        );
        return predicted;
    }
}
