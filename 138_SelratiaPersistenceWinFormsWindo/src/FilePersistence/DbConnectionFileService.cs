/*
 * Loads and saves the list of database connections as a JSON file in the configuration folder,
 * with a fallback that migrates an older XML dataset file. Loading reads and deserializes the
 * file, clears stored credentials on trusted-connection entries, and sorts the list with the most
 * recent connection first. A failure anywhere in that path switches to the old file. If the JSON
 * file does not exist yet, the migrated list is written out. The async variants run the
 * synchronous methods on the thread pool.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Framework.Interfaces;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.WinForms.Constants;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Persistence.WinForms.Windows.FilePersistence;

public class DbConnectionFileService : IDbConnectionFileRepository
{
    private readonly IDbConfigFileConverter dbConfigFileConverter;
    private readonly IColibriLoggerSingleton log;
    private readonly ISerializationService serializationService;
    private readonly IFileService fileService;
    /// <summary>
    /// The file name is resolved inside the configuration path on every load and save.
    /// </summary>
    private const string NewColibriConnectionFile = "db.json";

    public DbConnectionFileService(IColibriLoggerSingleton log, ISerializationService serializationService, IDbConfigFileConverter dbConfigFileConverter, IFileService fileService)
    {
        this.log = log;
        this.serializationService = serializationService;
        this.dbConfigFileConverter = dbConfigFileConverter;
        this.fileService = fileService;
    }

    public async Task<IList<ColibriDbConnection>> LoadConnectionsAsync(CancellationToken cancellationToken)
    {
        // The token given to Task.Run only stops the work from starting if it is already
        // cancelled. The methods below pass it along without checking it.
        return await Task.Run(() => LoadConnections(cancellationToken), cancellationToken).ConfigureAwait(false);
    }

    public IList<ColibriDbConnection> LoadConnections(CancellationToken cancellationToken)
    {
        var fileName = ColibriPaths.Instance.GetExistingFileName(ColibriPaths.Instance.ConfigurationPath, NewColibriConnectionFile);
        return LoadConnectionsFrom(fileName, cancellationToken);
    }

    public IList<ColibriDbConnection> LoadConnectionsFrom(string fileName, CancellationToken cancellationToken)
    {
        log.DebugFormat("Loading connections from '{0}'.", fileName);
        IList<ColibriDbConnection> dbConnections;
        try
        {
            // A missing file is thrown rather than returned, so it reaches the same migration path
            // as a read or parse error.
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException($"db config file '{fileName}' does not exist");
            }

            string text;
            using (var stream = new StreamReader(fileName))
            {
                text = stream.ReadToEnd();
            }

            log.DebugFormat("Deserialize connections from '{0}'.", fileName);

            dbConnections = serializationService.Deserialize<List<ColibriDbConnection>>(text, SerializationContext.FileExport);
            CleanupConnections(dbConnections);
        }
        catch (Exception ex)
        {
            log.Error(ex);
            // Any failure with the new file triggers migration. If the new file does not exist yet,
            // the migrated list is saved at once, so later loads read the JSON file.
            try
            {
                log.Info("try to read Connection from old file");
                dbConnections = LoadConnectionsFromOldFile();
                // If the JSON file exists but could not be read, the migrated list is returned
                // without overwriting it. Only a missing file gets written. When neither file
                // exists, the migrated list is empty, and an empty list is saved.
                if (!File.Exists(fileName))
                {
                    SaveConnections(dbConnections, cancellationToken);
                }
            }
            catch (Exception internalEx)
            {
                log.ErrorFormat("Error during while reading database connections from file {0}. Exception: {1}.", fileName, internalEx);
                // If migration or the follow-up save throws, callers get an empty list instead of
                // an exception.
                return new List<ColibriDbConnection>();
            }
        }

        // Sorted newest-first by LastConnectionDateTime; a null deserialization result becomes an
        // empty list.
        return dbConnections?.OrderByDescending(d => d.LastConnectionDateTime).ToList() ?? new List<ColibriDbConnection>();
    }

    /// <summary>
    /// Mutates the entries in place, so the caller's objects lose these values too; a null sequence
    /// is ignored.
    /// </summary>
    private static void CleanupConnections(IEnumerable<ColibriDbConnection> colibriDbConnectionDtos)
    {
        if (colibriDbConnectionDtos == null)
        {
            return;
        }

        foreach (var dbConnection in colibriDbConnectionDtos)
        {
            // Trusted connections carry no SQL user ID or encrypted password, so any such values
            // are removed before use or storage.
            if (dbConnection.IsTrustedSqlConnection)
            {
                dbConnection.SqlEncryptedPassword = null;
                dbConnection.SqlUserId = null;
            }
        }
    }

    public async Task SaveConnectionsAsync(IList<ColibriDbConnection> colibriDbConnectionDtos, CancellationToken cancellationToken)
    {
        await Task.Run(() => SaveConnections(colibriDbConnectionDtos, cancellationToken), cancellationToken).ConfigureAwait(false);
    }

    public void SaveConnections(IList<ColibriDbConnection> colibriDbConnectionDtos, CancellationToken cancellationToken)
    {
        var fileName = ColibriPaths.Instance.GetExistingFileName(ColibriPaths.Instance.ConfigurationPath, NewColibriConnectionFile);
        SaveConnectionsTo(colibriDbConnectionDtos, fileName, cancellationToken);
    }

    public void SaveConnectionsTo(IList<ColibriDbConnection> colibriDbConnectionDtos, string fileName, CancellationToken cancellationToken)
    {
        log.DebugFormat("Saving connections to '{0}'.", fileName);
        // Cleanup runs on the caller's objects before serialization, so they change even if the
        // write fails.
        CleanupConnections(colibriDbConnectionDtos);
        // Existence is captured before the StreamWriter creates the file, so the permission step
        // below runs only for a newly created file.
        var exists = File.Exists(fileName);
        // false makes the writer overwrite rather than append, so the file holds exactly the
        // serialized list.
        using (StreamWriter writer = new StreamWriter(fileName, false))
        {
            // The input is copied into a concrete List, matching the type that loading
            // deserializes back.
            var content = serializationService.Serialize(new List<ColibriDbConnection>(colibriDbConnectionDtos), SerializationContext.FileExport);
            writer.Write(content);
        }

        if (!exists)
        {
            fileService.GiveFullPermissionToEverybody(fileName);
        }
    }

    private IList<ColibriDbConnection> LoadConnectionsFromOldFile()
    {
        IList<ColibriDbConnection> result = new List<ColibriDbConnection>();
        var oldFileName = ColibriPaths.Instance.GetExistingFileName(ColibriPaths.Instance.ConfigurationPath, FILES.DATABASE_PREFERENCES_FILE);

        // A missing old file is logged and yields an empty list rather than an exception.
        if (!File.Exists(oldFileName))
        {
            log.ErrorFormat("Error, db config file '{0}' does not exist.", oldFileName);
            return result;
        }

        var databaseDs = new DatabaseDS();

        try
        {
            // A read or conversion failure is logged, and the empty initial list is returned.
            databaseDs.ReadXml(oldFileName);

            result = dbConfigFileConverter.ConvertToNewDatabaseConnectionFormat(databaseDs);
        }
        catch (Exception ex)
        {
            log.ErrorFormat("Error during while reading database connections from file {0}. Exception: {1}.", oldFileName, ex);
        }

        // Cleanup also runs here because the converted entries never pass through
        // LoadConnectionsFrom's own cleanup call.
        CleanupConnections(result);
        return result;
    }
}
