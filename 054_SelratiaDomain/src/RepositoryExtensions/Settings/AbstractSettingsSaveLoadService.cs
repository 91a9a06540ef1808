/*
 * Holds the serialization half shared by the per-user and single-row settings services: it turns a
 * settings object into a stored string and back. UseStreamCompressor picks the format for both
 * directions: either the serializer's output streamed through IStreamCompressor into a compressed
 * string, or the serializer's plain string. The readers catch their own failures. An empty blob
 * comes back as null, and an unparseable one is logged and also comes back as null, so callers can
 * substitute CreateDefault.
 */
using System;

using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public abstract class AbstractSettingsSaveLoadService<TSettings>
    where TSettings : class
{
    private readonly IColibriLoggerSingleton logger;

    private readonly ISerializationService serializationService;

    private readonly IStreamCompressor streamCompressor;

    protected AbstractSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger)
    {
        this.serializationService = serializationService;
        this.streamCompressor = streamCompressor;
        this.logger = logger;
    }

    protected abstract TSettings CreateDefault();

    /// <summary>
    /// The serializer writes into the stream the compressor hands to the callback, and the
    /// compressor returns the finished string.
    /// </summary>
    protected virtual string GetCompressedBlob(TSettings userSettings)
    {
        return streamCompressor.Compress
        (
            stream =>
            {
                serializationService.Serialize(userSettings, stream, SerializationContext.BlobDeblob);
            }
        );
    }

    protected virtual string GetJson(TSettings userSettings)
    {
        return serializationService.Serialize(userSettings, SerializationContext.BlobDeblob);
    }

    /// <summary>
    /// A null entity is handled here because ?. passes a null blob on, which both readers map to
    /// null. The format chosen must match the one used when the row was saved.
    /// </summary>
    protected virtual TSettings TryGetSettingsFromBlob(Selratia.Domain.DbEntities.Settings.Settings userSettingsHolder)
    {
        TSettings userSettings;

        if (!UseStreamCompressor)
        {
            userSettings = TryGetFromJson(userSettingsHolder?.SettingsBlob);
        }
        else
        {
            userSettings = TryGetFromCompressedBlob(userSettingsHolder?.SettingsBlob);
        }

        return userSettings;
    }

    protected abstract SettingsType SettingsType { get; }

    /// <summary>
    /// Checks for null or empty only, unlike the whitespace check in the plain-text reader, so a
    /// whitespace-only string is passed to the decompressor.
    /// </summary>
    protected virtual TSettings TryGetFromCompressedBlob(string compressedString)
    {
        try
        {
            if (string.IsNullOrEmpty(compressedString))
            {
                return default(TSettings);
            }

            var stream = streamCompressor.DeCompressIntoStream(compressedString);

            var compressedSettingsHolder = serializationService.Deserialize<TSettings>(stream, SerializationContext.BlobDeblob);

            return compressedSettingsHolder;
        }
        catch (Exception ex)
        {
            // The log entry holds the whole stored string and the exception; the null returned
            // lets the caller fall back to a default.
            logger.ErrorFormat("Could not decompress and/or deserialize compressed string '{0}'. Error: '{1}'.", compressedString, ex);

            return default(TSettings);
        }
    }

    protected virtual TSettings TryGetFromJson(string json)
    {
        try
        {
            // Null, empty or whitespace-only text counts as no stored settings and is not logged.
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(TSettings);
            }

            var userSettings = serializationService.Deserialize<TSettings>(json, SerializationContext.BlobDeblob);

            return userSettings;
        }
        catch (Exception ex)
        {
            logger.ErrorFormat("Could not deserialize JSON '{0}'. Issue: '{1}'", json, ex);

            return default(TSettings);
        }
    }

    /// <summary>
    /// Save and load both read this flag, so if it is changed, rows written under the old setting
    /// are handed to the other reader.
    /// </summary>
    protected abstract bool UseStreamCompressor { get; }
}
