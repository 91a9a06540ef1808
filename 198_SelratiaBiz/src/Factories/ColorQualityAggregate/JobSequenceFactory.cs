/*
 * Builds JobSequence entities from classic samples, from existing or abstract sequences, or from
 * artificial sample colours, and fills recipes into correction sequences. Each CreateSequence and
 * CreateArtificial path first turns its input into a flat list of JobMeasurement objects, through
 * the measurement factory or the abstract sequence factory. It then ends in the list-taking
 * CreateSequence overload, which creates the entity, stamps the current user and hands the
 * measurements, job type, condition and metadata to the abstract sequence factory. Clone takes a
 * separate route: it copies the abstract sequence's data and adds measurements one at a time.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Sample;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobSequenceFactory : EntityFactoryBase<JobSequence>, IJobSequenceFactory
{
    /// <summary>
    /// Used only to warn when no recipe is found for a measurement in
    /// CopyRecipeFromPreviousSequenceOrTarget.
    /// </summary>
    private readonly IColibriLoggerSingleton log;

    private readonly IJobMeasurementFactory jobMeasurementFactory;
    /// <summary>
    /// Does most of the work: copying measurements, building artificial ones, and filling
    /// measurements and metadata into a new sequence.
    /// </summary>
    private readonly IAbstractJobSequenceFactory abstractJobSequenceFactory;
    private readonly IJobMeasurementRecipeFactory jobMeasurementRecipeFactory;
    /// <summary>
    /// Supplies the claims principal whose user id and oid are stamped on every sequence built
    /// here, including clones.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

    public JobSequenceFactory(
        IJobMeasurementFactory jobMeasurementFactory,
        IColibriLoggerSingleton log,
        IAbstractJobSequenceFactory abstractJobSequenceFactory,
        IJobMeasurementRecipeFactory jobMeasurementRecipeFactory,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.log = log;
        this.abstractJobSequenceFactory = abstractJobSequenceFactory;
        this.jobMeasurementRecipeFactory = jobMeasurementRecipeFactory;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
    }

    public JobSequence CreateSequence(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData,
        IList<CQSample> samples, JobCondition condition)
    {
        // Measurements keep sample order, so two samples yielding 3 and 2 measurements give 5
        // entries, the first sample's 3 first; an empty sample list passes an empty list on.
        List<JobMeasurement> jobMeasurements = [];
        foreach (CQSample sample in samples)
        {
            List<JobMeasurement> newJobMeasurements =
                this.jobMeasurementFactory.CreateFromClassicSample(sample, condition, jobTypeEnum);
            jobMeasurements.AddRange(newJobMeasurements);
        }

        return this.CreateSequence(jobTypeEnum, metaData, jobMeasurements, condition);
    }

    /// <summary>
    /// Makes one new sequence per input sequence, in input order, all sharing the given job type,
    /// metadata and condition; an empty input returns an empty list.
    /// </summary>
    public List<JobSequence> CreateSequences(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData,
        IList<JobSequence> jobSequences, JobCondition condition,
        IReadOnlyCollection<JobCondition> allConditions)
    {
        List<JobSequence> sequences = [];

        foreach (JobSequence jobSequence in jobSequences)
        {
            // Each JobSequence goes through the AbstractJobSequence overload, so its measurements
            // are copied for the given condition rather than reused.
            var clone = this.CreateSequence(jobTypeEnum, metaData, jobSequence, condition, allConditions);
            sequences.Add(clone);
        }

        return sequences;
    }

    public JobSequence CreateSequence(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData,
        AbstractJobSequence abstractJobSequence, JobCondition condition, IReadOnlyCollection<JobCondition> allConditions,
        MeasurementClassification? newClassification = null)
    {
        NullCheck(abstractJobSequence, nameof(abstractJobSequence));
        // newClassification is passed straight through to the measurement copy; when null, the
        // copy gets no new classification.
        List<JobMeasurement> jobMeasurements = abstractJobSequenceFactory.CopyJobMeasurements(abstractJobSequence,
            condition, allConditions, newClassification);
        return this.CreateSequence(jobTypeEnum, metaData, jobMeasurements, condition);
    }

    /// <summary>
    /// Common end point for all creation paths: the state defaults to Undefined, the memo starts empty,
    /// and the current user is stamped before measurements and metadata are set.
    /// </summary>
    public JobSequence CreateSequence(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData,
        IList<JobMeasurement> jobMeasurements, IFactsCondition colorCondition,
        JobStatusTypeEnum jobStatusType = JobStatusTypeEnum.Undefined)
    {
        // Create comes from EntityFactoryBase; State and Memo are set explicitly so a new sequence
        // never starts with a null memo.
        JobSequence jobSequence = Create();
        jobSequence.State = jobStatusType;
        jobSequence.Memo = string.Empty;

        // The user is stamped before measurements are set, so it is already on the entity while
        // SetMeasurementsAndMetaData runs.
        var claimsPrincipal = this.colibriClaimsPrincipalProvider.ClaimsPrincipal;
        jobSequence.ColibriUser = claimsPrincipal.UserId();
        jobSequence.ColibriUserOid = claimsPrincipal.UserOid();
    
        abstractJobSequenceFactory.SetMeasurementsAndMetaData(jobSequence, jobMeasurements, jobTypeEnum,
            colorCondition, metaData);
        return jobSequence;
    }


    /// <summary>
    /// Creates sequence for an artificial sample
    /// </summary>
    public JobSequence CreateArtificial(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData,
        IColorCoordLabCh sampleColor, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition,
        double? thicknessInMm)
    {
        // Wraps the single colour in a one-element list so both overloads share one path.
        return CreateArtificial(jobTypeEnum, metaData, [sampleColor], spectrumFormat, colorCondition, thicknessInMm);
    }


    public JobSequence CreateArtificial(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData,
        IList<IColorCoordLabCh> sampleColors, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition,
        double? thicknessInMm)
    {
        // The colour condition serves both to build the artificial measurements and, below, as the
        // sequence's condition.
        IList<JobMeasurement> measures = abstractJobSequenceFactory.CreateArtificial(sampleColors, spectrumFormat,
            colorCondition, thicknessInMm);
        
        return CreateSequence(jobTypeEnum, metaData, measures, colorCondition);
    }



    public void CopyMetaDataFromTarget(JobTarget jobTarget, JobSequence jobSequence)
    {
        abstractJobSequenceFactory.CopyMetaDataFromTarget(jobTarget, jobSequence);
    }

    /// <summary>
    /// Recipes are matched by measurement Id and searched in this order: predicted measurement in
    /// the previous sequence, then measured one in the previous sequence, then the target. The
    /// first non-null recipe is used, and a new recipe is built from it by the recipe factory.
    /// </summary>
    public void CopyRecipeFromPreviousSequenceOrTarget(JobType jobType, JobTarget target, JobSequence previousSequence, JobSequence newSequence)
    {
        // Non-correction job types leave newSequence untouched.
        if (jobType.IsCorrection == false)
        {
            return;
        }

        NullCheck(jobType, nameof(jobType));
        NullCheck(target, nameof(target));
        NullCheck(newSequence, nameof(newSequence));
     

        foreach(var measurement in newSequence.Measurements)
        {
            int measurementId = measurement.Id;
            // previousSequence may be null; the null-conditional chain then skips both
            // previous-sequence lookups and falls through to the target.
            var predictedInPreviousSeq = previousSequence?.GetPredictedById(measurementId);
            var fromPreviousPredicted = predictedInPreviousSeq?.MeasurementRecipe;
            if (fromPreviousPredicted != null)
            {
                measurement.SetJobMeasurementRecipe(this.jobMeasurementRecipeFactory.Create(fromPreviousPredicted));
                continue;
            }


            var copyFromPreviousMeasureed = previousSequence?.GetById(measurementId);
            var fromPreviousMeasured = copyFromPreviousMeasureed?.MeasurementRecipe;
            if (fromPreviousMeasured != null)
            {
                measurement.SetJobMeasurementRecipe(this.jobMeasurementRecipeFactory.Create(fromPreviousMeasured));
                continue;
            }

            // target is null-checked above, so only the looked-up measurement may be missing here.
            var copyFromTarget = target.GetById(measurementId);
            var fromTarget = copyFromTarget?.MeasurementRecipe;
            if (fromTarget != null)
            {
                measurement.SetJobMeasurementRecipe(this.jobMeasurementRecipeFactory.Create(fromTarget));
                continue;
            }

            // Measurements with no recipe anywhere keep whatever recipe they already had, and the
            // loop goes on.
            this.log.WarnFormat("Could not find a recipe object for target with ID '{0}'.", measurementId);
        }
    }


    /// <summary>
    /// Clones an abstract JobSequence to an actual JobSequence
    /// </summary>
    public JobSequence Clone(AbstractJobSequence abstractJobSequence, JobCondition condition,
        IReadOnlyCollection<JobCondition> allConditions,
        MeasurementClassification? newClassification = null)
    {
        Check.ArgumentNullCheck(abstractJobSequence, nameof(abstractJobSequence), nameof(Clone));

        // Unlike CreateSequence, State and Memo are not set here; they are left to SetData or to
        // the entity's defaults.
        JobSequence clone = Create();

        var claimsPrincipal = this.colibriClaimsPrincipalProvider.ClaimsPrincipal;
        clone.ColibriUser = claimsPrincipal.UserId();
        clone.ColibriUserOid = claimsPrincipal.UserOid();

        // Data is copied before the measurements are added, so the copied data is in place when
        // each AddMeasurement call runs.
        abstractJobSequenceFactory.SetData(abstractJobSequence, clone);

        IList<JobMeasurement> jobMeasurements = abstractJobSequenceFactory.CopyJobMeasurements(abstractJobSequence,
            condition, allConditions, newClassification);

        // Measurements are added one at a time with the condition rather than through
        // SetMeasurementsAndMetaData.
        foreach (JobMeasurement jobMeasurement in jobMeasurements)
        {
            clone.AddMeasurement(jobMeasurement, condition);
        }

        return clone;
    }
}
