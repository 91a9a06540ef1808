/*
 * Turns each product template's ProductTemplateData into a compressed blob. The serializer writes
 * the data, with the BlobDeblob context, into the stream that Compress supplies, and the result
 * replaces ProductTemplateDataBlob.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.ProductTemplateHandler;

public class SaveProductTemplateDataHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : ProductTemplate
{
  private readonly ISerializationService serializationService;

  private readonly IStreamCompressor streamCompressor;

  public SaveProductTemplateDataHandler(ISerializationService serializationService, IStreamCompressor streamCompressor)
  {
    this.serializationService = serializationService;
    this.streamCompressor = streamCompressor;
  }

  protected override void DoWork(IList<TEntity> productTemplates)
  {
    // Templates whose ProductTemplateData is null keep their existing blob. There is no guard for
    // a null list or a null template; either one throws here.
    foreach (var productTemplate in productTemplates)
      if (productTemplate.ProductTemplateData is not null)
        productTemplate.ProductTemplateDataBlob = streamCompressor.Compress(stream =>
        {
          serializationService.Serialize(productTemplate.ProductTemplateData, stream,
            SerializationContext.BlobDeblob);
        });
  }
}
