/*
 * Holds one row of a constraint-check result, filled by matching column names to these properties.
 */
namespace Selratia.Persistence.Ef6Persistence.Validation
{
    public class ConstraintError
    {
        public string TableName { get; set; }
        public string ConstraintName { get; set; }
        public string WhereOccured { get; set; }
    }
}
