/*
 * Collects the MeasurementRecipe of each job measurement and hands them as one list to a nested
 * recipe load pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler
{
    public class LoadJobMeasurementRecipeHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobMeasurement
    {
        private readonly ILoadPipeline<JobMeasurementRecipe> loadHandler;

        public LoadJobMeasurementRecipeHandler(ILoadPipeline<JobMeasurementRecipe> loadHandler)
        {
            this.loadHandler = loadHandler;
        }

        protected override void DoWork(IList<TEntity> entities)
        {
            var recipeList = new List<JobMeasurementRecipe>();

            foreach (var jobMeasurement in entities)
            {
                // Measurements without a recipe are left out of the list.
                if (jobMeasurement.MeasurementRecipe != null)
                {
                    recipeList.Add(jobMeasurement.MeasurementRecipe);
                }
            }

            // One batch call per DoWork, made even when the list is empty.
            loadHandler.Process(recipeList);
        }
    }
}
