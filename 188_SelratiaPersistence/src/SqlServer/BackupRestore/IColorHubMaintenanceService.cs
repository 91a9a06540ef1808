namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Maintenance (optimisation) of the ColorHub concern's database.
    /// </summary>
    public interface IColorHubMaintenanceService : IConcernMaintenanceService
    {
    }
}
