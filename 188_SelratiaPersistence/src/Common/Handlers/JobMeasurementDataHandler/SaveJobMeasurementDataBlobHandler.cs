/*
 * Writes each job measurement data entity's Data into its blob string. The serializer writes an
 * AbstractJobMeasurementData in the entity blob context into the compressor's stream, and the
 * compressed result replaces the blob.
 */
namespace Selratia.Persistence.Common.Handlers.JobMeasurementDataHandler;

using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;

public class SaveJobMeasurementDataBlobHandler<TEntity> : GenericHandler<TEntity> where TEntity : JobMeasurementData
{
  #region Members

  private readonly ISerializationService serializationService;

  private readonly IStreamCompressor streamCompressor;

  #endregion

  #region Methods

  public SaveJobMeasurementDataBlobHandler(ISerializationService serializationService, IStreamCompressor streamCompressor)
  {
    this.serializationService = serializationService;
    this.streamCompressor = streamCompressor;
  }

  #endregion

  #region Methods

  protected override void DoWork(IList<TEntity> jobMeasurementDatas)
  {
    // Unlike the load side, nothing is skipped or caught here. Every entity's blob is overwritten,
    // and an exception from serialization or compression ends the loop for the rest of the batch.
    foreach (TEntity jobMeasurementData in jobMeasurementDatas)
    {
      // The serializer writes straight into the compressor's stream, so no uncompressed copy is
      // built first.
      jobMeasurementData.JobMeasurementDataBlob = streamCompressor.Compress(stream =>
        serializationService.Serialize<AbstractJobMeasurementData>(jobMeasurementData.Data, stream, SerializationContext.BlobDeblobEntity)
      );
    }
  }

  #endregion
}
