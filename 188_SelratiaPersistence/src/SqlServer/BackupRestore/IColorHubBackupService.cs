namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Backup of the ColorHub concern's tables.
    /// </summary>
    public interface IColorHubBackupService : IConcernBackupService
    {
    }
}
