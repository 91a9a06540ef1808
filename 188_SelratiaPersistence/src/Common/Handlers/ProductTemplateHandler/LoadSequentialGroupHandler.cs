/*
 * Restores two compressed fields on every sequential group of each product template: the BlackList
 * blob becomes the ExcludeList object, and SearchPropertiesBlob becomes the list of
 * SearchProperty. Each blob is decompressed into a stream and deserialized under
 * SerializationContext.BlobDeblob. The two fields are checked separately, so a group can have one
 * field restored and the other left as it was.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.ProductTemplateHandler
{
    public class LoadSequentialGroupHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : ProductTemplate
    {
        readonly ISerializationService serializationService;
        readonly IStreamCompressor streamCompressor;

        public LoadSequentialGroupHandler(ISerializationService serializationService, IStreamCompressor streamCompressor)
        {
            this.serializationService = serializationService;
            this.streamCompressor = streamCompressor;
        }

        protected override void DoWork(IList<TEntity> entities)
        {
            foreach (var item in entities)
            {
                // Groups are visited in order within each template; with no exception handling,
                // one bad blob stops the whole call.
                foreach (var sequentialGroup in item.SequentialGroups)
                {
                    // exclude list --> Blacklist
                    if (!string.IsNullOrEmpty(sequentialGroup.BlackList))
                    {
                        var stream = streamCompressor.DeCompressIntoStream(sequentialGroup.BlackList);
                        sequentialGroup.ExcludeList = serializationService.Deserialize<ExcludeList>(stream, SerializationContext.BlobDeblob);
                    }

                    // SearchProperties
                    if (!string.IsNullOrEmpty(sequentialGroup.SearchPropertiesBlob))
                    {
                        // A null or empty blob leaves SearchProperties unchanged; it is not set to
                        // an empty list.
                        var stream = streamCompressor.DeCompressIntoStream(sequentialGroup.SearchPropertiesBlob);
                        sequentialGroup.SearchProperties = serializationService.Deserialize<List<SearchProperty>>(stream, SerializationContext.BlobDeblob);
                    }
                }
            }
        }
    }
}
