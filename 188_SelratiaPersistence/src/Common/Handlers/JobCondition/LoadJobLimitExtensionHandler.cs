/*
 * Decompresses and deserializes each job limit's stored extension blob, for every limit of every
 * job condition passed in. The compressor turns the blob string into a stream, and the serializer
 * reads a JobLimitExtension from that stream in the blob context. The result is assigned to the
 * limit's LimitExtension. This reverses SaveJobLimitExtensionHandler, which writes the same blob
 * field, and the logger records any limit whose blob cannot be read.
 */
namespace Selratia.Persistence.Common.Handlers.JobCondition;

using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;

public class LoadJobLimitExtensionHandler<TEntity> : GenericHandler<TEntity> where TEntity : Domain.DbEntities.ColorQualityAggregate.JobCondition
{
  #region Members

  private readonly ISerializationService serializationService;

  private readonly IStreamCompressor streamCompressor;

  private readonly IColibriLoggerSingleton logger;

  #endregion

  #region Methods

  public LoadJobLimitExtensionHandler(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger)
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
        // Null or empty blobs are skipped, so those limits keep whatever extension they already
        // hold.
        if (!string.IsNullOrEmpty(((AbstractJobLimit)limit).LimitExtensionBlob))
        {
          try
          {
            var stream = streamCompressor.DeCompressIntoStream(((AbstractJobLimit)limit).LimitExtensionBlob);
            ((AbstractJobLimit)limit).LimitExtension = serializationService.Deserialize<JobLimitExtension>(stream, SerializationContext.BlobDeblob);
          }
          catch (Exception ex)
          {
            // The exception is logged with the limit's Oid and then swallowed. The limit keeps its
            // previous extension, and the loop goes on to the next limit.
            logger.ErrorFormat("Could not deserialize JobLimitExtension on limit '{0}'. Reason: '{1}'.", limit.Oid, ex);
          }
        }
      }
    }
  }

  #endregion
}
