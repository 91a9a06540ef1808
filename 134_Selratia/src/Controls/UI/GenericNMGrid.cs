/*
 * Builds an editable n-by-m grid: rows come from the n source, there is one column per row of the
 * m source, and each cell shows whether an n/m pair exists in the link source or which value it
 * carries. BuildUpEverything wraps each source in a DataView and builds a "CrossTable" in the
 * internal DataSet with "id" and "name" columns followed by one column per m row. It then indexes
 * the link rows by an "nKey/mKey" string and binds the grid to that table. ListChanged handlers on
 * the three views patch the cross table in place, and UpdateDataSource writes edited cells back
 * into the link table. BeginUpdate and EndUpdate nest and hold any rebuild back until the
 * outermost EndUpdate, while the column header menu offers check-all and uncheck-all entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Selratia.Localization.Abstractions;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Handler;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selratia.Controls.UI;

/// <summary>
/// Only the three data source setters trigger a rebuild; the member, filter and sort properties are
/// read at the next rebuild, so they have to be set before the last source or inside
/// BeginUpdate/EndUpdate.
/// </summary>
public class GenericNMGrid : DevExpress.XtraEditors.XtraUserControl
{
    /// <summary>
    /// n side: nDataMember names the table when the source is a DataSet, nFilter and nSort feed the
    /// view, nDisplayMember fills the "name" cell and nKeyMember fills the "id" cell and the first
    /// half of each pair key.
    /// </summary>
    private object nDataSource;
    private string nDataMember;
    private string nFilter;
    private string nSort;
    private string nDisplayMember;
    private string nKeyMember;

    private object mDataSource;
    private string mDataMember;
    private string mFilter;
    private string mSort;
    private string mDisplayMember;
    private string mKeyMember;

    /// <summary>
    /// Link side: nmNKeyMember and nmMKeyMember name the columns holding the n and m keys; when
    /// nmValueMember is empty the cells are bool presence flags, otherwise they hold that column's
    /// value.
    /// </summary>
    private object nmDataSource;
    private string nmDataMember;
    private string nmNKeyMember;
    private string nmMKeyMember;
    private string nmValueMember;

    /// <summary>
    /// Recreated on every rebuild; the ListChanged handler tells them apart by reference.
    /// </summary>
    private DataView nDataView;
    private DataView mDataView;
    private DataView nmDataView;
    /// <summary>
    /// Maps "nKey/mKey" to its link DataRow, e.g. n key 7 and m key 3 give "7/3"; rebuilt in
    /// BuildUpEverything and kept in step by UpdateDataSource and the link ItemAdded handler.
    /// </summary>
    private IDictionary<string, DataRow> nmDataIndex;

    /// <summary>
    /// Nesting depth of BeginUpdate; while it is above zero, needsUpdate records that a rebuild was
    /// requested.
    /// </summary>
    private int beginUpdateCounter;
    private bool needsUpdate;
    /// <summary>
    /// withinBuildUpEverything stops nested rebuilds, e.g. from Reset events, and
    /// withinUpdateDataSource mutes ListChanged while the control edits the link table itself.
    /// </summary>
    private bool withinBuildUpEverything;
    private bool withinUpdateDataSource;

    private System.ComponentModel.IContainer components;
    private System.Data.DataSet dataSet;

    public GenericNMGrid()
    {
        InitializeComponent();

        beginUpdateCounter = 0;
        needsUpdate = false;
        withinBuildUpEverything = false;
        withinUpdateDataSource = false;

        // Header too small when font size = 10
        gridView.ColumnPanelRowHeight = 80;
    }

    /// <summary>
    /// Public entry that forwards to BuildUpEverything, so it obeys the same update counter and
    /// guards.
    /// </summary>
    public void UpdateEverything()
    {
        BuildUpEverything();
    }

    /// <summary>
    /// Construct an n::m grid where n is represented by the rows and
    /// m is an attribute of n that is represented by the columns.
    /// </summary>
    public void BuildUpEverything()
    {
        // The rebuild is only recorded here; EndUpdate performs it once the counter is back at
        // zero.
        if (beginUpdateCounter > 0) // prohibit any update
        {
            needsUpdate = true;
            return;
        }

        if (withinBuildUpEverything)
            return;

        // Nothing is built until all three sources are set; until then the previous grid contents
        // stay as they are.
        if (nDataSource != null && mDataSource != null && nmDataSource != null)
        {
            // Set before the views exist, so a Reset raised while they are being filled returns
            // early instead of recursing.
            withinBuildUpEverything = true;

            // clear is buggy, it clears dataset, but not the tables hold
            gridControl.BeginUpdate();
            dataSet.Clear();
            // Removing the tables lets "CrossTable" be added again below; DataTableCollection.Add
            // rejects a name that is already present.
            dataSet.Tables.Clear();
            // Grid columns are recreated alongside the table columns, because each m column is
            // added to both.
            gridView.Columns.Clear();

            // construct views to tables
            nDataView = NewDataView(nDataSource, nDataMember, nFilter, nSort);
            nDataView.ListChanged += DataView_ListChanged;

            mDataView = NewDataView(mDataSource, mDataMember, mFilter, mSort);
            mDataView.ListChanged += DataView_ListChanged;

            // The link view gets no filter or sort, so every current link row ends up in the
            // index.
            nmDataView = NewDataView(nmDataSource, nmDataMember, null, null);
            nmDataView.ListChanged += DataView_ListChanged;

            // build cross table
            var crossTable = dataSet.Tables.Add("CrossTable");

            // 2d column: name which is displayed
            var colN = gridView.Columns.AddField("name");
            // Only "name" becomes a grid column; "id" is added to the table alone, not to
            // gridView.Columns.
            colN.Name = "name";
            colN.Caption = Literals.Instance.GetLiteral("NAME");
            colN.Visible = true;

            // read only
            colN.OptionsColumn.ReadOnly = true;

            // "id" sits at ordinal 0 and "name" at ordinal 1, so the m columns start at ordinal 2;
            // the mDataView handlers and UpdateDataSource depend on that offset.
            var colId = crossTable.Columns.Add("id");
            colId.DataType = typeof(string);
            colId.AllowDBNull = false;
            colId.Caption = "Id";
            colId.DefaultValue = "";

            var colCaption = crossTable.Columns.Add("name");
            colCaption.DataType = typeof(string);
            colCaption.AllowDBNull = false;
            colCaption.Caption = Literals.Instance.GetLiteral("NAME");
            colCaption.DefaultValue = "";

            // first construct all columns
            foreach (DataRowView mDataRowView in mDataView)
                AddMDataRow(crossTable, mDataRowView);

            // build n::m look up index
            nmDataIndex = new Dictionary<string, DataRow>(nmDataView.Count);
            // Collects link rows whose pair key was already indexed by an earlier row.
            var dublets = new HashSet<DataRowView>();

            foreach (DataRowView rowView in nmDataView)
            {
                if (!AddNMDataRowToIndex(rowView))
                    dublets.Add(rowView);
            }

            // Any repeated pair, e.g. two link rows with n key 7 and m key 3, aborts the rebuild
            // with an ApplicationException.
            if (dublets.Count > 0)
                throw new ApplicationException("Dublets are not supported!");

            // second add rows, note that all columns are already present
            foreach (DataRowView nRowView in nDataView)
                AddNDataRow(crossTable, nRowView);

            // The table is bound only after all rows and columns are in, so the grid reads it once
            // inside Begin/EndUpdate.
            gridControl.DataSource = crossTable;
            gridControl.EndUpdate();

            // Runs after EndUpdate, so widths are measured against the bound data.
            gridView.BestFitColumns();

            withinBuildUpEverything = false;
        }
    }

    /// <summary>
    /// Returns false for a key that is already indexed and leaves the first row in place.
    /// </summary>
    private bool AddNMDataRowToIndex(DataRowView nmDataRowView)
    {
        bool isOk = true;
        string key = GetNMKey(nmDataRowView);
        if (!nmDataIndex.ContainsKey(key))
            nmDataIndex.Add(key, nmDataRowView.Row);
        else
            isOk = false;

        return isOk;
    }

    /// <summary>
    /// The key is the two values' string forms joined by "/"; AddNDataRow and UpdateDataSource
    /// build it the same way, so int 7 and string "7" both give "7".
    /// </summary>
    private string GetNMKey(DataRowView nmDataRowView)
    {
        return nmDataRowView[nmNKeyMember] + "/" + nmDataRowView[nmMKeyMember];
    }

    /// <summary>
    /// Adds one grid column and one table column, both named by the m key's string;
    /// DataColumnCollection.Add throws for a name that already exists, so m keys must be distinct
    /// and must differ from "id" and "name".
    /// </summary>
    private void AddMDataRow(DataTable crossTable, DataRowView dataRowView)
    {
        var id = dataRowView[mKeyMember].ToString();
        var caption = dataRowView[mDisplayMember].ToString();

        var col = gridView.Columns.AddField(id);

        col.Name = id;
        col.Caption = caption;
        col.ToolTip = caption;
        col.Visible = true;

        // Presence mode uses bool columns, while value mode copies the link value column's type.
        var type = typeof(bool);
        if (!string.IsNullOrEmpty(nmValueMember))
            type = nmDataView.Table.Columns[nmValueMember].DataType;

        var colN = crossTable.Columns.Add(id, type);
        // Nulls are allowed so that unlinked pairs can hold null in value mode.
        colN.AllowDBNull = true;
        colN.Caption = caption;
        colN.DefaultValue = false;
    }

    /// <summary>
    /// Fills one row array in table column order: id, name, then one cell per mDataView row in view
    /// order, which has to match the m columns' ordinals.
    /// </summary>
    private void AddNDataRow(DataTable crossDataTable, DataRowView nDataRowView)
    {
        var row = new object[crossDataTable.Columns.Count];

        var colId = 0;
        row[colId++] = nDataRowView[nKeyMember].ToString();
        row[colId++] = nDataRowView[nDisplayMember].ToString();

        var nKeyValue = nDataRowView[nKeyMember];

        foreach (DataRowView mDataRowView in mDataView)
        {
            // add values
            var mKeyValue = mDataRowView[mKeyMember];
            var key = nKeyValue + "/" + mKeyValue;

            // In presence mode a cell is true when its pair is indexed; e.g. with only "7/3"
            // linked, row 7 is true in column 3 and false elsewhere. In value mode an unlinked
            // pair gets null.
            if (string.IsNullOrEmpty(nmValueMember))
            {
                var value = nmDataIndex.ContainsKey(key);
                row[colId++] = value;
            }
            else if (nmDataIndex.TryGetValue(key, out var nmDataRow))
            {
                var value = nmDataRow[nmValueMember];
                row[colId++] = value;
            }
            else
                row[colId++] = null;
        }

        crossDataTable.Rows.Add(row);
    }

    /// <summary>
    /// Updates the cross table in place according to which view raised the event.
    /// </summary>
    private void DataView_ListChanged(object sender, ListChangedEventArgs e)
    {
        if (withinUpdateDataSource)
            return;

        if (sender == nDataView)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // NewIndex is the position inside the sorted view, but the cross row is appended
                // at the end of the table.
                var nDataRowView = nDataView[e.NewIndex];
                AddNDataRow(dataSet.Tables["CrossTable"], nDataRowView);
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                var nDataRowView = nDataView[e.NewIndex];
                // The cross row is found by the current key value, and only its "name" cell is
                // rewritten.
                var pk = nDataRowView[nKeyMember].ToString();

                var crossDataRow = FindCrossTableRow(pk);
                if (crossDataRow != null)
                {
                    var name = nDataRowView[nDisplayMember].ToString();
                    crossDataRow["name"] = name;
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // The deleted row is the cross table row whose "id" no longer appears in nDataView.
                var nKeys = new HashSet<string>();
                // An ItemDeleted event leaves no row to read, so the removed key is found as the
                // cross row whose "id" is no longer in the view.
                foreach (DataRowView nDataRowView in nDataView)
                    nKeys.Add(nDataRowView[nKeyMember].ToString());

                foreach (DataRow crossDataRow in dataSet.Tables["CrossTable"].Rows)
                {
                    if (!nKeys.Contains(crossDataRow["id"].ToString()))
                    {
                        // The loop exits right after Delete because the row may leave the
                        // collection being enumerated; one event removes at most one cross row.
                        crossDataRow.Delete();
                        break;
                    }
                }
            }
            else if (e.ListChangedType == ListChangedType.Reset)
            {
                // A Reset on any of the three views leads to a full rebuild.
                BuildUpEverything();
            }
        }
        else if (sender == mDataView)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                var mDataRowView = mDataView[e.NewIndex];
                AddMDataRow(dataSet.Tables["CrossTable"], mDataRowView);
                // The new column is appended, then moved to NewIndex + 2 so it matches its place
                // in mDataView after id and name; e.g. NewIndex 0 gives ordinal 2.
                dataSet.Tables["CrossTable"].Columns[mDataRowView[mKeyMember].ToString()].SetOrdinal(e.NewIndex + 2);
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                var mDataRowView = mDataView[e.NewIndex];
                var pk = mDataRowView[mKeyMember].ToString();

                var crossDataColumn = FindCrossTableColumn(pk);
                if (crossDataColumn != null)
                {
                    var name = mDataRowView[mDisplayMember].ToString();
                    // The caption is set on both the table column and the grid column, since the
                    // grid shows its own column's caption.
                    crossDataColumn.Caption = name;

                    // refresh view
                    gridView.Columns.ColumnByName(pk).Caption = name;
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // The column is found by position, with NewIndex + 2 skipping id and name, so
                // table ordinals must follow view order; the grid column with the same name is
                // removed as well.
                var crossDataColumn = dataSet.Tables["CrossTable"].Columns[e.NewIndex + 2];
                dataSet.Tables["CrossTable"].Columns.Remove(crossDataColumn);
                gridView.Columns.Remove(gridView.Columns.ColumnByName(crossDataColumn.ColumnName));
            }
            else if (e.ListChangedType == ListChangedType.Reset)
            {
                BuildUpEverything();
            }
        }
        else if (sender == nmDataView)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // Only added and reset link rows are handled; other changes to the link view leave
                // the cross table unchanged.
                var nmDataRowView = nmDataView[e.NewIndex];
                // The lookup index and the matching cell are updated. A pair that is already indexed
                // keeps its first row.
                if (AddNMDataRowToIndex(nmDataRowView))
                {
                    var crossDataRow = FindCrossTableRow(nmDataRowView[nmNKeyMember].ToString());
                    var mKey = nmDataRowView[nmMKeyMember].ToString();
                    // The cell is written only when both the n row and the m column exist; e.g. a
                    // link to an m row that mFilter hides has no column.
                    if (crossDataRow != null && crossDataRow.Table.Columns.Contains(mKey))
                        crossDataRow[mKey] = string.IsNullOrEmpty(nmValueMember) ? true : nmDataRowView[nmValueMember];
                }
            }
            else if (e.ListChangedType == ListChangedType.Reset)
            {
                BuildUpEverything();
            }
        }
    }

    /// <summary>
    /// Linear scan of the cross rows that returns the first row whose "id" equals pk, or null.
    /// </summary>
    private DataRow FindCrossTableRow(string pk)
    {
        foreach (DataRow row in dataSet.Tables["CrossTable"].Rows)
        {
            if (pk.Equals(row["id"]))
                return row;
        }

        return null;
    }

    /// <summary>
    /// Linear scan of column names that returns the first match or null.
    /// </summary>
    private DataColumn FindCrossTableColumn(string pk)
    {
        foreach (DataColumn col in dataSet.Tables["CrossTable"].Columns)
        {
            if (pk.Equals(col.ColumnName))
            {
                return col;
            }
        }

        return null;
    }

    #region DataView and Filter/Sort
    /// <summary>
    /// Accepts a DataTable or a DataView, whose underlying Table is used without the view's own
    /// filter and sort; anything else is cast to DataSet and dataMember picks the table, so other
    /// types throw InvalidCastException.
    /// </summary>
    private static DataView NewDataView(object dataSource,
        string dataMember,
        string filter,
        string sort)
    {
        // DataTable, DataView, DataSet, IListSource
        var table = dataSource as DataTable;
        if (table == null)
        {
            if (dataSource is DataView view)
            {
                table = view.Table;
            }
            else
            {
                table = ((DataSet)dataSource).Tables[dataMember];
            }
        }

        // CurrentRows hides deleted rows, so link rows that UpdateDataSource deletes drop out of
        // nmDataView.
        var result = new DataView(table)
        {
            RowStateFilter = DataViewRowState.CurrentRows,
            RowFilter = filter,
            Sort = sort
        };

        return result;
    }
    #endregion DataView and Filter/Sort

    /// <summary>
    /// Commits the active editor and current row first and returns false if that fails or no cross
    /// table exists. It then compares every m cell with the index and returns true when at least
    /// one link row was added, deleted or changed.
    /// </summary>
    public bool UpdateDataSource()
    {
        var gridView = gridControl.FocusedView as ColumnView;
        if (gridView == null || !gridView.PostEditor() || !gridView.UpdateCurrentRow())
            return false;

        var table = dataSet.Tables["CrossTable"];
        if (table == null)
            return false;

        var result = false;
        // Keeps ListChanged from patching the cross table while this loop edits the link rows.
        withinUpdateDataSource = true;
        foreach (DataRow row in table.Rows)
        {
            // go to 3 column
            var nKeyValue = row[0];
            // Column i maps to mDataView row i - 2, which holds only while the m columns stay in
            // view order.
            for (var i = 2; i < table.Columns.Count; i++)
            {
                var mKeyValue = mDataView[i - 2][mKeyMember];
                var key = nKeyValue + "/" + mKeyValue;
                if (string.IsNullOrEmpty(nmValueMember))
                {
                    if (nmDataIndex.ContainsKey(key))
                    {
                        // A cleared cell for a linked pair deletes its link row and drops it from
                        // the index; e.g. "7/3" indexed and the cell false removes that row.
                        if ((bool)row[i] == false)
                        {
                            nmDataIndex[key].Delete();
                            nmDataIndex.Remove(key);
                            result = true;
                        }
                    }
                    else
                    {
                        if ((bool)row[i])
                        {
                            // add row to view
                            nmDataView.Table.DataSet.EnforceConstraints = false;
                            var nmDataRowView = nmDataView.AddNew();
                            nmDataRowView[nmNKeyMember] = nKeyValue;
                            nmDataRowView[nmMKeyMember] = mKeyValue;
                            // Subscribers can fill the new link row's other columns before EndEdit
                            // commits it.
                            OnRowCreated?.Invoke(this, nmDataRowView.Row);

                            nmDataIndex.Add(key, nmDataRowView.Row);
                            nmDataRowView.EndEdit();
                            nmDataView.Table.DataSet.EnforceConstraints = true;
                            result = true;
                        }
                    }
                }
                else if (nmDataIndex.ContainsKey(key))
                {
                    // Make sure we're not just setting the same value, and marking records as dirty.
                    if (!Equals(nmDataIndex[key][nmValueMember], row[i]))
                    {
                        // In value mode only pairs that are already linked get written; a value
                        // typed into an unlinked pair creates no link row.
                        nmDataIndex[key][nmValueMember] = row[i];
                        result = true;
                    }
                }
            }
        }

        withinUpdateDataSource = false;

        return result;
    }

    #region Properties
    [DefaultValue(null)]
    public object NDataSource
    {
        get { return nDataSource; }
        // Assigning a different reference triggers a rebuild, and assigning the same reference
        // does nothing.
        set
        {
            if (nDataSource != value)
            {
                nDataSource = value;
                BuildUpEverything();
            }
        }
    }

    [DefaultValue(null)]
    public string NDataMember
    {
        get { return nDataMember; }
        set { nDataMember = value; }
    }

    [DefaultValue(null)]
    public string NFilter
    {
        get { return nFilter; }
        set { nFilter = value; }
    }

    [DefaultValue(null)]
    public string NSort
    {
        get { return nSort; }
        set { nSort = value; }
    }

    [DefaultValue(null)]
    public string NDisplayMember
    {
        get { return nDisplayMember; }
        set { nDisplayMember = value; }
    }

    [DefaultValue(null)]
    public string NKeyMember
    {
        get { return nKeyMember; }
        set { nKeyMember = value; }
    }

    [DefaultValue(null)]
    public object MDataSource
    {
        get { return mDataSource; }
        set
        {
            if (mDataSource != value)
            {
                mDataSource = value;
                BuildUpEverything();
            }
        }
    }

    [DefaultValue(null)]
    public string MDataMember
    {
        get { return mDataMember; }
        set { mDataMember = value; }
    }

    [DefaultValue(null)]
    public string MFilter
    {
        get { return mFilter; }
        set { mFilter = value; }
    }

    [DefaultValue(null)]
    public string MSort
    {
        get { return mSort; }
        set { mSort = value; }
    }

    [DefaultValue(null)]
    public string MDisplayMember
    {
        get { return mDisplayMember; }
        set { mDisplayMember = value; }
    }

    [DefaultValue(null)]
    public string MKeyMember
    {
        get { return mKeyMember; }
        set { mKeyMember = value; }
    }

    [DefaultValue(null)]
    public object NMDataSource
    {
        get { return nmDataSource; }
        set
        {
            if (nmDataSource != value)
            {
                nmDataSource = value;
                BuildUpEverything();
            }
        }
    }

    [DefaultValue(null)]
    public string NMDataMember
    {
        get { return nmDataMember; }
        set { nmDataMember = value; }
    }

    [DefaultValue(null)]
    public string NMNKeyMember
    {
        get { return nmNKeyMember; }
        set { nmNKeyMember = value; }
    }

    [DefaultValue(null)]
    public string NMMKeyMember
    {
        get { return nmMKeyMember; }
        set { nmMKeyMember = value; }
    }

    [DefaultValue(null)]
    public string NMValueMember
    {
        get { return nmValueMember; }
        set { nmValueMember = value; }
    }
    #endregion Properties

    /// <summary>
    /// Calls nest, and each one needs a matching EndUpdate.
    /// </summary>
    public virtual void BeginUpdate()
    {
        gridControl.BeginUpdate();
        // subsequent changes of FilterString, Properties, DataSource,
        // Rows or Columns properties will not result in updating until subsequent EndUpdate call(s)
        beginUpdateCounter++;
    }

    public virtual void EndUpdate()
    {
        // Surplus EndUpdate calls are clamped at zero.
        beginUpdateCounter--;

        if (beginUpdateCounter < 0)
            beginUpdateCounter = 0;

        if (beginUpdateCounter == 0)
        {
            // A deferred rebuild runs before the grid's own EndUpdate, so the grid repaints once
            // with the rebuilt table.
            if (needsUpdate)
            {
                needsUpdate = false;
                BuildUpEverything();
            }

            gridControl.EndUpdate();
        }
    }

    /// <summary>
    /// Draws the caption text of column headers vertically, far aligned
    /// See http://www.devexpress.com/resources/knowledgebase/index.xml?keyID=B2639
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="evt"></param>
    private void GridView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs evt)
    {
        // Remove caption text.
        var rect = evt.Info.CaptionRect;
        // The drawing rectangle is enlarged beyond the caption area before the caption is cleared.
        rect.Width += 18;
        rect.Height += 1;

        evt.Info.Caption = "";
        // The header is painted with an empty caption, so only its frame appears and the vertical
        // text is drawn on top of it.
        evt.Painter.DrawObject(evt.Info);

        // Draw caption manually.
        if (evt.Column != null)
        {
            // The Graphics state is saved and restored around the custom text, and NoWrap with
            // ellipsis trimming cuts long captions to the header height.
            var state = evt.Graphics.Save();
            var sf = new StringFormat();
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.FormatFlags = sf.FormatFlags | StringFormatFlags.NoWrap;
            sf.FormatFlags = sf.FormatFlags | StringFormatFlags.DirectionVertical;

            sf.Alignment = StringAlignment.Far;

            evt.Graphics.DrawString(evt.Column.Caption, evt.Appearance.Font,
                evt.Appearance.GetForeBrush(evt.Cache), rect, sf);
            evt.Graphics.Restore(state);
        }

        // Marking the event handled stops the default painter from drawing the horizontal caption
        // again.
        evt.Handled = true;
    }

    public GenericNmGridControl gridControl;
    public GenericNmGridView gridView;

    /// <summary>
    /// Raised from UpdateDataSource for each new link row, before that row is committed.
    /// </summary>
    public event CreateNewRowEventHandler OnRowCreated;

    public delegate void CreateNewRowEventHandler(object sender, DataRow dataRow);

    #region right-click menu markups
    /// <summary>
    /// Only column header menus that belong to an actual column get the two extra items.
    /// </summary>
    private void gridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
        if (e.MenuType != GridMenuType.Column)
            return;

        if (e.Menu is not GridViewColumnMenu menu)
            return;

        if (menu.Column == null)
            return;

        // add my items
        menu.Items.Add(CreateCheckAllItem(Literals.Instance.GetLiteral("CHECK_ALL"), menu.Column));
        menu.Items.Add(CreateUnCheckAllItem(Literals.Instance.GetLiteral("UNCHECK_ALL"), menu.Column));
    }

    private DevExpress.Utils.Menu.DXMenuItem CreateCheckAllItem(string caption, GridColumn column)
    {
        var result = new
            DevExpress.Utils.Menu.DXMenuItem(caption, OnCheckAllItemClick);
        // The Tag holds the grid column name, which equals the cross table column name, so the
        // click handlers can find the column.
        result.Tag = column.Name;
        return result;
    }

    private DevExpress.Utils.Menu.DXMenuItem CreateUnCheckAllItem(string caption, GridColumn column)
    {
        var result = new
            DevExpress.Utils.Menu.DXMenuItem(caption, OnUnCheckAllItemClick);
        result.Tag = column.Name;
        return result;
    }

    private void OnCheckAllItemClick(object sender, EventArgs e)
    {
        // Sets the column to true in every cross row; the link table changes only when
        // UpdateDataSource runs.
        var colName = (sender as DevExpress.Utils.Menu.DXMenuItem).Tag as string;
        if (colName == null)
            return;

        var table = dataSet.Tables["CrossTable"];
        if (table == null)
            return;

        foreach (DataRow row in table.Rows)
            row[colName] = true;
    }

    // actions
    private void OnUnCheckAllItemClick(object sender, EventArgs e)
    {
        // Sets the column to false in every cross row, again without touching the link table until
        // UpdateDataSource.
        var colName = (sender as DevExpress.Utils.Menu.DXMenuItem).Tag as string;
        if (colName == null)
            return;

        var table = dataSet.Tables["CrossTable"];
        if (table == null)
            return;

        foreach (DataRow row in table.Rows)
            row[colName] = false;
    }
    #endregion right-click menu markups

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericNMGrid));
        gridControl = new GenericNmGridControl();
        gridView = new GenericNmGridView();
        dataSet = new System.Data.DataSet();
        ((System.ComponentModel.ISupportInitialize)(gridControl)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(gridView)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(dataSet)).BeginInit();
        SuspendLayout();
        // 
        // gridControl
        // 
        resources.ApplyResources(gridControl, "gridControl");
        gridControl.MainView = gridView;
        gridControl.Name = "gridControl";
        gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            gridView});
        // 
        // gridView
        // 
        gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
        gridView.GridControl = gridControl;
        gridView.Name = "gridView";
        gridView.OptionsCustomization.AllowRowSizing = true;
        gridView.OptionsView.ShowGroupPanel = false;
        gridView.OptionsView.ShowIndicator = false;
        gridView.CustomDrawColumnHeader += GridView_CustomDrawColumnHeader;
        gridView.PopupMenuShowing += this.gridView_PopupMenuShowing;
        // 
        // dataSet
        // 
        dataSet.DataSetName = "DataSet";
        // 
        // GenericNMGrid
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(gridControl);
        this.Name = "GenericNMGrid";
        resources.ApplyResources(this, "$this");
        ((System.ComponentModel.ISupportInitialize)(gridControl)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(gridView)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(dataSet)).EndInit();
        ResumeLayout(false);
    }

    #endregion Component Designer generated code
}
