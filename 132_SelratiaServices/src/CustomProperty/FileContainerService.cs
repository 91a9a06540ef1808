/*
 * Keeps the list of file container settings as one serialized blob in a single Settings row with a
 * fixed key, and validates individual entries. Every read goes to the repository and deserializes
 * the whole list; saving serializes and stores the whole list, so callers change an entry by
 * loading, editing and saving the full list. Validate also normalizes the Uri of the entry it
 * checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.CustomProperty;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.CustomProperty;

public class FileContainerService : IFileContainerService
{
    private readonly IBlobStorageService blobStorageService;
    private readonly ISerializationService serializationService;
    private readonly ISettingsRepository settingsRepository;

    public FileContainerService(ISerializationService serializationService, IBlobStorageService blobStorageService,
        ISettingsRepository settingsRepository)
    {
        this.serializationService = serializationService;
        this.blobStorageService = blobStorageService;
        this.settingsRepository = settingsRepository;
    }

    public IList<FileContainerSettings> LoadFileContainerSettings(CancellationToken cancellationToken)
    {
        Settings settings = GetSettings(cancellationToken);
        // A missing row or an empty blob both mean no containers, so callers get an empty list
        // instead of null.
        if (settings?.SettingsBlob == null)
        {
            return new List<FileContainerSettings>();
        }

        return serializationService.Deserialize<IList<FileContainerSettings>>(settings.SettingsBlob,
            SerializationContext.BlobDeblob);
    }

    public void SaveFileContainerSettings(IList<FileContainerSettings> fileContainerSettings,
        CancellationToken cancellationToken)
    {
        // On first save GetSettings supplies a new Settings object with the fixed key, which is
        // then passed to the repository.
        Settings settings = GetSettings(cancellationToken);
        settings.SettingsBlob =
            serializationService.Serialize(fileContainerSettings, SerializationContext.BlobDeblob);
        settingsRepository.Save(settings, cancellationToken);
    }

    public FileContainerSettings GetFileContainerSettings(Guid containerOid, CancellationToken cancellationToken)
    {
        if (LoadFileContainerSettings(cancellationToken) != null)
        {
            // Returns the first entry with a matching Oid, or null when none matches.
            foreach (FileContainerSettings fileContainerSettings in LoadFileContainerSettings(cancellationToken))
            {
                if (fileContainerSettings.Oid == containerOid)
                {
                    return fileContainerSettings;
                }
            }
        }

        return null;
    }

    public FileContainerSettings Clone(FileContainerSettings fileContainerSettings)
    {
        // Round-trips through the serializer to produce a deep copy, so edits to the clone do not
        // reach the original.
        return serializationService.Deserialize<FileContainerSettings>(
            serializationService.Serialize(fileContainerSettings, SerializationContext.BlobDeblob),
            SerializationContext.BlobDeblob);
    }

    private Settings GetSettings(CancellationToken cancellationToken)
    {
        Settings settings =
            settingsRepository.GetSingle(SettingsKey.FileContainerSettingsOid, cancellationToken);
        if (settings == null)
        {
            settings = new Settings
            {
                Oid = SettingsKey.FileContainerSettingsOid, SettingsType = SettingsType.Property
            };
        }

        return settings;
    }

    public bool Validate(FileContainerSettings fileContainerSettings, out string error)
    {
        error = string.Empty;
        switch (fileContainerSettings.FileContainerTypeEnum)
        {
            case FileContainerTypeEnum.FileStorage:
                // Trailing backslashes are trimmed, e.g. 'D:\data\' becomes 'D:\data', because
                // FileStorageService appends its own separator before the file key; the directory
                // must exist on the machine running this code.
                fileContainerSettings.Uri = fileContainerSettings.Uri.TrimEnd('\\');
                if (!Directory.Exists(fileContainerSettings.Uri))
                {
                    error = LiteralsResx.DirectoryDoesntExist;
                    return false;
                }

                break;
            case FileContainerTypeEnum.AzureBlobStorage:
                string baseUri = blobStorageService.GetBaseUri(fileContainerSettings.ConnectionString);
                if (string.IsNullOrEmpty(baseUri))
                {
                    error = LiteralsResx.CannotConnectToAzureBlobStorage;
                    return false;
                }

                // On success the Uri is rebuilt as the service base address followed directly by
                // the container name.
                fileContainerSettings.Uri = new StringBuilder(baseUri).Append(fileContainerSettings.Container)
                    .ToString();
                break;
        }

        // Other container types, such as database storage, pass with no checks and leave error
        // empty.
        return true;
    }
}
