/*
 * Turns each job target image's ImageData into a compressed blob. The serializer writes ImageData,
 * with the BlobDeblob context, into the stream that Compress supplies, and Compress's result
 * replaces ImageDataBlob.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.JobTargetHandler;

public class SaveImageDataBlobHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : JobTarget
{
  private readonly ISerializationService serializationService;

  private readonly IStreamCompressor streamCompressor;

  public SaveImageDataBlobHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
  {
    this.streamCompressor = streamCompressor;
    this.serializationService = serializationService;
  }

  /// <summary>
  /// Errors are passed on to the caller.
  /// </summary>
  protected override void DoWork(IList<TEntity> entities)
  {
    // Images whose ImageData is null keep their existing blob. A null list, entity or Images
    // collection is not skipped here; it throws.
    foreach (var entity in entities)
      foreach (var image in entity.Images)
        if (image.ImageData is not null)
          image.ImageDataBlob = streamCompressor.Compress(stream =>
          {
            serializationService.Serialize(image.ImageData, stream, SerializationContext.BlobDeblob);
          });
  }
}
