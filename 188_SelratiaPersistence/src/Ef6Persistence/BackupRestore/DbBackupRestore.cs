/*
 * Restores a Colibri database from a backup stream. It reads the schema version stored in the
 * backup, rejects any version above the migrator's MaxSchemaVersion, and then hands the same
 * stream and version to the cbak restorer. The overloads differ only in where the connection comes
 * from and whether the work runs on the thread pool.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Persistence.Ef6Persistence.BackupRestore
{
    public class DbBackupRestore : IDbBackupRestore
    {
        private readonly IObjectFactory objectFactory;
        private readonly ICbakRestorer cbakRestorer;
        private readonly IColibriMigrator colibriMigrator;

        public DbBackupRestore(ICbakRestorer restorer, IColibriMigrator migrator, IObjectFactory objectFactory)
        {
            this.cbakRestorer = restorer;
            this.colibriMigrator = migrator;
            this.objectFactory = objectFactory;
        }

        public void Restore(Stream restoreStream)
        {
            var userConnection = objectFactory.Create<IUserDbConnection>();
            Restore(restoreStream, userConnection.ReadonlyColibriDbConnection);
        }

        public async Task RestoreAsync(Stream restoreStream, IReadonlyColibriDbConnection colibriDbConnection)
        {
            await Task.Run( () => this.Restore(restoreStream, colibriDbConnection));
        }

        public void Restore(Stream restoreStream, IReadonlyColibriDbConnection colibriDbConnection)
        {
            int version = cbakRestorer.GetBackupSchemaVersion(restoreStream);
            // Equal or older versions pass. For example, a backup at version 12 against a maximum
            // of 11 throws before anything is written, while 11 against 11 is restored.
            if (version > this.colibriMigrator.MaxSchemaVersion)
                throw new Exception("The backup file database schema is newer than the current schema version!");

            cbakRestorer.Restore(restoreStream, version, colibriDbConnection);

            // Runs only after the restorer returned without throwing; the hook is currently empty.
            this.RestorePostprocessing();
        }

        private void RestorePostprocessing()
        {
        }
    }
}
