/*
 * Builds the load pipeline for job measurement metadata from its single blob handler, which turns
 * the stored compressed blob back into the MetaData object.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementMetaDataHandler
{
    public class JobMeasurementMetaDataLoadPipeline<TEntity> : GenericLoadPipeline<TEntity>
    where TEntity : JobMeasurementMetaData
    {
        public JobMeasurementMetaDataLoadPipeline(LoadJobMeasurementMetaDataBlobHandler<TEntity> loadJobMeasurementMetaDataBlobHandler)
        :base (loadJobMeasurementMetaDataBlobHandler)
        {
        }
    }
}
