/*
 * Restores each job limit's additional limit values from their blob string into a
 * ManualTrackingCollection of JobLimitValue, read in the blob context. The blob is not compressed,
 * unlike the extension blob. Nothing is caught here, so a deserialization error leaves DoWork.
 */
namespace Selratia.Persistence.Common.Handlers.JobCondition;

using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

public class LoadJobLimitValueHandler<TEntity> : GenericHandler<TEntity> where TEntity : Domain.DbEntities.ColorQualityAggregate.JobCondition
{
  #region Members

  private readonly ISerializationService serializationService;

  #endregion

  #region Methods

  public LoadJobLimitValueHandler(ISerializationService serializationService)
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
        // Limits with a null or empty blob are skipped, leaving their AdditionalLimitValues
        // untouched.
        if (!string.IsNullOrEmpty(((AbstractJobLimit)limit).AdditionalLimitValuesBlob))
        {
          ((AbstractJobLimit)limit).AdditionalLimitValues = serializationService.Deserialize<ManualTrackingCollection<JobLimitValue>>(((AbstractJobLimit)limit).AdditionalLimitValuesBlob, SerializationContext.BlobDeblob);
        }
      }
    }
  }

  #endregion
}
