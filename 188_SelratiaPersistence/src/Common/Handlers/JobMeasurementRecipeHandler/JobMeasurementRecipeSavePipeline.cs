/*
 * Builds the save pipeline for JobMeasurementRecipe entities by passing its one blob-saving
 * handler to the GenericSavePipeline base.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementRecipeHandler;

public class JobMeasurementRecipeSavePipeline<TEntity>(SaveJobMeasurementRecipeBlobHandler<TEntity> saveJobMeasurementRecipeBlobHandler)
    : GenericSavePipeline<TEntity>(saveJobMeasurementRecipeBlobHandler) where TEntity : JobMeasurementRecipe;
