/*
 * Declares an asynchronous compatibility check on a read-only connection that returns a boolean
 * with a string.
 */
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Domain.Interfaces.Services;

public interface IDatabaseContentCheck
{
    Task<Tuple<bool, string>> IsCompatibleAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default);
}
