/*
 * Restores each job target image's measurement points from PointsBlob. The blob is decompressed,
 * then deserialized as an ImprovedObservableCollection of points with the BlobDeblob context, the
 * same context SaveImagePointsBlobHandler writes with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;

namespace Selratia.Persistence.Common.Handlers.JobTargetHandler;

public class LoadImagePointsBlobHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : JobTarget
{
  private readonly ISerializationService serializationService;

  private readonly IStreamCompressor streamCompressor;

  public LoadImagePointsBlobHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
  {
    this.streamCompressor = streamCompressor;
    this.serializationService = serializationService;
  }

  protected override void DoWork(IList<TEntity> entities)
  {
    foreach (var entity in entities)
      try
      {
        foreach (var image in entity.Images)
          if (image.PointsBlob is not null)
          {
            Stream stream = streamCompressor.DeCompressIntoStream(image.PointsBlob);
            // The existing Points collection is cleared and refilled in place rather than
            // replaced. Because Clear runs before deserialization, a blob that fails to
            // deserialize leaves Points empty, and the catch then skips that entity's remaining
            // images.
            image.Points.Clear();
            image.Points.AddRange(
              serializationService.Deserialize<ImprovedObservableCollection<JobTargetImageMeasurementPoint>>(stream,
                SerializationContext.BlobDeblob));
          }
      }
      catch (Exception)
      {
      }
  }
}
