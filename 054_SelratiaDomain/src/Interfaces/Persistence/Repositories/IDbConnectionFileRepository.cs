/*
 * Declares loading and saving the ColibriDbConnection settings entries, each in synchronous and
 * asynchronous form. Loading returns the entries as a list, and saving takes a whole list rather
 * than a single entry.
 */
using Selratia.Domain.FileEntities.Settings;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IDbConnectionFileRepository 
{
  Task<IList<ColibriDbConnection>> LoadConnectionsAsync(CancellationToken cancellationToken);
  IList<ColibriDbConnection> LoadConnections(CancellationToken cancellationToken);
  void SaveConnections(IList<ColibriDbConnection> colibriDbConnectionDtos, CancellationToken cancellationToken);
  Task SaveConnectionsAsync(IList<ColibriDbConnection> colibriDbConnectionDtos, CancellationToken cancellationToken);
}
