/*
 * Wraps single rows of a typed DataSet in business objects and keeps each object registered with
 * its owning set. Both row-taking constructors store the row and set, fix the key by reading it
 * from or writing it to the row's single primary key column, call the set's Add so the set lists
 * the object (and indexes it when keyed), and only then run the init hook. The static factories
 * and Clone build concrete instances through reflection, so each concrete type must expose a
 * public constructor taking exactly (DataRowType, ConcreteSetType).
 */
using System.Data;
using System.Diagnostics;

namespace Selratia.BusinessObject
{
    public abstract class
        Base<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType>
        where DataSetType : DataSet
        where DataTableType : DataTable
        where DataRowType : DataRow
        where ConcreteSetType : BaseSet<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType>
        where ConcreteType : Base<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType>
    {
        protected DataRowType dataRow;
        protected BaseSet<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType> parentSet;
        protected object pk;

        protected Base()
        {
            dataRow = null;
            parentSet = null;
            pk = null;
        }

        /// <summary>
        /// The key is read from the row, so the row must already hold a value in its first primary
        /// key column; a null or DBNull key leaves the object listed but not indexed.
        /// </summary>
        protected Base(DataRowType dataRow,
            BaseSet<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType> parentSet)
        {
            this.dataRow = dataRow;
            this.parentSet = parentSet;
            pk = DataRow[DataRow.Table.PrimaryKey[0]];
            parentSet.Add((ConcreteType) this);
            init();
        }

        protected Base(DataRowType dataRow,
            BaseSet<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType> parentSet, object pk)
        {
            this.dataRow = dataRow;
            this.parentSet = parentSet;
            this.pk = pk;
            // Writing the key into the row before Add lets the set index this object and attach a
            // detached row under the given key.
            DataRow[DataRow.Table.PrimaryKey[0]] = pk;
            parentSet.Add((ConcreteType) this);
            init();
        }

        public static ConcreteType createNew(DataRowType dataRow, ConcreteSetType parentSet)
        {
            return (ConcreteType) typeof(ConcreteType)
                .GetConstructor(new[] {typeof(DataRowType), typeof(ConcreteSetType)}).Invoke(new object[] {dataRow, parentSet});
        }


        public static ConcreteType CreateNewFromCopy(DataRowType dataRow, ConcreteSetType parentSet)
        {
            // Copies by column position across the source's column count, so the target table
            // needs at least as many columns in the same order; the key value is copied too.
            var newRow = (DataRowType) parentSet.DataTable.NewRow();
            for (var i = 0; i < dataRow.Table.Columns.Count; i++)
            {
                var v = dataRow[i];
                newRow[i] = v;
            }

            return (ConcreteType) typeof(ConcreteType)
                .GetConstructor(new[] {typeof(DataRowType), typeof(ConcreteSetType)})
                .Invoke(new object[] {newRow, parentSet});
        }

        public ConcreteType Clone(object newPK)
        {
            var newRow = (DataRowType) ParentSet.DataTable.NewRow();
            foreach (DataColumn extractThisSpectrumsMeasurementDataColumn in ParentSet.DataTable.Columns)
            {
                var v = dataRow[extractThisSpectrumsMeasurementDataColumn];
                // Example: cloning an object keyed 5 with newPK 9 yields a row equal in every
                // column except the key, and the new instance registers under 9.
                if (extractThisSpectrumsMeasurementDataColumn == DataRow.Table.PrimaryKey[0])
                {
                    newRow[extractThisSpectrumsMeasurementDataColumn] = newPK;
                }
                else
                {
                    newRow[extractThisSpectrumsMeasurementDataColumn] = v;
                }
            }

            return createNew(newRow, (ConcreteSetType) parentSet);
        }

        public DataRowType DataRow
        {
            [DebuggerStepThrough] get => dataRow;
            [DebuggerStepThrough] set => dataRow = value;
        }

        public BaseSet<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType> ParentSet =>
            parentSet;


        public object PrimaryKey
        {
            [DebuggerStepThrough] get => pk;
            set
            {
                pk = value;
                DataRow[DataRow.Table.PrimaryKey[0]] = value;
                parentSet.updatePrimaryKey((ConcreteType) this);
            }
        }


        public void delete()
        {
            ParentSet.Delete((ConcreteType) this);
        }

        protected virtual void init()
        {
        }

        protected static void CopyRow(DataRow sourceRow, DataRow destRow)
        {
            foreach (DataColumn dataColumn in sourceRow.Table.Columns)
            {
                var colName = dataColumn.ColumnName;

                var val = sourceRow[colName];
                destRow[colName] = val;
            }
        }
    }
}
