/*
 * Stores settings per user: SettingsSaveLoadService finds each row by a user id together with the
 * subclass's SettingsType. The current-user methods read the user id from the claims principal and
 * call the id-based methods. Those methods build or parse the blob through the base class. Both
 * load paths fall back to CreateDefault when there is no row, no blob or an unreadable blob.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public abstract class AbstractUserSettingsSaveLoadService<TSettings> : AbstractSettingsSaveLoadService<TSettings> where TSettings : class
{
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;

    private readonly SettingsSaveLoadService settingsSaveLoadService;

    protected AbstractUserSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
        : base(serializationService, streamCompressor, logger)
    {
        this.settingsSaveLoadService = settingsSaveLoadService;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
    }

    public Task<bool> SaveSettingsForCurrentUserAsync(TSettings userSettings, CancellationToken ct)
    {
        return SaveSettingsAsync(selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserId(), userSettings, ct);
    }

    public async Task<bool> SaveSettingsAsync(string userId, TSettings userSettings, CancellationToken ct)
    {
        // A blank id writes nothing and returns false, so no row is created under an empty user
        // name.
        if (string.IsNullOrWhiteSpace(userId))
        {
            return await Task.FromResult(false);
        }

        var settingsEnity = await settingsSaveLoadService.LoadSettingsByUserIdAndTypeAsync(userId, SettingsType, ct).ConfigureAwait(false);

        // By ref, so the helper may replace the loaded entity, for instance with a new one for
        // this user and type.
        settingsSaveLoadService.CreateIfEmpty(ref settingsEnity, userId, SettingsType);

        var blob = UseStreamCompressor
            ? GetCompressedBlob(userSettings)
            : GetJson(userSettings);

        settingsEnity.SettingsBlob = blob;

        return await settingsSaveLoadService.TrySaveAsync(settingsEnity, ct).ConfigureAwait(false);
    }

    public Task<TSettings> LoadSettingsForCurrentUserAsync(CancellationToken ct)
    {
        return LoadSettingsAsync(selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserId(), ct);
    }

    /// <summary>
    /// There is no blank-id check here; whatever the lookup returns still ends in a default object
    /// if it holds no readable blob.
    /// </summary>
    public async Task<TSettings> LoadSettingsAsync(string userId, CancellationToken ct)
    {
        var settingsEnity = await settingsSaveLoadService.LoadSettingsByUserIdAndTypeAsync(userId, SettingsType, ct).ConfigureAwait(false);

        var userSettings = TryGetSettingsFromBlob(settingsEnity);

        userSettings ??= CreateDefault();

        return userSettings;
    }

    /// <summary>
    /// Fetches all rows in one call, then walks the requested ids, so the result has one entry per
    /// id, in request order, with duplicates included. Example: ids ["a", "b"] with a stored row
    /// only for "a" give [("a", parsed settings), ("b", default)].
    /// </summary>
    public async Task<IList<Tuple<string, TSettings>>> LoadSettingsAsync(IReadOnlyCollection<string> userIds, CancellationToken ct)
    {
        var userSettings = new List<Tuple<string, TSettings>>();

        var enities = await settingsSaveLoadService.LoadSettingsByUserIdsAndTypeAsync(userIds, SettingsType, ct).ConfigureAwait(false);

        foreach (var userId in userIds)
        {
            // Rows are matched on UserName equal to the id, and the first match wins; this scan
            // runs once per requested id.
            var enitity = enities.FirstOrDefault(i => i.UserName == userId);

            var us = TryGetSettingsFromBlob(enitity);

            us ??= CreateDefault();

            userSettings.Add(new Tuple<string, TSettings>(userId, us));
        }

        return userSettings;
    }
}
