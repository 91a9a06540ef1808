/*
 * Contract for custom settings addressed by a platform id and a setting id. Each write returns an
 * int from the store.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.SettingsServer.Adapters.Repositories
{
    public interface ICustomSettingsRepository 
    {
        Task<List<CustomSetting>> GetSettings(string platformId);

        Task<CustomSetting> GetSetting(string platformId, string id);

        /// <summary>
        /// Takes a setting id and returns a list of platform ids.
        /// </summary>
        Task<List<string>> GetPlatformIds(string id);

        Task<int> UpdateSetting(CustomSetting customSetting);

        Task<int> AddSetting(CustomSetting customSetting);

        Task<int> DeleteSetting(string platformId, string id);
    }
}
