/*
 * Turns each job target image's Points collection into a compressed blob. The serializer writes
 * Points, with the BlobDeblob context, into the stream that Compress supplies, and the result
 * replaces PointsBlob.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;

namespace Selratia.Persistence.Common.Handlers.JobTargetHandler;

public class SaveImagePointsBlobHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : JobTarget
{
  private readonly ISerializationService serializationService;

  private readonly IStreamCompressor streamCompressor;

  public SaveImagePointsBlobHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
  {
    this.streamCompressor = streamCompressor;
    this.serializationService = serializationService;
  }

  /// <summary>
  /// Errors are passed on to the caller.
  /// </summary>
  protected override void DoWork(IList<TEntity> entities)
  {
    // The check is on Points itself, so an image with an empty Points collection still gets a blob
    // holding an empty collection. Only a null Points leaves PointsBlob unchanged.
    foreach (var entity in entities)
      foreach (var image in entity.Images)
        if (image.Points is not null)
          image.PointsBlob = streamCompressor.Compress(stream =>
          {
            serializationService.Serialize(image.Points, stream, SerializationContext.BlobDeblob);
          });
  }
}
