/*
 * Restores the MetaData object of each job measurement metadata entity from its stored blob. The
 * blob is decompressed into a stream and deserialized as AbstractJobMeasurementMetaData. This
 * reverses the save-side blob handler, which uses the same serialization context.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementMetaDataHandler
{
    public class LoadJobMeasurementMetaDataBlobHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobMeasurementMetaData
    {
        private readonly ISerializationService serializationService;
        private readonly IStreamCompressor streamCompressor;

        public LoadJobMeasurementMetaDataBlobHandler(
            ISerializationService serializationService,
            IStreamCompressor streamCompressor)
        {
            this.serializationService = serializationService;
            this.streamCompressor = streamCompressor;
        }

        protected override void DoWork(IList<TEntity> jobMeasurementMetaDatas)
        {
            foreach (var jobMeasurementMetaData in jobMeasurementMetaDatas)
            {
                // Null, empty or whitespace-only blobs are skipped, leaving MetaData as it was.
                if (!string.IsNullOrWhiteSpace(jobMeasurementMetaData.JobMeasurementMetaDataBlob))
                {
                    var stream = streamCompressor.DeCompressIntoStream(jobMeasurementMetaData.JobMeasurementMetaDataBlob);
                    // Uses the same BlobDeblobEntity context as the save handler that wrote the
                    // blob.
                    jobMeasurementMetaData.MetaData = serializationService.Deserialize<AbstractJobMeasurementMetaData>(stream, SerializationContext.BlobDeblobEntity);
                }
            }
        }
    }
}
