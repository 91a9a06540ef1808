/*
 * Collects the measurement recipe of each job measurement, skipping those without one, and saves
 * them together through the JobMeasurementRecipe save pipeline.
 */
namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler;

using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

public class SaveJobMeasurementRecipeHandler<TEntity> : GenericHandler<TEntity> where TEntity : JobMeasurement
{
  private readonly ISavePipeline<JobMeasurementRecipe> saveHandler;

  public SaveJobMeasurementRecipeHandler(ISavePipeline<JobMeasurementRecipe> saveHandler)
  {
    this.saveHandler = saveHandler;
  }

  protected override void DoWork(IList<TEntity> entities)
  {
    IList<JobMeasurementRecipe> jobMeasurementRecipes = new List<JobMeasurementRecipe>();
    foreach (TEntity entity in entities)
    {
      if (entity.MeasurementRecipe is not null)
      {
        jobMeasurementRecipes.Add(entity.MeasurementRecipe);
      }
    }
    // There is one call per batch, made even with an empty list when no entity has a recipe.
    saveHandler.Process(jobMeasurementRecipes);
  }
}
