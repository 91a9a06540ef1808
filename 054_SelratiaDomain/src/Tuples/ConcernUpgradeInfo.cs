/*
 * Pairs a concern name with its database version state and prints them as "Concern|DbState", the
 * form that AllConcernUpgradeInfo.ToString joins with semicolons.
 */
using Selratia.Framework.Abstractions.Dtos;

namespace Selratia.Domain.Tuples
{
    public class ConcernUpgradeInfo
    {
        /// <summary>
        /// Each label begins with a space and is wrapped in parentheses, so it reads as a suffix
        /// when appended directly after another name.
        /// </summary>
        public const string BdMigrationService = " (Brand & Design)";
        public const string PosMigrationService = " (POS)";
        public const string ColibriMigrationService = " (Colibri)";
        public const string MatchMigrationService = " (Match)";
        public const string ScientificEngineMigrationService = " (SE)";
        public const string EvaluationMigrationService = " (Evaluation)";

        public ConcernUpgradeInfo(DatabaseVersionState dbState, string concern)
        {
            Concern = concern;
            DbState = dbState;
        }

        public string Concern { get; }

        public DatabaseVersionState DbState { get; }

        public override string ToString()
        {
            return $"{Concern}|{DbState}";
        }
    }
}
