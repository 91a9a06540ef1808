namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Schema version check and upgrade of the matching concern.
    /// </summary>
    public interface IMatchMigrationService : IConcernMigrationService
    {
    }
}
