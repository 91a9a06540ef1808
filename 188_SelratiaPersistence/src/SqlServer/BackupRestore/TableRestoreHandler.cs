using System;
using System.Data;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Fills key columns for restored tables named CounterID or Result; other tables are left
    /// untouched.
    /// </summary>
    public class TableRestoreHandler
    {
        public void SetColumnIfEmpty(DataTable table)
        {
            var guidType = typeof(Guid);
            if (table.TableName == "CounterID")
            {
                HandleColumn(table, "CounterID_OID", guidType);
            }
            else if (table.TableName == "Result")
            {
                HandleColumn(table, "Result_OID_rep", guidType);
            }
        }


        /// <summary>
        /// Adds the column when missing, then fills it in rows where it is empty, so existing Guid
        /// values are kept.
        /// </summary>
        private static void HandleColumn(DataTable table, string columnName, Type type)
        {
            if (!table.Columns.Contains(columnName))
            {
                table.Columns.Add(columnName, type);
            }

            foreach (DataRow tableRow in table.Rows)
            {
                if (type == typeof(Guid) && (tableRow.IsNull(columnName) || Guid.Empty.Equals(tableRow[columnName])))
                {
                    // Sequential Guids give each empty row a fresh key in generated order.
                    tableRow[columnName] = SequentialGuidCreator.NewGuid();
                }
            }
        }
    }
}
