// TableAdapters of ReportSettingsDS (SQL Server), as the DataSet designer kept them. Callers only
// import this namespace; the adapter reads the ReportSettings table into the typed table.
namespace Selratia.Biz.Datasets.ReportSettingsDSTableAdapters
{
    using System.Data;
    using System.Data.Common;
    using Microsoft.Data.SqlClient;

    [System.ComponentModel.DesignerCategory("code")]
    [System.ComponentModel.DataObject(true)]
    public partial class ReportSettingsTableAdapter : System.ComponentModel.Component
    {
        /// <summary>
        /// Created lazily by the Adapter getter and null until the first Fill or GetData, which is
        /// why the Connection setter checks it.
        /// </summary>
        private SqlDataAdapter _adapter;
        private SqlConnection _connection;

        /// <summary>
        /// ClearBeforeFill starts true, so Fill replaces the table's rows rather than appending to
        /// them.
        /// </summary>
        public ReportSettingsTableAdapter()
        {
            ClearBeforeFill = true;
        }

        public bool ClearBeforeFill { get; set; }

        public SqlConnection Connection
        {
            get { return _connection; }
            set
            {
                // Kept in the field so that an adapter built later picks it up in InitAdapter; an
                // adapter that already exists gets it pushed onto its select command here.
                _connection = value;
                if (_adapter != null) Adapter.SelectCommand.Connection = value;
            }
        }

        protected internal SqlDataAdapter Adapter
        {
            get
            {
                if (_adapter == null) InitAdapter();
                return _adapter;
            }
        }

        /// <summary>
        /// Maps the result set's default name "Table" onto the ReportSettings table, column by
        /// column under identical names, and reads all rows with a plain text SELECT. The
        /// connection used is whatever Connection held when this ran.
        /// </summary>
        private void InitAdapter()
        {
            _adapter = new SqlDataAdapter();
            DataTableMapping tableMapping = new DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "ReportSettings";
            tableMapping.ColumnMappings.Add("ReportSettings_OID", "ReportSettings_OID");
            tableMapping.ColumnMappings.Add("Name", "Name");
            tableMapping.ColumnMappings.Add("ReportType", "ReportType");
            tableMapping.ColumnMappings.Add("ReportSettingsSharedBlob", "ReportSettingsSharedBlob");
            tableMapping.ColumnMappings.Add("ReportDesign", "ReportDesign");
            _adapter.TableMappings.Add(tableMapping);
            _adapter.SelectCommand = new SqlCommand(
                "SELECT ReportSettings_OID, Name, ReportType, ReportSettingsSharedBlob, ReportDesign FROM dbo.ReportSettings",
                _connection);
            _adapter.SelectCommand.CommandType = CommandType.Text;
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(ReportSettingsDS.ReportSettingsDataTable dataTable)
        {
            // With ClearBeforeFill off, the fetched rows are added to what the table already
            // holds; the return value is the row count the adapter reports for this fill.
            if (ClearBeforeFill) dataTable.Clear();
            return Adapter.Fill(dataTable);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public virtual ReportSettingsDS.ReportSettingsDataTable GetData()
        {
            // A fresh table is empty, so ClearBeforeFill plays no part here.
            ReportSettingsDS.ReportSettingsDataTable dataTable = new ReportSettingsDS.ReportSettingsDataTable();
            Adapter.Fill(dataTable);
            return dataTable;
        }
    }
}
