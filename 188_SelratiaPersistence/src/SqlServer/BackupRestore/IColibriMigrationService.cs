namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Schema version check and upgrade of the desktop's own (Colibri) database.
    /// </summary>
    public interface IColibriMigrationService : IConcernMigrationService
    {
    }
}
