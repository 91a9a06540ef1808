/*
 * Serializes the additional limit values of the limits on target measurements' evaluations into
 * their blob strings. This is the same step SaveJobLimitValueHandler performs for job conditions.
 * The limits of one measurement are serialized in parallel, while measurements are handled one
 * after another.
 */
namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

public class SaveTargetJobMeasurementLimitValueHandler<TEntity> : GenericHandler<TEntity> where TEntity : JobMeasurement
{
  #region Members

  private readonly ISerializationService serializationService;

  #endregion    

  #region Methods

  public SaveTargetJobMeasurementLimitValueHandler(ISerializationService serializationService)
  {
    this.serializationService = serializationService;
  }

  #endregion

  #region Methods

  protected override void DoWork(IList<TEntity> entities)
  {
    foreach (TEntity jobMeasurement in entities)
    {
      // Only measurements classified as Target are touched, and all others keep their blobs
      // unchanged.
      if (jobMeasurement.Classification == MeasurementClassification.Target)
      {
        if (jobMeasurement.JobMeasurementEvaluations is not null)
        {

          // Evaluations with null Limits are filtered out before flattening. The limits are then
          // copied into a list that Parallel.ForEach splits across threads.
          Parallel.ForEach(jobMeasurement.JobMeasurementEvaluations.Where(i => i.Limits is not null).SelectMany(i => i.Limits).ToList<TargetMeasurementJobLimit>(), limit =>
          {
            // A null collection leaves the old blob in place, while an empty one is still
            // serialized over it.
            if (limit.AdditionalLimitValues is not null)
            {
              ((AbstractJobLimit)limit).AdditionalLimitValuesBlob = serializationService.Serialize<ManualTrackingCollection<JobLimitValue>>(((AbstractJobLimit)limit).AdditionalLimitValues, SerializationContext.BlobDeblob);
            }
          });
        }
      }
    }
  }

  #endregion
}
