/*
 * Immutable pairing of a stored procedure name with its source column names. The array is kept
 * exactly as passed, and params allows listing the columns inline.
 */
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class UpdateDatasetQuery : IUpdateDatasetQuery
    {
        public UpdateDatasetQuery(string storedProcedureName, params string[] sourceColumns)
        {
            StoredProcedureName = storedProcedureName;
            SourceColumns = sourceColumns;
        }
        
        public string StoredProcedureName { get; }
        public string[] SourceColumns { get; }
    }
}
