namespace Selratia.Domain.Interfaces.Services.BlobMigrator
{
    /// <summary>
    /// Blob migrator to migrates data to a certain version
    /// </summary>
    public interface IBlobMigrator
    {
        /// <summary>
        /// Migrates a blob to a certain version
        /// </summary>
        /// <param name="blob">Blob to migrate</param>
        /// <param name="toVersion">Version to migrate to. If 0, a migration to the latest version will be executed</param>
        string Migrate(string blob, int toVersion);
    }
}
