/*
 * Restores each job target image's ImageData from ImageDataBlob. The blob is decompressed into a
 * stream, then deserialized as JobTargetImageData with the BlobDeblob context, which is the same
 * context SaveImageDataBlobHandler uses when writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.JobTargetHandler;

public class LoadImageDataBlobHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : JobTarget
{
  private readonly ISerializationService serializationService;

  private readonly IStreamCompressor streamCompressor;

  public LoadImageDataBlobHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
  {
    this.streamCompressor = streamCompressor;
    this.serializationService = serializationService;
  }

  protected override void DoWork(IList<TEntity> entities)
  {
    foreach (var entity in entities)
      try
      {
        // Images whose blob is null keep their current ImageData. The try covers one entity's
        // images, so an exception ends work on that entity only, and the outer loop moves on to
        // the next entity.
        foreach (var image in entity.Images)
          if (image.ImageDataBlob is not null)
          {
            Stream stream = streamCompressor.DeCompressIntoStream(image.ImageDataBlob);
            image.ImageData = serializationService.Deserialize<JobTargetImageData>(stream,
              SerializationContext.BlobDeblob);
          }
      }
      catch (Exception)
      {
      }
  }
}
