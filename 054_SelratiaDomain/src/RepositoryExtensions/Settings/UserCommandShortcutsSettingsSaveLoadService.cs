/*
 * Keeps a per-user list of command shortcut settings in a single settings row of type
 * UserCommandShortcutSettings, stored as a compressed serialized blob. Save and load both find the
 * user through an IUserState created by the object factory. They then use SettingsSaveLoadService
 * to fetch the row or create it. Saving writes the whole list back through TrySaveAsync; loading
 * deserializes the list or returns an empty one.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.Settings.UserShortcuts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using System.IO;
using static Selratia.Auth.Infrastructure.Extensions.ClaimsPrincipalExtensions;

namespace Selratia.Domain.RepositoryExtensions.Settings;

internal class UserCommandShortcutsSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, SettingsSaveLoadService settingsSaveLoadService,
    IObjectFactory objectFactory)
{
    public async Task<bool> SaveUserCommandShortcutsSettingsForCurrentUserAsync(List<UserCommandShortcutsSettings> settings, CancellationToken ct)
    {
        return await SaveUserCommandShortcutsSettingsForUserAsync(GetUserId(), settings, ct).ConfigureAwait(false);
    }
    private async Task<bool> SaveUserCommandShortcutsSettingsForUserAsync(string userId, List<UserCommandShortcutsSettings> settings, CancellationToken ct)
    {
        // Only the exact empty string is rejected here; every other id reaches the repository.
        if (userId == "") return false;

        var settingsEntity = await settingsSaveLoadService.LoadSettingsByUserIdAndTypeAsync(userId, SettingsType.UserCommandShortcutSettings, ct).ConfigureAwait(false);
        settingsSaveLoadService.CreateIfEmpty(ref settingsEntity, userId, SettingsType.UserCommandShortcutSettings);

        // The entire list is serialized, so the stored blob matches the list passed in, including
        // an empty list.
        settingsEntity.SettingsBlob = streamCompressor.Compress(stream =>
        {
            serializationService.Serialize(settings, stream, SerializationContext.BlobDeblob);
        });

        return await settingsSaveLoadService.TrySaveAsync(settingsEntity, ct).ConfigureAwait(false);
    }

    public async Task<List<UserCommandShortcutsSettings>> LoadUserCommandShortcutsSettingsForCurrentUserAsync(CancellationToken ct)
    {
        return await LoadUserCommandShortcutsSettingsForUserAsync(GetUserId(), ct).ConfigureAwait(false);
    }
    private async Task<List<UserCommandShortcutsSettings>> LoadUserCommandShortcutsSettingsForUserAsync(string userId, CancellationToken ct)
    {
        var settingsEntity = await settingsSaveLoadService.LoadSettingsByUserIdAndTypeAsync(userId, SettingsType.UserCommandShortcutSettings, ct).ConfigureAwait(false);
        settingsSaveLoadService.CreateIfEmpty(ref settingsEntity, userId, SettingsType.UserCommandShortcutSettings);

        var decompressedIntoStream = streamCompressor.DeCompressIntoStream(settingsEntity.SettingsBlob);
        var uiSettings = serializationService.Deserialize<List<UserCommandShortcutsSettings>>(decompressedIntoStream, SerializationContext.BlobDeblob);

        // A null deserialization result becomes an empty list, so callers can iterate over the
        // result without checking for null.
        return uiSettings ?? [];
    }

    private string GetUserId()
    {
        // A new IUserState is resolved on each call, and the id is read from its Principal.
        var userState = objectFactory.Create<IUserState>();
        return userState.Principal.UserId();
    }
}
