/*
 * Holds a TintingDS and wraps four of its tables (can data, tint custom properties, production
 * data, search criteria) in typed sets that Init builds over the dataset. The default constructor
 * seeds one search criteria row with default filters. Search, run directly or on a
 * BackgroundWorker through AsyncSearch, passes the dataset to TintingDO.SearchProductionData and
 * restores the custom property values afterwards. Production data rows are added either as a copy
 * or from a ResultDS result row. The set classes add saving and lookups, and the row classes pass
 * their arguments to the generic base, with ProductionData adding a completeness check.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Data;
using log4net;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.BusinessObject;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;
using static Selratia.Biz.Datasets.TintingDS;

namespace Selratia.Biz.Tinting
{
    public class TintingBo : BaseBO<TintingDS>
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(TintingBo));

        /// <summary>
        /// Assigned by Init; ReInitCanData replaces only canDataSet.
        /// </summary>
        private CanDataSet canDataSet;
        private TintCustomPropertiesSet tintCustomPropertiesSet;
        private ProductionDataSet productionDataSet;
        private TintSearchCriteriaSet tintSearchCriteriaSet;
        /// <summary>
        /// Not null while an asynchronous search is pending; AsyncSearch uses it to allow one run
        /// at a time.
        /// </summary>
        protected BackgroundWorker AsyncSearchBackgroundWorker;

        public TintingBo()
        {
            // Needs the sets from Init to exist already when this body runs.
            TintSearchCriteriaDataTable tintSearchCriteriaDataTable = TintSearchCriteriaSet.DataTable;
            var criteria = tintSearchCriteriaDataTable.NewTintSearchCriteriaRow();
            // Key 0; the criteria property of the set later reads listOfInstances[0], the first
            // instance.
            criteria.PrimaryKey = 0;
            criteria.StateList = "1,2";
            criteria.SetDueDateAfterNull();
            criteria.SetDueDateBeforeNull();
            criteria.SetMachineNull();
            criteria.SetCanData_OIDNull();
            criteria.SetColorantSet_OIDNull();
            // The amount range runs from double.MinValue to double.MaxValue, so every finite
            // amount falls inside it.
            criteria.MinimumAmount = double.MinValue;
            criteria.MaximumAmount = double.MaxValue;
            criteria.SetCustomerNameNull();
            // By default at most 100 records are requested.
            criteria.MaxRecords =  100;
            criteria.SetFolder_OIDNull();

            // The new instance is not kept here; it is reached later through the set.
            new TintSearchCriteria(criteria, TintSearchCriteriaSet);
        }

        public TintingBo(TintingDS tintingDs) : base(tintingDs)
        {
        }

        public TintingBo(ResultDS.ResultRow resultRow)
        {
            // Uses productionDataSet, so Init has to have run before this body.
            AddProductionData(resultRow);
        }

        public ProductionData AddProductionData(TintingDS.ProductionDataRow sourceRow)
        {
            // The source row is copied into this object's production data table.
            return ProductionData.CreateNewFromCopy(sourceRow, productionDataSet); 
        }

        public ProductionData AddProductionData(ResultDS.ResultRow resultRow)
        {
            // The current user's id is written into the new row.
            IUserState userState = ObjectFactory.Create<IUserState>();

            // A new sequential Guid is the key, a null folder becomes Guid.Empty, and the
            // timestamps are UtcNow. The values are positional, so their order has to follow the
            // generated AddProductionDataRow, and a new column means updating this list.
            return new ProductionData(productionDataSet.DataTable.AddProductionDataRow(SequentialGuidCreator.NewGuid(),
                resultRow.IsFolder_OIDNull() ? Guid.Empty : resultRow.Folder_OID,
                Guid.Empty, resultRow.Result_OID, resultRow.Sequence, resultRow.Name, "", 0d, "", "",
                0, DateTime.UtcNow, DateTime.UtcNow, DateTime.UtcNow,
                resultRow.IsColorPreviewNull() ? "" : resultRow.ColorPreview, 0d, resultRow.ColorantSet, Guid.Empty,
                "", 1d, DateTime.UtcNow, "", "","", 0, 0, "", userState.GetUserId(), 0, 0d), ProductionDataSet);
        }

        protected override void Init()
        {
            // Each set wraps the table of the same name in dataSet, with this object as its
            // parent.
            canDataSet = new CanDataSet(dataSet.CanData, this);
            tintCustomPropertiesSet = new TintCustomPropertiesSet(dataSet.TintCustomProperties, this);
            productionDataSet = new ProductionDataSet(dataSet.ProductionData, this);
            tintSearchCriteriaSet = new TintSearchCriteriaSet(dataSet.TintSearchCriteria, this);
        }

        public void ReInitCanData()
        {
            // Builds a new wrapper over the same CanData table and leaves the other three sets as
            // they are.
            canDataSet = new CanDataSet(dataSet.CanData, this);
        }

        public void Clear()
        {
            // Clears all four sets.
            canDataSet.Clear();
            tintCustomPropertiesSet.Clear();
            productionDataSet.Clear();
            tintSearchCriteriaSet.Clear();
        }

        public CanDataSet CanDataSet
        {
            [DebuggerStepThrough]
            get => canDataSet;
            [DebuggerStepThrough]
            set => canDataSet = value;
        }

        public TintCustomPropertiesSet TintCustomPropertiesSet { [DebuggerStepThrough] get => tintCustomPropertiesSet; }
        public ProductionDataSet ProductionDataSet { [DebuggerStepThrough] get => productionDataSet; }
        public TintSearchCriteriaSet TintSearchCriteriaSet { [DebuggerStepThrough] get => tintSearchCriteriaSet; }

        public void AsyncSearch(RunWorkerCompletedEventHandler completedCallback)
        {
            // A second call before the first completes throws; the field is cleared on completion
            // or by CancelAsyncSearch.
            if (AsyncSearchBackgroundWorker != null)
                throw new InvalidOperationException(
                    "Cannot perform a second asynchronous Search while a Search is pending!");

            AsyncSearchBackgroundWorker = new BackgroundWorker();
            AsyncSearchBackgroundWorker.WorkerSupportsCancellation = true;
            AsyncSearchBackgroundWorker.DoWork += AsyncSearch_DoWork;
            AsyncSearchBackgroundWorker.RunWorkerCompleted += AsyncSearch_RunWorkerCompleted;
            // On error the result cannot be read, so the callback is reached from here instead.
            AsyncSearchBackgroundWorker.RunWorkerCompleted += (s, args) =>
            {
                if (args.Error != null && !args.Cancelled)
                    completedCallback?.Invoke(s, args);
            };
            // The callback is passed as the argument, so DoWork can hand it back as e.Result to
            // AsyncSearch_RunWorkerCompleted.
            AsyncSearchBackgroundWorker.RunWorkerAsync(completedCallback);
        }

        protected void AsyncSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            Search();
            // Cancellation is checked only after Search has finished, so a cancel does not stop
            // the query; it only marks the run as cancelled.
            if (worker != null && worker.CancellationPending == true)
                e.Cancel = true;
            // Passes the callback through. After e.Cancel is set, Result can no longer be read,
            // which is why the completion handler returns early on a cancelled run.
            e.Result = e.Argument;
        }

        /// <summary>
        /// Logs any error, but still releases the worker. The callback, which must check Error
        /// itself, is called from here, or after a failed run from the handler AsyncSearch adds.
        /// </summary>
        protected void AsyncSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Log.Error(e.Error.Message, e.Error);
            }

            // A cancelled run returns before the worker is released; CancelAsyncSearch has already
            // cleared the field.
            if (e.Cancelled != false)
                return;

            // Only the current worker is disposed, so a run that completes late after a cancel
            // cannot release a newer search.
            if (ReferenceEquals(sender, AsyncSearchBackgroundWorker))
            {
                AsyncSearchBackgroundWorker.Dispose();
                AsyncSearchBackgroundWorker = null;
            }

            // Result is read only when Error is null, because reading it after a failed run
            // throws.
            if (e.Error == null && e.Result is RunWorkerCompletedEventHandler handler)
            {
                handler(sender, e);
            }
        }

        public void CancelAsyncSearch()
        {
            if (AsyncSearchBackgroundWorker == null)
                return;

            // CancelAsync only requests a stop. The field is cleared at once, so a new search can
            // start while the old worker still runs its Search.
            AsyncSearchBackgroundWorker.CancelAsync();
            AsyncSearchBackgroundWorker = null;
        }

        public void Search()
        {
            IDictionary<TintCustomProperties, string> tintCustomPropertiesMap =
                new Dictionary<TintCustomProperties, string>();
            // Each custom property value is recorded before the search and written back
            // afterwards, so these rows end with the values they had before the call.
            foreach (TintCustomProperties tintCustomProperties in TintCustomPropertiesSet.ListOfInstances)
            {
                tintCustomPropertiesMap.Add(tintCustomProperties, tintCustomProperties.DataRow.Value);
                tintCustomProperties.DataRow.Value = tintCustomProperties.DataRow.Value;
            }

            // The whole dataset is serialized to XML only when debug logging is on, so the cost is
            // paid only then.
            if (Log.IsDebugEnabled)
            {
                Log.Debug("TintingBO:");
                MemoryStream memoryStream = new MemoryStream();
                DataSet.WriteXml(memoryStream);
                Log.Debug(System.Text.Encoding.UTF8.GetString(memoryStream.ToArray()));
            }

            TintingDO tintingDo = new TintingDO();
            // The search works on dataSet, filling the tables that the sets wrap.
            tintingDo.SearchProductionData(dataSet);

            foreach (TintCustomProperties tintCustomProperties in tintCustomPropertiesMap.Keys)
            {
                tintCustomProperties.DataRow.Value = tintCustomPropertiesMap[tintCustomProperties];
            }
        }
    }

    public class CanDataSet : BaseSet<TintingDS, CanDataDataTable, CanDataRow, CanDataSet, CanData>
    {
        private CanDataSet()
        {
        }

        public CanDataSet(CanDataDataTable canDataDataTable, TintingBo parentBo)
            : base(canDataDataTable, parentBo)
        {
        }

        public void Save()
        {
            // Passes the whole parent dataset, so every can data row in it goes to SaveCanData.
            using (TintingDO tintingDo = new TintingDO())
            {
                tintingDo.SaveCanData(ParentBO.DataSet);
            }
        }
    }

    public class TintCustomPropertiesSet : BaseSet<TintingDS, TintCustomPropertiesDataTable, TintCustomPropertiesRow,
        TintCustomPropertiesSet, TintCustomProperties>
    {
        private TintCustomPropertiesSet()
        {
        }

        public TintCustomPropertiesSet(TintCustomPropertiesDataTable tintCustomPropertiesDataTable,
            TintingBo parentBo)
            : base(tintCustomPropertiesDataTable, parentBo)
        {
        }

        public TintCustomProperties GetTintCustomProperties(string propertyTypeId)
        {
            // Linear scan that returns the first instance whose PropertyType_ID matches, or null
            // when none does.
            foreach (TintCustomProperties tintCustomProperties in listOfInstances)
            {
                if (tintCustomProperties.DataRow.PropertyType_ID == propertyTypeId)
                {
                    return tintCustomProperties;
                }
            }

            return null;
        }

        public IDictionary<string, string> GetValuesAsMap()
        {
            IDictionary<string, string> valuesMap = new Dictionary<string, string>();

            foreach (var item in listOfInstances)
            {
                var id = item.DataRow.PropertyType_ID;
                var value = item.DataRow.Value;
                // Dictionary.Add throws ArgumentException if two instances share a
                // PropertyType_ID.
                valuesMap.Add(id, value);
            }

            return valuesMap;
        }
    }

    public class ProductionDataSet : BaseSet<TintingDS, ProductionDataDataTable, ProductionDataRow, ProductionDataSet,
        ProductionData>
    {
        private ProductionDataSet()
        {
        }

        public ProductionDataSet(ProductionDataDataTable productionDataDataTable, TintingBo parentBo)
            : base(productionDataDataTable, parentBo)
        {
        }

        public void Save()
        {
            TintingDO tintingDo = new TintingDO();
            tintingDo.SaveProductionData(ParentBO.DataSet);
        }

        public void SaveWoDelete()
        {
            // Checks every production row before anything is saved, so one row marked Deleted
            // means nothing is written.
            foreach (var row in ParentBO.DataSet.ProductionData)
                if (row.RowState == DataRowState.Deleted)
                {
                    throw new ApplicationException("Deletion of Production Data is not allowed!");
                }

            Save();
        }
    }

    public class TintSearchCriteriaSet : BaseSet<TintingDS, TintSearchCriteriaDataTable, TintSearchCriteriaRow,
        TintSearchCriteriaSet, TintSearchCriteria>
    {
        private TintSearchCriteriaSet()
        {
        }

        public TintSearchCriteriaSet(TintSearchCriteriaDataTable searchResultDataTable, TintingBo parentBo)
            : base(searchResultDataTable, parentBo)
        {
        }

        public TintSearchCriteria TintSearchCriteria
        {
            // Expects at least one criteria instance, such as the one the default
            // TintSearchCriteria constructor creates.
            get { return listOfInstances[0]; }
        }
    }

    public class CanData : Base<TintingDS, CanDataDataTable, CanDataRow, CanDataSet, CanData>
    {
        private CanData()
        {
        }

        /// <summary>
        /// Starts from a new row from the set's table.
        /// </summary>
        public CanData(CanDataSet parentCanDataSet) : base(parentCanDataSet.DataTable.NewCanDataRow(), parentCanDataSet)
        {
        }

        public CanData(CanDataRow canDataRow, CanDataSet parentCanDataSet)
            : base(canDataRow, parentCanDataSet)
        {
        }
    }

    public class TintCustomProperties : Base<TintingDS, TintCustomPropertiesDataTable, TintCustomPropertiesRow,
        TintCustomPropertiesSet, TintCustomProperties>
    {
        private TintCustomProperties()
        {
        }

        public TintCustomProperties(TintCustomPropertiesSet parentTintCustomPropertiesSet)
            : base(parentTintCustomPropertiesSet.DataTable.NewTintCustomPropertiesRow(), parentTintCustomPropertiesSet)
        {
        }

        public TintCustomProperties(TintCustomPropertiesRow tintCustomPropertiesRow,
            TintCustomPropertiesSet parentTintCustomPropertiesSet)
            : base(tintCustomPropertiesRow, parentTintCustomPropertiesSet)
        {
        }
    }

    public class ProductionData : Base<TintingDS, ProductionDataDataTable, ProductionDataRow, ProductionDataSet,
        ProductionData>
    {
        private ProductionData() { }

        public ProductionData(ProductionDataSet parentProductionDataSet)
            : base(parentProductionDataSet.DataTable.NewProductionDataRow(), parentProductionDataSet)
        {
        }

        public ProductionData(ProductionDataRow productionDataRow, ProductionDataSet parentProductionDataSet)
            : base(productionDataRow, parentProductionDataSet)
        {
        }

        public bool IsComplete()
        {
            // The checks run in order and stop at the first that fails; a null or empty id, or a
            // CanAmount of 0 or below, gives false.
            bool isComplete = true;

            ProductionDataRow productionDataRow = DataRow;
            if (productionDataRow.IsCanData_OIDNull() || productionDataRow.CanData_OID == Guid.Empty)
                isComplete = false;
            else if (productionDataRow.IsResult_OIDNull() || productionDataRow.Result_OID == Guid.Empty)
                isComplete = false;
            else if (productionDataRow.IsCanAmountNull() || productionDataRow.CanAmount <= 0)
                isComplete = false;
            else if (productionDataRow.IsColorantSet_OIDNull() || productionDataRow.ColorantSet_OID == Guid.Empty)
                isComplete = false;
            else if (productionDataRow.IsMachine_OIDNull() || productionDataRow.Machine_OID == Guid.Empty)
                isComplete = false;

            return isComplete;
        }
    }

    public class TintSearchCriteria : Base<TintingDS, TintSearchCriteriaDataTable, TintSearchCriteriaRow,
        TintSearchCriteriaSet, TintSearchCriteria>
    {
        private TintSearchCriteria()
        {
        }

        public TintSearchCriteria(TintSearchCriteriaSet parentTintSearchCriteriaSet)
            : base(parentTintSearchCriteriaSet.DataTable.NewTintSearchCriteriaRow(), parentTintSearchCriteriaSet)
        {
        }

        public TintSearchCriteria(TintSearchCriteriaRow searchResultRow,
            TintSearchCriteriaSet parentTintSearchCriteriaSet)
            : base(searchResultRow, parentTintSearchCriteriaSet)
        {
        }
    }
}
