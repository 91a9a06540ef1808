/*
 * Builds the load pipeline for job conditions from the limit-value and limit-extension handlers,
 * which rebuild each job limit's blob-stored parts when the conditions are loaded.
 */
namespace Selratia.Persistence.Common.Handlers.JobCondition;

using Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobConditionLoadPipeline<TEntity> : GenericLoadPipeline<TEntity> where TEntity : Domain.DbEntities.ColorQualityAggregate.JobCondition
{
  public JobConditionLoadPipeline(LoadJobLimitValueHandler<TEntity> loadJobLimitValueHandler, LoadJobLimitExtensionHandler<TEntity> loadJobLimitExtensionHandler) : base(loadJobLimitValueHandler, loadJobLimitExtensionHandler)
  { }
}
