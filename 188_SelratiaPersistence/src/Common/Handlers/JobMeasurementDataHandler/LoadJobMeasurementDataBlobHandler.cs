/*
 * Turns each job measurement data entity's compressed blob string back into its Data object. The
 * compressor produces a stream, and the serializer reads an AbstractJobMeasurementData from it in
 * the entity blob context. This matches what SaveJobMeasurementDataBlobHandler writes.
 */
namespace Selratia.Persistence.Common.Handlers.JobMeasurementDataHandler;

using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;

public class LoadJobMeasurementDataBlobHandler<TEntity> : GenericHandler<TEntity> where TEntity : JobMeasurementData
{
  #region Members

  private readonly ISerializationService serializationService;
  private readonly IStreamCompressor streamCompressor;

  #endregion

  #region Methods

  public LoadJobMeasurementDataBlobHandler(ISerializationService serializationService, IStreamCompressor streamCompressor)
  {
    this.serializationService = serializationService;
    this.streamCompressor = streamCompressor;
  }

  #endregion

  #region Methods

  protected override void DoWork(IList<TEntity> jobMeasurementDatas)
  {
    foreach (TEntity jobMeasurementData in jobMeasurementDatas)
    {
      // Any exception from decompression or deserialization is caught and dropped without logging.
      // That entity's Data stays as it was, and the loop moves on.
      try
      {
        // The null-conditional also skips null entries in the list, and blobs that are only
        // whitespace count as empty.
        if (!string.IsNullOrWhiteSpace(jobMeasurementData?.JobMeasurementDataBlob))
        {
          var stream = streamCompressor.DeCompressIntoStream(jobMeasurementData.JobMeasurementDataBlob);
          jobMeasurementData.Data = serializationService.Deserialize<AbstractJobMeasurementData>(stream, SerializationContext.BlobDeblobEntity);
        }
      }
      catch (Exception)
      {
      }
    }
  }

  #endregion
}
