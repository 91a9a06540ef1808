/*
 * Builds the save pipeline for job measurement metadata from its single blob handler, which
 * serializes and compresses MetaData into the stored blob.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementMetaDataHandler
{
    public class JobMeasurementMetaDataSavePipeline<TEntity> : GenericSavePipeline<TEntity>
    where TEntity : JobMeasurementMetaData
    {
        public JobMeasurementMetaDataSavePipeline(SaveJobMeasurementMetaDataBlobHandler<TEntity> saveJobMeasurementMetaDataBlobHandler)
            :base (saveJobMeasurementMetaDataBlobHandler)
        {
        }
    }
}
