namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Schema version check and upgrade of the scientific engine's concern.
    /// </summary>
    public interface IScientificEngineMigrationService : IConcernMigrationService
    {
    }
}
