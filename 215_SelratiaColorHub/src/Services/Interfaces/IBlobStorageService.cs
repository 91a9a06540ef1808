/*
 * Declares blob operations addressed by blob name and container name; GetContainerNameFromKey
 * turns a container key into the name the other members take.
 */
namespace Selratia.ColorHub.Services.Interfaces;

public interface IBlobStorageService
{
    string GetContainerNameFromKey(string containerKey);

    Task SaveBlobAsync(string blobName, string containerName, Stream blobStream, CancellationToken ct = default);

    Task<Stream> DownloadBlobAsync(string blobName, string containerName, CancellationToken ct = default);

    /// <summary>
    /// DeleteBlobAsync takes no CancellationToken, unlike save and download.
    /// </summary>
    Task DeleteBlobAsync(string blobName, string containerName);
}
