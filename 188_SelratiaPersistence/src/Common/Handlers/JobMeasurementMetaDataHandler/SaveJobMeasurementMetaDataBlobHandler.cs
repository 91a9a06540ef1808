/*
 * Writes the MetaData of each job measurement metadata entity into its JobMeasurementMetaDataBlob
 * by serializing it into a compressing stream; the load-side blob handler reverses this.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementMetaDataHandler
{
    public class SaveJobMeasurementMetaDataBlobHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobMeasurementMetaData
    {
        private readonly ISerializationService serializationService;
        private readonly IStreamCompressor streamCompressor;

        public SaveJobMeasurementMetaDataBlobHandler(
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
                // Every entity's blob is overwritten, with no null check on MetaData. Compress
                // supplies the stream to the callback, and its return value becomes the blob.
                jobMeasurementMetaData.JobMeasurementMetaDataBlob = streamCompressor.Compress(stream =>
                {
                    // Same BlobDeblobEntity context that the load handler reads with.
                    serializationService.Serialize(jobMeasurementMetaData.MetaData, stream, SerializationContext.BlobDeblobEntity);
                });
            }
        }
    }
}
