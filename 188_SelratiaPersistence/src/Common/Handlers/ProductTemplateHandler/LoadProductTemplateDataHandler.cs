/*
 * Turns each product template's compressed data blob back into its ProductTemplateData object by
 * decompressing the string into a stream and deserializing that stream. Templates are handled one
 * after another on the calling thread. A template whose blob is null or empty keeps whatever
 * ProductTemplateData it already had.
 */
using System.Collections.Generic;
using static Selratia.Domain.Abstractions.Constants.SerializerSettingsEnumerations;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.ProductTemplateHandler
{
    public class LoadProductTemplateDataHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : ProductTemplate
    {
        readonly ISerializationService serializationService;
        readonly IStreamCompressor streamCompressor;
        /// <summary>
        /// Built once and reused for every template; unlike the other handlers, which pass
        /// SerializationContext.BlobDeblob, this one deserializes with missing-member handling set
        /// to Ignore.
        /// </summary>
        readonly SerializerSettings serializerSettings = new SerializerSettings
        {
            SelratiaMissingMemberHandling = Domain.Abstractions.Constants.SerializerSettingsEnumerations.SelratiaMissingMemberHandling.Ignore
        };

        public LoadProductTemplateDataHandler(ISerializationService serializationService, IStreamCompressor streamCompressor)
        {
            this.serializationService = serializationService;
            this.streamCompressor = streamCompressor;
        }

        protected override void DoWork(IList<TEntity> productTemplates)
        {
            foreach (var productTemplate in productTemplates)
            {
                // There is no try/catch here, so a blob that fails to decompress or deserialize
                // stops the loop and the exception reaches the caller.
                if (!string.IsNullOrEmpty(productTemplate.ProductTemplateDataBlob))
                {
                    var stream = streamCompressor.DeCompressIntoStream(productTemplate.ProductTemplateDataBlob);
                    productTemplate.ProductTemplateData = serializationService.Deserialize<ProductTemplateData>(stream, serializerSettings);
                }
            }
        }
    }
}
