using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Adapters.Repositories;
using Selratia.SettingsServer.Infrastructure.Hub;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.SettingsServer.Adapters.Facades
{
    /// <summary>
    /// Passes custom-setting calls to the repository; every change first tells clients of the
    /// platform to clear their cached settings.
    /// </summary>
    public class CustomSettingsFacade
    {
        private readonly ICustomSettingsRepository settingsRepository;
        private readonly SettingsHub settingsHub;

        public CustomSettingsFacade(ICustomSettingsRepository settingsRepository, SettingsHub settingsHub)
        {
            this.settingsRepository = settingsRepository;
            this.settingsHub = settingsHub;
        }

        public Task<CustomSetting> GetSetting(string platformId, string id)
        {
            return settingsRepository.GetSetting(platformId, id);
        }

        public Task<List<CustomSetting>> GetSettings(string platformId)
        {
            return settingsRepository.GetSettings(platformId);
        }

        public Task<List<string>> GetPlatformIds(string id)
        {
            return settingsRepository.GetPlatformIds(id);
        }

        public async Task<int> UpdateSetting(CustomSetting customSetting)
        {
            // The clear is sent before the write, so a client refetching at once may still read
            // the old value, and a failed write still clears caches.
            await settingsHub.ClearCacheAsync(customSetting.PlatformId);
            var result = await settingsRepository.UpdateSetting(customSetting);
            return result;
        }

        public async Task AddSetting(CustomSetting customSetting)
        {
            await settingsHub.ClearCacheAsync(customSetting.PlatformId);
            // The repository's count is dropped here, unlike in UpdateSetting.
            await settingsRepository.AddSetting(customSetting);
        }

        public async Task DeleteSetting(string platformId, string id)
        {
            // Only the given platform's clients are told; other platforms keep their caches.
            await settingsHub.ClearCacheAsync(platformId);
            await settingsRepository.DeleteSetting(platformId, id);
        }
    }
}
