/*
 * A WinForms editor that loads the QC display settings of a QcData object into a precision box,
 * merge and group check boxes, five tab controls and an attribute grid, and writes them back on
 * demand. Setting QCData subscribes to its change event and calls UpdateData, which builds the
 * grid columns, fills the controls and rebuilds the row lists through InitTable and FilterTable.
 * The grid shows actualTableDataList, a filtered and ordered subset of allTableDataList; each row
 * wraps one attribute column and exposes per-tab visibility, trend, precision and parameter text.
 * AcceptData reverses the flow: it commits open edits and pushes precisions, trend marks, a
 * changed row order, limit settings and job limits into the display data, then calls
 * WriteToDataSet. Navigate runs AcceptData when leaving this control and fires a value change when
 * the job XML differs from the snapshot taken in UpdateData.
 */
namespace Selratia.QC {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Text;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Globalization;
    using DevExpress.XtraEditors;
    using Selratia.Biz.Interfaces;
    using Selratia.Domain;
    using Selratia.Utils;
    using Selratia.Framework.Collections;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraGrid.Views.Base;
    using Selratia.Domain.Notification;
    using Selratia.Controls.UI;
    using Selratia.Framework;
    using Selratia.Localization.Abstractions;
    using Selratia.QC.Dialog;
    using Selratia.QC.Interfaces;
    using Selratia.QC.Model;
    using Selratia.XtraGrid;
    using DevExpress.XtraGrid.Columns;

    /// <summary>
    /// Dispose removes the QcData subscription that the QCData setter adds, along with the grid
    /// handlers the constructor adds.
    /// </summary>
    public class QCPropertiesControl : XtraUserControl, IQCDataAccessor, INavigationBarControl, IReadOnly, INavigationBarListener
    {
        /// <summary>
        /// One grid row per attribute column. Group, name, caption and description are copied once
        /// in the constructor. Precision, Parameter and the Value flags read and write the shared
        /// QCTableColumn objects and display data directly, so a grid edit changes the display data
        /// without a separate copy step.
        /// </summary>
        protected class TableData {
            private readonly QC_PARAMETER_GROUP parameterGroup;
            private readonly string columnName;
            private readonly string attributeName;
            private readonly string attributeDescription;
            private readonly QCTableColumn column;
            private readonly List<QCTableColumn> columns;
            private readonly QcDisplayData displayData;
            private bool trend;
            public TableData(QcDisplayData displayData, QCTableColumn column, bool trend) {
                this.displayData = displayData;
                this.column = column;
                this.parameterGroup = column.ParameterGroup;
                this.columnName = column.ColumnName;
                this.attributeName = column.ColumnCaption;
                this.attributeDescription = column.ColumnDescription;
                // Per-tab entries for this column name; entry i belongs to tab i and is the one
                // toggled by the Value property with the same number.
                this.columns = displayData.GetAllAttributes(this.columnName);
                this.trend = trend;
            }

            public QC_PARAMETER_GROUP ParameterGroup {
                get { return this.parameterGroup; }
            }

            public QcDisplayData DisplayData {
                get { return this.displayData; }
            }

            public string ColumnName {
                get { return this.columnName; }
            }

            public string AttributeName {
                get { return attributeName; }
            }

            public string AttributeDescription {
                get { return this.attributeDescription; }
            }

            /// <summary>
            /// The getter yields an empty cell when the column has no precision; otherwise the
            /// number is formatted in the current culture.
            /// </summary>
            public string Precision {
                get {
                    if (this.column.HasPrecision()) {
                        return this.column.Precision.ToString(CultureInfo.CurrentCulture);
                    }
                    return "";
                }
                set
                {
                    // Blank or whitespace input clears the precision by storing -1. For example
                    // "3" stores 3, while "abc" fails TryParse and leaves the previous precision
                    // unchanged.
                    if (value == null || value.Trim().Length == 0)
                    {
                        this.column.Precision = -1;
                        return;
                    }

                    int result;
                    if (Int32.TryParse(value, out result))
                    {
                        this.column.Precision = result;
                    }
                }
            }

            /// <summary>
            /// Read again on every get, so after the parameter dialog changes the display data a
            /// grid refresh is enough to show the new text; an attribute without parameters shows
            /// an empty string.
            /// </summary>
            public string Parameter {
                get {
                    KeyValuePairs parameters = this.displayData.GetParameters(this.columnName);
                    if (parameters == null) {
                        return "";
                    }
                    return parameters.ToSingleLineString();
                }
            }

            public QCTableColumn Column {
                [DebuggerStepThrough] get { return this.column; }
            }

            /// <summary>
            /// The index is a tab position in the list from GetAllAttributes and must be below that
            /// list's count, or the List indexer throws.
            /// </summary>
            [DebuggerStepThrough]
            public void SetVisible(int index, bool on) {
                this.columns[index].Visible = on;
            }
            
            [DebuggerStepThrough]
            public bool GetVisible(int index) {
                return this.columns[index].Visible;
            }

            /// <summary>
            /// Value0 to Value4 are the properties that the grid columns with field names "Value0"
            /// onward bind to by name, each mapping to one tab's visibility flag.
            /// </summary>
            public virtual bool Value0 {
                [DebuggerStepThrough] get { return GetVisible(0); }
                [DebuggerStepThrough] set { SetVisible(0, value); }
            }

            public virtual bool Value1 {
                [DebuggerStepThrough] get { return GetVisible(1); }
                [DebuggerStepThrough] set { SetVisible(1, value); }
            }

            public virtual bool Value2 {
                [DebuggerStepThrough] get { return GetVisible(2); }
                [DebuggerStepThrough] set { SetVisible(2, value); }
            }

            public virtual bool Value3 {
                [DebuggerStepThrough] get { return GetVisible(3); }
                [DebuggerStepThrough] set { SetVisible(3, value); }
            }

            public virtual bool Value4 {
                [DebuggerStepThrough] get { return GetVisible(4); }
                [DebuggerStepThrough] set { SetVisible(4, value); }
            }

            /// <summary>
            /// Held only in the row; AcceptData collects every row with this flag set into
            /// TrendAttributes.
            /// </summary>
            public bool Trend {
                [DebuggerStepThrough] get { return this.trend; }
                [DebuggerStepThrough] set { this.trend = value; }
            }
        }

        public static readonly int NUM_COLUMNS = 6;

        private bool readOnly;
        private QcData qcData;
        private List<AttributeGridColumn> gridColumns;
        /// <summary>
        /// Every attribute row built by InitTable. AcceptData reads precisions and trend marks from
        /// this list, so rows hidden by the group filter still keep their values.
        /// </summary>
        private readonly BindingList<TableData> allTableDataList = new BindingList<TableData>();
        /// <summary>
        /// The rows of the current ParameterGroup in display order. This same list object is the
        /// grid's DataSource, so clearing and refilling it changes what the grid shows.
        /// </summary>
        private readonly BindingList<TableData> actualTableDataList = new BindingList<TableData>();
        private QC_PARAMETER_GROUP parameterGroup;
        /// <summary>
        /// Created once in InitTableColumns; ShowingEditor compares the focused column against it.
        /// </summary>
        private AttributeGridColumn gridColumnForTrend;
        /// <summary>
        /// Set by MoveRow and cleared by AcceptData after it stores the order; while false,
        /// AcceptData leaves AttributeSortOrder as it is.
        /// </summary>
        private bool sortOrderChanged;
        /// <summary>
        /// True only while InitTable resets the radio buttons, so FireAcceptData ignores the
        /// CheckedChanged events that reset raises.
        /// </summary>
        private bool initializingTable;
        /// <summary>
        /// Job XML captured at the end of UpdateData; Navigate compares the current XML against it.
        /// </summary>
        private string blob;

        private System.ComponentModel.IContainer components;
        private QCTableTabControl qcTableTabControl1;
        private QCTableTabControl qcTableTabControl2;
        private QCTableTabControl qcTableTabControl3;
        private QCTableTabControl qcTableTabControl4;
        private QCTableTabControl qcTableTabControl5;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditPrecision;
        private DevExpress.XtraEditors.SimpleButton loadDefaultButton;
        private Selratia.XtraGrid.SelratiaGridControl attributeGrid;
        private Selratia.XtraGrid.SelratiaGridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn attributeColumn;
        private DevExpress.XtraGrid.Columns.GridColumn parameterColumn;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutFilterButtons;
        private DevExpress.XtraEditors.CheckEdit radioButtonColorCoordinate;
        private DevExpress.XtraEditors.CheckEdit radioButtonColorDifference;
        private DevExpress.XtraEditors.CheckEdit radioButtonWhitenessYellowness;
        private DevExpress.XtraEditors.CheckEdit radioButtonStrenthDepth;
        private DevExpress.XtraEditors.CheckEdit radioButtonPrintingIndustry;
        private DevExpress.XtraEditors.CheckEdit radioButtonTransparency;
        private DevExpress.XtraEditors.CheckEdit radioButtonInfo;
        private DevExpress.XtraGrid.Columns.GridColumn descriptionColumn;
        private DevExpress.XtraGrid.Columns.GridColumn precisionColumn;
        private DevExpress.XtraEditors.CheckEdit radioButtonCustomProps;
        public DevExpress.XtraEditors.CheckEdit radioButtonShowAll;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraEditors.CheckEdit checkEditMergeLimits;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDown;
        private DevExpress.XtraEditors.SimpleButton simpleButtonUp;
        private DevExpress.XtraEditors.CheckEdit checkEditGroupByAttribute;
        private DevExpress.XtraEditors.CheckEdit checkEditGroupByLimit;

        public QCPropertiesControl() {
            InitializeComponent();
            
            // The five tab controls receive indexes 0 to 4 in layout order.
            int i = 0;
            qcTableTabControl1.SetTabIndex(i++);
            qcTableTabControl2.SetTabIndex(i++);
            qcTableTabControl3.SetTabIndex(i++);
            qcTableTabControl4.SetTabIndex(i++);
            qcTableTabControl5.SetTabIndex(i);

            this.gridView1.MouseUp += gridView1_MouseUp;
            
            // Row dropping starts enabled; FilterTable later enables it only for the ALL group.
            this.attributeGrid.AllowRowDropping = true;
            this.attributeGrid.MoveRow += attributeGrid_MoveRow;
        }

        /// <summary>
        /// The array carries the dragged row handle first and the drop target handle second.
        /// </summary>
        private void attributeGrid_MoveRow(object sender, Int32[] e) {
            MoveRow(e[0], e[1]);
        }

        /// <summary>
        /// Rebuilds the row list with the source row placed directly before the target row, then
        /// refocuses the moved row and marks the order as changed. Equal handles leave everything
        /// unchanged.
        /// </summary>
        private void MoveRow(Int32 sourceRow, Int32 targetRow)
        {
            if (sourceRow == targetRow) {
                return;
            }

            TableData source = this.GetTableData(sourceRow);
            TableData target = this.GetTableData(targetRow);
            
            // This is the same object as actualTableDataList, which is why the new order is built
            // in a separate list before that one is cleared below.
            BindingList<TableData> dataTables = this.attributeGrid.DataSource as BindingList<TableData>;
            if (dataTables == null) {
                return;
            }

            BindingList<TableData> newData = new BindingList<TableData>();
            foreach (var data in dataTables) {
                // The source is inserted just before the target and skipped at its old place. For
                // rows A, B, C, D, moving D onto B gives A, D, B, C, and moving A onto C gives B,
                // A, C, D.
                if (target != null && data.ColumnName == target.ColumnName) {
                    newData.Add(source);
                }
                
                if (data.ColumnName != source.ColumnName) {
                    newData.Add(data);
                }
            }

            // A null target (a handle that maps to no row) means the loop never placed the source,
            // so it goes to the end.
            if (!newData.Contains(source)) {
                newData.Add(source);
            }

            this.actualTableDataList.Clear();
            foreach (var data in newData) {
                this.actualTableDataList.Add(data);
            }
            
            // Converts the new list position back to a row handle so focus follows the moved row.
            var newIndex = newData.IndexOf(source);
            var newHandle = this.gridView1.GetRowHandle(newIndex);
            this.gridView1.FocusedRowHandle = newHandle;
            this.sortOrderChanged = true;
        }
        
        /// <summary>
        /// Translates a grid row handle into the bound TableData, or null when the view reports
        /// int.MinValue for the handle.
        /// </summary>
        private TableData GetTableData(int handle) {
            int dataSourceIndex = this.gridView1.GetDataSourceRowIndex(handle);

            if (dataSourceIndex != int.MinValue) {
                return ((BindingList<TableData>)this.gridView1.DataSource)[dataSourceIndex];
            }
            
            return null;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QC_PARAMETER_GROUP ParameterGroup {
            get { return this.parameterGroup; }
            // Every assignment refilters the grid right away, even when the group is unchanged.
            set
            {
                this.parameterGroup = value;
                FilterTable();
            }
        }

        /// <summary>
        /// The parameter column is not editable, so a click on one of its cells is handled here and
        /// opens the parameter dialog for that row instead.
        /// </summary>
        private void gridView1_MouseUp(object sender, MouseEventArgs e) {
            GridView view = sender as GridView;
            if (view == null) {
                return;
            }

            GridHitInfo info = view.CalcHitInfo(e.Location);
            if (info == null || info.Column == null) {
                return;
            }
            
            if (info.InRowCell && info.Column == this.parameterColumn && info.RowHandle >= 0) {
                int dataSourceRow = this.gridView1.GetDataSourceRowIndex(info.RowHandle);
                // Guards against group and other non-data rows and against an index outside the
                // current row list.
                if (dataSourceRow < 0 || dataSourceRow >= this.actualTableDataList.Count) {
                    return;
                }
                // The grid is refreshed only when the dialog reports a change, so the Parameter
                // getter then reads the new values.
                if (ParameterForm.UpdateParameter( this.ParentForm, this.actualTableDataList[dataSourceRow].ColumnName, this.QcDisplayData)) {
                    this.attributeGrid.RefreshDataSource();
                }
            }
        }

        /// <summary>
        /// Adds one visibility column per tab plus a trend column on the first call; later calls
        /// only update the tab captions. Nothing happens until display data exists.
        /// </summary>
        private void InitTableColumns() {
            if (this.QcDisplayData == null) {
                return;
            }

            if (this.gridColumns == null) {
                this.gridColumns = new List<AttributeGridColumn>();
                for (int i = 0; i < QcDisplayData.MaxTabs; ++i) {
                    AttributeGridColumn gridColumn = new AttributeGridColumn();
                    // Visible indexes start at 4, after the attribute, description, parameter and
                    // precision columns; with MaxTabs of 5 the value columns take positions 4 to 8
                    // and Trend takes 9.
                    gridColumn.Init("Value" + i.ToString(), i + 4, this.QcDisplayData.GetTabName(i));
                    this.gridView1.Columns.Add(gridColumn);
                    this.gridColumns.Add(gridColumn);
                }

                gridColumnForTrend = new AttributeGridColumn();
                gridColumnForTrend.Init("Trend", QcDisplayData.MaxTabs + 4, Literals.Instance.GetLiteral("Trend"));
                gridColumnForTrend.Width = 60;
                gridColumnForTrend.OptionsColumn.FixedWidth = false;
                gridColumnForTrend.OptionsColumn.AllowSize = true;
                this.gridView1.Columns.Add(gridColumnForTrend);
            }
            else {
                // The columns already exist, so only their captions follow the current tab names.
                for (int i = 0; i < QcDisplayData.MaxTabs; ++i) {
                    this.gridColumns[i].Caption = this.QcDisplayData.GetTabName(i);
                }
            }
        }

        /// <summary>
        /// Null both when no QcData is set and when the QcData has no display data; every caller
        /// checks or relies on this before use.
        /// </summary>
        private QcDisplayData QcDisplayData {
            get
            {
                if (this.QCData == null) {
                    return null;
                }
                return this.QCData.QcDisplayData;
            }
        }

        /// <summary>
        /// The QCData setter already refreshes for a non-null value, so this call fills the
        /// controls a second time; with null, UpdateData returns at once.
        /// </summary>
        public void SetQCData(QcData newQcData) {
            this.QCData = newQcData;
            UpdateData();
        }

        public QcDisplayData QCDisplayData {
            get { return this.QcDisplayData; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QcData QCData {
            get { return this.qcData; }
            // The old object is unsubscribed before being replaced so its events no longer reach
            // this control. Assigning null leaves the controls showing the previous values.
            set {
                if (this.qcData != null) {
                    this.qcData.OnValueChanged -= _qcData_OnValueChanged;
                }
                this.qcData = value;
                if (this.qcData != null) {
                    this.qcData.OnValueChanged += _qcData_OnValueChanged;
                    UpdateData();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                if (this.gridView1 != null) {
                    this.gridView1.MouseUp -= gridView1_MouseUp;
                }

                if (this.attributeGrid != null) {
                    this.attributeGrid.MoveRow -= attributeGrid_MoveRow;
                }

                if (qcData != null) {
                    qcData.OnValueChanged -= _qcData_OnValueChanged;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// An accept event pulls the control values into the display data; the other events push
        /// display data into the controls.
        /// </summary>
        void _qcData_OnValueChanged(object sender, ValueChangedEvent ev) {
            if (qcData.IsAcceptDataEvent(ev)) {
                AcceptData();
            }
            else {
                // Slot, pass/fail strategy, standard and status updates leave this page alone;
                // every other change rereads the data set and rebuilds all controls.
                if (
                    !qcData.IsUpdateSlotEvent(ev)
                    && !qcData.IsUpdatePassedFailedStrategyEvent(ev)
                    && !qcData.IsUpdateStandardEvent(ev)
                    && !qcData.IsUpdateStatusEvent(ev)
                    ) {
                    QcDisplayData.ReadFromDataSet();
                    UpdateData();
                }
            }
        }

        /// <summary>
        /// Fills every control from the display data; it does nothing while no display data exists.
        /// </summary>
        public void UpdateData() {
            if (this.QcDisplayData == null) {
                return;
            }
            
            // The value and trend columns must exist before InitTable binds rows that feed them.
            InitTableColumns();
            
            this.comboBoxEditPrecision.Text = this.QcDisplayData.Precision.ToString(CultureInfo.CurrentCulture);
            this.checkEditMergeLimits.Checked = this.QcDisplayData.MergeLimits;
            this.checkEditGroupByLimit.Checked = this.QCDisplayData.GroupByLimit;

            // The two group-by radio buttons are shown only while limit merging is on.
            this.checkEditGroupByLimit.Visible = this.checkEditMergeLimits.Checked;
            this.checkEditGroupByAttribute.Visible = this.checkEditMergeLimits.Checked;

            this.qcTableTabControl1.UpdateData(QcDisplayData);
            this.qcTableTabControl2.UpdateData(QcDisplayData);
            this.qcTableTabControl3.UpdateData(QcDisplayData);
            this.qcTableTabControl4.UpdateData(QcDisplayData);
            this.qcTableTabControl5.UpdateData(QcDisplayData);


            // Without a Job, the grid rows, the default button and the XML snapshot are not
            // refreshed.
            if (this.QCData.Job != null)
            {
                this.loadDefaultButton.Visible = !this.QCData.Job.IsDefaultQCTemplate;
                this.InitTable();
                // Taken after the controls are filled so Navigate can tell whether leaving the
                // page changed the job.
                this.blob = this.QCData.Job.BlobQCJobDS.GetXml();
            }
        }

        public void UpdateVisibility() 
        {
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly {
            get {
                return this.readOnly;
            }
            // Disables the whole control, including the grid and buttons, while read-only.
            set {
                this.Enabled = !value;
                this.readOnly = value;
            }
        }

        /// <summary>
        /// Writes every control value into the display data. The steps run in order so that open
        /// edits are committed before values are read, and WriteToDataSet runs last with all values
        /// in place.
        /// </summary>
        public void AcceptData() {
            // Commits a cell edit still in progress so the TableData setters have run before the
            // values are read below.
            this.gridView1.RefreshEditor(false);
            this.gridView1.CloseEditor();
            
            // Moves focus away from the grid and the precision box.
            loadDefaultButton.Focus();

            int precision;
            // Text that is not an integer, an empty box for example, falls back to a precision of
            // 1.
            if (!Int32.TryParse(comboBoxEditPrecision.Text, out precision)) {
                precision = 1;
            }
            this.QcDisplayData.Precision = precision;

            // Keyed by column Name and filled only for columns that have a precision; columns
            // without one are absent from the dictionary.
            IDictionary<string, int> precisions = new Dictionary<string, int>();
            foreach (var data in this.allTableDataList) {
                QCTableColumn column = data.Column;
                if (column.HasPrecision()) {
                    precisions[column.Name] = column.Precision;
                }
            }
            this.QcDisplayData.SetPrecisions(precisions);
            
            // Wavelengths below 400 are replaced by 550, so 0 or 380 become 550 while 400 is kept.
            if (this.QcDisplayData.DefinedWavelength < 400) {
                this.QcDisplayData.DefinedWavelength = 550;
            }

            this.qcTableTabControl1.AcceptData(QcDisplayData);
            this.qcTableTabControl2.AcceptData(QcDisplayData);
            this.qcTableTabControl3.AcceptData(QcDisplayData);
            this.qcTableTabControl4.AcceptData(QcDisplayData);
            this.qcTableTabControl5.AcceptData(QcDisplayData);

            // Trend marks are collected from all rows, including rows hidden by a group filter.
            // Only the sort order below walks the rows in the current filter.
            BindingList<TableData> dataTables = (BindingList<TableData>)this.attributeGrid.DataSource;
            // Cleared first so rows whose trend box was unticked drop out of the list.
            this.QcDisplayData.TrendAttributes.Clear();
            foreach (var data in this.allTableDataList) {
                if (data.Trend) {
                    this.QcDisplayData.TrendAttributes.Add(data.ColumnName);
                }
            }
            // Produces a string such as "A|B|C|"; the substring taken below drops the trailing
            // bar, giving "A|B|C".
            StringBuilder sb = new StringBuilder();
            foreach (var data in dataTables) {
                sb.Append(data.ColumnName).Append("|");
            }
            
            // The order is stored only after a move, so an untouched order is never overwritten by
            // the current filtered view.
            if (this.sortOrderChanged) {
                this.QcDisplayData.AttributeSortOrder = sb.ToString(0, sb.Length - 1);
                this.sortOrderChanged = false;
            }

            this.QcDisplayData.MergeLimits = checkEditMergeLimits.Checked;
            this.QCDisplayData.GroupByLimit = checkEditGroupByLimit.Checked;
            // Job limits are copied before WriteToDataSet so the written data includes them.
            UpdateJobLimits();
            this.QcDisplayData.WriteToDataSet();
        }

        /// <summary>
        /// Copies the weighting factors, target color depth and status and density modes from the
        /// display data into each job limit row. Nothing happens without a job or when the job has
        /// no limits.
        /// </summary>
        public void UpdateJobLimits() {
            if (this.QCData != null && this.QCData.Job != null && this.QCData.Job.HasJobLimits) {
                var jobLimits = this.QCData.Job.JobLimitEnum;
                while(jobLimits.MoveNext()) {
                    ILimit jobLimit = jobLimits.Current;
                    jobLimit.Sample_LimitsRow.dCMC_l = this.QcDisplayData.CMC_l_;
                    jobLimit.Sample_LimitsRow.dCMC_c = this.QcDisplayData.CMC_c_;
                    jobLimit.Sample_LimitsRow.dE_2000_kl = this.QcDisplayData.E_2000_kl_;
                    jobLimit.Sample_LimitsRow.dE_2000_kc = QcDisplayData.E_2000_kc_;
                    jobLimit.Sample_LimitsRow.dE_2000_kh = this.QcDisplayData.E_2000_kh_;
                    jobLimit.Sample_LimitsRow.dE_94_kl = this.QcDisplayData.E_94_kl_;
                    jobLimit.Sample_LimitsRow.dE_94_kc = this.QcDisplayData.E_94_kc_;
                    jobLimit.Sample_LimitsRow.dE_94_kh = this.QcDisplayData.E_94_kh_;
                    jobLimit.TargetColorDepth = this.QcDisplayData.TargetColorDepth;
                    jobLimit.Sample_LimitsRow.FilterStandardStatus = this.QcDisplayData.FilterStatus;
                    jobLimit.Sample_LimitsRow.StatusRelativeMode = this.QcDisplayData.FilterRelativeMode;
                    jobLimit.Sample_LimitsRow.DensityLambdaMaxRelativeMode = this.QCDisplayData.DensityLambdaMaxRelativeMode;
                    jobLimit.Sample_LimitsRow.DensityDinRelativeMode = this.QCDisplayData.DensityDinRelativeMode;
                    jobLimit.Sample_LimitsRow.DensityIsoERelativeMode = this.QCDisplayData.DensityIsoERelativeMode;
                    jobLimit.Sample_LimitsRow.DensityIsoTRelativeMode = this.QCDisplayData.DensityIsoTRelativeMode;
                }

            }
        }

        /// <summary>
        /// The display data is reread and the controls rebuilt only when loading the defaults
        /// succeeds; otherwise the current values stay.
        /// </summary>
        private void loadDefaultButton_Click(object sender, EventArgs e)
        {
            if (this.QcDisplayData.ReadDefaultDataSet()) {
                this.QcDisplayData.ReadFromDataSet();
                this.UpdateData();
            }
        }
        
        public System.Collections.Generic.IList<Control> VisibilityControlledControls => null;
        public System.Windows.Forms.UserControl UserControl => this;
        
        /// <summary>
        /// Always returns true, so navigation is never blocked. Without a Job nothing is accepted.
        /// </summary>
        public bool Navigate(UserControl from, UserControl to) {
            if (this.QCData.Job == null) {
                return true;
            }

            // Values are accepted only when leaving this control, not when arriving at it.
            if (from == this) {
                this.AcceptData();
                // A differing XML snapshot means the accepted values changed the job, so listeners
                // are told.
                if (this.blob != this.QCData.Job.BlobQCJobDS.GetXml()) {
                    this.QCData.FireValueChanged(null);
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the visible rows from allTableDataList: it keeps those of the current group,
        /// orders them by the saved sort order, then refreshes the grid.
        /// </summary>
        public void FilterTable() {
            // Reordering is allowed only in the ALL view, where the list being reordered holds
            // every row.
            this.EnableRowDropping = this.parameterGroup == QC_PARAMETER_GROUP.ALL;

            var dataTables = new List<TableData>();
            foreach (var data in this.allTableDataList) {
                if (this.parameterGroup == QC_PARAMETER_GROUP.ALL || this.parameterGroup == data.ParameterGroup) {
                    dataTables.Add(data);
                }
            }
            
            List<TableData> sortedTableData;      
            // For rows A, B, C and the sort order "B|A", the result is B, A, C: listed names come
            // first in listed order, and names matching no row are ignored.
            if (this.QCDisplayData != null && !String.IsNullOrEmpty(this.QCDisplayData.AttributeSortOrder))
            {
                sortedTableData = new List<TableData>(dataTables.Count);
                foreach (string columnName in this.QCDisplayData.AttributeSortOrder.Split('|')) {
                    foreach (var data in dataTables) {
                        if (data.ColumnName == columnName) {
                            sortedTableData.Add(data);
                        }
                    }
                }
                // Rows missing from the saved order keep their relative order and go after the
                // listed ones.
                foreach (var data in dataTables) {
                    if (!sortedTableData.Contains(data)) {
                        sortedTableData.Add(data);
                    }
                }
            }
            else
            {
                // Without a saved order the rows keep the order of allTableDataList.
                sortedTableData = dataTables;
            }

            this.actualTableDataList.Clear();
            foreach (var data in sortedTableData) {
                this.actualTableDataList.Add(data);
            }
            this.attributeGrid.RefreshDataSource();
        }

        /// <summary>
        /// Drag-and-drop and the up and down buttons are switched together.
        /// </summary>
        private bool EnableRowDropping {
            set {
                this.attributeGrid.AllowRowDropping = value;
                this.simpleButtonUp.Enabled = value;
                this.simpleButtonDown.Enabled = value;
            }
        }

        /// <summary>
        /// Rebuilds both row lists from the display data's attributes and binds the grid to the
        /// visible list.
        /// </summary>
        public void InitTable() {
            this.allTableDataList.Clear();
            this.actualTableDataList.Clear();
            
            // Checking Show All fires CheckedChanged on the radio buttons; the flag makes
            // FireAcceptData skip those events, while the handler still sets the group to ALL.
            this.initializingTable = true;
            try {
                this.radioButtonShowAll.Checked = true;
            }
            finally {
                this.initializingTable = false;
            }

            // Columns are deduplicated by Name; only the first column with a given name gets a
            // row.
            ISet<string> colorLabColumnNames = new HashSet<string>();
            foreach (QCTableColumn qcTableColumn in this.QCDisplayData.AllAttributes) {
                if (colorLabColumnNames.Contains(qcTableColumn.Name)) {
                    continue;
                }
                
                // A row starts with trend on only when its column is listed in TrendAttributes and
                // its ColumnKey also appears among TrendChartAttributes.
                bool trend = false;
                if (this.QcDisplayData.TrendAttributes.Contains(qcTableColumn.ColumnName)) {
                    foreach (var c in QcDisplayData.TrendChartAttributes) {
                        if (c.ColumnKey == qcTableColumn.ColumnKey) {
                            trend = true;
                            break;
                        }
                    }
                }
                
                TableData tableData = new TableData(this.QcDisplayData, qcTableColumn, trend);
                this.allTableDataList.Add(tableData);
                this.actualTableDataList.Add(tableData);
                colorLabColumnNames.Add(qcTableColumn.Name);
            }

            this.attributeGrid.DataSource = this.actualTableDataList;
            // Applies the saved sort order and the ALL group to the freshly filled list.
            this.FilterTable();
        }


        /// <summary>
        /// A group switch raises CheckedChanged on the button turning on and on the one turning
        /// off. Each handler first passes through FireAcceptData, then changes the filter only when
        /// its own button is now checked; the handlers below follow the same pattern for their
        /// groups.
        /// </summary>
        private void radioButtonShowAll_CheckedChanged(object sender, EventArgs e)
        {
            this.FireAcceptData(sender);
            if (this.radioButtonShowAll.Checked)
            {
                this.ParameterGroup = QC_PARAMETER_GROUP.ALL;
            }
        }

        private void radioButtonColorCoordinate_CheckedChanged(object sender, EventArgs e)
        {
            this.FireAcceptData(sender);
            if (this.radioButtonColorCoordinate.Checked)
            {
                this.ParameterGroup = QC_PARAMETER_GROUP.COLOR_COORDINATE;
            }
        }

        private void radioButtonColorDifference_CheckedChanged(object sender, EventArgs e)
        {
            this.FireAcceptData(sender);
            if (this.radioButtonColorDifference.Checked)
            {
                this.ParameterGroup = QC_PARAMETER_GROUP.COLOR_DIFFERENCE;
            }
        }

        private void radioButtonWhitenessYellowness_CheckedChanged(object sender, EventArgs e)
        {
            this.FireAcceptData(sender);
            if (this.radioButtonWhitenessYellowness.Checked)
            {
                this.ParameterGroup = QC_PARAMETER_GROUP.WHITENESS_YELLOWNESS;
            }
        }

        private void radioButtonStrenthDepth_CheckedChanged(object sender, EventArgs e)
        {
            this.FireAcceptData(sender);
            if (this.radioButtonStrenthDepth.Checked)
            {
                this.ParameterGroup = QC_PARAMETER_GROUP.STRENGTH_DEPTH;
            }
        }

        private void radioButtonPrintingIndustry_CheckedChanged(object sender, EventArgs e)
        {
            this.FireAcceptData(sender);
            if (this.radioButtonPrintingIndustry.Checked)
            {
                this.ParameterGroup = QC_PARAMETER_GROUP.PRINTING_INDUSTRY;
            }
        }

        private void radioButtonTransparency_CheckedChanged(object sender, EventArgs e)
        {
            this.FireAcceptData(sender);
            if (this.radioButtonTransparency.Checked)
            {
                this.ParameterGroup = QC_PARAMETER_GROUP.TRANSPARENCY;
            }
        }

        private void radioButtonInfo_CheckedChanged(object sender, EventArgs e)
        {
            this.FireAcceptData(sender);
            if (this.radioButtonInfo.Checked)
            {
                this.ParameterGroup = QC_PARAMETER_GROUP.INFO;
            }
        }

        private void radioButtonCustomProps_CheckedChanged(object sender, EventArgs e)
        {
            this.FireAcceptData(sender);
            if (this.radioButtonCustomProps.Checked)
            {
                this.ParameterGroup = QC_PARAMETER_GROUP.CUSTOM_PROPERTIES;
            }
        }

        /// <summary>
        /// Lets only the event of the button turning off through, so pending values are accepted
        /// once per group switch. It is skipped during InitTable, and a sender that is not a
        /// CheckEdit always passes.
        /// </summary>
        private void FireAcceptData(object sender) {
            CheckEdit radioButton = sender as CheckEdit;
            if (radioButton != null && radioButton.Checked) { // click one trigger unselectstate - ignore this event
                return;
            }
            if (this.initializingTable) {
                return;
            }
            this.QCData.FireAcceptData();
        }
        
        /// <summary>
        /// Blocks the trend checkbox editor on rows whose attribute cannot be charted; other
        /// columns open normally. A null view throws.
        /// </summary>
        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e) {
            GridView view = sender as GridView;
            if (view == null) {
                throw new Exception("View is null!");
            }

            if (view.FocusedColumn == gridColumnForTrend) {
                bool canTrend = false;
                // The focused row handle is used directly as an index into actualTableDataList.
                int dataSourceRowHandle = view.FocusedRowHandle;
                if (dataSourceRowHandle >= 0 && dataSourceRowHandle < this.actualTableDataList.Count) {
                    foreach (var c in QcDisplayData.TrendChartAttributes) {
                        if (c.ColumnName == this.actualTableDataList[dataSourceRowHandle].ColumnName) {
                            canTrend = true;
                            break;
                        }
                    }
                }

                // Cancelling keeps the trend box of a row without a chart attribute unchanged.
                if (!canTrend) {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Moves the first selected row up one place by taking the row just above it as the target,
        /// since MoveRow inserts before the target.
        /// </summary>
        private void simpleButtonUp_Click(object sender, EventArgs e) {
            int[] selected = this.gridView1.GetSelectedRows();
            int dataSourceRow = int.MinValue;
            // Only the first selected row handle is used; with no selection the click does
            // nothing.
            foreach (var i in selected) {
                dataSourceRow = i;
                break;
            }

            if (dataSourceRow == int.MinValue) {
                return;
            }

            // the rows have been sorted, the visible index will not be the same as the row
            int sourceVisibleIndex = this.gridView1.GetVisibleIndex(dataSourceRow);
            int targetVisibleIndex = sourceVisibleIndex - 1;
            int targetRow = this.gridView1.GetVisibleRowHandle(targetVisibleIndex);
            // On the top row there is no row above, so the click is ignored.
            if (targetRow == int.MinValue) {
                return;
            }
            
            this.MoveRow(dataSourceRow, targetRow);
        }

        /// <summary>
        /// Moves the first selected row down one place; nothing happens when no row is selected.
        /// </summary>
        private void simpleButtonDown_Click(object sender, EventArgs e) {
            int[] selected = this.gridView1.GetSelectedRows();
            int dataSourceRow = int.MinValue;
            foreach (var i in selected) {
                dataSourceRow = i;
                break;
            }

            if (dataSourceRow == int.MinValue) {
                return;
            }

            int sourceVisilbeIndex = this.gridView1.GetVisibleIndex(dataSourceRow);
            // Because MoveRow inserts before the target, the target is two rows below. For A, B,
            // C, D with A selected, the target is C and the result is B, A, C, D.
            int targetVisibleIndex = sourceVisilbeIndex + 2;
            int targetRow = this.gridView1.GetVisibleRowHandle(targetVisibleIndex);
            
            // From the second-to-last or last row the target lies past the end, MoveRow receives
            // no target row, and the source is appended at the end.
            this.MoveRow(dataSourceRow, targetRow);
        }

        /// <summary>
        /// Same rule as in UpdateData: the group-by choices are visible only while merging is
        /// checked.
        /// </summary>
        private void checkEditMergeLimits_CheckedChanged(object sender, EventArgs e) {
            this.checkEditGroupByAttribute.Visible = this.checkEditMergeLimits.Checked;
            this.checkEditGroupByLimit.Visible = this.checkEditMergeLimits.Checked;
        }

        /// <summary>
        /// Builds the fixed layout. The four designer columns bind to AttributeName,
        /// AttributeDescription, Parameter and Precision; the group filter buttons share radio
        /// group 1 and the two group-by buttons share radio group 2.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCPropertiesControl));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditPrecision = new DevExpress.XtraEditors.ComboBoxEdit();
            this.loadDefaultButton = new DevExpress.XtraEditors.SimpleButton();
            this.qcTableTabControl3 = new QCTableTabControl();
            this.qcTableTabControl2 = new QCTableTabControl();
            this.qcTableTabControl1 = new QCTableTabControl();
            this.qcTableTabControl4 = new QCTableTabControl();
            this.qcTableTabControl5 = new QCTableTabControl();
            this.attributeGrid = new Selratia.XtraGrid.SelratiaGridControl();
            this.gridView1 = new Selratia.XtraGrid.SelratiaGridView();
            this.attributeColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.descriptionColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.parameterColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.precisionColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutFilterButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonShowAll = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonColorCoordinate = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonColorDifference = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonWhitenessYellowness = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonStrenthDepth = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonPrintingIndustry = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonTransparency = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonInfo = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonCustomProps = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditMergeLimits = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButtonDown = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonUp = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditGroupByAttribute = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditGroupByLimit = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditPrecision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.attributeGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutFilterButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonShowAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonColorCoordinate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonColorDifference.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonWhitenessYellowness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonStrenthDepth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonPrintingIndustry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonTransparency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonInfo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonCustomProps.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMergeLimits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGroupByAttribute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGroupByLimit.Properties)).BeginInit();
            this.SuspendLayout();

            resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit1.Buttons"))),
                    resources.GetString("repositoryItemButtonEdit1.Buttons1"),
                    ((int)(resources.GetObject("repositoryItemButtonEdit1.Buttons2"))),
                    ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons3"))),
                    ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons4"))),
                    ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons5"))),
                    ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEdit1.Buttons6"))),
                    ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEdit1.Buttons7"))),
                    new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None),
                    serializableAppearanceObject1,
                    resources.GetString("repositoryItemButtonEdit1.Buttons8"),
                    resources.GetObject("repositoryItemButtonEdit1.Buttons9"),
                    ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEdit1.Buttons10"))),
                    ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons11"))))});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.comboBoxEditPrecision, "comboBoxEditPrecision");
            this.comboBoxEditPrecision.Name = "comboBoxEditPrecision";
            this.comboBoxEditPrecision.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditPrecision.Properties.Buttons"))))});
            this.comboBoxEditPrecision.Properties.Items.AddRange(new object[] {
                resources.GetString("comboBoxEditPrecision.Properties.Items"),
                resources.GetString("comboBoxEditPrecision.Properties.Items1"),
                resources.GetString("comboBoxEditPrecision.Properties.Items2"),
                resources.GetString("comboBoxEditPrecision.Properties.Items3"),
                resources.GetString("comboBoxEditPrecision.Properties.Items4")});

            resources.ApplyResources(this.loadDefaultButton, "loadDefaultButton");
            this.loadDefaultButton.Name = "loadDefaultButton";
            this.loadDefaultButton.Click += new System.EventHandler(this.loadDefaultButton_Click);

            resources.ApplyResources(this.qcTableTabControl3, "qcTableTabControl3");
            this.qcTableTabControl3.Name = "qcTableTabControl3";

            resources.ApplyResources(this.qcTableTabControl2, "qcTableTabControl2");
            this.qcTableTabControl2.Name = "qcTableTabControl2";

            resources.ApplyResources(this.qcTableTabControl1, "qcTableTabControl1");
            this.qcTableTabControl1.Name = "qcTableTabControl1";

            resources.ApplyResources(this.qcTableTabControl4, "qcTableTabControl4");
            this.qcTableTabControl4.Name = "qcTableTabControl4";

            resources.ApplyResources(this.qcTableTabControl5, "qcTableTabControl5");
            this.qcTableTabControl5.Name = "qcTableTabControl5";

            resources.ApplyResources(this.attributeGrid, "attributeGrid");
            this.attributeGrid.MainView = this.gridView1;
            this.attributeGrid.Name = "attributeGrid";
            this.attributeGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gridView1});

            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.attributeColumn,
                this.descriptionColumn,
                this.parameterColumn,
                this.precisionColumn});
            this.gridView1.GridControl = this.attributeGrid;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);

            resources.ApplyResources(this.attributeColumn, "attributeColumn");
            this.attributeColumn.FieldName = "AttributeName";
            this.attributeColumn.Name = "attributeColumn";
            this.attributeColumn.OptionsColumn.AllowEdit = false;
            this.attributeColumn.OptionsColumn.AllowFocus = false;
            this.attributeColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.attributeColumn.OptionsColumn.FixedWidth = true;

            resources.ApplyResources(this.descriptionColumn, "descriptionColumn");
            this.descriptionColumn.FieldName = "AttributeDescription";
            this.descriptionColumn.Name = "descriptionColumn";
            this.descriptionColumn.OptionsColumn.AllowEdit = false;
            this.descriptionColumn.OptionsColumn.AllowFocus = false;
            this.descriptionColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;

            resources.ApplyResources(this.parameterColumn, "parameterColumn");
            this.parameterColumn.ColumnEdit = this.repositoryItemButtonEdit1;
            this.parameterColumn.FieldName = "Parameter";
            this.parameterColumn.Name = "parameterColumn";
            this.parameterColumn.OptionsColumn.AllowEdit = false;
            this.parameterColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.parameterColumn.OptionsColumn.FixedWidth = true;
            this.parameterColumn.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowForFocusedCell;

            resources.ApplyResources(this.precisionColumn, "precisionColumn");
            this.precisionColumn.FieldName = "Precision";
            this.precisionColumn.Name = "precisionColumn";

            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.qcTableTabControl1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.qcTableTabControl2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.qcTableTabControl3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.qcTableTabControl4, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.qcTableTabControl5, 4, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            resources.ApplyResources(this.flowLayoutFilterButtons, "flowLayoutFilterButtons");
            this.flowLayoutFilterButtons.Controls.Add(this.radioButtonShowAll);
            this.flowLayoutFilterButtons.Controls.Add(this.radioButtonColorCoordinate);
            this.flowLayoutFilterButtons.Controls.Add(this.radioButtonColorDifference);
            this.flowLayoutFilterButtons.Controls.Add(this.radioButtonWhitenessYellowness);
            this.flowLayoutFilterButtons.Controls.Add(this.radioButtonStrenthDepth);
            this.flowLayoutFilterButtons.Controls.Add(this.radioButtonPrintingIndustry);
            this.flowLayoutFilterButtons.Controls.Add(this.radioButtonTransparency);
            this.flowLayoutFilterButtons.Controls.Add(this.radioButtonInfo);
            this.flowLayoutFilterButtons.Controls.Add(this.radioButtonCustomProps);
            this.flowLayoutFilterButtons.Name = "flowLayoutFilterButtons";

            resources.ApplyResources(this.radioButtonShowAll, "radioButtonShowAll");
            this.radioButtonShowAll.Name = "radioButtonShowAll";
            this.radioButtonShowAll.Properties.Caption = resources.GetString("radioButtonShowAll.Properties.Caption");
            this.radioButtonShowAll.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonShowAll.Properties.RadioGroupIndex = 1;
            this.radioButtonShowAll.CheckedChanged += new System.EventHandler(this.radioButtonShowAll_CheckedChanged);

            resources.ApplyResources(this.radioButtonColorCoordinate, "radioButtonColorCoordinate");
            this.radioButtonColorCoordinate.Name = "radioButtonColorCoordinate";
            this.radioButtonColorCoordinate.Properties.Caption = resources.GetString("radioButtonColorCoordinate.Properties.Caption");
            this.radioButtonColorCoordinate.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonColorCoordinate.Properties.RadioGroupIndex = 1;
            this.radioButtonColorCoordinate.TabStop = false;
            this.radioButtonColorCoordinate.CheckedChanged += new System.EventHandler(this.radioButtonColorCoordinate_CheckedChanged);

            resources.ApplyResources(this.radioButtonColorDifference, "radioButtonColorDifference");
            this.radioButtonColorDifference.Name = "radioButtonColorDifference";
            this.radioButtonColorDifference.Properties.Caption = resources.GetString("radioButtonColorDifference.Properties.Caption");
            this.radioButtonColorDifference.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonColorDifference.Properties.RadioGroupIndex = 1;
            this.radioButtonColorDifference.TabStop = false;
            this.radioButtonColorDifference.CheckedChanged += new System.EventHandler(this.radioButtonColorDifference_CheckedChanged);

            resources.ApplyResources(this.radioButtonWhitenessYellowness, "radioButtonWhitenessYellowness");
            this.radioButtonWhitenessYellowness.Name = "radioButtonWhitenessYellowness";
            this.radioButtonWhitenessYellowness.Properties.Caption = resources.GetString("radioButtonWhitenessYellowness.Properties.Caption");
            this.radioButtonWhitenessYellowness.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonWhitenessYellowness.Properties.RadioGroupIndex = 1;
            this.radioButtonWhitenessYellowness.TabStop = false;
            this.radioButtonWhitenessYellowness.CheckedChanged += new System.EventHandler(this.radioButtonWhitenessYellowness_CheckedChanged);

            resources.ApplyResources(this.radioButtonStrenthDepth, "radioButtonStrenthDepth");
            this.radioButtonStrenthDepth.Name = "radioButtonStrenthDepth";
            this.radioButtonStrenthDepth.Properties.Caption = resources.GetString("radioButtonStrenthDepth.Properties.Caption");
            this.radioButtonStrenthDepth.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonStrenthDepth.Properties.RadioGroupIndex = 1;
            this.radioButtonStrenthDepth.TabStop = false;
            this.radioButtonStrenthDepth.CheckedChanged += new System.EventHandler(this.radioButtonStrenthDepth_CheckedChanged);

            resources.ApplyResources(this.radioButtonPrintingIndustry, "radioButtonPrintingIndustry");
            this.radioButtonPrintingIndustry.Name = "radioButtonPrintingIndustry";
            this.radioButtonPrintingIndustry.Properties.Caption = resources.GetString("radioButtonPrintingIndustry.Properties.Caption");
            this.radioButtonPrintingIndustry.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonPrintingIndustry.Properties.RadioGroupIndex = 1;
            this.radioButtonPrintingIndustry.TabStop = false;
            this.radioButtonPrintingIndustry.CheckedChanged += new System.EventHandler(this.radioButtonPrintingIndustry_CheckedChanged);

            resources.ApplyResources(this.radioButtonTransparency, "radioButtonTransparency");
            this.radioButtonTransparency.Name = "radioButtonTransparency";
            this.radioButtonTransparency.Properties.Caption = resources.GetString("radioButtonTransparency.Properties.Caption");
            this.radioButtonTransparency.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonTransparency.Properties.RadioGroupIndex = 1;
            this.radioButtonTransparency.TabStop = false;
            this.radioButtonTransparency.CheckedChanged += new System.EventHandler(this.radioButtonTransparency_CheckedChanged);

            resources.ApplyResources(this.radioButtonInfo, "radioButtonInfo");
            this.radioButtonInfo.Name = "radioButtonInfo";
            this.radioButtonInfo.Properties.Caption = resources.GetString("radioButtonInfo.Properties.Caption");
            this.radioButtonInfo.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonInfo.Properties.RadioGroupIndex = 1;
            this.radioButtonInfo.TabStop = false;
            this.radioButtonInfo.CheckedChanged += new System.EventHandler(this.radioButtonInfo_CheckedChanged);

            resources.ApplyResources(this.radioButtonCustomProps, "radioButtonCustomProps");
            this.radioButtonCustomProps.Name = "radioButtonCustomProps";
            this.radioButtonCustomProps.Properties.Caption = resources.GetString("radioButtonCustomProps.Properties.Caption");
            this.radioButtonCustomProps.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonCustomProps.Properties.RadioGroupIndex = 1;
            this.radioButtonCustomProps.TabStop = false;
            this.radioButtonCustomProps.CheckedChanged += new System.EventHandler(this.radioButtonCustomProps_CheckedChanged);

            resources.ApplyResources(this.checkEditMergeLimits, "checkEditMergeLimits");
            this.checkEditMergeLimits.Name = "checkEditMergeLimits";
            this.checkEditMergeLimits.Properties.Caption = resources.GetString("checkEditMergeLimits.Properties.Caption");
            this.checkEditMergeLimits.CheckedChanged += new System.EventHandler(this.checkEditMergeLimits_CheckedChanged);

            resources.ApplyResources(this.simpleButtonDown, "simpleButtonDown");
            this.simpleButtonDown.Name = "simpleButtonDown";
            this.simpleButtonDown.Click += new System.EventHandler(this.simpleButtonDown_Click);

            resources.ApplyResources(this.simpleButtonUp, "simpleButtonUp");
            this.simpleButtonUp.Name = "simpleButtonUp";
            this.simpleButtonUp.Click += new System.EventHandler(this.simpleButtonUp_Click);

            resources.ApplyResources(this.checkEditGroupByAttribute, "checkEditGroupByAttribute");
            this.checkEditGroupByAttribute.Name = "checkEditGroupByAttribute";
            this.checkEditGroupByAttribute.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            this.checkEditGroupByAttribute.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditGroupByAttribute.Properties.RadioGroupIndex = 2;

            resources.ApplyResources(this.checkEditGroupByLimit, "checkEditGroupByLimit");
            this.checkEditGroupByLimit.Name = "checkEditGroupByLimit";
            this.checkEditGroupByLimit.Properties.Caption = resources.GetString("checkEdit2.Properties.Caption");
            this.checkEditGroupByLimit.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditGroupByLimit.Properties.RadioGroupIndex = 2;
            this.checkEditGroupByLimit.TabStop = false;

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.checkEditGroupByLimit);
            this.Controls.Add(this.checkEditGroupByAttribute);
            this.Controls.Add(this.simpleButtonDown);
            this.Controls.Add(this.simpleButtonUp);
            this.Controls.Add(this.checkEditMergeLimits);
            this.Controls.Add(this.flowLayoutFilterButtons);
            this.Controls.Add(this.loadDefaultButton);
            this.Controls.Add(this.attributeGrid);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxEditPrecision);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "QCPropertiesControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditPrecision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.attributeGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutFilterButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonShowAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonColorCoordinate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonColorDifference.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonWhitenessYellowness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonStrenthDepth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonPrintingIndustry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonTransparency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonInfo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonCustomProps.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMergeLimits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGroupByAttribute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGroupByLimit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// A grid column for one TableData property, added at runtime by InitTableColumns.
        /// </summary>
        public class AttributeGridColumn : GridColumn {
            public void Init(string fieldName, int index, string caption) {
                this.Caption = caption;
                // The field name binds the column to the TableData property of the same name, such
                // as "Value2" or "Trend".
                this.FieldName = fieldName;
                this.Name = fieldName;
                this.Visible = true;
                this.VisibleIndex = index;
                this.ToolTip = caption;
                this.Width = 40;
                // With sorting disabled the grid shows rows in list order, which the move buttons
                // and the stored sort order depend on.
                this.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            }
        }
    }
}
