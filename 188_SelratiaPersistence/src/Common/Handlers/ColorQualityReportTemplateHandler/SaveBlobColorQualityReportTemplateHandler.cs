/*
 * Fills each report template's Blob string from its Data object before saving. CreateBlob
 * serializes Data into a stream provided by the compressor and returns the compressor's string
 * result, while templates without Data get an empty Blob.
 */
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.ColorQualityReportTemplateHandler;

public class SaveBlobColorQualityReportTemplateHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQualityReportTemplate
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public SaveBlobColorQualityReportTemplateHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
    }

    protected override void DoWork(IList<TEntity> reportTemplates)
    {
        // A null or empty batch returns at once, and no template is changed.
        if (reportTemplates is not { Count: > 0 })
            return;

        foreach (var reportTemplate in reportTemplates)
        {
            // For example, of two templates where one has null Data, that one gets string.Empty
            // and the other gets a compressed blob.
            if (reportTemplate.Data == null)
            {
                reportTemplate.Blob = string.Empty;
                continue;
            }

            reportTemplate.Blob = CreateBlob(reportTemplate.Data);
        }
    }

    /// <summary>
    /// Public, so it can also be called on its own to encode a single blob object.
    /// </summary>
    public string CreateBlob(ColorQualityReportTemplateBlob colorQualityReportTemplateBlob)
    {
        // The compressor owns the stream: the callback writes the serialized object into it, and
        // Compress returns the finished string.
        string result = streamCompressor.Compress(stream =>
        {
            serializationService.Serialize(colorQualityReportTemplateBlob, stream, SerializationContext.BlobDeblob);
        });
        return result;
    }
}
