using System.IO;

namespace Selratia.Domain.Interfaces.Persistence
{
    /// <summary>
    /// This is a low level provider for database backup and restore of the current database.
    /// </summary>
    public interface IDbBackupRestore
    {
        /// <summary>
        /// Restores the current database from a abstract stream.
        /// </summary>
        /// <param name="restoreStream">Abstract stream.</param>
        void Restore( Stream restoreStream );

        /// <summary>
        /// Restores the current database from a abstract stream.
        /// </summary>
        /// <param name="restoreStream">Abstract stream.</param>
        /// <param name="colibriDbConnection"> The Colibri database connection that should be used for restoring.</param>
        void Restore( Stream restoreStream, IReadonlyColibriDbConnection colibriDbConnection );

        /// <summary>
        /// Asynchronously restores the current database from a abstract stream.
        /// </summary>
        /// <param name="restoreStream">Abstract stream.</param>
        /// <param name="colibriDbConnection"> The Colibri database connection that should be used for restoring.</param>
        Task RestoreAsync( Stream restoreStream, IReadonlyColibriDbConnection colibriDbConnection );
    }
}
