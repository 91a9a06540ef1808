/*
 * Converts the stored custom properties of each job measurement into domain properties through the
 * custom property type cache, one measurement at a time.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler
{
    public class LoadJobMeasurementPropertyHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobMeasurement
    {
        ICustomPropertyTypeCache customPropertyTypeCache;

        public LoadJobMeasurementPropertyHandler(ICustomPropertyTypeCache customPropertyTypeCache)
        {
            this.customPropertyTypeCache = customPropertyTypeCache;
        }

        protected override void DoWork(IList<TEntity> entities)
        {
            foreach (var jobMeasurement in entities)
            {
                if (jobMeasurement != null)
                {
                    // The asynchronous cache call runs on the thread pool and is blocked on, so
                    // measurements are handled sequentially. A failure surfaces from Wait as an
                    // AggregateException and stops the remaining ones. Null entries are skipped.
                    Task.Run(() => customPropertyTypeCache.PropertiesToDomainPropertiesAsync(jobMeasurement))
                        .Wait();
                }
            }
        }
    }
}
