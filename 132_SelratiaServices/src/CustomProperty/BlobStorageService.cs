/*
 * Stores, reads and resolves the base address of Azure blobs, creating a new service client from
 * the connection string on every call.
 */
using System;
using System.IO;
using Azure.Storage.Blobs;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.CustomProperty;

public class BlobStorageService : IBlobStorageService
{
    public void SaveToBlobStorage(byte[] bytes, string key, string connectionString, string container)
    {
        BlobServiceClient blobServiceClient = new(connectionString);
        BlobClient blob = blobServiceClient.GetBlobContainerClient(container).GetBlobClient(key);

        using MemoryStream blobstream = new(bytes);
        // The true argument overwrites any existing blob with the same key.
        blob.Upload(blobstream, true);
    }

    public byte[] LoadFromBlobStorage(string key, string connectionString, string container)
    {
        BlobServiceClient blobServiceClient = new(connectionString);
        BlobClient blob = blobServiceClient.GetBlobContainerClient(container).GetBlobClient(key);

        using MemoryStream ms = new();
        // The whole blob is buffered in memory before it is returned as an array.
        blob.DownloadTo(ms);
        return ms.ToArray();
    }

    public string GetBaseUri(string connectionString)
    {
        try
        {
            BlobServiceClient blobServiceClient = new(connectionString);
            return blobServiceClient.Uri.ToString();
        }
        catch (Exception)
        {
            // Any failure yields an empty string, which FileContainerService.Validate reports as
            // an unreachable blob storage.
            return string.Empty;
        }
    }
}
