/*
 * Declares an asynchronous check of a read-only database connection that returns a boolean paired
 * with a string.
 */
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Domain.Interfaces.Services;

public interface IColibriDatabaseVersionCheck
{
    Task<Tuple<bool, string>> CheckColibriVersionAsync(
        IReadonlyColibriDbConnection colibriDbConnection,
        CancellationToken ct = default);
}
