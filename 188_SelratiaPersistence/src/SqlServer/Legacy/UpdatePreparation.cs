/*
 * Prepares DataSets for writing back by discarding modifications that do not actually change any
 * value. GetUpdateDataSet builds an empty copy of the schema. It imports only the rows that still
 * carry changes after UnchangeChanges, optionally limited to one table, and for modified rows
 * optionally limited to columns named in a filter collection. The UnchangeChanges overloads walk
 * Modified rows and compare current with original values, using a relative tolerance for doubles.
 * They call AcceptChanges on rows where every value matches, which turns them Unchanged in the
 * caller's DataSet.
 */
using System.Data;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public static class UpdatePreparation
    {
        public static DataSet GetUpdateDataSet(DataSet srcDataSet, string tableName, IDataParameterCollection columns)
        {
            // Clone copies the schema without rows. Constraints are disabled because only a subset
            // of rows is imported, which could otherwise break keys or relations.
            var reducedDataSet = srcDataSet.Clone();
            reducedDataSet.EnforceConstraints = false;

            // Without changes, the empty copy is returned.
            if (!srcDataSet.HasChanges()) return reducedDataSet;

            foreach (DataTable srcTable in srcDataSet.Tables)
            {
                // A null tableName processes every table.
                if (tableName == null || srcTable.TableName == tableName)
                {
                    DataTable reducedTable = reducedDataSet.Tables[srcTable.TableName];
                    reducedTable.BeginLoadData();

                    foreach (DataRow row in srcTable.Rows)
                    {
                        // Changes the source row: a Modified row whose values all match is
                        // accepted here and skipped on the next line.
                        if (row.RowState == DataRowState.Modified) UnchangeChanges(row);

                        if (row.RowState == DataRowState.Unchanged) continue;

                        // Without a column filter every remaining changed row is imported. Added
                        // and Deleted rows are always imported.
                        if (row.RowState == DataRowState.Modified && columns != null)
                        {
                            if (HasRelevantChanges(row, columns)) 
                                reducedTable.ImportRow(row);
                        }
                        else
                        {
                            reducedTable.ImportRow(row);
                        }
                    }

                    reducedTable.EndLoadData();
                }
            }

            return reducedDataSet;
        }

        /// <summary>
        /// Resolved once during class initialization and used only by the persistent-column branch
        /// of UnchangeChanges.
        /// </summary>
        static readonly IPersistentColumnsProviderService PersistentColumnsProviderService =
            ServiceLocator.ObjectFactory.Create<IPersistentColumnsProviderService>();

        private static bool HasRelevantChanges(DataRow dataRow, IDataParameterCollection columns)
        {
            if (dataRow.RowState == DataRowState.Modified)
            {
                foreach (DataColumn column in dataRow.Table.Columns)
                {
                    // Matches by name through IDataParameterCollection.Contains, so the
                    // collection's parameter names must equal the column names.
                    if (!columns.Contains(column.ColumnName))
                        continue;
                    
                    object currentVal = dataRow[column];
                    object origVal = dataRow[column, DataRowVersion.Original];
                    
                    if (currentVal == null && origVal == null)
                        continue;
                    
                    // Compares exactly, without the double tolerance that UnchangeChanges applies.
                    // Database nulls are DBNull.Value, which equals itself.
                    if (!currentVal.Equals(origVal))
                        return true;
                }
            }

            return false;
        }

        public static bool UnchangeChanges(DataSet dataSet)
        {
            return UnchangeChanges(dataSet, false);
        }

        public static bool UnchangeChanges(DataSet dataSet, bool onlyPersistentColumns)
        {
            return UnchangeChanges(dataSet, null, onlyPersistentColumns);
        }

        public static bool UnchangeChanges(DataSet dataSet, string tableName)
        {
            return UnchangeChanges(dataSet, tableName, false);
        }

        /// <summary>
        /// Returns true if any Modified row in scope still differs; rows without differences are
        /// accepted along the way. Only Modified rows are considered.
        /// </summary>
        private static bool UnchangeChanges(DataSet dataSet, string tableName, bool onlyPersistentColumns)
        {
            bool hasChanges = false;

            if (dataSet.HasChanges())
            {
                foreach (DataTable table in dataSet.Tables)
                {
                    if (tableName == null || table.TableName == tableName)
                    {
                        table.BeginLoadData();
                        foreach (DataRow row in table.Rows)
                        {
                            if (row.RowState == DataRowState.Modified)
                            {
                                // The |= keeps walking after a change is found, so every unchanged
                                // row in scope still gets accepted.
                                hasChanges |= UnchangeChanges(row, onlyPersistentColumns);
                            }
                        }
                        table.EndLoadData();
                    }
                }
            }

            return hasChanges;
        }

        public static bool UnchangeChanges(DataRow dataRow)
        {
            return UnchangeChanges(dataRow, false);
        }

        /// <summary>
        /// Returns true as soon as a relevant difference is found, and false otherwise. With
        /// onlyPersistentColumns, if every differing column is outside the persistent set, it
        /// returns false but does not accept the row, which stays Modified.
        /// </summary>
        public static bool UnchangeChanges(DataRow dataRow, bool onlyPersistentColumns)
        {
            if (dataRow.RowState == DataRowState.Modified)
            {
                bool hasChanges = false;

                foreach (DataColumn column in dataRow.Table.Columns)
                {
                    object currentVal = dataRow[column];
                    object origVal = dataRow[column, DataRowVersion.Original];

                    if (currentVal == null && origVal == null) continue;

                    if (!currentVal.Equals(origVal))
                    {
                        if (currentVal is double origDoub && origVal is double currDoub)
                        {
                            var absOrigDoub = System.Math.Abs(origDoub);
                            var absCurrDoub = System.Math.Abs(currDoub);
                            
                            // The tolerance is relative: 1e-11 of the larger magnitude. Example:
                            // 100.0 against 100.0000000001 differs by 1e-10, below 100 / 1e11 =
                            // 1e-9, so the pair counts as equal. Zero against a tiny nonzero value
                            // always counts as a change.
                            var tolerance = System.Math.Max(absOrigDoub, absCurrDoub) / 1e11;
                            if (System.Math.Abs(origDoub - currDoub) < tolerance) continue;
                        }

                        hasChanges = true;

                        if (!onlyPersistentColumns) return true;

                        // Looked up for each differing column. A null set makes every column count
                        // as persistent.
                        var persistantColumns = PersistentColumnsProviderService
                            .GetColumnNameSet(dataRow.Table.TableName);
                            
                        if (null == persistantColumns || persistantColumns.Contains(column.ColumnName))
                        {
                            return true;
                        }
                    }
                }

                if (!hasChanges)
                {
                    // Sets the original values to the current ones and the row state to Unchanged.
                    dataRow.AcceptChanges();
                }
            }

            return false;
        }        
    }
}
