using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using Selratia.Domain;
using Selratia.Domain.Tuples;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Database;

/// <summary>
/// Restores a backup into a database: a backup DataSet (DoWork), the parts of a zipped backup file
/// (DoWork2, DoWork3) or a .bacpac file. RestoreLegacy is the implementation the container hands out.
/// </summary>
public interface IRestoreLegacy
{
    void DoWork(bool clearDatabase, BackupDS backupDs, bool forMigration, BackgroundWorker restoreWorker,
        IReadonlyColibriDbConnection dbConnection);

    void DoWork2(bool clearDatabase, bool forMigration, FileStream backupDataStream, ZipFile zipFile,
        BackgroundWorker restoreWorker2, IReadonlyColibriDbConnection dbConnection);

    void DoWork3(bool clearDatabase, FileStream backupDataStream, ZipFile zipFile,
        IReadonlyColibriDbConnection? colibriDbConnection, BackgroundWorker restoreWorker3, bool skipPostprocessing,
        bool rebuildIndexAndShrinkDuringRestore);

    Task DoBacPacRestoreAsync(bool clearDatabase, string bacPacPath, IReadonlyColibriDbConnection colibriDbConnection,
        IProgress<ProgressInformation>? progress, CancellationToken ct = default);
}
