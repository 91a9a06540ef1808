namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Schema version check and upgrade of the ColorHub concern.
    /// </summary>
    public interface IColorHubMigrationService : IConcernMigrationService
    {
    }
}
