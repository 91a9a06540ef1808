namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Schema version check and upgrade of the Brand &amp; Design concern.
    /// </summary>
    public interface IBdMigrationService : IConcernMigrationService
    {
    }
}
