/*
 * Stores one settings object in a single settings row identified by a fixed key from the subclass,
 * with no user involved. Save fetches that row, lets SettingsSaveLoadService supply one if needed,
 * writes the serialized blob and saves it. Load fetches the same row and parses its blob through
 * the base class. Subclasses supply the key, type, format and default.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public abstract class AbstractDatabaseSettingsSaveLoadService<TSettings> : AbstractSettingsSaveLoadService<TSettings>
    where TSettings : class
{
    private readonly ISettingsRepository settingsRepository;
    private readonly SettingsSaveLoadService settingsSaveLoadService;

    protected AbstractDatabaseSettingsSaveLoadService(Abstractions.Interfaces.ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, ISettingsRepository settingsRepository)
        : base(serializationService, streamCompressor, logger)
    {
        this.settingsSaveLoadService = settingsSaveLoadService;
        this.settingsRepository = settingsRepository;
    }

    public async Task<bool> SaveSettingsAsync(TSettings userSettings, CancellationToken ct)
    {
        var settingsEnity = await settingsRepository.GetSingleAsync(SettingsOid, ct).ConfigureAwait(false);

        // Passed by ref so the helper may swap in a new entity, for instance when no row was
        // found; the assignment below then dereferences whatever entity comes back.
        settingsSaveLoadService.CreateIfEmpty(ref settingsEnity, SettingsOid, SettingsType);

        var blob = UseStreamCompressor
            ? GetCompressedBlob(userSettings)
            : GetJson(userSettings);

        settingsEnity.SettingsBlob = blob;

        return await settingsSaveLoadService.TrySaveAsync(settingsEnity, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Turns the null from LoadSettingsAsync into a fresh default object; that default is returned
    /// but not saved.
    /// </summary>
    public async Task<TSettings> LoadSettingsOrCreateDefaultAsync(CancellationToken ct)
    {
        var userSettings = await LoadSettingsAsync(ct).ConfigureAwait(false);

        userSettings ??= CreateDefault();

        return userSettings;
    }

    /// <summary>
    /// Returns null when the row is missing, its blob is empty, or parsing fails.
    /// </summary>
    public async Task<TSettings> LoadSettingsAsync(CancellationToken ct)
    {
        var settingsEnity = await settingsRepository.GetSingleAsync(SettingsOid, ct).ConfigureAwait(false);

        return TryGetSettingsFromBlob(settingsEnity);
    }

    /// <summary>
    /// Both save and load fetch by this id, so all callers of one subclass share one stored object.
    /// </summary>
    protected abstract Guid SettingsOid { get; }
}
