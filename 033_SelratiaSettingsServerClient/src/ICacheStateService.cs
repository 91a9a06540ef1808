namespace Selratia.SettingsServer.Client
{
    /// <summary>
    /// Tells the settings client the server's current cache state of a platform; a changed value
    /// means the cached settings are stale and must be loaded again.
    /// </summary>
    public interface ICacheStateService
    {
        Task<Guid?> GetCurrentCacheStateAsync(string platform, CancellationToken ct);
    }
}
