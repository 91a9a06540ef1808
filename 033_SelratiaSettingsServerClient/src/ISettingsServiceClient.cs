using Selratia.SettingsServer.Abstractions.Entities;

namespace Selratia.SettingsServer.Client
{
    /// <summary>
    /// Reads and writes the custom settings of a platform on the settings server.
    /// </summary>
    public interface ISettingsServiceClient
    {
        Task<bool> HasAuthorizedConnection();

        Task<List<CustomSetting>> GetSettings(string platformId, bool forceLoad = false);

        Task Update(string platformId, string settingIdentifier, string overrideValue);

        Task<CustomSetting?> TryGetSetting(string platformId, string settingId, bool forceLoad = false);

        Task<CustomSetting> GetSetting(string platformId, string settingId, bool forceLoad = false);

        Task<List<string>> GetPlatformIds(string settingId);
    }
}
