/*
 * Declares restoring a bacpac into a user database from either a stream or a file path. Both
 * overloads report progress, accept cancellation and return a flag with a message, so callers
 * handle either source the same way.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IBacPacRestoreRunner
{
    Task<Tuple<bool, string>> DoRestoreAsync(IReadonlyColibriDbConnection userDbConnection, Stream bacpac,
        IProgress<ProgressInformation> progress, CancellationToken ct = default);

    Task<Tuple<bool, string>> DoRestoreAsync(IReadonlyColibriDbConnection userDbConnection, string bacpacFilePath,
        IProgress<ProgressInformation> progress, CancellationToken ct = default);
}
