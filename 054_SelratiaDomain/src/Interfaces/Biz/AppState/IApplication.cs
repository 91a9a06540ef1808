/*
 * Contract for application-wide state: asynchronous startup, a read-only collection of database
 * connections that grows through TryAddDbConnection, and an extensibility flag that this interface
 * can only switch to false. It also carries the service bus and settings-service addresses.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface IApplication
{
    Task StartUpAsync(System.Threading.CancellationToken ct);

    IReadOnlyCollection<IReadonlyColibriDbConnection> Connections { get; }

    bool TryAddDbConnection(IReadonlyColibriDbConnection colibriDbConnection);

    bool ExtensibleConnection { get; }

    void SetIsExtensibleToFalse();

    string ServiceBusConnectionString { get; set; }

    string ExternalUrlSettingsService { get; }
}
