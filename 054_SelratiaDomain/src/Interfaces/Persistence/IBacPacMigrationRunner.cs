/*
 * Declares an asynchronous, cancellable migration over a database connection. It reports progress
 * and returns a success flag with a message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IBacPacMigrationRunner
{
    Task<Tuple<bool, string>> MigrateAsync(IReadonlyColibriDbConnection dbConnection,
        IProgress<ProgressInformation> progress,
        CancellationToken ct = default);
}
