using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Tracking;
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IAbstractSampleFactory
    {
        /// <summary>
        /// Each Copy fills an existing sample from a different source: a measurement, a substrate
        /// or another sample.
        /// </summary>
        void Copy(AbstractSample newSample, JobMeasurement jobMeasurement, AmountTypeEnum amountTypeEnum);
        void Copy(AbstractSample abstractSample, Substrate substrate, COLORIMETRY_SAMPLE_TYPE colorimetrySampleType);
        /// <summary>
        /// The first argument is filled and the second is read.
        /// </summary>
        void Copy(AbstractSample newSample, AbstractSample originalSample);

        /// <summary>
        /// Create a sample definition.
        /// - Used when reconstructing a sample, is should be possible to provide all the properties of an new sample.
        /// </summary>
        /// <param name="newSampleToBeSet">Target to set the properties.</param>
        /// <param name="sampleType">The type of sample to create.</param>
        /// <param name="myId">My Id of the sample</param>
        /// <param name="name">Name of the sample</param>
        /// <param name="memo">Memo of the sample</param>
        /// <param name="creationDate">Creation date of the sample</param>
        /// <param name="status">The state definition of a Color Quality <see cref="SampleLifeCycleStatus"/></param>
        /// <param name="measurements">A spectral measurement of the <see cref="Sample"/></param>
        /// <param name="contrast">The Ha value of the <see cref="Sample"/></param>
        void Set(
            AbstractSample newSampleToBeSet,
            SAMPLE_TYPE sampleType,
            string myId,
            string name,
            string memo,
            DateTime creationDate,
            DateTime? modificationDate,
            SampleLifeCycleStatus status,
            IList<Measurement> measurements,
            double? contrast,
            BlobSample blobSample,
            Dictionary<string, DomainCustomProperty> customProperties);

    }
}
