using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Adapters.Facades;
using Selratia.SettingsServer.Infrastructure.Db.Context;
using Selratia.SettingsServer.Infrastructure.Db.Repositories;
using Selratia.SettingsServer.Infrastructure.Hub;
using Xunit;

namespace Enterprise.Server.Tests;

/// <summary>
/// The settings server's custom settings: its facade on its repository (SettingsContext on EF
/// Core's InMemory provider) and its hub, whose clients refetch a setting when told to clear
/// their caches.
/// </summary>
public class SettingsServerTests
{
    private sealed class InMemorySettings : ISettingsContextProvider
    {
        private readonly DbContextOptions<SettingsContext> options =
            new DbContextOptionsBuilder<SettingsContext>().UseInMemoryDatabase(Guid.NewGuid().ToString()).Options;

        public SettingsContext CreateNewContext() => new(options);
    }

    /// <summary>The platform's clients as the hub reaches them: each clear notice runs onClear.</summary>
    private sealed class PlatformClients(Func<Task> onClear) : IHubContext<SettingsHub>, IHubClients, IClientProxy
    {
        public Task SendCoreAsync(string method, object?[] args, CancellationToken cancellationToken = default) => onClear();
        IHubClients IHubContext<SettingsHub>.Clients => this;
        public IGroupManager Groups => throw new NotSupportedException();
        public IClientProxy All => this;
        public IClientProxy AllExcept(IReadOnlyList<string> excludedConnectionIds) => this;
        public IClientProxy Client(string connectionId) => this;
        IClientProxy IHubClients<IClientProxy>.Clients(IReadOnlyList<string> connectionIds) => this;
        public IClientProxy Group(string groupName) => this;
        public IClientProxy GroupExcept(string groupName, IReadOnlyList<string> excludedConnectionIds) => this;
        IClientProxy IHubClients<IClientProxy>.Groups(IReadOnlyList<string> groupNames) => this;
        public IClientProxy User(string userId) => this;
        public IClientProxy Users(IReadOnlyList<string> userIds) => this;
    }

    /// <summary>
    /// A client told to clear its cache refetches the setting at once and reads the value just
    /// updated, added or deleted; an add that fails sends no clear notice.
    /// </summary>
    [Fact]
    public async Task ClientsAreToldToClearTheirCachesOnceTheChangeIsWritten()
    {
        var repository = new CustomSettingsRepository(new InMemorySettings());
        await repository.AddSetting(new CustomSetting { PlatformId = "Lab", Identifier = "Unit", Value = "mm" });
        var refetched = new List<string?>();
        var hub = new SettingsHub(NullLogger<SettingsHub>.Instance,
            new PlatformClients(async () => refetched.Add((await repository.GetSetting("Lab", "Unit"))?.Value)));
        var facade = new CustomSettingsFacade(repository, hub);

        await facade.UpdateSetting(new CustomSetting { PlatformId = "Lab", Identifier = "Unit", Value = "inch" });
        await facade.DeleteSetting("Lab", "Unit");
        await facade.AddSetting(new CustomSetting { PlatformId = "Lab", Identifier = "Unit", Value = "cm" });
        await Assert.ThrowsAnyAsync<Exception>(() =>
            facade.AddSetting(new CustomSetting { PlatformId = "Lab", Identifier = "Unit", Value = "m" }));

        Assert.Equal(new[] { "inch", null, "cm" }, refetched);
    }
}
