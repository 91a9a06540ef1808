/*
 * A DevExpress WinForms control that edits the table layouts of one report building block, held in
 * a TableSettingsDS dataset. The upper grid binds the dataset's Table rows, and focusing one
 * filters the attribute grid to that table's Attribute rows and fills the checked list with every
 * entry of Columns, ticked where a matching attribute row exists. Ticking, unticking and the
 * up/down buttons add, remove or renumber rows by their Index field, and most attribute changes
 * redraw a scaled bitmap preview of the table on the page. BuildingBlock must be set before
 * TableSettingsDS, and Columns before a table row gets focus, because both handlers dereference
 * them. Apply writes the two QC job result flags back into the dataset's KeyValuePair table.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using System;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Localization.Abstractions;
using Selratia.Print;
using Selratia.QC.Model;
using Selratia.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.Data;
using DevExpress.Utils;
using System.Drawing;
using Selratia.Services.Enumerations;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DevExpress.XtraGrid.Views.Layout;
using System.Collections.Generic;
using Selratia.Framework.SequentialGuids;
using System.Drawing.Drawing2D;

namespace Selratia.Report
{
    public class TableSubreportConfigurationControl : ReportConfigurationControl
    {
        #region Fields

        /// <summary>
        /// Dataset edited in place; both grids bind directly to its Attribute and Table tables, so
        /// grid edits change it without a separate copy step.
        /// </summary>
        private TableSettingsDS tableSettingsDS;
        /// <summary>
        /// Candidate columns offered in the checked list; read on every table focus change, so it
        /// must be assigned before a table row is focused.
        /// </summary>
        private List<IPrintGridColumn> columns;
        private List<IPrintGridColumn> defaultColumns;
        /// <summary>
        /// Chooses which check boxes are shown, which label lookup GetLabel uses, and which entry
        /// of the report's building block list sets the preview's column count.
        /// </summary>
        private IBuildingBlock buildingBlock;

        private IContainer components;
        private SimpleButton simpleButtonArrtiburtesUp;
        private GroupControl groupControlTableAttributes;
        private SimpleButton simpleButtonAttributesDown;
        private GridControl gridControlTableAttributes;
        private GridView gridViewTableAttributes;
        private GroupControl groupControlAttributeSelection;
        private CheckedListBoxControl checkedListBoxControlAttributeSelection;
        private SimpleButton simpleButtonTablesUp;
        private SimpleButton simpleButtonTablesDown;
        private TextEdit textEditTableName;
        private SimpleButton simpleButtonAddTable;
        private SimpleButton simpleButtonRemoveTable;
        private CheckEdit checkEditPassedFailedBackground;
        private GroupControl groupControlTables;
        private LabelControl labelControlAddTable;
        private GridColumn gridColumnWidth;
        private GridColumn gridColumnIndex;
        private GridColumn gridColumnKey;
        private GridColumn gridColumnPrecision;
        private GroupControl groupControlPreview;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBoxTablePreview;
        private GridColumn gridColumnAutoWidth;
        private GridControl gridControlTable;
        private GridView gridViewTable;
        private GridColumn gridColumnTable_OID;
        private GridColumn gridColumnTableName;
        private GridColumn gridColumnTableIndex;
        private GridColumn gridColumnAttributeTable_OID;
        private CheckEdit checkEditShowLimits;

        #endregion Fields

        #region Constructors

        public TableSubreportConfigurationControl()
        {
            InitializeComponent();

            // Draws an initial preview so the picture box is not blank before any data is bound.
            DrawTablePreview();
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Closes the active cell editor so a value still being typed is posted into its attribute
        /// row before the settings are saved.
        /// </summary>
        public override void ApplyGridChanges()
        {
            gridViewTableAttributes.RefreshEditor(false);
            gridViewTableAttributes.CloseEditor();
        }

        public override void Apply()
        {
            base.Apply();

            // Only QC job results carry the two flags; Clear drops every earlier pair, so
            // afterwards the table holds exactly these two keys with values "True" or "False",
            // which the TableSettingsDS setter reads back by comparing case-insensitively with
            // "false".
            if (BuildingBlock.BuildingBlockId == Selratia.Services.Enumerations.BuildingBlock.QC_JOB_RESULTS.BuildingBlockId)
            {
                TableSettingsDS.KeyValuePair.Clear();
                TableSettingsDS.KeyValuePair.AddKeyValuePairRow("PassedFailedBackground", checkEditPassedFailedBackground.Checked.ToString());
                TableSettingsDS.KeyValuePair.AddKeyValuePairRow("ShowLimits", checkEditShowLimits.Checked.ToString());
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Must be assigned before TableSettingsDS, because that setter reads BuildingBlockId
        /// without a null check.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IBuildingBlock BuildingBlock
        {
            get
            {
                return buildingBlock;
            }
            set
            {
                buildingBlock = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TableSettingsDS TableSettingsDS
        {
            get
            {
                return tableSettingsDS;
            }
            set
            {
                tableSettingsDS = value;

                // A null dataset leaves the grids bound to whatever they showed before.
                if (tableSettingsDS != null)
                {
                    // A null AutoWidth is treated as auto width and filled with true, so later
                    // reads of the typed AutoWidth property in the preview do not fail on a DBNull
                    // value.
                    foreach (TableSettingsDS.AttributeRow attr in tableSettingsDS.Attribute.Rows)
                    {
                        if (attr.IsAutoWidthNull())
                        {
                            attr.AutoWidth = true;
                        }
                    }

                    gridControlTableAttributes.DataSource = tableSettingsDS.Attribute;
                    gridControlTable.DataSource = tableSettingsDS.Table;

                    if (BuildingBlock.BuildingBlockId == Selratia.Services.Enumerations.BuildingBlock.QC_JOB_RESULTS.BuildingBlockId)
                    {
                        checkEditPassedFailedBackground.Visible = true;

                        // A missing key or any value other than "false" in any casing ticks the
                        // box, so both options default to on.
                        TableSettingsDS.KeyValuePairRow passedFailedRow = tableSettingsDS.KeyValuePair.FindByKey("PassedFailedBackground");
                        if (passedFailedRow != null && passedFailedRow.Value.ToLower() == "false")
                        {
                            checkEditPassedFailedBackground.Checked = false;
                        }
                        else
                        {
                            checkEditPassedFailedBackground.Checked = true;
                        }

                        checkEditShowLimits.Visible = true;

                        TableSettingsDS.KeyValuePairRow showLimitsRow = tableSettingsDS.KeyValuePair.FindByKey("ShowLimits");
                        if (showLimitsRow != null && showLimitsRow.Value.ToLower() == "false")
                        {
                            checkEditShowLimits.Checked = false;
                        }
                        else
                        {
                            checkEditShowLimits.Checked = true;
                        }
                    }
                    else
                    {
                        checkEditPassedFailedBackground.Visible = false;
                        checkEditShowLimits.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new TableSettings parent row and a Table row linked to it, both keyed by
        /// sequential GUIDs; Index is the current row count, so with tables indexed 0..2 the new
        /// one gets 3 and sorts last. An empty name is accepted.
        /// </summary>
        private void simpleButtonAddTable_Click(object sender, EventArgs e)
        {
            TableSettingsDS.TableSettingsRow row= tableSettingsDS.TableSettings.AddTableSettingsRow(SequentialGuidCreator.NewGuid(), "", 0);
            tableSettingsDS.Table.AddTableRow(SequentialGuidCreator.NewGuid(), row, textEditTableName.Text, tableSettingsDS.Table.Count);
        }

        private void simpleButtonRemoveTable_Click(object sender, EventArgs e)
        {
            TableSettingsDS.TableRow row = (TableSettingsDS.TableRow)gridViewTable.GetDataRow(gridViewTable.FocusedRowHandle);

            tableSettingsDS.Table.RemoveTableRow(row);

            // Renumbers the remaining visible rows 0..n-1 in display order, so removing the middle
            // of Index 0,1,2 leaves 0,1 with no gap.
            for (int i = 0; i < gridViewTable.RowCount; i++)
            {
                gridViewTable.GetDataRow(gridViewTable.GetVisibleRowHandle(i))["Index"] = i;
            }
        }

        /// <summary>
        /// Null when no table row is focused.
        /// </summary>
        private TableSettingsDS.TableRow SelectedTableRow
        {
            get
            {
                return (TableSettingsDS.TableRow)gridViewTable.GetDataRow(gridViewTable.FocusedRowHandle);
            }
        }

        /// <summary>
        /// Swaps Index with the row above and lets the Index sort move them; for example focused
        /// handle 3 with Index 3 and the row above with Index 2 trade values, and focus follows to
        /// handle 2. Handle 0 or a negative handle returns.
        /// </summary>
        private void simpleButtonTablesUp_Click(object sender, EventArgs e)
        {
            GridView view = gridViewTable;
            view.GridControl.Focus();

            int currentHandle = view.FocusedRowHandle;
            if (currentHandle <= 0)
            {
                return;
            }

            DataRow currentRow = view.GetDataRow(currentHandle);
            DataRow previousRow = view.GetDataRow(currentHandle - 1);

            #region Swap

            object temp = currentRow["Index"];

            currentRow["Index"] = previousRow["Index"];
            previousRow["Index"] = temp;

            #endregion Swap

            // Re-applies the ascending Index sort so the swapped rows trade places on screen
            // before focus is moved.
            view.SortInfo.Add(view.Columns["Index"], ColumnSortOrder.Ascending);
            view.FocusedRowHandle = currentHandle - 1;
        }

        private void simpleButtonTablesDown_Click(object sender, EventArgs e)
        {
            GridView view = gridViewTable;
            view.GridControl.Focus();

            int currentHandle = view.FocusedRowHandle;
            // Returns when no row is focused or the focused row is already the last data row,
            // handle DataRowCount - 1.
            if (currentHandle < 0 || currentHandle >= view.DataRowCount - 1)
            {
                return;
            }

            DataRow currentRow = view.GetDataRow(currentHandle);
            DataRow nextRow = view.GetDataRow(currentHandle + 1);

            #region Swap

            object temp = currentRow["Index"];

            currentRow["Index"] = nextRow["Index"];
            nextRow["Index"] = temp;

            #endregion Swap

            view.SortInfo.Add(view.Columns["Index"], ColumnSortOrder.Ascending);
            view.FocusedRowHandle = currentHandle + 1;
        }

        private void simpleButtonArrtiburtesUp_Click(object sender, EventArgs e)
        {
            GridView view = gridViewTableAttributes;
            view.GridControl.Focus();

            int currentHandle = view.FocusedRowHandle;
            if (currentHandle <= 0)
            {
                return;
            }

            DataRow currentRow = view.GetDataRow(currentHandle);
            DataRow previousRow = view.GetDataRow(currentHandle - 1);

            #region Swap

            object temp = currentRow["Index"];

            currentRow["Index"] = previousRow["Index"];
            previousRow["Index"] = temp;

            #endregion Swap

            view.SortInfo.Add(view.Columns["Index"], ColumnSortOrder.Ascending);
            view.FocusedRowHandle = currentHandle - 1;

            // Attribute order changes the column order in the preview, so it is redrawn; moving
            // tables does not redraw.
            DrawTablePreview();
        }

        private void simpleButtonAttributesDown_Click(object sender, EventArgs e)
        {
            GridView view = gridViewTableAttributes;
            view.GridControl.Focus();

            int currentHandle = view.FocusedRowHandle;
            if (currentHandle < 0 || currentHandle >= view.DataRowCount - 1)
            {
                return;
            }

            DataRow currentRow = view.GetDataRow(currentHandle);
            DataRow nextRow = view.GetDataRow(currentHandle + 1);

            #region Swap

            object temp = currentRow["Index"];

            currentRow["Index"] = nextRow["Index"];
            nextRow["Index"] = temp;

            #endregion Swap

            view.SortInfo.Add(view.Columns["Index"], ColumnSortOrder.Ascending);
            view.FocusedRowHandle = currentHandle + 1;

            DrawTablePreview();
        }

        /// <summary>
        /// Ticking appends an attribute row for the item's column key under the focused table, with
        /// the literal defaults 2, 0.0m and true and an Index equal to the visible row count, so it
        /// lands after the existing columns.
        /// </summary>
        private void checkedListBoxControlAttributeSelection_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            if (e.State == CheckState.Checked)
            {
                tableSettingsDS.Attribute.AddAttributeRow(((IPrintGridColumn)((CheckedListBoxItem)checkedListBoxControlAttributeSelection.Items[e.Index]).Value).ColumnKey, SelectedTableRow, 2, 0.0m, gridViewTableAttributes.RowCount, true);
            }
            else
            {
                // Unticking finds the row by column key plus the focused table's OID, removes it
                // and renumbers the visible rows 0..n-1 as table removal does.
                TableSettingsDS.AttributeRow row = tableSettingsDS.Attribute.FindByKeyTable_OID(((IPrintGridColumn)((CheckedListBoxItem)checkedListBoxControlAttributeSelection.Items[e.Index]).Value).ColumnKey, SelectedTableRow.Table_OID);
                tableSettingsDS.Attribute.RemoveAttributeRow(row);

                for (int i = 0; i < gridViewTableAttributes.RowCount; i++)
                {
                    gridViewTableAttributes.GetDataRow(gridViewTableAttributes.GetVisibleRowHandle(i))["Index"] = i;
                }
            }

            // Keeps the list selection on the item just toggled.
            checkedListBoxControlAttributeSelection.SelectedIndex = e.Index;

            DrawTablePreview();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IPrintGridColumn> Columns
        {
            get
            {
                return columns;
            }
            set
            {
                columns = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IPrintGridColumn> DefaultColumns
        {
            get
            {
                return defaultColumns;
            }
            set
            {
                defaultColumns = value;
            }
        }

        /// <summary>
        /// Shows the report's measuring unit in the Width column header and subscribes to later
        /// unit changes so the caption follows them.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ReportImpl ReportImpl
        {
            set
            {
                base.ReportImpl = value;
                gridColumnWidth.Caption = Literals.Instance.GetLiteral("WIDTH") + " [" + value.MeasuringUnit + "]";
                value.UnitChanged += new UnitChangedHandler(reportImpl_measuringUnitChanged);
            }
        }

        void reportImpl_measuringUnitChanged(object sender, UnitChangedArgs e)
        {
            gridColumnWidth.Caption = Literals.Instance.GetLiteral("WIDTH") + " [" + e.NewValue + "]";
        }

        /// <summary>
        /// Draws a scaled sketch of one building-block column of the page: margins as gray dash-dot
        /// lines, the table frame and header line in black, and each attribute's label clipped to
        /// its column width.
        /// </summary>
        public void DrawTablePreview()
        {
            // Defaults to one column when no building block is set or it is not found in the
            // report's list, so the later division never uses zero from this default.
            int bbcolumns = 1;
            if (BuildingBlock != null)
            {
                foreach (IBuildingBlock bb in ReportImpl.BuildingBlockList)
                {
                    if (bb.BuildingBlockId == BuildingBlock.BuildingBlockId)
                    {
                        bbcolumns = bb.Columns;
                        break;
                    }
                }
            }

            int reportWidth = (int)ReportImpl.Width;
            int reportLeftMargin = (int)ReportImpl.MarginLeft;
            int reportRightMargin = (int)ReportImpl.MarginRight;
            int reportTopMargin = (int)ReportImpl.MarginTop;

            // Integer width of one building-block column between the margins; for width 827,
            // margins 50 and 50, and 2 columns this is (827 - 100) / 2 = 363.
            int bbColumnWidthWithoutMargin = (reportWidth - reportLeftMargin - reportRightMargin) / bbcolumns;

            int availableWidth = pictureBoxTablePreview.Width;

            // Scale is a percentage fitting one column plus both margins into the picture box; a
            // 400-pixel box gives 40000 / 463 = 86, so each 50-unit margin becomes 43 pixels and
            // cellMargins becomes 4.
            int scale = availableWidth * 100 / (bbColumnWidthWithoutMargin + reportLeftMargin + reportRightMargin);
            int scaledLeftMargin = scale * reportLeftMargin / 100;
            int scaledRightMargin = scale * reportRightMargin / 100;
            int scaledTopMargin = scale * reportTopMargin / 100;
            int cellMargins = scale * 5 / 100;

            Font defaultFont = ReportHelper.CreateFont(ReportImpl.DefaultFontRow);
            // The report's default font is shrunk by the same percentage so label widths stay in
            // proportion to column widths.
            float fontSize = defaultFont.SizeInPoints * scale / 100;
            Font tableFont = new Font(defaultFont.FontFamily, fontSize);

            Bitmap preview = new Bitmap(pictureBoxTablePreview.Width, pictureBoxTablePreview.Height);
            Graphics g = Graphics.FromImage(preview);

            Pen blackPen = new Pen(Color.Black);
            Pen grayPen = new Pen(Color.LightGray);
            SolidBrush blackBrush = new SolidBrush(Color.Black);

            grayPen.DashStyle = DashStyle.DashDot;

            // Frames the top, left and right edges of the picture box; the bottom edge is left
            // open.
            g.DrawLine(blackPen, 0, 0, pictureBoxTablePreview.Width - 1, 0);
            g.DrawLine(blackPen, 0, 0, 0, pictureBoxTablePreview.Height - 1);
            g.DrawLine(blackPen, pictureBoxTablePreview.Width - 1, 0, pictureBoxTablePreview.Width - 1, pictureBoxTablePreview.Height - 1);

            g.DrawLine(grayPen, scaledLeftMargin, scaledTopMargin, availableWidth - scaledRightMargin, scaledTopMargin);
            g.DrawLine(grayPen, scaledLeftMargin, scaledTopMargin, scaledLeftMargin, pictureBoxTablePreview.Height - 1);
            g.DrawLine(grayPen, availableWidth - scaledRightMargin, scaledTopMargin, availableWidth - scaledRightMargin, pictureBoxTablePreview.Height - 1);

            // Fixed-width columns add their Width to widthWeight while auto-width columns are only
            // counted, so they can share what is left.
            decimal widthWeight = 0;
            int countAutoWidthColumns = 0;
            for (int i = 0; i < gridViewTableAttributes.RowCount; i++)
            {
                TableSettingsDS.AttributeRow row = (TableSettingsDS.AttributeRow)gridViewTableAttributes.GetDataRow(i);

                if (row.AutoWidth)
                {
                    countAutoWidthColumns++;
                }
                else
                {
                    widthWeight += row.Width;
                }
            }

            decimal widthPerAutoWidthColumn = 0;

            if (countAutoWidthColumns > 0)
            {
                // Auto-width columns split the remaining column width equally; with 363 available,
                // 200 fixed and two auto columns each gets 81.5. The share is negative when fixed
                // widths exceed the column.
                widthPerAutoWidthColumn = (bbColumnWidthWithoutMargin - widthWeight) / (decimal)countAutoWidthColumns;
            }

            // Total table width in pixels; continuing the example, (200 × 86 + 2 × 81.5 × 86) /
            // 100 = 312.
            int actualWidth = (int)((widthWeight * (decimal)scale + (countAutoWidthColumns * widthPerAutoWidthColumn * scale)) / (decimal)100);

            // Clamps to the space between the margins less a cell margin on each side; in the
            // example 400 - 43 - 8 - 43 = 306, so 312 is cut to 306.
            if (actualWidth > availableWidth - scaledRightMargin - (2 * cellMargins) - scaledLeftMargin)
            {
                actualWidth = availableWidth - scaledRightMargin - (2 * cellMargins) - scaledLeftMargin;
            }

            // Draws the table top, the header separator one font height plus two cell margins
            // lower, both sides, and the bottom at the picture's last row.
            g.DrawLine(blackPen, scaledLeftMargin + cellMargins, scaledTopMargin + cellMargins, scaledLeftMargin + cellMargins + actualWidth, scaledTopMargin + cellMargins);
            g.DrawLine(blackPen, scaledLeftMargin + cellMargins, scaledTopMargin + cellMargins + fontSize + 2 * cellMargins, scaledLeftMargin + cellMargins + actualWidth, scaledTopMargin + cellMargins + fontSize + 2 * cellMargins);
            g.DrawLine(blackPen, scaledLeftMargin + cellMargins, scaledTopMargin + cellMargins, scaledLeftMargin + cellMargins, pictureBoxTablePreview.Height - 1);
            g.DrawLine(blackPen, scaledLeftMargin + cellMargins + actualWidth, scaledTopMargin + cellMargins, scaledLeftMargin + cellMargins + actualWidth, pictureBoxTablePreview.Height - 1);
            g.DrawLine(blackPen, scaledLeftMargin + cellMargins, pictureBoxTablePreview.Height - 1, scaledLeftMargin + cellMargins + actualWidth, pictureBoxTablePreview.Height - 1);

            int x = scaledLeftMargin + cellMargins;
            int y = scaledTopMargin + cellMargins;

            for (int i = 0; i < gridViewTableAttributes.RowCount; i++)
            {
                TableSettingsDS.AttributeRow row = (TableSettingsDS.AttributeRow)gridViewTableAttributes.GetDataRow(i);

                // Casts Width to int before scaling, so fractional widths are dropped; auto-width
                // columns use the truncated shared width instead.
                int actualWidthForColumn = (int)row.Width * scale / 100;

                if (row.AutoWidth)
                {
                    actualWidthForColumn = (int)widthPerAutoWidthColumn * scale / 100;
                }

                x += actualWidthForColumn;

                // A separator follows every column but the last, and only while its x position is
                // still inside the width limit.
                if (gridViewTableAttributes.RowCount - i > 1 && x <= availableWidth - scaledLeftMargin - scaledRightMargin)
                {
                    g.DrawLine(blackPen, x, y, x, pictureBoxTablePreview.Height - 1);
                }

                // A label is drawn only for a column with positive width that starts inside the
                // limit; characters are cut from the end until it fits, keeping at least one
                // character.
                if (x - actualWidthForColumn + cellMargins <= availableWidth - scaledLeftMargin - scaledRightMargin && actualWidthForColumn > 0)
                {
                    string label = GetLabel(row.Key);
                    while (g.MeasureString(label, tableFont).Width > actualWidthForColumn && label.Length > 1)
                    {
                        label = label.Substring(0, label.Length - 1);
                    }
                    g.DrawString(label, tableFont, blackBrush, x - actualWidthForColumn + cellMargins, y + cellMargins / 2);
                }
            }

            pictureBoxTablePreview.Image = preview;
        }

        /// <summary>
        /// QC statistics keys resolve through the statistics column lookup, QC job result and color
        /// coordinate keys through the QC table column lookup; any other building block, or a key
        /// no lookup finds, falls back to the localized literal named by the key. BuildingBlock
        /// must not be null.
        /// </summary>
        private string GetLabel(string attribute)
        {
            IPrintGridColumn column = null;
            if (BuildingBlock.BuildingBlockId == Selratia.Services.Enumerations.BuildingBlock.QC_STATISTICS.BuildingBlockId)
            {
                column = Selratia.QC.Model.QCStatisticsTableColumn.GetByKey(attribute);
            }
            else if (BuildingBlock.BuildingBlockId == Selratia.Services.Enumerations.BuildingBlock.QC_JOB_RESULTS.BuildingBlockId || BuildingBlock.BuildingBlockId == Selratia.Services.Enumerations.BuildingBlock.COLOR_COORDINATES.BuildingBlockId)
            {
                column = Selratia.QC.Model.QCTableColumn.GetByKey(attribute);
            }

            if (column != null)
            {
                return column.ToString();
            }
            else
            {
                return Literals.Instance.GetLiteral(attribute);
            }
        }

        /// <summary>
        /// The scale depends on the picture box width, so a resize redraws the preview.
        /// </summary>
        private void pictureBoxTablePreview_SizeChanged(object sender, EventArgs e)
        {
            DrawTablePreview();
        }

        public override void TabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            base.TabControl_SelectedPageChanged(sender, e);
            DrawTablePreview();
        }

        /// <summary>
        /// Filters the attribute grid to the focused table's OID, sorted by Index, then rebuilds
        /// the checked list with one item per Columns entry in Columns order; with no focused table
        /// the list is just cleared.
        /// </summary>
        private void gridViewTable_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            TableSettingsDS.TableRow row = (TableSettingsDS.TableRow)gridViewTable.GetDataRow(gridViewTable.FocusedRowHandle);
            if (row == null)
            {
                checkedListBoxControlAttributeSelection.Items.Clear();
                return;
            }

            ColumnView view = gridViewTableAttributes;
            view.ActiveFilter.Add(view.Columns["Table_OID"], new ColumnFilterInfo("[Table_OID] = '" + row.Table_OID.ToString() + "'", ""));
            view.SortInfo.Add(view.Columns["Index"], ColumnSortOrder.Ascending);

            checkedListBoxControlAttributeSelection.Items.Clear();
            CheckedListBoxItem[] visibleItems = new CheckedListBoxItem[Columns.Count];

            // Looks up in the whole Attribute table behind the view's DataView, matching both
            // column key and table OID, so rows of other tables never tick an item.
            TableSettingsDS.AttributeDataTable tableissettingsAttributes = (TableSettingsDS.AttributeDataTable)((DataView)view.DataSource).Table;
            for (int i = 0; i < Columns.Count; i++)
            {
                bool currentColumnToBeDisplayed = false;

                if (tableissettingsAttributes.FindByKeyTable_OID(Columns[i].ColumnKey, SelectedTableRow.Table_OID) != null)
                {
                    currentColumnToBeDisplayed = true;
                }

                visibleItems[i] = new CheckedListBoxItem(Columns[i], currentColumnToBeDisplayed);
            }

            checkedListBoxControlAttributeSelection.Items.AddRange(visibleItems);

            DrawTablePreview();
        }

        /// <summary>
        /// Only the displayed text changes: keys show their localized label and Width, stored in
        /// hundredths of an inch, shows in the report's current unit with two decimals.
        /// </summary>
        private void gridViewTableAttributes_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == gridColumnKey)
            {
                e.DisplayText = GetLabel((string)e.CellValue);
            }
            else if (e.Column == gridColumnWidth)
            {
                e.DisplayText = ReportImpl.MeasuringUnit.HundrethInchToMeasuringUnit((decimal)e.CellValue).ToString("n2");
            }
        }

        /// <summary>
        /// Treats an entered Width as being in the report's measuring unit and stores it back as
        /// hundredths of an inch, the unit CustomDrawCell converts from; any other column edit only
        /// redraws the preview.
        /// </summary>
        private void gridViewTableAttributes_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column == gridColumnWidth)
            {
                TableSettingsDS.AttributeRow row = (TableSettingsDS.AttributeRow)gridViewTableAttributes.GetDataRow(e.RowHandle);
                row.Width = ReportImpl.MeasuringUnit.MeasuringUnitToHundrethInch((decimal)e.Value);
            }

            DrawTablePreview();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout and event wiring; the attribute grid has sorting, filtering and
        /// column customization turned off, so its order changes only through the up/down buttons,
        /// and the table grid starts sorted by Index.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TableSubreportConfigurationControl));
            simpleButtonArrtiburtesUp = new SimpleButton();
            groupControlTableAttributes = new GroupControl();
            groupControlAttributeSelection = new GroupControl();
            checkedListBoxControlAttributeSelection = new CheckedListBoxControl();
            simpleButtonAttributesDown = new SimpleButton();
            gridControlTableAttributes = new GridControl();
            gridViewTableAttributes = new GridView();
            gridColumnIndex = new GridColumn();
            gridColumnKey = new GridColumn();
            gridColumnPrecision = new GridColumn();
            gridColumnWidth = new GridColumn();
            gridColumnAutoWidth = new GridColumn();
            gridColumnAttributeTable_OID = new GridColumn();
            simpleButtonTablesUp = new SimpleButton();
            simpleButtonTablesDown = new SimpleButton();
            textEditTableName = new TextEdit();
            simpleButtonAddTable = new SimpleButton();
            simpleButtonRemoveTable = new SimpleButton();
            checkEditPassedFailedBackground = new CheckEdit();
            groupControlTables = new GroupControl();
            checkEditShowLimits = new CheckEdit();
            gridControlTable = new GridControl();
            gridViewTable = new GridView();
            gridColumnTable_OID = new GridColumn();
            gridColumnTableName = new GridColumn();
            gridColumnTableIndex = new GridColumn();
            labelControlAddTable = new LabelControl();
            groupControlPreview = new GroupControl();
            panel1 = new System.Windows.Forms.Panel();
            pictureBoxTablePreview = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(scrollableArea)).BeginInit();
            scrollableArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(groupControlTableAttributes)).BeginInit();
            groupControlTableAttributes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(groupControlAttributeSelection)).BeginInit();
            groupControlAttributeSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(checkedListBoxControlAttributeSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridControlTableAttributes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridViewTableAttributes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEditTableName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(checkEditPassedFailedBackground.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(groupControlTables)).BeginInit();
            groupControlTables.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(checkEditShowLimits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridControlTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridViewTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(groupControlPreview)).BeginInit();
            groupControlPreview.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxTablePreview)).BeginInit();
            SuspendLayout();
            
            // scrollableArea
            
            scrollableArea.Controls.Add(groupControlPreview);
            scrollableArea.Controls.Add(groupControlTableAttributes);
            scrollableArea.Controls.Add(groupControlTables);
            scrollableArea.MinimumSize = new Size(601, 630);
            resources.ApplyResources(scrollableArea, "scrollableArea");
            
            // simpleButtonArrtiburtesUp
            
            resources.ApplyResources(simpleButtonArrtiburtesUp, "simpleButtonArrtiburtesUp");
            simpleButtonArrtiburtesUp.Name = "simpleButtonArrtiburtesUp";
            simpleButtonArrtiburtesUp.Click += new EventHandler(simpleButtonArrtiburtesUp_Click);
            
            // groupControlTableAttributes
            
            resources.ApplyResources(groupControlTableAttributes, "groupControlTableAttributes");
            groupControlTableAttributes.Controls.Add(groupControlAttributeSelection);
            groupControlTableAttributes.Controls.Add(simpleButtonAttributesDown);
            groupControlTableAttributes.Controls.Add(gridControlTableAttributes);
            groupControlTableAttributes.Controls.Add(simpleButtonArrtiburtesUp);
            groupControlTableAttributes.Name = "groupControlTableAttributes";
            
            // groupControlAttributeSelection
            
            resources.ApplyResources(groupControlAttributeSelection, "groupControlAttributeSelection");
            groupControlAttributeSelection.Controls.Add(checkedListBoxControlAttributeSelection);
            groupControlAttributeSelection.Name = "groupControlAttributeSelection";
            
            // checkedListBoxControlAttributeSelection
            
            resources.ApplyResources(checkedListBoxControlAttributeSelection, "checkedListBoxControlAttributeSelection");
            checkedListBoxControlAttributeSelection.CheckOnClick = true;
            checkedListBoxControlAttributeSelection.Name = "checkedListBoxControlAttributeSelection";
            checkedListBoxControlAttributeSelection.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(checkedListBoxControlAttributeSelection_ItemCheck);
            
            // simpleButtonAttributesDown
            
            resources.ApplyResources(simpleButtonAttributesDown, "simpleButtonAttributesDown");
            simpleButtonAttributesDown.Name = "simpleButtonAttributesDown";
            simpleButtonAttributesDown.Click += new EventHandler(simpleButtonAttributesDown_Click);
            
            // gridControlTableAttributes
            
            resources.ApplyResources(gridControlTableAttributes, "gridControlTableAttributes");
            gridControlTableAttributes.MainView = gridViewTableAttributes;
            gridControlTableAttributes.Name = "gridControlTableAttributes";
            gridControlTableAttributes.ViewCollection.AddRange(new BaseView[] {
            gridViewTableAttributes});
            
            // gridViewTableAttributes
            
            gridViewTableAttributes.Columns.AddRange(new GridColumn[] {
            gridColumnIndex,
            gridColumnKey,
            gridColumnPrecision,
            gridColumnWidth,
            gridColumnAutoWidth,
            gridColumnAttributeTable_OID});
            gridViewTableAttributes.GridControl = gridControlTableAttributes;
            gridViewTableAttributes.Name = "gridViewTableAttributes";
            gridViewTableAttributes.OptionsCustomization.AllowColumnMoving = false;
            gridViewTableAttributes.OptionsCustomization.AllowColumnResizing = false;
            gridViewTableAttributes.OptionsCustomization.AllowFilter = false;
            gridViewTableAttributes.OptionsCustomization.AllowGroup = false;
            gridViewTableAttributes.OptionsCustomization.AllowQuickHideColumns = false;
            gridViewTableAttributes.OptionsCustomization.AllowSort = false;
            gridViewTableAttributes.OptionsFilter.AllowColumnMRUFilterList = false;
            gridViewTableAttributes.OptionsFilter.AllowFilterEditor = false;
            gridViewTableAttributes.OptionsFilter.AllowMRUFilterList = false;
            gridViewTableAttributes.OptionsMenu.EnableColumnMenu = false;
            gridViewTableAttributes.OptionsMenu.EnableFooterMenu = false;
            gridViewTableAttributes.OptionsMenu.EnableGroupPanelMenu = false;
            gridViewTableAttributes.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            gridViewTableAttributes.OptionsMenu.ShowGroupSortSummaryItems = false;
            gridViewTableAttributes.OptionsView.ShowDetailButtons = false;
            gridViewTableAttributes.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            gridViewTableAttributes.OptionsView.ShowGroupExpandCollapseButtons = false;
            gridViewTableAttributes.OptionsView.ShowGroupPanel = false;
            gridViewTableAttributes.CustomDrawCell += new RowCellCustomDrawEventHandler(gridViewTableAttributes_CustomDrawCell);
            gridViewTableAttributes.CellValueChanged += new CellValueChangedEventHandler(gridViewTableAttributes_CellValueChanged);
            
            // gridColumnIndex
            
            resources.ApplyResources(gridColumnIndex, "gridColumnIndex");
            gridColumnIndex.FieldName = "Index";
            gridColumnIndex.Name = "gridColumnIndex";
            
            // gridColumnKey
            
            resources.ApplyResources(gridColumnKey, "gridColumnKey");
            gridColumnKey.FieldName = "Key";
            gridColumnKey.Name = "gridColumnKey";
            gridColumnKey.OptionsColumn.AllowEdit = false;
            
            // gridColumnPrecision
            
            resources.ApplyResources(gridColumnPrecision, "gridColumnPrecision");
            gridColumnPrecision.FieldName = "Precision";
            gridColumnPrecision.Name = "gridColumnPrecision";
            
            // gridColumnWidth
            
            resources.ApplyResources(gridColumnWidth, "gridColumnWidth");
            gridColumnWidth.DisplayFormat.FormatString = "n2";
            gridColumnWidth.DisplayFormat.FormatType = FormatType.Numeric;
            gridColumnWidth.FieldName = "Width";
            gridColumnWidth.Name = "gridColumnWidth";
            
            // gridColumnAutoWidth
            
            resources.ApplyResources(gridColumnAutoWidth, "gridColumnAutoWidth");
            gridColumnAutoWidth.FieldName = "AutoWidth";
            gridColumnAutoWidth.Name = "gridColumnAutoWidth";
            
            // gridColumnAttributeTable_OID
            
            resources.ApplyResources(gridColumnAttributeTable_OID, "gridColumnAttributeTable_OID");
            gridColumnAttributeTable_OID.FieldName = "Table_OID";
            gridColumnAttributeTable_OID.Name = "gridColumnAttributeTable_OID";
            
            // simpleButtonTablesUp
            
            resources.ApplyResources(simpleButtonTablesUp, "simpleButtonTablesUp");
            simpleButtonTablesUp.Name = "simpleButtonTablesUp";
            simpleButtonTablesUp.Click += new EventHandler(simpleButtonTablesUp_Click);
            
            // simpleButtonTablesDown
            
            resources.ApplyResources(simpleButtonTablesDown, "simpleButtonTablesDown");
            simpleButtonTablesDown.Name = "simpleButtonTablesDown";
            simpleButtonTablesDown.Click += new EventHandler(simpleButtonTablesDown_Click);
            
            // textEditTableName
            
            resources.ApplyResources(textEditTableName, "textEditTableName");
            textEditTableName.Name = "textEditTableName";
            
            // simpleButtonAddTable
            
            resources.ApplyResources(simpleButtonAddTable, "simpleButtonAddTable");
            simpleButtonAddTable.Name = "simpleButtonAddTable";
            simpleButtonAddTable.Click += new EventHandler(simpleButtonAddTable_Click);
            
            // simpleButtonRemoveTable
            
            resources.ApplyResources(simpleButtonRemoveTable, "simpleButtonRemoveTable");
            simpleButtonRemoveTable.Name = "simpleButtonRemoveTable";
            simpleButtonRemoveTable.Click += new EventHandler(simpleButtonRemoveTable_Click);
            
            // checkEditPassedFailedBackground
            
            resources.ApplyResources(checkEditPassedFailedBackground, "checkEditPassedFailedBackground");
            checkEditPassedFailedBackground.Name = "checkEditPassedFailedBackground";
            checkEditPassedFailedBackground.Properties.Caption = resources.GetString("checkEditPassedFailedBackground.Properties.Caption");
            
            // groupControlTables
            
            resources.ApplyResources(groupControlTables, "groupControlTables");
            groupControlTables.Controls.Add(checkEditShowLimits);
            groupControlTables.Controls.Add(gridControlTable);
            groupControlTables.Controls.Add(labelControlAddTable);
            groupControlTables.Controls.Add(checkEditPassedFailedBackground);
            groupControlTables.Controls.Add(simpleButtonRemoveTable);
            groupControlTables.Controls.Add(simpleButtonAddTable);
            groupControlTables.Controls.Add(textEditTableName);
            groupControlTables.Controls.Add(simpleButtonTablesDown);
            groupControlTables.Controls.Add(simpleButtonTablesUp);
            groupControlTables.Name = "groupControlTables";
            
            // checkEditShowLimits
            
            resources.ApplyResources(checkEditShowLimits, "checkEditShowLimits");
            checkEditShowLimits.Name = "checkEditShowLimits";
            checkEditShowLimits.Properties.Caption = resources.GetString("checkEditShowLimits.Properties.Caption");
            
            // gridControlTable
            
            resources.ApplyResources(gridControlTable, "gridControlTable");
            gridControlTable.MainView = gridViewTable;
            gridControlTable.Name = "gridControlTable";
            gridControlTable.ViewCollection.AddRange(new BaseView[] {
            gridViewTable});
            
            // gridViewTable
            
            gridViewTable.ActiveFilterEnabled = false;
            gridViewTable.Columns.AddRange(new GridColumn[] {
            gridColumnTable_OID,
            gridColumnTableName,
            gridColumnTableIndex});
            gridViewTable.GridControl = gridControlTable;
            gridViewTable.Name = "gridViewTable";
            gridViewTable.OptionsCustomization.AllowColumnMoving = false;
            gridViewTable.OptionsCustomization.AllowColumnResizing = false;
            gridViewTable.OptionsCustomization.AllowFilter = false;
            gridViewTable.OptionsCustomization.AllowGroup = false;
            gridViewTable.OptionsCustomization.AllowQuickHideColumns = false;
            gridViewTable.OptionsCustomization.AllowSort = false;
            gridViewTable.OptionsFilter.AllowColumnMRUFilterList = false;
            gridViewTable.OptionsFilter.AllowFilterEditor = false;
            gridViewTable.OptionsFilter.AllowMRUFilterList = false;
            gridViewTable.OptionsMenu.ShowGroupSortSummaryItems = false;
            gridViewTable.OptionsView.ShowDetailButtons = false;
            gridViewTable.OptionsView.ShowGroupPanel = false;
            gridViewTable.SortInfo.AddRange(new GridColumnSortInfo[] {
            new GridColumnSortInfo(gridColumnTableIndex,ColumnSortOrder.Ascending)});
            gridViewTable.FocusedRowChanged += new FocusedRowChangedEventHandler(gridViewTable_FocusedRowChanged);
            
            // gridColumnTable_OID
            
            resources.ApplyResources(gridColumnTable_OID, "gridColumnTable_OID");
            gridColumnTable_OID.FieldName = "Table_OID";
            gridColumnTable_OID.Name = "gridColumnTable_OID";
            
            // gridColumnTableName
            
            resources.ApplyResources(gridColumnTableName, "gridColumnTableName");
            gridColumnTableName.FieldName = "Name";
            gridColumnTableName.Name = "gridColumnTableName";
            gridColumnTableName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnTableName.OptionsColumn.AllowIncrementalSearch = false;
            gridColumnTableName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumnTableName.OptionsFilter.AllowAutoFilter = false;
            gridColumnTableName.OptionsFilter.AllowFilter = false;
            
            // gridColumnTableIndex
            
            resources.ApplyResources(gridColumnTableIndex, "gridColumnTableIndex");
            gridColumnTableIndex.FieldName = "Index";
            gridColumnTableIndex.Name = "gridColumnTableIndex";
            
            // labelControlAddTable
            
            resources.ApplyResources(labelControlAddTable, "labelControlAddTable");
            labelControlAddTable.Name = "labelControlAddTable";
            
            // groupControlPreview
            
            resources.ApplyResources(groupControlPreview, "groupControlPreview");
            groupControlPreview.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControlPreview.Appearance.BackColor")));
            groupControlPreview.Appearance.Options.UseBackColor = true;
            groupControlPreview.Controls.Add(panel1);
            groupControlPreview.Name = "groupControlPreview";
            
            // panel1
            
            panel1.BackColor = Color.Silver;
            panel1.Controls.Add(pictureBoxTablePreview);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            
            // pictureBoxTablePreview
            
            resources.ApplyResources(pictureBoxTablePreview, "pictureBoxTablePreview");
            pictureBoxTablePreview.BackColor = Color.White;
            pictureBoxTablePreview.Name = "pictureBoxTablePreview";
            pictureBoxTablePreview.TabStop = false;
            pictureBoxTablePreview.SizeChanged += new EventHandler(pictureBoxTablePreview_SizeChanged);
            
            // TableSubreportConfigurationControl
            
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "TableSubreportConfigurationControl";
            ((System.ComponentModel.ISupportInitialize)(scrollableArea)).EndInit();
            scrollableArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(groupControlTableAttributes)).EndInit();
            groupControlTableAttributes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(groupControlAttributeSelection)).EndInit();
            groupControlAttributeSelection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(checkedListBoxControlAttributeSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridControlTableAttributes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridViewTableAttributes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(textEditTableName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(checkEditPassedFailedBackground.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(groupControlTables)).EndInit();
            groupControlTables.ResumeLayout(false);
            groupControlTables.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(checkEditShowLimits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridControlTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridViewTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(groupControlPreview)).EndInit();
            groupControlPreview.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBoxTablePreview)).EndInit();
            ResumeLayout(false);
        }
    }
}
