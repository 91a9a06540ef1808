/*
 * Moves the bytes of file custom properties between a serialized property value and the external
 * store named by a file container's settings. Saving writes dirty bytes to blob or file storage
 * under a key and rewrites the property so it holds only that key; loading uses the key to fill
 * EditValue back in. Database storage containers keep the bytes inside the property value, so both
 * paths leave them untouched.
 */
using System;
using System.Threading;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.CustomProperty;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Services.CustomProperty;

public class FileCustomPropertyService : IFileCustomPropertyService
{
    private readonly IBlobStorageService blobStorageService;
    private readonly IColibriLoggerSingleton logger;
    private readonly IFileContainerService fileContainerService;
    private readonly IFileStorageService fileStorageService;
    private readonly ISerializationService serializationService;

    public FileCustomPropertyService(IFileContainerService fileContainerService,
        IBlobStorageService blobStorageService, IFileStorageService fileStorageService,
        ISerializationService serializationService, IColibriLoggerSingleton logger)
    {
        this.fileContainerService = fileContainerService;
        this.blobStorageService = blobStorageService;
        this.fileStorageService = fileStorageService;
        this.serializationService = serializationService;
        this.logger = logger;
    }

    public string SaveFileCustomProperty(string propertyValue, Guid containerOid)
    {
        // A fresh sequential GUID is used as the file key, so each save through this overload
        // writes a new file rather than overwriting an earlier one.
        Guid propertyOid = SequentialGuidCreator.NewGuid();
        return SaveFileCustomProperty(propertyValue, containerOid, propertyOid);
    }

    /// <summary>
    /// If the type designated by the container settings is serverside file storage, it will try to transfer
    /// data to the designated storage, and return a string with the file key instead. This key can then be used
    /// to load stored data from the storage.
    /// If no data exists for the given parameters, null is returned.
    /// The original object will then be altered to only save the file key.
    /// </summary>
    /// <param name="propertyValue">A serialized <see cref="FileCustomProperty"/>.</param>
    /// <param name="containerOid"></param>
    /// <param name="propertyOid"></param>
    public string SaveFileCustomProperty(string propertyValue, Guid containerOid, Guid propertyOid)
    {
        // Checks run in order: unknown container returns null, database storage returns the value
        // unchanged (even when null), then a null value, a value that deserializes to null, a
        // property with no bytes, or an unchanged property all return early without any storage
        // call.
        FileContainerSettings container = fileContainerService.GetFileContainerSettings(containerOid, CancellationToken.None);
        if (container == null)
        {
            logger.ErrorFormat("Could not find container settings for {0} ({1})", "containerOid",
                containerOid);
            return null;
        }

        if (container.FileContainerTypeEnum == FileContainerTypeEnum.DatabaseStorage)
        {
            return propertyValue;
        }

        if (propertyValue == null)
        {
            return null;
        }

        FileCustomProperty fileCustomProperty =
            serializationService.Deserialize<FileCustomProperty>(propertyValue, SerializationContext.BlobDeblob);

        if (fileCustomProperty == null)
        {
            return null;
        }

        if (fileCustomProperty.EditValue == null)
        {
            return propertyValue;
        }

        if (!fileCustomProperty.Dirty)
        {
            return propertyValue;
        }

        // The key is the GUID's default 36-character hyphenated text, used as the blob name or
        // file name.
        string fileKey = propertyOid.ToString();

        switch (container.FileContainerTypeEnum)
        {
            case FileContainerTypeEnum.AzureBlobStorage:
                blobStorageService.SaveToBlobStorage(fileCustomProperty.EditValue, fileKey,
                    container.ConnectionString, container.Container);
                break;
            case FileContainerTypeEnum.FileStorage:
                fileStorageService.SaveToFileStorage(fileCustomProperty.EditValue, fileKey, container.Uri);
                break;
            default:
                // Database storage returned earlier, so reaching this branch means a type neither
                // handled here nor above.
                throw new ArgumentOutOfRangeException(nameof(container.FileContainerTypeEnum),
                    container.FileContainerTypeEnum,
                    "Unknown container type.");
        }

        // Clearing EditValue and Dirty after the write means the serialized result carries only
        // the key, and saving it again returns it unchanged because it is no longer dirty.
        fileCustomProperty.FileKey = fileKey;
        fileCustomProperty.EditValue = null;
        fileCustomProperty.Dirty = false;
        return serializationService.Serialize(fileCustomProperty, SerializationContext.BlobDeblob);
    }

    /// <summary>
    /// Depending on the type of file container, this method loads data into the FileCustomProperty.EditValue
    /// from blob storage, file storage, or it does nothing if the data is stored in the db.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public void LoadFileFromFileContainer(FileCustomProperty fileCustomProperty, Guid containerOid)
    {
        // Without a key there is nothing to fetch, which also covers properties whose bytes were
        // never moved to external storage.
        if (string.IsNullOrEmpty(fileCustomProperty.FileKey))
        {
            logger.DebugFormat("No file key given. Container: {0}.", containerOid);
            return;
        }

        FileContainerSettings container = fileContainerService.GetFileContainerSettings(containerOid, CancellationToken.None);
        if (container == null)
        {
            // A missing container is only logged at debug level, leaving EditValue as it was.
            logger.DebugFormat("Could not retrieve container settings for container {0}.", containerOid);
            return;
        }

        // Dirty is not changed here, so a property that was loaded and not edited stays clean and
        // will not be written again by SaveFileCustomProperty.
        switch (container.FileContainerTypeEnum)
        {
            case FileContainerTypeEnum.AzureBlobStorage:
                fileCustomProperty.EditValue = blobStorageService.LoadFromBlobStorage(fileCustomProperty.FileKey,
                    container.ConnectionString, container.Container);
                break;
            case FileContainerTypeEnum.FileStorage:
                fileCustomProperty.EditValue =
                    fileStorageService.LoadFromFileStorage(fileCustomProperty.FileKey, container.Uri);
                break;
            case FileContainerTypeEnum.DatabaseStorage:
                //Do nothing, nothing to read.
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(container.FileContainerTypeEnum),
                    container.FileContainerTypeEnum,
                    "Unknown container type.");
        }
    }
}
