using Selratia.SettingsServer.Client;

namespace Selratia.Services.SettingsServer
{
    /// <summary>
    /// Service for managing settings client connections.
    /// </summary>
    public interface ISettingsServiceClientService
    {
        /// <summary>
        /// Gets a settings client asynchronously.
        /// </summary>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the settings client.</returns>
        Task<ISettingsServiceClient> GetClientAsync(CancellationToken ct = default);
    }
}
