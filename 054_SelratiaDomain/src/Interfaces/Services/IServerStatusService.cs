/*
 * Declares watching server status and reading it back as a ServerStatusTuple.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Services;

public interface IServerStatusService
{
    Task WatchServerStatusAsync(CancellationToken cancellationToken);
    Task<ServerStatusTuple> ReadServerStatusAsync(CancellationToken cancellationToken);
}
