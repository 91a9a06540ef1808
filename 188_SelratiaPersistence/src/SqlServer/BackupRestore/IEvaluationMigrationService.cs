namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Schema version check and upgrade of the evaluation concern.
    /// </summary>
    public interface IEvaluationMigrationService : IConcernMigrationService
    {
    }
}
