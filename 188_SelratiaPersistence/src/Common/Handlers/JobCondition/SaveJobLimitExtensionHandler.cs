/*
 * Serializes each job limit's extension object and stores the compressed result as the limit's
 * extension blob string, for every limit of every job condition passed in. The serializer writes
 * in the blob context into a stream supplied by the compressor, and the compressor's result
 * becomes the blob. This is the reverse of LoadJobLimitExtensionHandler. Errors are logged per
 * limit and do not stop the loop.
 */
namespace Selratia.Persistence.Common.Handlers.JobCondition;

using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;

public class SaveJobLimitExtensionHandler<TEntity> : GenericHandler<TEntity> where TEntity : Domain.DbEntities.ColorQualityAggregate.JobCondition
{
  #region Members

  private readonly ISerializationService serializationService;

  private readonly IStreamCompressor streamCompressor;

  private readonly IColibriLoggerSingleton logger;

  #endregion

  #region Methods

  public SaveJobLimitExtensionHandler(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger)
  {
    this.serializationService = serializationService;
    this.streamCompressor = streamCompressor;
    this.logger = logger;
  }

  #endregion

  #region Methods

  protected override void DoWork(IList<TEntity> entities)
  {
    foreach (TEntity entity in entities)
    {
      foreach (JobLimit limit in entity.GetJobLimits())
      {
        // Only limits that have an extension are written. When the extension is null, the existing
        // blob is left as it is rather than cleared.
        if (((AbstractJobLimit)limit)?.LimitExtension is not null)
        {
          try
          {
            ((AbstractJobLimit)limit).LimitExtensionBlob = streamCompressor.Compress(stream =>
              serializationService.Serialize<JobLimitExtension>(((AbstractJobLimit)limit).LimitExtension, stream, SerializationContext.BlobDeblob)
            );
          }
          catch (Exception ex)
          {
            // On failure the limit keeps its previous blob, and processing continues with the next
            // limit.
            logger.ErrorFormat("Could not serialize JobLimitExtension on limit '{0}'. Reason: '{1}'.", limit.Oid, ex);
          }
        }
      }
    }
  }

  #endregion
}
