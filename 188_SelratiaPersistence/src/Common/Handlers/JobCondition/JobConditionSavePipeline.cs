/*
 * Builds the save pipeline for job conditions from the limit-value and limit-extension save
 * handlers, which turn each job limit's value collection and extension object back into blob
 * strings.
 */
namespace Selratia.Persistence.Common.Handlers.JobCondition;

using Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobConditionSavePipeline<TEntity> : GenericSavePipeline<TEntity> where TEntity : Domain.DbEntities.ColorQualityAggregate.JobCondition
{
  public JobConditionSavePipeline(SaveJobLimitValueHandler<TEntity> saveJobLimitValueHandler, SaveJobLimitExtensionHandler<TEntity> saveJobLimitExtensionHandler) : base(saveJobLimitValueHandler, saveJobLimitExtensionHandler)
  { }
}
