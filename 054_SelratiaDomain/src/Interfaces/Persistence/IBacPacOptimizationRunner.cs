/*
 * Declares an asynchronous, cancellable optimization run on a database connection, with progress
 * reporting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IBacPacOptimizationRunner
{
    Task OptimizeAsync(IReadonlyColibriDbConnection dbConnection, IProgress<ProgressInformation> progress,
        CancellationToken ct = default);
}
