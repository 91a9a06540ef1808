/*
 * Part of the color quality assessment job service that rebuilds, extends and narrows assessment
 * jobs from a stored color quality entity. Refreshing loads the entity and finds the one job
 * sequence, physical measurement and predicted measurement for the sample ID. From these it
 * rebuilds target, physical, substrate and predicted parts, with sample evaluations for both
 * measurements. Adding a target or a physical sample first updates the entity through shared
 * helpers, then turns it back into an assessment job with ToAssessmentAsync. A separate path
 * builds a standard from the physical sample when no correction exists and marks it as not
 * correctable.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public partial class ColorQualityAssessmentJobService
    : AssessmentJobService, IColorQualityAssessmentJobService
{
    /// <summary>
    /// Rebuilds the job from the stored entity, so earlier in-memory measurement and evaluation
    /// data is discarded. Only the correction info of an existing predicted job is carried over.
    /// </summary>
    private async Task<IAssessmentJobBase> RefreshInternalAsync(IAssessmentJobBase assessmentJob, CancellationToken ct = default)
    {
        var identifier = assessmentJob.Identifier;
        var colorQuality = await GetEntityInternalAsync(identifier, ct);
        // A sequence matches only if it holds a Physical measurement whose Name equals the sample
        // ID. Zero matches and several matches both throw below.
        var jobSequences = colorQuality.JobSequences
            .Where(x => x.Measurements.Any(y => y.Name == identifier.SampleId
                                                && y.Classification == Selratia.Domain.Constants.MeasurementClassification.Physical))
            .ToArray();
        if (jobSequences.Length != 1)
        {
            throw new Exception($"Found '{jobSequences.Length}' job sequences for ID '{identifier.SampleId}' - this does not work.");
        }

        var jobSequence = jobSequences.Single();
        var physicalJobMeasurements = jobSequence.Measurements.Where(x => x.Name == identifier.SampleId
                                                                              && x.Classification == Selratia.Domain.Constants.MeasurementClassification.Physical)
            .ToArray();
        if (physicalJobMeasurements.Length != 1)
        {
            throw new Exception($"Found '{physicalJobMeasurements.Length}' physical job measurements for ID '{identifier.SampleId}' - this does not work.");
        }

        var physicalJobMeasurement = physicalJobMeasurements.Single();
        // The predicted measurement is paired with the physical one by an equal Id, not by name.
        // Exactly one such Predicted measurement must exist in the same sequence.
        var predictedJobMeasurements = jobSequence.Measurements.Where(x =>
                x.Classification == Selratia.Domain.Constants.MeasurementClassification.Predicted
                && x.Id == physicalJobMeasurement.Id)
            .ToArray();
        if (predictedJobMeasurements.Length != 1)
        {
            throw new Exception($"Found '{predictedJobMeasurements.Length}' predicted job measurements for ID '{identifier.SampleId}' for target '{physicalJobMeasurement.Id}' - this does not work.");
        }

        var predictedJobMeasurement = predictedJobMeasurements.Single();
        // The colorant set supplies the amount type used for both the physical and the predicted
        // measurement below.
        var colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(physicalJobMeasurement.MeasurementRecipe?.ColorantSetOid ?? Guid.Empty, ct);
        var properties = assessmentJob.Properties;
        // Single throws unless the target holds exactly one measurement classified as Undefined.
        var target = colorQuality.Target.Measurements
            .Single(x => x.Classification == Selratia.Domain.Constants.MeasurementClassification.Undefined);
        // The buckets may be null; the null-conditional accesses then pass null on to the target
        // and physical builders.
        var propertyTypeIdBuckets = CreateRequestedPropertyBuckets(identifier, colorQuality, target, physicalJobMeasurement);
        var assessmentTarget = CreateAssessmentTarget(
            colorQuality.Target,
            propertyTypeIdBuckets?.Target);
        var assessmentPhysical = CreateAssessmentPhysical(
            physicalJobMeasurement,
            colorantSet.GetAmountType().Enum,
            propertyTypeIdBuckets?.Sample);
        var assessmentSubstrate = CreateAssessmentSubstrate(colorQuality.Substrate);
        // The as-cast gives null for a job without predicted data, so the fallback on the next
        // line creates a new correction info instead.
        var existingCorrectionInfo = (assessmentJob as IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)?.Predicted.CorrectionInfo;
        var assessmentCorrectionInfo = existingCorrectionInfo ?? new AssessmentCorrectionInfo("");
        var assessmentPredicted = CreateAssessmentPredicted(
            predictedJobMeasurement,
            colorantSet.GetAmountType().Enum,
            assessmentCorrectionInfo);
        // Both evaluation sets are computed against the same target and properties, once for the
        // physical measurement and once for the predicted one.
        var assessmentPhysicalSampleEvaluations = assessmentSampleEvaluationFactory.Create(
            assessmentJob.Identifier,
            properties,
            assessmentTarget,
            assessmentPhysical.Measurement);
        var assessmentPredictedSampleEvaluations = assessmentSampleEvaluationFactory.Create(
            assessmentJob.Identifier,
            properties,
            assessmentTarget,
            assessmentPredicted.Measurement);
        // Any previous status is dropped and replaced with a new default status.
        var status = new AssessmentStatus();
        var refreshedJob = new AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(
            identifier,
            properties,
            assessmentTarget,
            assessmentPhysical,
            assessmentPhysicalSampleEvaluations,
            assessmentSubstrate,
            assessmentPredicted,
            assessmentPredictedSampleEvaluations,
            status);
        return refreshedJob;
    }

    /// <summary>
    /// Used when no correction can be computed: the physical sample is turned into a standard. For
    /// ForcedColorant it also gets a batch formulation, and it always ends up flagged as not
    /// correctable.
    /// </summary>
    private Selratia.Domain.DbEntities.SampleAggregate.Sample GetSampleForCorrectionWithNoCorrection(IAssessmentIdentifier identifier, IAssessmentCorrectionOptions assessmentCorrectionOptions, JobSequence jobSequence, Selratia.Domain.DbEntities.ColorantSetAggregate.ColorantSet colorantSet)
    {
        logger.Info("No correction available. Using physical sample directly.");
        // Single throws unless exactly one Physical measurement in the sequence carries the sample
        // ID as its name.
        var measurement = jobSequence.Measurements.Single(x =>
            x.Name == identifier.SampleId
            && x.Classification == Selratia.Domain.Constants.MeasurementClassification.Physical);
        var sample = sampleFactory.Create(measurement, colorantSet.GetAmountType().Enum);
        var standard = standardFactory.Create(sample);
        if (assessmentCorrectionOptions.BatchCorrectionTypeEnum == Domain.Enums.BatchCorrectionTypeEnum.ForcedColorant)
        {
            // The ordering matters: solids are calculated on the standard first, then the batch
            // with every amount forced to the target amount, and finally the batch addition from
            // the sample.
            var formulation = formulationService.CreatePartialFormulation(colorantSet, Selratia.Produce.Cq.Integration.Mappers.ResultMapper.ToCoatingTypeEnum(measurement.MeasurementRecipe.CalculationParameters.CoatingTypeEnum));
            var formulationParameters =
                Selratia.Produce.Cq.Integration.Mappers.SampleMapper.ToFormulationParameters(measurement.MeasurementRecipe.FormulationParameters);
            var volumetric = measurement.MeasurementRecipe.CalculationParameters.Volumetric;
            formulationService.CalculateSolids(formulation, [standard], formulationParameters, volumetric);
            var batchFormulationParameters = formulationParametersFactory.Create(formulationParameters);
            // When no target amount is given, NaN is passed to SetAllAmounts.
            var correctionAmount = assessmentCorrectionOptions.TargetAmount ?? double.NaN;
            batchFormulationParameters.SetAllAmounts(correctionAmount);
            formulationService.CalculateBatch(formulation, standard, batchFormulationParameters, volumetric);
            formulationService.CalculateBatchAddition(formulation, sample, standard, batchFormulationParameters);
        }

        // Warnings are read from the standard, edited and written back in serialized form. The
        // delta-E limit warning is replaced by a correction-not-possible warning.
        var batchWarnings = standard.GetSeWarnings();
        batchWarnings.Delete("CannotReachDeltaELimitWarning");
        batchWarnings.Put("COMBINATORICS_WARNING_1_CORRECTION_NOT_POSSIBLE", Localization.Abstractions.LiteralsResx.WARNING, Localization.Abstractions.LiteralsResx.CORRECTION_NOT_POSSIBLE);
        standard.SeWarning = batchWarnings.ToSerialString();

        return standard;
    }

    /// <summary>
    /// Returns both the updated entity and the job built from it, so the caller can keep working
    /// with the entity without loading it again.
    /// </summary>
    private async Task<(ColorQuality NewJob, IAssessmentJobBase NewAssessmentJob)> AddTargetInternalAsync(
        ColorQuality preloadedColorQuality,
        IAssessmentJobBase jobStarter,
        IAssessmentRequest request,
        IAssessmentTarget target,
        CancellationToken ct = default)
    {
        var colorQuality = await AddJobTargetAndSubstrateInColorQualityAsync(
            preloadedColorQuality,
            jobStarter, request,
            target, ct);

        // The job is built for the target ID from the request, not one taken from the job starter.
        var assessmentJob = await ToAssessmentAsync(jobStarter.Identifier, request.Target.Id, colorQuality, ct);

        return (colorQuality, assessmentJob);
    }

    private IReadOnlyCollection<IAssessmentLimitTemplate> CreateLimitTemplates(ColorQuality job)
    {
        return CreateLimitTemplates(job.Settings.LimitTemplate);
    }

    /// <summary>
    /// Each template value becomes one limit template carrying its index and color, in the same
    /// order.
    /// </summary>
    private IReadOnlyCollection<IAssessmentLimitTemplate> CreateLimitTemplates(JobLimitTemplate settingsLimitTemplate)
    {
        var limitTemplates = settingsLimitTemplate.TemplateValues
            .Select(i => new AssessmentLimitTemplate(i.Index, i.Color))
            .ToList();
        return limitTemplates;
    }

    /// <summary>
    /// Stores the physical sample as a new sequence in the entity, then rebuilds the job. A job
    /// that also has predicted data is cut down to target and physical only.
    /// </summary>
    public async Task<IAssessmentJobWithTargetAndPhysical> AddPhysicalInternalAsync(
        IAssessmentJobBase assessmentJobWithTarget,
        IAssessmentPhysical physical,
        CancellationToken ct = default)
    {
        var colorQuality = await AddSequenceInColorQualityAsync(assessmentJobWithTarget, physical, ct);
        var assessmentJob = await ToAssessmentAsync(assessmentJobWithTarget.Identifier, assessmentJobWithTarget.Properties.TargetId, colorQuality, ct);
        // Substrate, predicted measurement and predicted evaluations are left out of the returned
        // job. Identifier, properties, target, physical part, physical evaluations and status are
        // kept.
        if (assessmentJob is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithPredicted)
        {
            var assessmentJobWithPhysical = new AssessmentJobWithTargetAndPhysical(
                assessmentJobWithPredicted.Identifier,
                assessmentJobWithPredicted.Properties,
                assessmentJobWithPredicted.Target,
                assessmentJobWithPredicted.Physical,
                assessmentJobWithPredicted.PhysicalEvaluations,
                assessmentJobWithPredicted.Status);
            return assessmentJobWithPhysical;
        }

        if (assessmentJob is IAssessmentJobWithTargetAndPhysical previousPhysicalJob)
        {
            return previousPhysicalJob;
        }

        // Any other job shape is logged with its identifier and then fails with a generic
        // exception.
        logger.ErrorFormat("The job '{0}' is not of the expected internal type.", assessmentJobWithTarget.Identifier.ToDisplayString());
        throw new Exception("Assessment creation error.");
    }

    /// <summary>
    /// Returns a new default status, the same value RefreshInternalAsync creates inline.
    /// </summary>
    private static AssessmentStatus CreateStatus()
    {
        return new AssessmentStatus();
    }
}
