/*
 * Converts objects to and from compressed string blobs. On read, the blob may hold either
 * compressed JSON or a compressed DataSet, and a factory supplied by the caller turns the DataSet
 * into the result.
 */
using System.Data;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers;

public static class JsonBlobHelper
{
    public static string CreateJsonBlob<T>(T obj, ISerializationService serializationService, IStreamCompressor streamCompressor)
    {
        // Serializes directly into the compressor's write stream, and the compressor's string
        // output is returned.
        return streamCompressor.Compress(writeAction: stream => serializationService.Serialize(obj, stream, SerializationContext.BlobDeblob));
    }

    public static T CreateParametersFromBlob<T, TDataSet>(string blob, ISerializationService serializationService, IStreamCompressor streamCompressor, Func<TDataSet, T> fromDataSetFactory)
        where TDataSet : DataSet, new()
    {
        if (string.IsNullOrWhiteSpace(blob))
        {
            // A null, empty or whitespace blob gives default(T), which is null for reference
            // types.
            return default;
        }

        // Leading whitespace is trimmed so the format check below sees the first real character.
        string json = streamCompressor.DeCompress(blob).TrimStart();

        //Json
        if (json.StartsWith("{") || json.StartsWith("["))
        {
            // Text that starts with { or [ is taken as JSON and deserialized directly.
            return serializationService.Deserialize<T>(json, SerializationContext.BlobDeblob);
        }

        //DataSet
        var ds = new TDataSet();
        // Any other content is decompressed a second time, straight into the typed DataSet.
        streamCompressor.DeCompress(ds, blob);
        return fromDataSetFactory(ds);
    }
}
