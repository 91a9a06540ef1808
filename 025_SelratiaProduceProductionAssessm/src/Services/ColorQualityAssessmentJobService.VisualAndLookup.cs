/*
 * Builds color quality assessment jobs, either by creating a visual assessment from a request or
 * by reading back a stored job by batch ID. The create path first adds the request's target to a
 * job and then a physical sample. It reloads the entity and copies the sample's recipe into a new
 * compare measurement, rescaling it when the correction type asks for a start amount. It saves the
 * entity and returns a fully populated job. The read path rebuilds the deepest job stage the
 * stored measurements allow, stopping at the first missing piece. Custom properties in returned
 * models are narrowed to the requested property type IDs.
 */
using System.Collections.Concurrent;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Spectrometer.Abstractions;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

// ReSharper disable once InconsistentNaming
public partial class ColorQualityAssessmentJobService : AssessmentJobService, IColorQualityAssessmentJobService
{
    /// <summary>
    /// Creates a visual assessment whose physical sample reuses the target's own measurement, so
    /// the predicted and physical spectra equal the target's. The persisted entity gains a compare
    /// measurement carrying the sample recipe under the target measurement's ID. Every `Single`
    /// lookup below throws unless exactly one match exists.
    /// </summary>
    private async Task<IAssessmentJobBase> CreateVisualAssessmentJobAsync(
        IAssessmentRequest request, IAssessmentJobProperties jobProperties, IAssessmentIdentifier identifier,
        CancellationToken ct = default)
    {
        IAssessmentJobStarter jobStarter = new AssessmentJobStarter(identifier: identifier, properties: jobProperties);
        var factsCondition = request.Evaluation.FilterCondition;

        IReadOnlyCollection<IAssessmentCustomProperty> targetCustomProperties = await GetTargetCustomPropertiesAsync(request, ct);
        // A missing target Gloss60 is passed as `double.NaN` rather than null, and the request's
        // filter condition becomes the facts condition of the over-white spectra.
        var assessmentTarget = CreateTarget(
            targetProperties: new AssessmentTargetProperties(thicknessInMm: request.PhysicalSample.SampleThicknessInMm,
                targetContrast: request.Target.Contrast, targetId: request.Target.Id, customProperties: targetCustomProperties),
            measurement: new AssessmentMeasurement(
                spectralData: new AssessmentSpectralDataOverWhite(spectraOverWhite: request.Target.Spectra, factsCondition,
                    gloss60: request.Target.Gloss60 ?? double.NaN)),
            illuminantObserverEnum: request.Evaluation.DefaultIlluminantObserver, ct);

        // Only the assessment half of the returned tuple is kept; the entity is loaded again after
        // the physical sample is added.
        IAssessmentJobBase jobWithTarget = (await AddTargetInternalAsync(preloadedColorQuality: null, jobStarter: jobStarter, request, assessmentTarget, ct)).Item2;

        IReadOnlyCollection<IAssessmentCustomProperty> sampleCustomProperties = await GetSampleCustomPropertiesAsync(request, ct);
        // No recipe components are given, and the physical sample takes the target measurement
        // object rather than a measurement of its own.
        var assessmentPhysical = CreatePhysical(
            physicalProperties: new AssessmentPhysicalProperties(thicknessInMm: request.PhysicalSample.SampleThicknessInMm,
                customProperties: sampleCustomProperties), measurement: assessmentTarget.Measurement, optionalRecipeComponents: null,
            illuminantObserver: request.Evaluation.DefaultIlluminantObserver);

        IAssessmentJobWithTargetAndPhysical jobWithTargetAndPhysical = await AddPhysicalInternalAsync(jobWithTarget, assessmentPhysical, ct);

        // Reloading after both adds makes the sample measurement written by
        // `AddPhysicalInternalAsync` visible in the job sequences.
        ColorQuality colorQuality = await GetEntityInternalAsync(identifier, ct);
        // Throws if no sequence, or more than one, holds a measurement named with the sample ID.
        JobSequence currentSequence = colorQuality.JobSequences.Single(x => x.Measurements.Any(y => y.Name == identifier.SampleId));
        JobMeasurement? sampleJobMeasurement = currentSequence.Measurements.Single(x => x.Name == identifier.SampleId);
        // The target-side counterpart is matched by the sample measurement's `Id`, not by its
        // name.
        JobMeasurement jobMeasurement = colorQuality.Target.Measurements.Single(x => x.Id == sampleJobMeasurement.Id);
        // Produces a compare-classified copy of the target measurement under the job's default
        // condition, with all job conditions available to it.
        JobMeasurement newMeasurement = jobMeasurementFactory.Create(jobMeasurement: jobMeasurement, condition: colorQuality.DefaultCondition,
            allConditions: colorQuality.Conditions, newClassification: MeasurementClassification.Compare);
        JobMeasurementRecipe jobMeasurementRecipe = jobMeasurementRecipeFactory.Create(sampleJobMeasurement.MeasurementRecipe);

        // A ratio of 1 leaves formulation amounts unchanged for every correction type other than
        // `StartWithTargetAmount`.
        double ratio = 1;
        if (jobWithTargetAndPhysical.Properties.CorrectionOptions.BatchCorrectionTypeEnum ==
            Domain.Enums.BatchCorrectionTypeEnum.StartWithTargetAmount)
        {
            // A missing target amount falls back to 100.
            double target = request.CorrectionOptions.TargetAmount ?? 100d;
            if (request.CorrectionOptions.TargetAmount == null)
            {
                logger.DebugFormat("Target amount is not provided. We'll use {0}.", target);
            }

            // Scales the recipe so its formulation amounts add up to the target amount; for
            // example, a target of 100 with ingredients 20 and 30 gives a ratio of 2 and amounts
            // of 40 and 60.
            ratio = target / jobMeasurementRecipe.Ingredients.Sum(x => x.GetAmount(AmountTypeEnum.Formulation));
        }

        // The scaling changes the ingredients of the recipe copy made by
        // `jobMeasurementRecipeFactory`, which is then attached to the new measurement.
        foreach (JobRecipeIngredient jobMeasurementRecipeIngredient in jobMeasurementRecipe.Ingredients)
        {
            double amount = jobMeasurementRecipeIngredient.GetAmount(AmountTypeEnum.Formulation);
            jobMeasurementRecipeIngredient.SetAmount(amount * ratio, AmountTypeEnum.Formulation);
        }
        newMeasurement.SetJobMeasurementRecipe(jobMeasurementRecipe);

        // The compare measurement takes the target measurement's ID before it is added to the
        // sequence and saved.
        newMeasurement.Id = jobMeasurement.Id;
        currentSequence.AddMeasurement(newMeasurement, colorQuality.DefaultCondition);
        await colorQualityAssessmentJobInternalService.SaveJobAsync(colorQuality, ct);

        IlluminantObserverEnum illuminantObserverEnum = request.Evaluation.DefaultIlluminantObserver;

        // The substrate comes from the stored entity rather than from the request, and its preview
        // uses the request's default illuminant/observer.
        AssessmentMeasurement substrateMeasurement = CreateAssessmentMeasurement(colorQuality.Substrate.Measurement);
        var substrate = new AssessmentSubstrate(measurement: substrateMeasurement,
            colorPreview: CreateAssessmentColorPreview(measurement: substrateMeasurement, illuminantObserverEnum: illuminantObserverEnum));

        var correctionInfo = new AssessmentCorrectionInfo(seWarning: "");

        // The predicted result reuses the target measurement with the physical sample's recipe
        // components and color preview.
        var predicted = new AssessmentPredicted(measurement: assessmentTarget.Measurement, recipeComponents: assessmentPhysical.RecipeComponents,
            colorPreview: assessmentPhysical.ColorPreview, correctionInfo: correctionInfo);

        // Requested property type IDs are sorted into job, target and sample buckets against the
        // IDs each level actually carries. A null `request.Properties` counts as no request.
        RequestedPropertyTypeIdBuckets requestedBuckets = RequestedPropertyTypeIdBuckets.Assign(
            jobProperties.CustomProperties.Select(p => p.PropertyTypeId),
            assessmentTarget.Properties.CustomProperties.Select(p => p.PropertyTypeId),
            assessmentPhysical.Properties.CustomProperties.Select(p => p.PropertyTypeId),
            request.Properties ?? []);
        // Copies every job property unchanged except custom properties, which are filtered to the
        // job bucket.
        var jobProperties2 = new AssessmentJobProperties(correctionOptions: jobProperties.CorrectionOptions,
            customProperties: FilterToPropertyTypeIds(jobProperties.CustomProperties, requestedBuckets.Job), tolerances: jobProperties.Tolerances,
            limitTemplates: jobProperties.LimitTemplates, passedIndex: jobProperties.PassedIndex, userId: jobProperties.UserId,
            sequence: jobProperties.Sequence, filter: jobProperties.Filter, onlyOverWhiteMeasurement: jobProperties.OnlyOverWhiteMeasurement,
            sampleThicknessInMm: jobProperties.SampleThicknessInMm, illuminantObserver: jobProperties.IlluminantObserver,
            targetId: jobProperties.TargetId);
        // The target and physical models are rebuilt only to narrow their custom properties;
        // measurements and previews are carried over as they are.
        var target3 = new AssessmentTarget(properties: new AssessmentTargetProperties(thicknessInMm: assessmentTarget.Properties.ThicknessInMm,
            targetContrast: assessmentTarget.Properties.TargetContrast, targetId: assessmentTarget.Properties.TargetId,
            customProperties: FilterToPropertyTypeIds(assessmentTarget.Properties.CustomProperties, requestedBuckets.Target)),
            measurement: assessmentTarget.Measurement, colorPreview: assessmentTarget.ColorPreview);
        var physical2 = new AssessmentPhysical(
            properties: new AssessmentPhysicalProperties(thicknessInMm: assessmentPhysical.Properties.ThicknessInMm,
                customProperties: FilterToPropertyTypeIds(assessmentPhysical.Properties.CustomProperties, requestedBuckets.Sample)),
            measurement: assessmentPhysical.Measurement, recipeComponents: assessmentPhysical.RecipeComponents,
            colorPreview: assessmentPhysical.ColorPreview);

        // Evaluation lists start empty and the status is new, because no evaluation is run on this
        // path.
        return new AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(identifier: identifier, properties: jobProperties2,
            target: target3, physical: physical2, physicalEvaluations: new List<IAssessmentSampleEvaluation>(), substrate: substrate,
            predicted: predicted, predictedEvaluations: new List<IAssessmentSampleEvaluation>(), status: new AssessmentStatus());
    }

    /// <summary>
    /// Resolves the request's target and adds it to the preloaded job. A measurement already in the
    /// job with the same target ID is preferred over the request's spectra. Without either, it
    /// throws `NotFoundException` with the target ID.
    /// </summary>
    private async Task<(ColorQuality trackApp, IAssessmentJobBase assessment)>
        FindAndAddTargetAsync(IAssessmentJobStarter assessmentJob, IAssessmentRequest request, ColorQuality colorQualityJob,
            CancellationToken ct = default)
    {
        string targetId = request.Target.Id;
        JobMeasurement? targetInApp = colorQualityAccessor.FindJobMeasurementByTargetId(colorQualityJob: colorQualityJob, targetId);
        if (targetInApp != null)
        {
            // Custom properties are built from the stored measurement's domain properties, then
            // enhanced with the same properties as read/write models. Null property values are
            // replaced by empty strings.
            List<IAssessmentCustomProperty> customProperties = commonAssessmentJobService.CreateCustomProperties(
                targetInApp.DomainCustomProperties);

            logger.DebugFormat("We found target with ID '{0}' and use it for assessment '{1}'.", targetId, request.Identifier.ToDisplayString());
            // The stored measurement supplies the spectra here, while thickness and contrast still
            // come from the request.
            AssessmentMeasurement measurement = CreateAssessmentMeasurement(targetInApp);
            var target = CreateTarget(
                targetProperties: new AssessmentTargetProperties(thicknessInMm: request.PhysicalSample.SampleThicknessInMm,
                    targetContrast: request.Target.Contrast, targetId: request.Target.Id,
                    customProperties: EnhanceCustomProperties(customProperties,
                        targetInApp.DomainCustomProperties
                        .Select(i => new CustomPropertyReadWriteModel(i.Type, i.PropertyValue ?? "")).ToList())), measurement: measurement,
                illuminantObserverEnum: request.Evaluation.DefaultIlluminantObserver, ct);

            return await AddTargetInternalAsync(preloadedColorQuality: colorQualityJob, jobStarter: assessmentJob, request, target, ct);
        }

        // Matches both a null and a zero-length spectra array.
        if (request.Target.Spectra is not { Length: > 0 })
        {
            logger.WarnFormat(
                "There is no spectral data for the target AND the targetId of the request ('{0}') was not found inside " +
                "of the existing job for assessment '{1}' / '{2}'.", targetId, assessmentJob.Identifier.BatchId,
                assessmentJob.Identifier.SampleId);
            throw new NotFoundException(targetId);
        }

        // The measurement is built from the request, and custom properties are fetched for the
        // request rather than copied from the job.
        AssessmentMeasurement targetMeasurement = targetAssessmentMeasurementService.CreateTargetAssessmentMeasurement(request);
        IReadOnlyCollection<IAssessmentCustomProperty> requestCustomProperties = await GetTargetCustomPropertiesAsync(request, ct);
        var target2 = CreateTarget(
            targetProperties: new AssessmentTargetProperties(thicknessInMm: request.PhysicalSample.SampleThicknessInMm,
                targetContrast: request.Target.Contrast, targetId: request.Target.Id, customProperties: requestCustomProperties), measurement: targetMeasurement,
            illuminantObserverEnum: request.Evaluation.DefaultIlluminantObserver, ct);

        return await AddTargetInternalAsync(preloadedColorQuality: colorQualityJob, jobStarter: assessmentJob, request, target2, ct);
    }

    /// <summary>
    /// Walks the sequences in order and returns the first physical-classified measurement named
    /// with the sample ID. `SingleOrDefault` throws if one sequence holds two such measurements.
    /// Returns null when no sequence has one.
    /// </summary>
    private JobMeasurement? FindJobMeasurementBySampleId(ColorQuality colorQualityJob, string sampleId)
    {
        foreach (JobSequence jobSequence in colorQualityJob.JobSequences)
        {
            JobMeasurement? jobMeasurement = jobSequence.Measurements.SingleOrDefault(i => i.Name == sampleId &&
                                                                                           i.ClassificationType ==
                                                                                           MeasurementClassificationType.Physical);
            if (jobMeasurement != null)
            {
                return jobMeasurement;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when no job exists for the batch ID. Otherwise it rebuilds the assessment
    /// against the identifier's own target ID.
    /// </summary>
    private async Task<IAssessmentJobBase?> FindInternalAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        ColorQuality? colorQualityJob = await colorQualityAssessmentJobInternalService.GetColorQualityFullLoadedAsync(identifier.BatchId, ct);
        if (colorQualityJob == null)
        {
            logger.InfoFormat("Could not find job with batch ID '{0}'.", identifier.BatchId);
            return null;
        }

        return await ToAssessmentAsync(identifier, identifier.TargetId, colorQualityJob, ct);
    }

    /// <summary>
    /// Rebuilds the assessment stage by stage and returns early at the first missing piece. The
    /// stages run from a bare starter through target, then physical, and finally substrate with
    /// predicted. Property buckets are computed before any stage is built, so each stage filters
    /// its custom properties the same way.
    /// </summary>
    private async Task<IAssessmentJobBase?> ToAssessmentAsync(IAssessmentIdentifier identifier, string targetId, ColorQuality colorQualityJob,
        CancellationToken ct = default)
    {
        IAssessmentCorrectionOptions correctionOptions = CreateCorrectionOptions(identifier, colorQualityJob);
        IlluminantObserverEnum illuminantObserver = CreateIlluminantObserver(colorQualityJob.DefaultCondition);

        JobMeasurement? foundPhysical = colorQualityAccessor.TryGetPhysical(job: colorQualityJob, identifier: identifier);
        JobMeasurement? foundTarget = colorQualityAccessor.FindTargetMeasurementOrDefault(colorQuality: colorQualityJob, targetId: targetId);
        RequestedPropertyTypeIdBuckets? requestedProperties = CreateRequestedPropertyBuckets(identifier: identifier,
            job: colorQualityJob, target: foundTarget, physical: foundPhysical);
        IAssessmentJobProperties jobProperties = CreateProperties(identifier: identifier, correctionOptions: correctionOptions,
            job: colorQualityJob, targetId: targetId, requestedPropertyTypeIds: requestedProperties?.Job);
        IAssessmentJobStarter assessmentJob = new AssessmentJobStarter(identifier: identifier, properties: jobProperties);

        // Tells apart a job that has a target entity without a usable measurement from a job that
        // has no target at all.
        if (foundTarget == null)
        {
            if (colorQualityJob.Target != null)
            {
                logger.Debug("Target has no measurements.");
                return new AssessmentJobWithNoTargetMeasurement(identifier: assessmentJob.Identifier, properties: jobProperties,
                    status: CreateStatus());
            }

            logger.Debug("No target found - return job start.");
            return assessmentJob;
        }

        IAssessmentTarget target = CreateTarget(targetJobMeasurement: foundTarget, job: colorQualityJob,
            illuminantObserver: illuminantObserver, requestedPropertyTypeIds: requestedProperties?.Target);
        var jobWithTarget = new AssessmentJobWithTarget(jobStarter: assessmentJob, target: target, status: CreateStatus());
        if (foundPhysical == null)
        {
            return jobWithTarget;
        }

        // The predicted measurement is looked up here, but for legacy jobs without recipes it is
        // replaced by the physical measurement below.
        JobMeasurement? foundPredicted = colorQualityAccessor.TryGetPredicted(job: colorQualityJob, identifier: identifier);

        ColorantSet? colorant1 = null;
        // A colorant set is loaded only for correction jobs whose physical measurement has a
        // recipe. Its amount type drives the physical recipe amounts, and formulation amounts are
        // used otherwise.
        if (colorQualityJob.JobType.IsCorrection && foundPhysical.MeasurementRecipe != null)
        {
            colorant1 = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(
                foundPhysical.MeasurementRecipe.ColorantSetOid, ct);
        }

        IAssessmentPhysical assessmentPhysical = CreatePhysical(identifier: identifier, illuminantObserver: illuminantObserver,
            amountType: colorant1?.GetAmountType() ?? AmountType.Formulation, job: colorQualityJob,
            requestedPropertyTypeIds: requestedProperties?.Sample);
        IReadOnlyCollection<IAssessmentSampleEvaluation> evaluations =
            assessmentSampleEvaluationFactory.Create(jobWithTarget.Identifier, jobProperties, target, assessmentPhysical.Measurement);

        var jobWithTargetAndPhysical = new AssessmentJobWithTargetAndPhysical(job: jobWithTarget, physical: assessmentPhysical,
            physicalEvaluations: evaluations, status: CreateStatus());

        // Legacy jobs have no separate predicted measurement, so the physical one stands in as
        // predicted and the job always reaches the full stage.
        if (identifier.AssessmentType == AssessmentTypeEnum.LegacyWithoutRecipes)
        {
            logger.DebugFormat("Job '{0}' is without recipe - taking into consideration.", identifier.ToDisplayString());
            foundPredicted = foundPhysical;
        }

        if (foundPredicted == null)
        {
            return jobWithTargetAndPhysical;
        }

        // Throws `NullReferenceException` when the predicted measurement has no measurement data.
        IAssessmentFactsCondition factsCondition = CreateFactsCondition(foundPredicted);

        IAssessmentSubstrate substrate = CreateSubstrate(job: colorQualityJob, factsCondition: factsCondition,
            illuminantObserverEnum: illuminantObserver);

        IAssessmentCorrectionInfo correctionInfo = CreateCorrectionInfo();
        // Falls back to the predicted measurement's colorant set when the physical recipe yielded
        // none, again only for correction jobs.
        if (colorQualityJob.JobType.IsCorrection && colorant1 == null && foundPredicted.MeasurementRecipe != null)
        {
            colorant1 = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(
                foundPredicted.MeasurementRecipe.ColorantSetOid, ct);
        }

        IAssessmentPredicted predicted = CreatePredicted(identifier: identifier, job: colorQualityJob, physical: assessmentPhysical,
            optionalColorantSet: colorant1, correctionInfo: correctionInfo);

        // Predicted evaluations compare the predicted measurement against the same target and job
        // properties that the physical evaluations used.
        IReadOnlyCollection<IAssessmentSampleEvaluation> predictedEvaluation =
            assessmentSampleEvaluationFactory.Create(identifier, jobProperties, target, predicted.Measurement);

        return new AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(assessmentJobWithTargetAndPhysical: jobWithTargetAndPhysical,
            substrate: substrate, predicted: predicted, predictedEvaluations: predictedEvaluation, status: CreateStatus());
    }


    /// <summary>
    /// Derives the facts condition from the measurement's data and refuses a measurement whose data
    /// cannot be read as `AbstractJobMeasurementData`.
    /// </summary>
    private IAssessmentFactsCondition CreateFactsCondition(JobMeasurement jobMeasurement)
    {
        AbstractJobMeasurementData? data = jobMeasurement.GetDataAs<AbstractJobMeasurementData>();
        if (data == null)
        {
            throw new NullReferenceException($"AbstractJobMeasurementData is null for measurement '{jobMeasurement.Name}'.");
        }

        return CreateAssessmentFactsCondition(data);
    }

    private IAssessmentCorrectionInfo CreateCorrectionInfo() => new AssessmentCorrectionInfo(seWarning: "");

    /// <summary>
    /// Maps the default condition's standard illuminant/observer to the assessment enum used for
    /// previews and targets.
    /// </summary>
    private IlluminantObserverEnum CreateIlluminantObserver(IEvaluationCondition defaultCondition) =>
        IlluminantObserverMapper.MapIlluminantObserverEnum(defaultCondition.GetStdIlluminantObserver());
}
