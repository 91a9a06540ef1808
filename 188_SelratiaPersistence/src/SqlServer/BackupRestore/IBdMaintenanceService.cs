namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Maintenance (optimisation) of the Brand &amp; Design concern's database.
    /// </summary>
    public interface IBdMaintenanceService : IConcernMaintenanceService
    {
    }
}
