/*
 * Loads the metadata children of a batch of job measurements by filtering out missing ones and
 * passing the rest to a nested metadata load pipeline in a single call.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler
{
    public class LoadJobMeasurementMetaDataHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobMeasurement
    {
        private readonly ILoadPipeline<JobMeasurementMetaData> loadHandler;

        public LoadJobMeasurementMetaDataHandler(ILoadPipeline<JobMeasurementMetaData> loadHandler)
        {
            this.loadHandler = loadHandler;
        }

        protected override void DoWork(IList<TEntity> entities)
        {
            // Null metadata is filtered out and the result is materialized with ToList first, so a
            // batch with no metadata still passes an empty list.
            loadHandler.Process(entities.Where(i => i.JobMeasurementMetaData != null)
                .Select(i => i.JobMeasurementMetaData).ToList());
        }
    }
}
