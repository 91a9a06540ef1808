/*
 * Forwards platform-settings calls unchanged to the repository and returns its tasks without
 * awaiting them, so errors surface where the caller awaits. Unlike the custom-settings facade, it
 * sends no cache-clearing notice after a change.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Adapters.Repositories;
using System.Threading.Tasks;

namespace Selratia.SettingsServer.Adapters.Facades
{
    public class PlatformSettingsFacade
    {
        private readonly IPlatformSettingsRepository settingsRepository;

        public PlatformSettingsFacade(IPlatformSettingsRepository settingsRepository)
        {
            this.settingsRepository = settingsRepository;
        }

        public Task<PlatformSettings> GetSettings(string platformId)
        {
            return settingsRepository.GetSettings(platformId);
        }

        public Task<int> UpdateSetting(PlatformSettings setting)
        { 
            return settingsRepository.UpdateSetting(setting);
        }

        public Task AddSetting(PlatformSettings setting)
        {
            // This returns a plain Task, so the repository's int result does not reach the caller.
            return settingsRepository.AddSetting(setting);
        }

        public Task DeleteSetting(string id)
        {
            // Deletes by a single id, unlike the custom-settings delete, which takes a platform id
            // as well.
            return settingsRepository.DeleteSetting(id);
        }
    }
}
