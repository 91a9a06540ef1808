namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Maintenance (optimisation) of the desktop's own (Colibri) database.
    /// </summary>
    public interface IColMaintenanceService : IConcernMaintenanceService
    {
    }
}
