/*
 * Assembles the load pipeline for job measurements of any JobMeasurement subtype from six handlers
 * covering spectra, measurement data, metadata, recipe, limit values and custom properties. The
 * constructor only forwards them to GenericLoadPipeline in the listed order, and the handlers do
 * all the work.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler
{
    public class JobMeasurementLoadPipeline<TEntity> : GenericLoadPipeline<TEntity>
    where TEntity : JobMeasurement
    {
        /// <summary>
        /// Adding a load step means adding a parameter here and a matching argument in the base
        /// call.
        /// </summary>
        public JobMeasurementLoadPipeline(
            LoadSpectrumHandler<TEntity> loadSpectrumHandler,
            LoadJobMeasurementDataHandler<TEntity> loadJobMeasurementDataHandler,
            LoadJobMeasurementMetaDataHandler<TEntity> loadJobMeasurementMetaDataHandler,
            LoadJobMeasurementRecipeHandler<TEntity> loadJobMeasurementRecipeHandler,
            LoadTargetJobMeasurementLimitValueHandler<TEntity> loadTargetJobMeasurementLimitValueHandler,
            LoadJobMeasurementPropertyHandler<TEntity> loadJobMeasurementPropertyHandler)
        :base (loadSpectrumHandler,
               loadJobMeasurementDataHandler,
               loadJobMeasurementMetaDataHandler,
               loadJobMeasurementRecipeHandler,
               loadTargetJobMeasurementLimitValueHandler,
               loadJobMeasurementPropertyHandler)
        {
        }
    }
}
