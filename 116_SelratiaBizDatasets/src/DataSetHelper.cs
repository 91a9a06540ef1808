/*
 * Static helpers for ADO.NET DataSets. They merge rows from one DataSet into another while
 * skipping rows whose key is already there, remove rows with repeated key values, reset row states
 * and trim strings. They also copy matching columns between rows and report column errors or null
 * cells. FastMerge and EliminateDuplicates both use GetPkDataColumn to choose the one column that
 * identifies a row. When a table has no such column, merging imports every row, and duplicate
 * removal leaves the table unchanged.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;
using System;
using Selratia.Framework.Collections;

namespace Selratia.Biz.Datasets
{
  public static class DataSetHelper
  {
    public static void FastMerge(DataSet toDataSet, DataSet fromDataSet)
    {
      // This is switched off and never switched back on here, so imported rows are not checked
      // against the destination's key or unique constraints.
      toDataSet.EnforceConstraints = false;
      foreach (DataTable ddt in toDataSet.Tables)
      {
        DataTable dt = fromDataSet.Tables[ddt.TableName];
        DataColumn pkColumn = GetPkDataColumn(ddt);
        // This holds only the key values that are in the destination before this table's import
        // starts; rows imported below are not added, so repeated keys within the source table are
        // all imported.
        ISet<object> pks = new HashSet<object>();
        if (pkColumn != null)
        {
          foreach (DataRow row in ddt.Rows)
          {
            pks.Add(row[(pkColumn as DataColumn)]);
          }
        }
        if (pkColumn != null)
        {
          // The key column is matched by name in the source table; if the source has no column of
          // that name, the indexer yields null and every source row is imported.
          pkColumn = dt.Columns[pkColumn.ColumnName];
        }
        foreach (DataRow dr in dt.Rows)
        {
          if (pkColumn == null)
          {
            // there is no PK, so just import all rows
            ddt.ImportRow(dr);
          }
          else if (!pks.Contains(dr[(pkColumn as DataColumn)]))
          {
            // there is a PK, and the PK is not present in the destination DataSet
            ddt.ImportRow(dr);
          }
        }
      }
    }

    public static void EliminateDuplicates(DataSet dataSet)
    {
      foreach (DataTable dataTable in dataSet.Tables)
        DataSetHelper.EliminateDuplicates(dataTable);
      dataSet.AcceptChanges();
    }

    public static void EliminateDuplicates(DataTable dataTable)
    {
      DataColumn pkColumn = DataSetHelper.GetPkDataColumn(dataTable);
      if (pkColumn == null)
        return;
      ISet<object> pkSet = new HashSet<object>();
      for (int i = 0; i < dataTable.Rows.Count; ++i)
      {
        DataRow row = dataTable.Rows[i];
        object pkValue = row[(pkColumn as DataColumn)];
        // Delete on a row in the Added state detaches it at once, which removes it from Rows, so i
        // steps back to read the row that moved into this slot. Other rows stay as Deleted until
        // AcceptChanges drops them. Example: new rows with keys 1, 2, 1 leave 1, 2.
        if (pkSet.Contains(pkValue))
        {
          row.Delete();
          if (row.RowState == DataRowState.Detached)
            --i;
        }
        else
          pkSet.Add(pkValue);
      }
      dataTable.AcceptChanges();
    }

    /// <summary>
    /// With exactly one primary key column, this returns that column if it is marked Unique, and
    /// otherwise null without looking further. With no key or a composite key, it returns the first
    /// Unique column in column order, or null. Example: key (A, B) with C unique gives C.
    /// </summary>
    internal static DataColumn GetPkDataColumn(DataTable dataTable)
    {
      if (dataTable.PrimaryKey.Length == 1)
      {
        int index = 0;
        DataColumn item = (DataColumn)null;
        for (; index < dataTable.PrimaryKey.Length && null == item; ++index)
        {
          if (dataTable.PrimaryKey[index].Unique)
            item = dataTable.PrimaryKey[index];
        }
        return item;
      }
      foreach( DataColumn dc in dataTable.Columns )
      {
        if (dc.Unique)
          return dc;
      }
      return (DataColumn)null;
    }

    public static void SetAllRowsToAdded(DataSet dataSet)
    {
      // AcceptChanges first drops Deleted rows and makes the rest Unchanged, because SetAdded only
      // accepts rows in the Unchanged state.
      dataSet.AcceptChanges();
      foreach (DataTable dataTable in dataSet.Tables)
      {
        foreach (DataRow dataRow in dataTable.Rows)
          dataRow.SetAdded();
      }
    }

    public static void TrimAllStrings(DataSet dataSet)
    {
        foreach (DataTable dataTable in dataSet.Tables)
        {
            foreach (DataRow dataRow in dataTable.Rows)
            {
                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    // Only cells of string columns that hold a value are trimmed; DBNull cells are
                    // left as they are.
                    if (dataColumn.DataType == typeof( string ) && !dataRow.IsNull(dataColumn))
                        dataRow[dataColumn] = ((string)dataRow[dataColumn]).Trim();
                }
            }
        }
    }

    /// <summary>
    /// This writes a "Table: name" line for each table with errors, then one "Column: … Error: …"
    /// line for each column error in its rows. Only column errors are listed, not RowError text,
    /// and the result is an empty string when the DataSet has no errors.
    /// </summary>
    public static string GetErrors(DataSet dataSet)
    {
      StringBuilder stringBuilder = new StringBuilder();
      if (dataSet.HasErrors)
      {
        foreach( DataTable dt in dataSet.Tables )
        {
          if (dt.HasErrors)
          {
            stringBuilder.Append("Table: ").Append(dt.TableName).Append(Environment.NewLine);
            foreach( DataRow dr in dt.Rows )
            {
              if (dr.HasErrors)
              {
                foreach (DataColumn errorColumn in dr.GetColumnsInError())
                {
                  stringBuilder.Append("Column: ").Append(errorColumn.ColumnName).Append(" Error: ").Append(dr.GetColumnError(errorColumn)).Append(Environment.NewLine);
                }
              }
            }
          }
        }
      }
      return stringBuilder.ToString();
    }

      public static void CopyTo(DataRow srcRow, DataRow destRow)
      {
      DataSetHelper.CopyTo(srcRow, destRow, false);
    }

      /// <summary>
      /// Values are copied by column name from srcRow into destRow. Source columns missing from the
      /// destination table are skipped, and null source values are written as DBNull.
      /// </summary>
      public static void CopyTo(DataRow srcRow, DataRow destRow, bool ignorePrimaryKeyCols)
      {
          var pkColumns = srcRow.Table.PrimaryKey;
          foreach( DataColumn srcCol in srcRow.Table.Columns )
          {
              string colName = srcCol.ColumnName;
              // When ignorePrimaryKeyCols is set, columns that ArrayHelper.IsInArray finds among
              // the source table's primary key columns keep their current value in destRow.
              if( ignorePrimaryKeyCols && ArrayHelper.IsInArray( srcCol, pkColumns ) ) 
                  continue;

              var destTable = destRow.Table;
          
              if( destTable.Columns.Contains( colName ) )
              {
                  DataColumn destCol = destTable.Columns[colName];
                  if( srcRow.IsNull( srcCol ) )
                      destRow[destCol] = DBNull.Value;
                  else
                      destRow[destCol] = srcRow[srcCol];
              }
          }
      }
    /// <summary>
    /// Returns true at the first null cell in any row of any table, and false for a DataSet with no
    /// tables or no rows.
    /// </summary>
    public static bool HasNullValues(DataSet dataSet)
    {
        foreach( DataTable table in dataSet.Tables )
        {
            foreach( DataRow row in table.Rows )
            {
                foreach( DataColumn col in table.Columns )
                {
                    if( row.IsNull( col ))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
  }
}
