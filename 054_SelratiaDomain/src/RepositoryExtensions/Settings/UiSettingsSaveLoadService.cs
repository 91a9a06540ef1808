/*
 * Stores and reads the current user's UI settings as one settings row of type UiSettings. Saving
 * loads or creates the row, serializes the UiSettings into a compressed blob, and saves it through
 * TrySaveAsync. Loading decompresses and deserializes the blob, falling back to a new instance.
 * The user id is read from the claims principal provider on every call.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using static Selratia.Auth.Infrastructure.Extensions.ClaimsPrincipalExtensions;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class UiSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, SettingsSaveLoadService settingsSaveLoadService,
    IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
{
    public async Task<bool> SaveUiSettingsForCurrentUserAsync(UiSettings uiSettings, CancellationToken ct)
    {
        return await SaveUiSettingsForUserAsync(GetUserId(), uiSettings, ct).ConfigureAwait(false);
    }

    private async Task<bool> SaveUiSettingsForUserAsync(string userId, UiSettings uiSettings, CancellationToken ct)
    {
        // With no principal, GetUserId returns an empty id, so the save returns false without
        // touching the store; ids made only of whitespace are rejected too.
        if (string.IsNullOrWhiteSpace(userId)) return false;

        var settingsEntity = await settingsSaveLoadService.LoadSettingsByUserIdAndTypeAsync(userId, SettingsType.UiSettings, ct).ConfigureAwait(false);
        // Usually does nothing, because the load already returns an entry per id; it only creates
        // a holder when the load produced null.
        settingsSaveLoadService.CreateIfEmpty(ref settingsEntity, userId, SettingsType.UiSettings);

        // The whole blob is replaced, so previously stored UI settings are overwritten rather than
        // merged.
        settingsEntity.SettingsBlob = streamCompressor.Compress(stream =>
        {
            serializationService.Serialize(uiSettings, stream, SerializationContext.BlobDeblob);
        });

        var result = await settingsSaveLoadService.TrySaveAsync(settingsEntity, ct).ConfigureAwait(false);

        return result;
    }

    public async Task<UiSettings> LoadUiSettingsForCurrentUserAsync(CancellationToken ct)
    {
        var uiSettings = await LoadUiSettingsForUserAsync(GetUserId(), ct).ConfigureAwait(false);
        return uiSettings;
    }

    private async Task<UiSettings> LoadUiSettingsForUserAsync(string userId, CancellationToken ct)
    {
        // Unlike the save path, the id is not checked here, so an empty id is passed on to the
        // repository query.
        var settingsEntity = await settingsSaveLoadService.LoadSettingsByUserIdAndTypeAsync(userId, SettingsType.UiSettings, ct).ConfigureAwait(false);
        settingsSaveLoadService.CreateIfEmpty(ref settingsEntity, userId, SettingsType.UiSettings);

        var decompressedIntoStream = streamCompressor.DeCompressIntoStream(settingsEntity.SettingsBlob);
        var uiSettings = serializationService.Deserialize<UiSettings>(decompressedIntoStream, SerializationContext.BlobDeblob);

        // A null deserialization result becomes a default UiSettings, so this method never returns
        // null.
        return uiSettings ?? new UiSettings();
    }

    private string GetUserId()
    {
        // A null principal and a null user id both map to an empty string, which the save path
        // treats as no user.
        return selratiaClaimsPrincipalProvider.ClaimsPrincipal?.UserId() ?? "";
    }
}
