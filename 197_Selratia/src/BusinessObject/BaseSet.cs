/*
 * Holds one DataTable together with the business objects wrapping its rows, keeping an
 * insertion-ordered list and a key-to-object dictionary in step with the table. Construction
 * requires exactly one primary key column and wraps every live row; each wrapper's constructor
 * calls Add, which indexes it and attaches its row when the key is new. Delete and Clear act on
 * all three stores.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Selratia.BusinessObject
{
    public abstract class BaseSet<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType>
        where DataSetType : DataSet
        where DataTableType : DataTable
        where DataRowType : DataRow
        where ConcreteSetType : BaseSet<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType>
        where ConcreteType : Base<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType>
    {
        protected readonly DataTableType dataTable;

        protected readonly BaseBO<DataSetType> parentBO;
        protected List<ConcreteType> listOfInstances;
        protected IDictionary<object, ConcreteType> pkToInstance;

        /// <summary>
        /// Needed for generics.
        /// </summary>        
        protected BaseSet()
        {
            dataTable = null;
            parentBO = null;
        }

        protected BaseSet(DataTableType dataTable, BaseBO<DataSetType> parentBO)
        {
            this.dataTable = dataTable;
            this.parentBO = parentBO;
            init();
        }

        public DataTableType DataTable => dataTable;

        public BaseBO<DataSetType> ParentBO => parentBO;

        public IList<ConcreteType> ListOfInstances => listOfInstances.AsReadOnly();


        public IEnumerator<ConcreteType> GetEnumerator()
        {
            return listOfInstances.GetEnumerator();
        }

        public void Clear()
        {
            dataTable.Clear();
            pkToInstance.Clear();
            listOfInstances.Clear();
        }

        public ConcreteType Instance(object pk)
        {
            // A null pk makes ContainsKey throw; an unknown key yields null rather than an
            // exception.
            return pkToInstance.ContainsKey(pk) ? pkToInstance[pk] : null;
        }

        public void Delete(ConcreteType instance)
        {
            var pk = instance.PrimaryKey;
            listOfInstances.Remove(instance);
            pkToInstance.Remove(pk);
            // Rows.Find needs the key still present in the table; Delete on a row added since the
            // last AcceptChanges removes it outright, otherwise the row is only marked Deleted.
            DataTable.Rows.Find(pk).Delete();
        }

        public void Add(ConcreteType instance)
        {
            listOfInstances.Add(instance);

            // Objects without a key yet are only listed; they are indexed and their row attached
            // once the PrimaryKey setter supplies one.
            if (instance.PrimaryKey != null && instance.PrimaryKey != DBNull.Value)
            {
                updatePrimaryKey(instance);
            }
        }

        internal void updatePrimaryKey(ConcreteType instance)
        {
            pkToInstance[instance.PrimaryKey] = instance;

            // Rows already in the table, such as those wrapped during init, are not added a second
            // time.
            if (!DataTable.Rows.Contains(instance.PrimaryKey))
            {
                DataTable.Rows.Add(instance.DataRow);
            }
        }

        protected virtual void init()
        {
            listOfInstances = new List<ConcreteType>(DataTable.Rows.Count);

            pkToInstance = new Dictionary<object, ConcreteType>();

            if (DataTable.PrimaryKey.Length != 1)
            {
                throw new ArgumentException("The DataTable " + DataTable.TableName +
                                            " must have exactly one primary key column!");
            }

            foreach (DataRowType dataRow in DataTable.Rows)
            {
                // Deleted rows are skipped because reading their values throws; for example, three
                // rows with one Deleted give two instances.
                if (dataRow.RowState != DataRowState.Deleted && dataRow.RowState != DataRowState.Detached)
                {
                    Base<DataSetType, DataTableType, DataRowType, ConcreteSetType, ConcreteType>
                        .createNew(dataRow, (ConcreteSetType) this);
                }
            }
        }
    }
}
