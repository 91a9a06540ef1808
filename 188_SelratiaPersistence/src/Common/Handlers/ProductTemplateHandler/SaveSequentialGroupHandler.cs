/*
 * Serializes and compresses two parts of every sequential group in each product template into blob
 * fields. ExcludeList is stored in BlackList and SearchProperties in SearchPropertiesBlob, both
 * with the BlobDeblob context.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.ProductTemplateHandler;

public class SaveSequentialGroupHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : ProductTemplate
{
  private readonly ISerializationService serializationService;

  private readonly IStreamCompressor streamCompressor;

  public SaveSequentialGroupHandler(ISerializationService serializationService, IStreamCompressor streamCompressor)
  {
    this.serializationService = serializationService;
    this.streamCompressor = streamCompressor;
  }

  protected override void DoWork(IList<TEntity> entities)
  {
    foreach (var entity in entities)
      foreach (var sequentialGroup in entity.SequentialGroups)
      {
        // The two parts are handled independently, each with its own Compress call and stream.
        // Example: a group with an ExcludeList but null SearchProperties gets a new BlackList,
        // while its SearchPropertiesBlob stays as it was.
        if (sequentialGroup.ExcludeList is not null)
          sequentialGroup.BlackList = streamCompressor.Compress(stream =>
          {
            serializationService.Serialize(sequentialGroup.ExcludeList, stream, SerializationContext.BlobDeblob);
          });
        // A null SearchProperties leaves SearchPropertiesBlob untouched rather than clearing it.
        if (sequentialGroup.SearchProperties != null)
          sequentialGroup.SearchPropertiesBlob = streamCompressor.Compress(stream =>
          {
            serializationService.Serialize(sequentialGroup.SearchProperties, stream,
              SerializationContext.BlobDeblob);
          });
      }
  }
}
