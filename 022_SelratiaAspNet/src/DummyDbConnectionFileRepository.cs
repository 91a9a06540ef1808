/*
 * Stands in for connection-file storage: loads return empty lists and saves discard their input,
 * so nothing written is ever read back.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.AspNet {
  public class DummyDbConnectionFileRepository : IDbConnectionFileRepository {

    /// <summary>
    /// Each call builds a new empty list, so a caller that adds to it changes no later load.
    /// </summary>
    public Task<IList<ColibriDbConnection>> LoadConnectionsAsync(CancellationToken cancellationToken) {
      return Task.FromResult<IList<ColibriDbConnection>>(new List<ColibriDbConnection>());
    }
    public IList<ColibriDbConnection> LoadConnections(CancellationToken cancellationToken) { return new List<ColibriDbConnection>(); }
    public void SaveConnections(IList<ColibriDbConnection> connections, CancellationToken cancellationToken) { }
    /// <summary>
    /// Completes at once; the token is not checked.
    /// </summary>
    public Task SaveConnectionsAsync(IList<ColibriDbConnection> connections, CancellationToken cancellationToken) { return Task.CompletedTask; }
    public void SaveConnections(DatabaseDS databaseList, CancellationToken cancellationToken) { }

  }
}
