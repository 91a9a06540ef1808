/*
 * Serializes each job limit's additional limit values into the uncompressed blob string that
 * LoadJobLimitValueHandler reads back, for every limit of every job condition passed in.
 */
namespace Selratia.Persistence.Common.Handlers.JobCondition;

using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

public class SaveJobLimitValueHandler<TEntity> : GenericHandler<TEntity> where TEntity : Domain.DbEntities.ColorQualityAggregate.JobCondition
{
  #region Members

  private readonly ISerializationService serializationService;

  #endregion

  #region Methods

  public SaveJobLimitValueHandler(ISerializationService serializationService)
  {
    this.serializationService = serializationService;
  }

  #endregion

  #region Methods

  protected override void DoWork(IList<TEntity> entities)
  {
    foreach (TEntity entity in entities)
    {
      foreach (JobLimit limit in entity.GetJobLimits())
      {
        // A null collection leaves the old blob untouched. An empty but non-null collection is
        // still serialized and overwrites it.
        if (((AbstractJobLimit)limit).AdditionalLimitValues is not null)
        {
          ((AbstractJobLimit)limit).AdditionalLimitValuesBlob = serializationService.Serialize(((AbstractJobLimit)limit).AdditionalLimitValues, SerializationContext.BlobDeblob);
        }
      }
    }
  }

  #endregion
}
