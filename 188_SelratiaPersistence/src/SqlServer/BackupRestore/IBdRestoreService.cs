namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Restore of the Brand &amp; Design concern's tables.
    /// </summary>
    public interface IBdRestoreService : IConcernRestoreService
    {
    }
}
