using System.Threading.Tasks;
using Selratia.SettingsServer.Client;
using Selratia.SettingsServer.Abstractions.Entities;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class SettingsServiceConnectionStringProvider : IConnectionStringProvider
{
    private readonly ISettingsServiceClient settingsServiceClient;

    public SettingsServiceConnectionStringProvider(ISettingsServiceClient settingsServiceClient)
    {
        this.settingsServiceClient = settingsServiceClient;
    }

    /// <summary>
    /// Returns an empty string, never null, when the setting is absent at both levels, so callers
    /// must treat "" as not configured.
    /// </summary>
    public async Task<string> GetPosConnectionString(string platformId)
    {
        var result = await TryGetSetting(platformId, "PosDatabase");
        return result?.Value ?? "";
    }

    /// <summary>
    /// The settings client keeps no hardware-specific level; on a miss in its cache it reloads
    /// from the server once by itself.
    /// </summary>
    private async Task<CustomSetting?> TryGetSetting(string platformId, string settingId)
    {
        var result = await settingsServiceClient.TryGetSetting(platformId, settingId);

        return result;
    }
}
