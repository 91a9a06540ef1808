/*
 * Merges rows from any number of source DataSets into one destination, importing a row only when
 * its key value is not yet in the matching destination table. The constructor records each
 * destination table's key column, chosen by DataSetHelper.GetPkDataColumn, along with the key
 * values present at that moment. Merge reads and extends that record, so a row whose key was
 * imported earlier, in this call or a previous one, is skipped.
 */
using System.Collections.Generic;
using System.Data;

namespace Selratia.Biz.Datasets;

public class FastDataSetMerger
{
    private readonly DataSet destinationDataSet;
    /// <summary>
    /// Holds the key values for each destination table name, and grows as Merge imports rows.
    /// </summary>
    private readonly IDictionary<string, ISet<object>> allPKs;
    private readonly IDictionary<string, DataColumn> allPkColumns;

    public FastDataSetMerger( DataSet destinationDataSet )
    {
        this.destinationDataSet = destinationDataSet;
        destinationDataSet.EnforceConstraints = false;

        this.allPKs = new Dictionary<string, ISet<object>>();
        this.allPkColumns = new Dictionary<string, DataColumn>();

        foreach( DataTable ddt in destinationDataSet.Tables )
        {
            var pkColumn = DataSetHelper.GetPkDataColumn( ddt );

            ISet<object> pks = new HashSet<object>();

            if( pkColumn != null )
            {
                foreach( DataRow row in ddt.Rows )
                {
                    pks.Add( row[pkColumn] );
                }
            }

            this.allPKs.Add( ddt.TableName, pks );
            // A null column is stored for a table without a usable key, and Merge then imports all
            // of that table's rows.
            this.allPkColumns.Add( ddt.TableName, pkColumn );
        }
    }

    public void Merge( DataSet dataSet )
    {
        foreach( DataTable ddt in destinationDataSet.Tables )
        {
            // Tables are matched by name. A table added to the destination after construction has
            // no entry in allPKs, so the lookup below throws for it.
            DataTable dt = dataSet.Tables[ddt.TableName];

            ISet<object> set = allPKs[ddt.TableName];

            DataColumn pkColumn = allPkColumns[ddt.TableName];
            if( pkColumn != null )
            {
                pkColumn = dt.Columns[pkColumn.ColumnName];
            }

            foreach( DataRow dr in dt.Rows )
            {
                if( pkColumn == null )
                {
                    // there is no PK, so just import all rows
                    ddt.ImportRow( dr );
                }
                else if( !set.Contains( dr[pkColumn] ) )
                {
                    // there is a PK, and the PK is not present in the destination DataSet
                    ddt.ImportRow( dr );
                    // make sure that we don't insert anything again with the same PK
                    set.Add( dr[pkColumn] );
                }
            }
        }
    }
}
