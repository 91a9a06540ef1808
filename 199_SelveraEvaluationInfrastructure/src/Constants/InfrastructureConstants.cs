namespace Selvera.Evaluation.Infrastructure.Constants
{
    /// <summary>
    /// Names shared by the database setup of the evaluation service.
    /// </summary>
    public class InfrastructureConstants
    {
        /// <summary>
        /// Database key name
        /// </summary>
        public const string DatabaseKey = "EvaluationDatabase";

        /// <summary>
        /// Default schema name for Settings related tables
        /// </summary>
        public const string DatabaseDefaultSchema = "eval";

        /// <summary>
        /// Name for migration history table
        /// </summary>
        public const string DatabaseMigrationsHistoryTableName = "__MigrationsHistory";
    }
}
