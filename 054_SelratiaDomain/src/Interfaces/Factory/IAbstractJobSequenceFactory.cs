/*
 * Factory operations on job sequences. It copies the measurements of a condition, with an optional
 * new classification, and copies data from one sequence to another. It creates artificial
 * measurements from target Lab/LCh colors, a spectrum format, an evaluation and an optional
 * thickness in millimetres. It also attaches measurements and metadata for a job type and copies
 * metadata from a job target.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using System.Collections.Generic;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IAbstractJobSequenceFactory
    {
        List<JobMeasurement> CopyJobMeasurements(AbstractJobSequence abstractJobSequence, JobCondition condition, IReadOnlyCollection<JobCondition> allConditions, MeasurementClassification? newClassification);

        void SetData(AbstractJobSequence source, AbstractJobSequence destination);

        IList<JobMeasurement> CreateArtificial(
            IList<IColorCoordLabCh> targetColors,
            ColorQualitySpectrumFormat spectrumFormat,
            IEvaluation colorCondition,
            double? thicknessInMm);

        void SetMeasurementsAndMetaData(
            AbstractJobSequence abstractJobSequence,
            IList<JobMeasurement> jobMeasurements,
            JobTypeEnum jobTypeEnum,
            IFactsCondition colorCondition,
            AbstractJobSequenceMetaData metaData);


        void CopyMetaDataFromTarget(JobTarget jobTarget, JobSequence jobSequence);
    }
}
