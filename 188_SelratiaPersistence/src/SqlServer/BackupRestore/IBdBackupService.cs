namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Backup of the Brand &amp; Design concern's tables.
    /// </summary>
    public interface IBdBackupService : IConcernBackupService
    {
    }
}
