/*
 * Builds a grid that holds one editable row of integer display precisions, one column per
 * statistics column, and lets the user name the tab, choose on-screen and printout visibility, or
 * remove the tab. One constructor starts from the default column set. The other rebuilds a saved
 * tab and overlays stored precisions, matched by keys of the form "tabIndex,columnName". The two
 * export methods turn the tab's state back into data-set rows, using the same key format. Both
 * assume the control sits on an XtraTabPage inside an XtraTabControl, because the tab index comes
 * from that page's position.
 */
#region Using Directives

using System;
using System.Data;

using DevExpress.XtraTab;
using DevExpress.XtraGrid.Columns;

using Selratia.QC.Model;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;

#endregion

namespace Selratia.QC {
	public partial class JobStatisticsDisplayTab : DevExpress.XtraEditors.XtraUserControl {

        

		public JobStatisticsDisplayTab() : this(null) {}
		/// <summary>
		/// Table column i and grid column i are added in the same loop, so later loops can address
		/// both by the same index i.
		/// </summary>
		public JobStatisticsDisplayTab(String name) {
			InitializeComponent();
			
			// make display data table
            precisionTable = new System.Data.DataTable();
			foreach(QCStatisticsTableColumn qcColumn in 
					 QcStatisticsDisplayData.DefaultColumns) {
				// make corresponding column in the table
				System.Data.DataColumn column		   = precisionTable.Columns.Add();
				column.ColumnName		= qcColumn.Name;
				// Each precision is a whole number of digits, so every column of the one-row table
				// is Int32.
				column.DataType			= System.Type.GetType("System.Int32");

				// make corresponding grid column
				GridColumn gridColumn = gridViewStatistics.Columns.Add();
				gridColumn.FieldName		= qcColumn.Name;
				gridColumn.Caption			= qcColumn.ToString();
				gridColumn.Visible			= qcColumn.Visible;
				gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			}

			// add a row so that we can edit it
			DataRow row = precisionTable.Rows.Add(new object[] { });
			// The row exists before this loop so that editable columns can receive their default
			// precision here; read-only columns keep DBNull.
			for(int i = 0; i < QcStatisticsDisplayData.DefaultColumns.Count; i++) {
				// set the fixed visible index
				GridColumn gridColumn = gridViewStatistics.Columns[i];
				// VisibleIndex is only assigned to columns that are already visible, so hidden
				// columns stay hidden.
				if(gridColumn.Visible)
					gridColumn.VisibleIndex = QcStatisticsDisplayData.DefaultColumns[i].Index;
				// only allow editing of Statistic columns
				if(((QCStatisticsTableColumn)QcStatisticsDisplayData.DefaultColumns[i]).DataType 
										== "System.Decimal") {
					// set the default precision
					precisionTable.Columns[i].ReadOnly	= false;
					row[i] = ((QCStatisticsTableColumn)
								QcStatisticsDisplayData.DefaultColumns[i]).Precision;
				} else {
					precisionTable.Columns[i].ReadOnly = true;
				}
			}
			gridControlStatistics.DataSource = precisionTable;

			textEditStatisticsTabName.Text = name;
		}
		public JobStatisticsDisplayTab(
			QcStatisticsTable qcStatisticsTable,
			BlobQCJobDS.StatisticsAttributePrecisionDataTable dataTable
						) {
			// Same construction as the default constructor, but columns come from the saved table
			// and may carry stored precisions.
			InitializeComponent();
			
			// make display data table
			precisionTable = new System.Data.DataTable();
			// Column names and field names both come from ActualColumns[j], so the names match
			// at each index for the grid to bind.
			for(int j = 0; j < qcStatisticsTable.ActualColumns.Length; j++) {
				// make corresponding column in the table
				System.Data.DataColumn column		   = precisionTable.Columns.Add();
				column.ColumnName		= qcStatisticsTable.ActualColumns[j].Name;
				column.DataType			= System.Type.GetType("System.Int32");

				// For tab index 2 and a column named "Mean" the key is "2,Mean"; the first
				// matching precision row replaces the column's precision, and a column with no
				// match keeps its own.
				string tabAttribute = 
					qcStatisticsTable.StatisticsTabAttributesRow.Index.ToString() + "," + 
					qcStatisticsTable.ActualColumns[j].Name;
				foreach(BlobQCJobDS.StatisticsAttributePrecisionRow attRow in dataTable) {
					if(attRow.Attribute == tabAttribute) {
						qcStatisticsTable.ActualColumns[j].Precision = attRow.Precision;
						break;
					}
				}

				// make corresponding grid column
				GridColumn gridColumn = gridViewStatistics.Columns.Add();
				gridColumn.FieldName		= qcStatisticsTable.ActualColumns[j].Name;
				gridColumn.Caption			= qcStatisticsTable.ActualColumns[j].ToString();
				gridColumn.Visible			= qcStatisticsTable.ActualColumns[j].Visible;
				gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			}

			// add a row so that we can edit it
			DataRow row = precisionTable.Rows.Add(new Object[] { });
            // Unlike the default constructor, Double columns are editable here as well as Decimal
            // ones.
            for (int j = 0; j < qcStatisticsTable.ActualColumns.Length; j++) {
				// set the fixed visible index
				GridColumn gridColumn = gridViewStatistics.Columns[j];
				if(gridColumn.Visible) 
					gridColumn.VisibleIndex = qcStatisticsTable.ActualColumns[j].Index;

				// only allow editing of Statistic columns
                if (qcStatisticsTable.ActualColumns[j].DataType == "System.Double" ||
					qcStatisticsTable.ActualColumns[j].DataType == "System.Decimal") {
					// set the default precision
					precisionTable.Columns[j].ReadOnly	= false;
                    row[j] = ((QCStatisticsTableColumn)
						qcStatisticsTable.ActualColumns[j]).Precision;
				} else {
					precisionTable.Columns[j].ReadOnly	= true;
				}
			}

			textEditStatisticsTabName.Text		= qcStatisticsTable.StatisticsTabAttributesRow.Name;
			checkEditOnScreen.Checked			= qcStatisticsTable.StatisticsTabAttributesRow.VisibleOnScreen;
			checkEditOnPrintout.Checked			= qcStatisticsTable.StatisticsTabAttributesRow.VisibleOnPrintout;
			
			gridControlStatistics.DataSource = precisionTable;
		}

        private void textEditStatisticsTabName_EditValueChanged(
                object sender, System.EventArgs e) {
			// While the control has no parent, for example during construction, the tab caption is
			// not updated.
			if (Parent != null) {
				Parent.Text = textEditStatisticsTabName.Text;
			}
        }
		
		/// <summary>
		/// Visible field names are joined with commas in VisibleColumns order, so the string
		/// records the on-screen column order; no columns gives an empty string.
		/// </summary>
		public BlobQCJobDS.StatisticsTabAttributesRow StatisticsTabAttributesRow() {
			BlobQCJobDS ds			= new BlobQCJobDS();

			string attributes		= "";
			for(int i = 0, count = this.gridViewStatistics.Columns.View.VisibleColumns.Count; i < count; i++) {
				GridColumn gridColumn = this.gridViewStatistics.Columns.View.VisibleColumns[i];
				if(gridColumn.Visible) {
					if(! String.IsNullOrEmpty(attributes))
						attributes += ",";
					attributes += gridColumn.FieldName;
				}
			}

			// The row is added to a fresh data set, and its index is the tab page's current
			// position in its tab control.
			return ds.StatisticsTabAttributes.AddStatisticsTabAttributesRow(
												this.textEditStatisticsTabName.Text, 
												((XtraTabControl)Parent.Parent).TabPages.IndexOf((XtraTabPage)Parent),
												attributes, 
												this.checkEditOnScreen.Checked,
												this.checkEditOnPrintout.Checked);
		}

		public BlobQCJobDS.StatisticsAttributePrecisionDataTable StatisticsAttributePrecisionDataTable() {
			// Committing the active cell editor first makes sure a value still being typed is in
			// the table before it is read.
			this.gridViewStatistics.RefreshEditor(false);
			this.gridViewStatistics.CloseEditor();
			
			BlobQCJobDS.StatisticsAttributePrecisionDataTable table = new BlobQCJobDS.StatisticsAttributePrecisionDataTable();
			for(int j = 0; j < this.gridViewStatistics.Columns.Count; j++) {
				// add only precisions that differ from the default
				if(this.precisionTable.Rows[0][j] is int) {
					int precision = (int)this.precisionTable.Rows[0][j];
					// Only values other than DefaultPrecision are stored; if "Mean" on tab 2 is
					// set to 3 and that differs from the default, a row "2,Mean" with 3 is added.
					if(precision != QcStatisticsDisplayData.DefaultPrecision)
						table.AddStatisticsAttributePrecisionRow(
							((XtraTabControl)Parent.Parent).TabPages.IndexOf((XtraTabPage)Parent).ToString() + "," +
							this.gridViewStatistics.Columns[j].FieldName,
							precision
							);
				}
			}
			return table;
		}

        /// <summary>
        /// Removing the hosting page from its tab control takes this control out of the tab set.
        /// </summary>
        private void simpleButtonRemoveTab_Click(object sender, System.EventArgs e) {
			if (Parent != null) {
				((XtraTabPage)Parent).TabControl.TabPages.Remove((XtraTabPage)Parent);
			}
		}


		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
            }
			// The data source is detached before the grid is disposed; the fields are then nulled
			// so a second Dispose skips this block.
			if(null != this.gridControlStatistics) {
				this.gridControlStatistics.DataSource = null;
				this.gridControlStatistics.Dispose();
			}
			if(null != this.gridViewStatistics) 
				this.gridViewStatistics.Dispose();
			this.gridControlStatistics = null;
			this.gridViewStatistics    = null;
			base.Dispose( disposing );
		}
	}
}
