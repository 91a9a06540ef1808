using Selratia.SettingsServer.Client;

namespace Selratia.BrandAndDesign.Backend.Services;

/// <summary>
/// This is a temp fake client to test signalr.
/// </summary>
public class FakeSignalRClient : ICacheStateService
{
    /// <inheritdoc />
    public Task<Guid?> GetCurrentCacheStateAsync(string platform, CancellationToken ct)
    {
        // Always reports no cache state, whatever the platform.
        return Task.FromResult<Guid?>(null);
    }
}
