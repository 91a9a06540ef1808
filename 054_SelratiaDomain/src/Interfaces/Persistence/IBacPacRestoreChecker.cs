/*
 * Declares an asynchronous restore permission check for a connection. It returns a flag and a
 * message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IBacPacRestoreChecker
{
    Task<Tuple<bool, string>> RestorePermissionCheckAsync(IReadonlyColibriDbConnection dbConnection,
        CancellationToken ct = default);
}
