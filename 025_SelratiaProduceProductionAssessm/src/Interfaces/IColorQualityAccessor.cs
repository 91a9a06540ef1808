/*
 * Declares the accessor for reading and changing the job sequences and measurements held in a
 * ColorQuality job. Calls chain through the objects they return. A JobSequence from
 * AddNewJobSequence or GetJobSequence is passed to GetPhysicalSampleJobMeasurement,
 * GetMeasurements and DeleteMeasurements. The sample JobMeasurement found there is then passed to
 * GetTargetJobMeasurement and GetJobMeasurementRecipe.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    public interface IColorQualityAccessor
    {
        JobSequence AddNewJobSequence(ColorQuality colorQuality);
        JobSequence TryGetJobSequence(ColorQuality colorQuality, IAssessmentIdentifier identifier);
        JobSequence GetJobSequence(ColorQuality colorQuality, IAssessmentIdentifier identifier);
        JobMeasurement GetPhysicalSampleJobMeasurement(JobSequence currentJobSequence, IAssessmentIdentifier identifier);
        /// <summary>
        /// The sample measurement is a required argument, so the physical sample measurement has to
        /// be resolved before the target one.
        /// </summary>
        JobMeasurement GetTargetJobMeasurement(ColorQuality colorQuality, JobMeasurement sampleJobMeasurement, IAssessmentIdentifier identifier);
        JobMeasurement FindTargetMeasurementOrDefault(ColorQuality colorQuality, string targetId);
        JobMeasurement FindJobMeasurementByTargetId(ColorQuality colorQualityJob, string targetId);
        /// <summary>
        /// The classification argument selects which of the sequence's measurements come back in
        /// the array.
        /// </summary>
        JobMeasurement[] GetMeasurements(JobSequence currentJobSequence, MeasurementClassification classification);
        JobMeasurementRecipe GetJobMeasurementRecipe(JobMeasurement sampleJobMeasurement, IAssessmentIdentifier identifier);
        void DeleteMeasurements(JobSequence currentJobSequence, JobMeasurement[] measurementsToDelete);
        JobMeasurement TryGetPredicted(ColorQuality job, IAssessmentIdentifier identifier);
        JobMeasurement TryGetPhysical(ColorQuality job, IAssessmentIdentifier identifier);
        JobMeasurement TryGetSubstrate(ColorQuality job);
    }
}
