/*
 * Cache-state source that always reports no state, so a cache-state change never forces a settings
 * reload.
 */
namespace Selratia.SettingsServer.Client
{
    public class DummyCacheStateService : ICacheStateService
    {
        public Task<Guid?> GetCurrentCacheStateAsync(string platform, CancellationToken ct)
        {
            return Task.FromResult<Guid?>(null);
        }
    }
}
