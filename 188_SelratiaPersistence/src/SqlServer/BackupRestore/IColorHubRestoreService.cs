namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Restore of the ColorHub concern's tables.
    /// </summary>
    public interface IColorHubRestoreService : IConcernRestoreService
    {
    }
}
