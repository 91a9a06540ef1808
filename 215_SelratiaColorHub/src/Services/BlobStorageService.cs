/*
 * Reads a "BlobStorage" configuration section once, then uses it to build an Azure blob container
 * client for each save, download or delete. Each public operation checks its arguments, checks
 * that the section's UseBlobStorage flag is set, and then points the shared BlobContainerClient
 * property at the requested container using the configured account URI, account name and shared
 * key. Saving creates the container if needed before uploading, downloading hands back the blob's
 * content stream, and deleting removes the blob with its snapshots if it exists. The client
 * properties are overwritten on every call, so an instance holds only the last container and blob
 * it touched. Failures are logged with their message and rethrown.
 */
using Azure.Storage;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Architecture;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Services;

public class BlobStorageService : IBlobStorageService {
    private static readonly string blobStorageSection = "BlobStorage";
    private readonly IConfiguration configuration;
    private readonly ILogger<BlobStorageService> logger;
    /// <summary>
    /// Filled on the first read of BlobStorageConfigured and reused after that; the private methods
    /// dereference it with ! and rely on that property having been read earlier in the same call.
    /// </summary>
    private BlobStorageConfig? blobStorageConfig;

    public BlobStorageService(IConfiguration configuration, ILogger<BlobStorageService> logger) {
        this.configuration = configuration;
        this.logger = logger;
    }

    /// <summary>
    /// Reassigned by InitialiseContainerClientAsync on every save, download and delete; null! only
    /// silences the nullable warning, so it holds null until one of those calls has run.
    /// </summary>
    private BlobContainerClient BlobContainerClient { get; set; } = null!;
    private BlobClient BlobClient { get; set; } = null!;

    /// <summary>
    /// Binds the section on first access and caches it, so later changes to configuration are not
    /// seen by this instance. GetRequiredSection throws InvalidOperationException when the section
    /// is absent, and that is rethrown with a clearer message and the original as inner exception.
    /// </summary>
    private bool BlobStorageConfigured {
        get {
            try {
                blobStorageConfig ??= configuration.GetRequiredSection(blobStorageSection).Get<BlobStorageConfig>();
                return blobStorageConfig!.UseBlobStorage;
            } catch (InvalidOperationException ex) {
                throw new InvalidOperationException("Blob Storage configuration not found.", ex);
            }
        }
    }

    /// <summary>
    /// Matches the key with case-sensitive string equality and takes the first match when keys
    /// repeat. The name is lowercased because Azure container names must be lowercase; for example
    /// a configured name "BrandImages" comes back as "brandimages". A missing Containers list, an
    /// unknown key or an empty name all throw.
    /// </summary>
    public string GetContainerNameFromKey(string blobContainerKey) {
        if (!BlobStorageConfigured) throw new InvalidOperationException("Blob Storage not enabled.");

        string? containerName = blobStorageConfig!.Containers?.FirstOrDefault(c =>
            c.ContainerKey == blobContainerKey)?.ContainerName;
        if (string.IsNullOrEmpty(containerName))
            throw new InvalidOperationException($"No Blob Container name found in configuration. Container key: {blobContainerKey}");

        return containerName.ToLower();
    }

    public async Task SaveBlobAsync(string blobName, string blobContainerName, Stream blobStream, CancellationToken ct = default) {
        try {
            logger.LogDebug("Saving blob. Blob Name: {name}, Container: {container}.", blobName, blobContainerName);

            // Arguments are validated before the configuration is read, so bad input fails even
            // when storage is disabled, and that failure is logged by the catch below.
            Check.ArgumentStringIsNotNullOrEmpty(blobName, nameof(blobName), nameof(SaveBlobAsync));
            Check.ArgumentStringIsNotNullOrEmpty(blobContainerName, nameof(blobContainerName), nameof(SaveBlobAsync));
            Check.NullCheck(blobStream, nameof(blobStream), nameof(SaveBlobAsync));

            if (!BlobStorageConfigured) throw new InvalidOperationException("Blob Storage not enabled.");

            // Must run before the upload: besides creating the container, it sets the
            // BlobContainerClient that UploadToBlobStorage reads.
            await CreateContainer(blobContainerName, ct);

            await UploadToBlobStorage(blobName, blobStream, ct);

            logger.LogInformation("Saved blob. Blob Name: {name}, Container: {container}.", blobName, blobContainerName);
        } catch (Exception ex) {
            // Only the message is logged; the bare throw keeps the original exception and stack
            // trace for the caller.
            logger.LogError("Exception thrown when saving to Blob Storage: {Ex}.", ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Returns the response's content stream without buffering it, so the caller reads the blob
    /// from that stream and is responsible for disposing it. A blob that does not exist makes the
    /// SDK throw, which is logged and rethrown.
    /// </summary>
    public async Task<Stream?> DownloadBlobAsync(string blobName, string blobContainerName, CancellationToken ct = default) {
        try {
            logger.LogDebug("Starting blob download. Blob Name: {name}, Container: {container}.", blobName, blobContainerName);

            Check.ArgumentStringIsNotNullOrEmpty(blobName, nameof(blobName), nameof(DownloadBlobAsync));
            Check.ArgumentStringIsNotNullOrEmpty(blobContainerName, nameof(blobContainerName), nameof(DownloadBlobAsync));

            if (!BlobStorageConfigured) throw new InvalidOperationException("Blob Storage not enabled.");

            // Synchronous despite its name; it builds a fresh container client for this container
            // on every call.
            InitialiseContainerClientAsync(blobContainerName);

            BlobClient = BlobContainerClient.GetBlobClient(blobName);

            // Passing null for the options downloads the whole blob rather than a range.
            Azure.Response<BlobDownloadStreamingResult> result = await BlobClient.DownloadStreamingAsync(null, ct);
            logger.LogInformation("Started downloading stream for blob. Blob Name: {name}, Container: {container}.", blobName, blobContainerName);

            return result.Value.Content;
        } catch (Exception ex) {
            logger.LogError("Exception thrown when downloading from Blob Storage. Blob Name: {name}, Container: {container}, Exception: {ex} ", blobName, blobContainerName, ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Takes no cancellation token. Because DeleteBlobIfExistsAsync does not throw for a missing
    /// blob, the success message is logged whether or not anything was deleted.
    /// </summary>
    public async Task DeleteBlobAsync(string blobName, string blobContainerName) {
        try {
            logger.LogDebug("Deleting blob. Blob Name: {name}, Container: {container}.", blobName, blobContainerName);

            Check.ArgumentStringIsNotNullOrEmpty(blobName, nameof(blobName), nameof(DeleteBlobAsync));
            Check.ArgumentStringIsNotNullOrEmpty(blobContainerName, nameof(blobContainerName), nameof(DeleteBlobAsync));

            if (!BlobStorageConfigured) throw new InvalidOperationException("Blob Storage not enabled.");

            InitialiseContainerClientAsync(blobContainerName);

            await BlobContainerClient.DeleteBlobIfExistsAsync(blobName, DeleteSnapshotsOption.IncludeSnapshots);

            logger.LogInformation("Deleted blob. Blob Name: {name}, Container: {container}.", blobName, blobContainerName);
        } catch (Exception ex) {
            logger.LogError("Exception thrown when deleting Blob. Blob Name: {name}, Container: {container}. Exception: {Ex}.",
                blobName, blobContainerName, ex.Message);
            throw;
        }
    }

    private void InitialiseContainerClientAsync(string blobContainerName) {
        Check.ArgumentStringIsNotNullOrEmpty(blobStorageConfig!.StorageAccountUri, nameof(blobStorageConfig.StorageAccountUri),
            nameof(InitialiseContainerClientAsync));
        Check.ArgumentStringIsNotNullOrEmpty(blobStorageConfig.AccountName, nameof(blobStorageConfig.AccountName),
            nameof(InitialiseContainerClientAsync));

        var blobUriBuilder = new BlobUriBuilder(new(blobStorageConfig.StorageAccountUri!)) {
            AccountName = blobStorageConfig.AccountName,
            BlobContainerName = blobContainerName
        };

        logger.LogInformation("Initialising Blob Container Client. URI: {uri}, Container: {container}.", blobUriBuilder.ToString(),
            blobUriBuilder.BlobContainerName);
        BlobContainerClient = new(blobUriBuilder.ToUri(),
            new StorageSharedKeyCredential(blobStorageConfig.AccountName, blobStorageConfig.AccountKey));
    }

    private async Task CreateContainer(string blobContainerName, CancellationToken ct) {
        InitialiseContainerClientAsync(blobContainerName);

        // CreateIfNotExistsAsync returns a null response when the container is already there,
        // which is how the two log messages are told apart.
        if (await BlobContainerClient.CreateIfNotExistsAsync(cancellationToken: ct) is null)
            logger.LogInformation("Blob Container already exists. Container: {container}.", BlobContainerClient.Name);
        else
            logger.LogInformation("Created Blob Container. Container: {container}.", BlobContainerClient.Name);
    }

    private async Task UploadToBlobStorage(string blobName, Stream blobStream, CancellationToken ct) {
        // Rewinds the stream so one the caller has already read is uploaded from the start; this
        // needs a seekable stream, and a non-seekable one throws here.
        blobStream.Position = 0;

        BlobClient = BlobContainerClient.GetBlobClient(blobName);
        // overwrite is false, so uploading to a blob name that already exists fails with a
        // conflict from the service instead of replacing it.
        Azure.Response<BlobContentInfo> info = await BlobClient.UploadAsync(blobStream, false, ct);

        // VersionId is only populated when blob versioning is enabled on the account; otherwise
        // null is logged.
        logger.LogInformation("Blob upload complete. Blob Name: {name}, Version ID: {VersionId}", blobName, info.Value.VersionId);
    }

    /// <summary>
    /// Bound from the configuration section by matching property names to keys.
    /// </summary>
    private class BlobStorageConfig {
        public bool UseBlobStorage { get; set; }
        public string? StorageAccountUri { get; set; }
        public string? AccountName { get; set; }
        public string? AccountKey { get; set; }
        public List<ContainerConfig>? Containers { get; set; }
    }

    private class ContainerConfig {
        /// <summary>
        /// Parameterless constructor lets the configuration binder create list items.
        /// </summary>
        public ContainerConfig() { }

        public ContainerConfig(string containerKey, string containerName) {
            ContainerKey = containerKey;
            ContainerName = containerName;
        }

        public string? ContainerKey { get; set; }
        public string? ContainerName { get; set; }
    }
}
