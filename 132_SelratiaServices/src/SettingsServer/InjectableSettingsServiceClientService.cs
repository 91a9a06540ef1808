/*
 * Hands out a settings service client supplied once at construction, wrapped in an already
 * completed task so callers use the same asynchronous access path.
 */
using Selratia.SettingsServer.Client;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.SettingsServer;

public class InjectableSettingsServiceClientService : ISettingsServiceClientService
{
    private readonly ISettingsServiceClient settingsServiceClient;

    public InjectableSettingsServiceClientService(ISettingsServiceClient settingsServiceClient)
    {
        this.settingsServiceClient = settingsServiceClient;
    }

    public Task<ISettingsServiceClient> GetClientAsync(CancellationToken ct = default)
    {
        return Task.FromResult(settingsServiceClient);
    }
}
