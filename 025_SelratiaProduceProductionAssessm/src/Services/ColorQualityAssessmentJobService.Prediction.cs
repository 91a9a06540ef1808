/*
 * Computes a new predicted measurement for a color quality job and returns the job enriched with
 * that prediction, the substrate and sample evaluations. CalculatePredictionCoreAsync picks a
 * branch by assessment type. The two recipe branches first delete the sequence's predicted
 * measurements. They then look up the physical sample, target, recipe and colorant set, and obtain
 * a corrected sample: CorrectAsync for colorimetric, no correction for visual.
 * UpdateAndSaveJobAsync rewrites the recipe's fixed-ingredient flags, adds the new predicted
 * measurement, saves the ColorQuality and builds the result through CreateAssessmentJob. The
 * ColorQuality instance is mutated in place and shared by every step, so these calls must run in
 * this order.
 */
namespace Selratia.Produce.ProductionAssessment.Client.Services;

using System.Collections.Concurrent;
using System.ComponentModel;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Produce.Cq.Entities.Result.Parameters;
using Selratia.Produce.Cq.Integration.Extensions;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;

public partial class ColorQualityAssessmentJobService : AssessmentJobService, IColorQualityAssessmentJobService
{
    /// <summary>
    /// Returns the very ColorQuality instance it was given, now mutated by the chosen branch,
    /// paired with the built job. Any assessment type outside the three handled ones throws
    /// ArgumentOutOfRangeException before anything is changed.
    /// </summary>
    private async Task<(ColorQuality ColorQuality, Domain.Interfaces.IAssessmentJobBase Job)> CalculatePredictionCoreAsync(
        ColorQuality colorQuality,
        IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        IAssessmentCorrectionOptions? correctionOptionsOverride,
        CancellationToken ct = default)
    {
        IAssessmentJobProperties properties = assessmentJobWithTargetAndPhysical.Properties;
        // A non-null override replaces the job's stored correction options for this call only;
        // properties itself is still passed on unchanged.
        IAssessmentCorrectionOptions assessmentCorrectionOptions = correctionOptionsOverride ?? properties.CorrectionOptions;
        IAssessmentIdentifier identifier = assessmentJobWithTargetAndPhysical.Identifier;
        IAssessmentPhysical physical = assessmentJobWithTargetAndPhysical.Physical;

        // The ColorimetricWithoutRecipe branch is called synchronously, without await, unlike the
        // two recipe branches.
        Domain.Interfaces.IAssessmentJobBase assessmentJob = identifier.AssessmentType switch
        {
            AssessmentTypeEnum.ColorimetricWithRecipe => await this.CalculatePredictionForColorimetricWithRecipeAssessmentAsync(
                assessmentJobWithTargetAndPhysical,
                colorQuality,
                identifier,
                assessmentCorrectionOptions,
                properties,
                ct),
            AssessmentTypeEnum.VisualWithRecipe => await this.CalculatePredictionForVisualWithRecipeAssessmentAsync(
                assessmentJobWithTargetAndPhysical,
                colorQuality,
                identifier,
                assessmentCorrectionOptions,
                properties,
                physical,
                ct),
            AssessmentTypeEnum.ColorimetricWithoutRecipe => this.CalculatePredictionForColorimetricWithoutRecipeAssessmentAsync(
                assessmentJobWithTargetAndPhysical,
                identifier,
                properties,
                physical),
            _ => throw new ArgumentOutOfRangeException(nameof(identifier.AssessmentType), identifier.AssessmentType, "Unknown AssessmentType")
        };

        return (colorQuality, assessmentJob);
    }

    private async Task<Domain.Interfaces.IAssessmentJobBase> CalculatePredictionForColorimetricWithRecipeAssessmentAsync(
        IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        ColorQuality colorQuality,
        IAssessmentIdentifier identifier,
        IAssessmentCorrectionOptions assessmentCorrectionOptions,
        IAssessmentJobProperties jobProperties,
        CancellationToken ct = default)
    {
        JobSequence? currentJobSequence = this.colorQualityAccessor.GetJobSequence(colorQuality, identifier);
        JobMeasurement[] predictedMeasurements = this.colorQualityAccessor.GetMeasurements(currentJobSequence, MeasurementClassification.Predicted);
        // Existing predicted measurements are removed before a new one is computed and added, so
        // earlier predictions do not stay next to the new one in the sequence.
        this.colorQualityAccessor.DeleteMeasurements(currentJobSequence, predictedMeasurements);

        JobMeasurement sampleJobMeasurement = this.colorQualityAccessor.GetPhysicalSampleJobMeasurement(currentJobSequence, identifier);
        JobMeasurement targetJobMeasurement = this.colorQualityAccessor.GetTargetJobMeasurement(colorQuality, sampleJobMeasurement, identifier);
        JobMeasurementRecipe jobMeasurementRecipe = this.colorQualityAccessor.GetJobMeasurementRecipe(sampleJobMeasurement, identifier);
        // The colorant set is looked up by the OID stored on the recipe, so recipe and colorant
        // set always match.
        ColorantSet colorantSet = await this.colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(jobMeasurementRecipe.ColorantSetOid, ct);
        // Resolved once before correction, because the same overwrites are passed to CorrectAsync
        // and later written onto the recipe by UpdateAndSaveJobAsync.
        FixedIngredientOverwrites fixedIngredientOverwrites = this.ResolveFixedIngredientOverwritesForCorrection(
            assessmentCorrectionOptions,
            jobMeasurementRecipe,
            colorantSet);

        Sample correctedSample = await this.CorrectAsync(
            assessmentJobWithTargetAndPhysical,
            colorQuality,
            identifier,
            assessmentCorrectionOptions,
            fixedIngredientOverwrites,
            jobMeasurementRecipe,
            sampleJobMeasurement,
            targetJobMeasurement,
            colorantSet,
            currentJobSequence,
            ct);

        // The amount type comes from the colorant set and decides the units used when building the
        // physical model.
        AmountTypeEnum assessmentAmountTypeEnum = colorantSet.GetAmountType().Enum;
        // If CreateRequestedPropertyBuckets returns null, the null-conditional makes
        // requestedPropertiesSample null, and CreateAssessmentPhysical receives null.
        HashSet<string>? requestedPropertiesSample = this.CreateRequestedPropertyBuckets(
            identifier,
            colorQuality,
            targetJobMeasurement,
            sampleJobMeasurement)?.Sample;
        // The physical sample measurement is read from the sequence again here, after CorrectAsync
        // has run, instead of reusing sampleJobMeasurement.
        AssessmentPhysical assessmentPhysical = this.CreateAssessmentPhysical(
            this.colorQualityAccessor.GetPhysicalSampleJobMeasurement(currentJobSequence, identifier),
            assessmentAmountTypeEnum,
            requestedPropertiesSample);

        return await this.UpdateAndSaveJobAsync(
            assessmentJobWithTargetAndPhysical,
            colorQuality,
            jobProperties,
            assessmentPhysical,
            correctedSample,
            jobMeasurementRecipe,
            colorantSet,
            targetJobMeasurement,
            currentJobSequence,
            fixedIngredientOverwrites,
            ct);
    }

    /// <summary>
    /// A null FixedIngredientSkus means the caller gave no choice, so the flags already stored on
    /// the recipe are kept. A non-null list, even an empty one, is mapped against the colorant set
    /// instead.
    /// </summary>
    private FixedIngredientOverwrites ResolveFixedIngredientOverwritesForCorrection(
        IAssessmentCorrectionOptions assessmentCorrectionOptions,
        JobMeasurementRecipe jobMeasurementRecipe,
        ColorantSet colorantSet)
    {
        if (assessmentCorrectionOptions.FixedIngredientSkus == null)
        {
            return ResolvePersistedFixedIngredientOverwrites(jobMeasurementRecipe.CombinatoricsParameters);
        }

        return this.ingredientMapper.ResolveFixedIngredientOverwrites(
            assessmentCorrectionOptions.FixedIngredientSkus,
            colorantSet);
    }

    /// <summary>
    /// Unlike the colorimetric branch, this branch skips correction and reuses the caller's
    /// physical model instead of building a new one. It passes null overwrites, so
    /// UpdateAndSaveJobAsync uses FixedIngredientOverwrites.Empty.
    /// </summary>
    private async Task<Domain.Interfaces.IAssessmentJobBase> CalculatePredictionForVisualWithRecipeAssessmentAsync(
        IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        ColorQuality colorQuality,
        IAssessmentIdentifier identifier,
        IAssessmentCorrectionOptions assessmentCorrectionOptions,
        IAssessmentJobProperties jobProperties,
        IAssessmentPhysical assessmentPhysical,
        CancellationToken ct = default)
    {
        JobSequence? currentJobSequence = this.colorQualityAccessor.GetJobSequence(colorQuality, identifier);
        JobMeasurement[] measurements = this.colorQualityAccessor.GetMeasurements(currentJobSequence, MeasurementClassification.Predicted);
        this.colorQualityAccessor.DeleteMeasurements(currentJobSequence, measurements);
        JobMeasurement jobMeasurement = this.colorQualityAccessor.GetPhysicalSampleJobMeasurement(currentJobSequence, identifier);
        JobMeasurement targetJobMeasurement = this.colorQualityAccessor.GetTargetJobMeasurement(colorQuality, jobMeasurement, identifier);
        JobMeasurementRecipe jobMeasurementRecipe = this.colorQualityAccessor.GetJobMeasurementRecipe(jobMeasurement, identifier);
        ColorantSet colorantSet = await this.colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(jobMeasurementRecipe.ColorantSetOid, ct);

        Sample correctedSample = this.GetSampleForCorrectionWithNoCorrection(identifier,
                                                                             assessmentCorrectionOptions,
                                                                             currentJobSequence,
                                                                             colorantSet);

        return await this.UpdateAndSaveJobAsync(
            assessmentJobWithTargetAndPhysical,
            colorQuality,
            jobProperties,
            assessmentPhysical,
            correctedSample,
            jobMeasurementRecipe,
            colorantSet,
            targetJobMeasurement,
            currentJobSequence,
            null,
            ct);
    }

    /// <summary>
    /// Applies overwrites, creates the predicted measurement from the updated recipe, adds it under
    /// the default condition and saves. Only then does it build the result, so the save has already
    /// happened if CreateAssessmentJob throws.
    /// </summary>
    private async Task<Domain.Interfaces.IAssessmentJobBase> UpdateAndSaveJobAsync(
        IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        ColorQuality colorQuality,
        IAssessmentJobProperties jobProperties,
        IAssessmentPhysical assessmentPhysical,
        Sample correctedSample,
        JobMeasurementRecipe jobMeasurementRecipe,
        ColorantSet colorantSet,
        JobMeasurement targetJobMeasurement,
        JobSequence? currentJobSequence,
        FixedIngredientOverwrites? fixedIngredientOverwrites = null,
        CancellationToken ct = default)
    {
        // The new parameters are assigned back onto the recipe entity before CreateJobMeasurement
        // receives it. This way the predicted measurement and the saved ColorQuality both carry
        // the rewritten flags.
        jobMeasurementRecipe.CombinatoricsParameters = ApplyFixedIngredientOverwrites(
            jobMeasurementRecipe.CombinatoricsParameters,
            fixedIngredientOverwrites ?? FixedIngredientOverwrites.Empty);

        JobMeasurement predictedMeasurement = this.CreateJobMeasurement(
            assessmentJobWithTargetAndPhysical.Identifier,
            colorQuality,
            correctedSample,
            jobMeasurementRecipe,
            colorantSet,
            targetJobMeasurement,
            MeasurementClassification.Predicted);

        currentJobSequence.AddMeasurement(predictedMeasurement, colorQuality.DefaultCondition);

        await this.colorQualityAssessmentJobInternalService.SaveJobAsync(colorQuality, ct);

        return this.CreateAssessmentJob(
            assessmentJobWithTargetAndPhysical,
            colorQuality,
            jobProperties,
            assessmentPhysical,
            predictedMeasurement,
            correctedSample,
            colorantSet);
    }

    /// <summary>
    /// Returns the same instance when the overwrites do not replace persisted flags. Otherwise
    /// every ingredient's FixFormulationConcentration becomes membership in the set. Example: A
    /// true, B false, C null with set {B} gives A false, B true, C false, so flags not in the set
    /// are cleared too.
    /// </summary>
    private static CQCombinatoricsParameters ApplyFixedIngredientOverwrites(
        CQCombinatoricsParameters combinatoricsParameters,
        FixedIngredientOverwrites fixedIngredientOverwrites)
    {
        if (!fixedIngredientOverwrites.OverwritesPersistedFixedIngredients)
        {
            return combinatoricsParameters;
        }

        return combinatoricsParameters with
        {
            Ingredients = [.. combinatoricsParameters.Ingredients.Select(ingredient => ingredient with
            {
                FixFormulationConcentration = fixedIngredientOverwrites.FixedIngredientOids.Contains(ingredient.IngredientOid)
            })]
        };
    }

    /// <summary>
    /// Only ingredients whose flag is exactly true are collected; false and null are left out.
    /// Applying this back turns null flags into false. Example: A true, B null gives {A}, and
    /// ApplyFixedIngredientOverwrites then yields A true, B false.
    /// </summary>
    private static FixedIngredientOverwrites ResolvePersistedFixedIngredientOverwrites(
        CQCombinatoricsParameters combinatoricsParameters)
    {
        return new FixedIngredientOverwrites(
            combinatoricsParameters.Ingredients
                .Where(ingredient => ingredient.FixFormulationConcentration == true)
                .Select(ingredient => ingredient.IngredientOid)
                .ToHashSet(),
            overwritesPersistedFixedIngredients: true);
    }

    /// <summary>
    /// Builds the returned job from the saved predicted measurement, the corrected sample's recipe,
    /// the substrate, and two evaluation lists.
    /// </summary>
    private AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted CreateAssessmentJob(
        IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        ColorQuality colorQuality,
        IAssessmentJobProperties jobProperties,
        IAssessmentPhysical assessmentPhysical,
        JobMeasurement predictedMeasurement,
        Sample correctedSample,
        ColorantSet colorantSet)
    {
        // A predicted measurement without AbstractJobMeasurementData throws with the measurement
        // name instead of continuing with null data.
        AbstractJobMeasurementData measurementData = predictedMeasurement.GetDataAs<AbstractJobMeasurementData>()
                                                    ?? throw new NullReferenceException($"AbstractJobMeasurementData is null for measurement '{predictedMeasurement.Name}'.");
        IAssessmentFactsCondition assessmentFactsCondition = this.CreateAssessmentFactsCondition(measurementData);
        // Gloss is read only from SCI/SCE data; every other data type gets NaN.
        double gloss = (measurementData as JobMeasurementDataSciSce)?.Gloss ?? double.NaN;
        IAssessmentSpectralDataBase spectralDataModel;
        // With an over-black measurement, both spectra share one facts condition, and the
        // over-black gloss is always NaN.
        if (!predictedMeasurement.HasOverBlackMeasurement)
        {
            spectralDataModel = new AssessmentSpectralDataOverWhite(
                measurementData.GetOnlyOverwhiteSpectra(),
                assessmentFactsCondition,
                gloss);
        }
        else
        {
            spectralDataModel = new AssessmentSpectralDataOverWhiteAndOverBlack(
                measurementData.GetOnlyOverwhiteSpectra(),
                assessmentFactsCondition,
                gloss,
                measurementData.GetOnlyOverblackSpectra(),
                assessmentFactsCondition,
                double.NaN);
        }

        AssessmentMeasurement assessmentMeasurement = new(spectralDataModel);
        // Recipe components come from the corrected sample's solid recipes, not from the stored
        // recipe, and are ordered by Sequence.
        List<IAssessmentRecipeComponent> recipeComponents = [.. this.classicMapper
            .MapRecipeComponents(correctedSample.SolidRecipes, colorantSet.GetAmountType())
            .OrderBy(x => x.Sequence)];

        List<IAssessmentRecipeComponent> invertedRecipeComponents = [];
        foreach (IAssessmentRecipeComponent recipeComponent in recipeComponents)
        {
            // Each component preview is first inverted and then has its over-black preview
            // removed. The order of these two calls is fixed by the nesting.
            string overblackInvertedPreview = this.colorPreviewService.RemoveOverblackPreview(this.colorPreviewService.Invert(recipeComponent.ColorPreview.SelratiaColorPreview));

            IAssessmentColorPreview recipeComponentInvertedColorPreview = this.CreateAssessmentColorPreview(overblackInvertedPreview);

            // The component is rebuilt with the same SKU, amount, sequence and name; only the
            // color preview is replaced.
            invertedRecipeComponents.Add(new AssessmentRecipeComponent(recipeComponent.Sku,
                                                                        recipeComponent.Amount,
                                                                        recipeComponentInvertedColorPreview,
                                                                        recipeComponent.Sequence,
                                                                        recipeComponent.Name));
        }

        AssessmentRecipeComponents assessmentRecipeComponents = new(invertedRecipeComponents);
        // The predicted model carries the inverted components, the predicted measurement's own
        // preview, and the corrected sample's SeWarning as correction info.
        AssessmentPredicted assessmentPredicted = new(
            assessmentMeasurement,
            assessmentRecipeComponents,
            this.CreateAssessmentColorPreview(predictedMeasurement.ColorPreview),
            new AssessmentCorrectionInfo(correctedSample.SeWarning)
        );

        // The substrate follows the same rules as the prediction: a missing data object throws,
        // and non-SCI/SCE gloss and over-black gloss are NaN.
        AbstractJobMeasurementData substrateMeasurementData = colorQuality.Substrate.Measurement.GetDataAs<AbstractJobMeasurementData>()
            ?? throw new NullReferenceException($"Substrate measurement data is null for measurement '{colorQuality.Substrate.Measurement.Name}'.");
        double substrateGloss = (substrateMeasurementData as JobMeasurementDataSciSce)?.Gloss ?? double.NaN;
        IAssessmentFactsCondition substrateFactsCondition = this.CreateAssessmentFactsCondition(substrateMeasurementData);
        IAssessmentSpectralDataBase substrateSpectralDataModel;
        if (!colorQuality.Substrate.Measurement.HasOverBlackMeasurement)
        {
            substrateSpectralDataModel = new AssessmentSpectralDataOverWhite(
                substrateMeasurementData.GetOnlyOverwhiteSpectra(),
                substrateFactsCondition,
                substrateGloss);
        }
        else
        {
            substrateSpectralDataModel = new AssessmentSpectralDataOverWhiteAndOverBlack(
                substrateMeasurementData.GetOnlyOverwhiteSpectra(),
                substrateFactsCondition,
                substrateGloss,
                substrateMeasurementData.GetOnlyOverblackSpectra(),
                substrateFactsCondition,
                double.NaN);
        }

        AssessmentMeasurement assessmentMeasurementSubstrate = new(substrateSpectralDataModel);
        AssessmentSubstrate assessmentSubstrate = new(
            assessmentMeasurementSubstrate,
            this.CreateAssessmentColorPreview(colorQuality.Substrate.ColorPreview)
        );

        // Evaluates the physical measurement against the target; the next call evaluates the
        // predicted measurement against the same target and properties.
        List<IAssessmentSampleEvaluation> assessmentSampleEvaluations =
            this.assessmentSampleEvaluationFactory.Create(assessmentJobWithTargetAndPhysical.Identifier,
                                                           jobProperties,
                                                           assessmentJobWithTargetAndPhysical.Target,
                                                           assessmentPhysical.Measurement);

        List<IAssessmentSampleEvaluation> assessmentSampleEvaluationsPredicted =
            this.assessmentSampleEvaluationFactory.Create(assessmentJobWithTargetAndPhysical.Identifier,
                                                           jobProperties,
                                                           assessmentJobWithTargetAndPhysical.Target,
                                                           assessmentPredicted.Measurement);

        // The result starts with a new AssessmentStatus rather than carrying over a status from
        // the input job.
        return new AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(
            assessmentJobWithTargetAndPhysical.Identifier,
            jobProperties,
            assessmentJobWithTargetAndPhysical.Target,
            assessmentPhysical,
            assessmentSampleEvaluations,
            assessmentSubstrate,
            assessmentPredicted,
            assessmentSampleEvaluationsPredicted,
            new AssessmentStatus()
        );
    }
}
