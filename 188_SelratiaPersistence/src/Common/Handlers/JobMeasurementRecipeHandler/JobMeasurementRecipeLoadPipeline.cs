/*
 * Builds the load pipeline for JobMeasurementRecipe entities by passing its one blob-loading
 * handler to the GenericLoadPipeline base.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementRecipeHandler;

public class JobMeasurementRecipeLoadPipeline<TEntity>(LoadJobMeasurementRecipeBlobHandler<TEntity> loadJobMeasurementRecipeBlobHandler)
    : GenericLoadPipeline<TEntity>(loadJobMeasurementRecipeBlobHandler) where TEntity : JobMeasurementRecipe;
