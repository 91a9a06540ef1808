/*
 * Declares reading the SQL Server version string and compatibility level. The level is a nullable
 * byte, so an implementation can report that no value was found.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IInfrastructureRepository : ISuperBaseRepository
{
  Task<string> GetSqlServerVersionStringAsync(CancellationToken ct);
  Task<byte?> GetSqlServerCompatibilityLevelAsync(CancellationToken ct);
}
