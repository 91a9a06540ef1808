/*
 * Read calls hand back the repository's task without awaiting it. Each write is async, so the hub
 * call starts only after the repository task completes. It always receives the platform id of the
 * changed setting.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Adapters.Repositories;
using Selratia.SettingsServer.Infrastructure.Hub;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.SettingsServer.Adapters.Facades
{
    /// <summary>
    /// Passes custom-setting calls to the repository; after every change is written, clients of the
    /// platform are told to clear their cached settings.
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

        /// <summary>
        /// The repository's count is returned only after the hub call also completes. A hub failure
        /// throws to the caller even though the write has already been stored.
        /// </summary>
        public async Task<int> UpdateSetting(CustomSetting customSetting)
        {
            var result = await settingsRepository.UpdateSetting(customSetting);
            // The hub is called after the write so that clients which reload after the notice find
            // the change. If the repository throws, the hub is never called.
            await settingsHub.ClearCacheAsync(customSetting.PlatformId);
            return result;
        }

        public async Task AddSetting(CustomSetting customSetting)
        {
            // The repository's int result is discarded, so callers learn only that the add
            // completed.
            await settingsRepository.AddSetting(customSetting);
            await settingsHub.ClearCacheAsync(customSetting.PlatformId);
        }

        public async Task DeleteSetting(string platformId, string id)
        {
            await settingsRepository.DeleteSetting(platformId, id);
            // This uses the platformId argument, because there is no entity here to read it from.
            await settingsHub.ClearCacheAsync(platformId);
        }
    }
}
