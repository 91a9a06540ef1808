/*
 * Assembles the save pipeline for job measurements of any JobMeasurement subtype from six handlers
 * covering spectra, measurement data, metadata, recipe, limit values and custom properties. The
 * constructor only forwards them to GenericSavePipeline in the listed order, and the handlers do
 * all the work.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler
{
    public class JobMeasurementSavePipeline<TEntity> : GenericSavePipeline<TEntity>
    where TEntity : JobMeasurement
    {
        /// <summary>
        /// Adding a save step means adding a parameter here and a matching argument in the base
        /// call.
        /// </summary>
        public JobMeasurementSavePipeline(
            SaveSpectrumHandler<TEntity> saveSpectrumHandler,
            SaveJobMeasurementDataHandler<TEntity> saveJobMeasurementDataHandler,
            SaveJobMeasurementMetaDataHandler<TEntity> saveJobMeasurementMetaDataHandler,
            SaveJobMeasurementRecipeHandler<TEntity> saveJobMeasurementRecipeHandler,
            SaveTargetJobMeasurementLimitValueHandler<TEntity> saveTargetJobMeasurementLimitValueHandler,
            SaveJobMeasurementPropertyHandler<TEntity> saveJobMeasurementPropertyHandler)
        :base (saveSpectrumHandler,
               saveJobMeasurementDataHandler,
               saveJobMeasurementMetaDataHandler,
               saveJobMeasurementRecipeHandler,
               saveTargetJobMeasurementLimitValueHandler,
               saveJobMeasurementPropertyHandler)
        {
        }
    }
}
