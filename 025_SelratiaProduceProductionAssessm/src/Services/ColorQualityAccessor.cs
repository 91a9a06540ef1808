using System;
using System.Linq;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class ColorQualityAccessor : IColorQualityAccessor
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IJobSequenceFactory jobSequenceFactory;
    private readonly IColorQualityRepository colorQualityRepository;

    public ColorQualityAccessor(
        IColibriLoggerSingleton logger,
        IJobSequenceFactory jobSequenceFactory,
        IColorQualityRepository colorQualityRepository)
    {
        this.logger = logger;
        this.jobSequenceFactory = jobSequenceFactory;
        this.colorQualityRepository = colorQualityRepository;
    }

    public JobSequence AddNewJobSequence(ColorQuality colorQuality)
    {
        // The new sequence takes its job type, its metadata (the target's metadata read as
        // AbstractJobSequenceMetaData) and its default condition from the job, and starts with an
        // empty collection.
        var jobSequence = this.jobSequenceFactory.CreateSequence(colorQuality.JobTypeEnum, colorQuality.Target.GetMetaDataAs<AbstractJobSequenceMetaData>(), [], colorQuality.DefaultCondition, JobStatusTypeEnum.NotStarted);
        // The job adds the sequence itself and is given the repository to do so; the same instance
        // is returned to the caller.
        colorQuality.AddNewSequences(this.colorQualityRepository, [jobSequence]);
        return jobSequence;
    }

    public JobSequence? TryGetJobSequence(ColorQuality colorQuality, IAssessmentIdentifier identifier)
    {
        // Matches any measurement name, of any classification, against SampleId. SingleOrDefault
        // throws InvalidOperationException if two sequences both contain that name.
        return colorQuality.JobSequences.SingleOrDefault(x => x.Measurements.Any(y => y.Name == identifier.SampleId));
    }

    public JobSequence GetJobSequence(ColorQuality colorQuality, IAssessmentIdentifier identifier)
    {
        var assessment = this.TryGetJobSequence(colorQuality, identifier);
        if (assessment == null)
        {
            this.logger.ErrorFormat("Could not find a job sequence with sampleId '{0}' in job with batchId '{1}'.", identifier.SampleId, identifier.BatchId);
            throw new NotFoundException(identifier.SampleId);
        }

        return assessment;
    }

    public JobMeasurement GetPhysicalSampleJobMeasurement(JobSequence currentJobSequence, IAssessmentIdentifier identifier)
    {
        // Only a Physical measurement named exactly like the sample id counts as the sample here.
        var sampleJobMeasurement = TryGetJobMeasurement(currentJobSequence, identifier.SampleId, MeasurementClassificationType.Physical);
        if (sampleJobMeasurement == null)
        {
            this.logger.ErrorFormat("Could not find a sample job measurement with sampleId '{0}' in job with batchId '{1}'.", identifier.SampleId, identifier.BatchId);
            throw new NotFoundException(identifier.SampleId);
        }

        return sampleJobMeasurement;
    }

    public JobMeasurement GetTargetJobMeasurement(ColorQuality colorQuality, JobMeasurement? sampleJobMeasurement, IAssessmentIdentifier identifier)
    {
        // The target is matched by the sample measurement's Id, not by its name. If
        // sampleJobMeasurement is null, the lifted comparison is false for every target, so this
        // path always ends in NotFoundException.
        var colorChecker = colorQuality.Target.Measurements.SingleOrDefault(x => x.Id == sampleJobMeasurement?.Id);
        if (colorChecker == null)
        {
            this.logger.ErrorFormat("Could not find a target job measurement with Id '{0}' in job with batchId '{1}'.", sampleJobMeasurement?.Id, identifier.BatchId);
            throw new NotFoundException(sampleJobMeasurement?.Id.ToString());
        }

        return colorChecker;
    }

    public JobMeasurement? FindTargetMeasurementOrDefault(ColorQuality colorQuality, string targetId)
    {
        var colorChecker = this.FindJobMeasurementByTargetId(colorQuality, targetId);

        if (colorChecker == null)
        {
            // The single-target fallback applies only when there is exactly one target
            // measurement; with zero or several, ambiguity yields null.
            if (colorQuality.Target.Measurements.Count != 1)
            {
                return null;
            }

            this.logger.DebugFormat("No target by Business ID '{0}' found. Taking single target.", targetId);
            colorChecker = colorQuality.Target.Measurements.SingleOrDefault();
        }

        return colorChecker;
    }

    public JobMeasurement? FindJobMeasurementByTargetId(ColorQuality colorQualityJob, string targetId)
    {
        // An empty targetId with exactly one target returns that target. In every other case the
        // search falls through to the name match below, using the empty or null id as the name.
        if (string.IsNullOrEmpty(targetId))
        {
            if (colorQualityJob.Target?.Measurements?.Count == 1)
            {
                this.logger.Debug("No target ID defined, but already one target existing. Take this one.");
                return colorQualityJob.Target?.Measurements.SingleOrDefault();
            }
        }

        // A null Target or Measurements gives null here, so the search moves on to the sequences
        // instead of failing.
        var colorChecker = colorQualityJob.Target?.Measurements?.SingleOrDefault(i => i.Name == targetId);
        if (colorChecker != null)
        {
            this.logger.DebugFormat("Found target with ID '{0}'.", targetId);
            return colorChecker;
        }

        // Sequences are searched in order for a Physical measurement named targetId, and the first
        // sequence that has one wins. A sequence holding two such measurements makes
        // SingleOrDefault throw.
        foreach (var member in colorQualityJob.JobSequences)
        {
            var result = TryGetJobMeasurement(member, targetId, MeasurementClassificationType.Physical);
            if (result != null)
            {
                return result;
            }
        }

        return null;
    }

    public JobMeasurement[] GetMeasurements(JobSequence? currentJobSequence, MeasurementClassification classification)
    {
        // A null sequence yields null here; the next line turns that into an empty array, so
        // callers never receive null.
        var measurements = currentJobSequence?.Measurements.Where(x => x.Classification == classification).ToArray();
        measurements ??= [];
        return measurements;
    }

    public JobMeasurementRecipe GetJobMeasurementRecipe(JobMeasurement sampleJobMeasurement, IAssessmentIdentifier identifier)
    {
        var recipe = sampleJobMeasurement.MeasurementRecipe;
        if (recipe == null)
        {
            // A plain Exception is thrown here, not NotFoundException, so handlers that catch
            // NotFoundException do not see it.
            throw new Exception("No recipe data on assessment '" + identifier.ToDisplayString() + "'.");
        }

        return recipe;
    }

    public void DeleteMeasurements(JobSequence currentJobSequence, JobMeasurement[] measurementsToDelete)
    {
        // The count logged is the number of measurements passed in, whatever their classification.
        this.logger.DebugFormat("Removing '{0}' predictions.", measurementsToDelete.Length);
        foreach (var prediction in measurementsToDelete)
        {
            currentJobSequence.Measurements.DeleteItem(prediction);
        }
    }

    public JobMeasurement? TryGetPredicted(ColorQuality job, IAssessmentIdentifier identifier)
    {
        return this.TryGetJobMeasurement(job, identifier, MeasurementClassificationType.Predicted);
    }

    public JobMeasurement? TryGetPhysical(ColorQuality job, IAssessmentIdentifier identifier)
    {
        return this.TryGetJobMeasurement(job, identifier, MeasurementClassificationType.Physical);
    }

    public JobMeasurement? TryGetSubstrate(ColorQuality job)
    {
        // A substrate measurement is returned only for correction job types; other types get null
        // even when a substrate exists.
        if (!job.JobType.IsCorrection)
        {
            return null;
        }

        if (job.Substrate == null)
        {
            return null;
        }

        return job.Substrate.Measurement;
    }

    /// <summary>
    /// Two-step lookup: the sample's sequence first, then its physical measurement. A predicted
    /// measurement is reached only through the physical one.
    /// </summary>
    private JobMeasurement? TryGetJobMeasurement(ColorQuality job, IAssessmentIdentifier identifier, MeasurementClassificationType classificationType)
    {
        var foundSequenceSample = this.TryGetJobSequence(job, identifier);

        if (foundSequenceSample == null)
        {
            this.logger.DebugFormat("Could not find sequence for sampleID '{0}' on job '{1}' ({2}).", identifier.SampleId, job.Name, job.Oid);
            return null;
        }

        // The physical sample is looked up for every classification, because a predicted
        // measurement is located by the physical one's Id.
        var sampleMeasurement = TryGetJobMeasurement(foundSequenceSample, identifier.SampleId, MeasurementClassificationType.Physical);
        if (sampleMeasurement == null)
        {
            this.logger.DebugFormat("Could not find JobMeasurement for sampleID '{0}' on job '{1}' ({2}).", identifier.SampleId, job.Name, job.Oid);
            return null;
        }

        // Any classification other than Predicted returns the physical measurement itself.
        if (classificationType != MeasurementClassificationType.Predicted)
        {
            return sampleMeasurement;
        }

        // Example: the physical measurement named "S1" has Id 7, so the result is the Predicted
        // measurement with Id 7 in the same sequence.
        var predictedSample = TryGetJobMeasurement(foundSequenceSample, sampleMeasurement.Id, MeasurementClassificationType.Predicted);
        if (predictedSample == null)
        {
            this.logger.DebugFormat("Could not find predicted job measurement for assessment '{0}' on job '{1}' ({2}).", identifier.ToDisplayString(), job.Name, job.Oid);
            return null;
        }

        return predictedSample;
    }

    /// <summary>
    /// Name-based overload, used for sample ids and target ids. More than one match with the same
    /// name and classification throws.
    /// </summary>
    private static JobMeasurement? TryGetJobMeasurement(JobSequence foundSequenceSample, string name, MeasurementClassificationType classification)
    {
        return foundSequenceSample.Measurements.SingleOrDefault(m => m.Name == name && m.ClassificationType == classification);
    }

    /// <summary>
    /// Id-based overload. It pairs a predicted measurement with its physical sample through the
    /// shared Id.
    /// </summary>
    private static JobMeasurement? TryGetJobMeasurement(JobSequence foundSequenceSample, int id, MeasurementClassificationType classification)
    {
        return foundSequenceSample.Measurements.SingleOrDefault(m => m.Id == id && m.ClassificationType == classification);
    }
}
