/*
 * Gathers the JobMeasurementData child of each job measurement and loads them all through a nested
 * load pipeline in one batch call.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler
{
    public class LoadJobMeasurementDataHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobMeasurement
    {
        /// <summary>
        /// Nested pipeline for the child entities; it receives the collected list.
        /// </summary>
        private readonly ILoadPipeline<JobMeasurementData> loadHandler;

        public LoadJobMeasurementDataHandler(ILoadPipeline<JobMeasurementData> loadHandler)
        {
            this.loadHandler = loadHandler;
        }

        protected override void DoWork(IList<TEntity> entities)
        {
            var jobMeasurementDataList = new List<JobMeasurementData>();

            foreach (var jobMeasurement in entities)
            {
                // Measurements without data are skipped, so the list can be shorter than the
                // input, or empty.
                if (jobMeasurement.JobMeasurementData != null)
                {
                    jobMeasurementDataList.Add(jobMeasurement.JobMeasurementData);
                }
            }

            // Called once per batch even when empty; for example, three measurements of which one
            // has data yield a one-element list.
            loadHandler.Process(jobMeasurementDataList);
        }
    }
}
