// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Base): a view made
// of columns. It shows its visible columns as DataGridView columns of its grid control and reads
// and writes cells through the grid's binding to its data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base;

/// <summary>
/// A view of columns. Row handles are the rows' positions as shown; the list source row index is
/// the row's place in the data source.
/// </summary>
public class ColumnView : BaseView
{
    private readonly Dictionary<(object row, GridColumn column), object> unboundValues = new Dictionary<(object, GridColumn), object>();
    private readonly Dictionary<GridColumn, DataGridViewColumn> shown = new Dictionary<GridColumn, DataGridViewColumn>();
    private bool syncing;
    private int lastFocusedRow = GridControl.InvalidRowHandle;
    private GridColumn lastFocusedColumn;
    private string activeFilterString = string.Empty;
    private bool activeFilterEnabled = true;

    public ColumnView() : this(null) { }

    public ColumnView(GridControl grid) : base(grid)
    {
        Columns = CreateColumnCollection();
        SortInfo = new GridColumnSortInfoCollection(this);
        OptionsView.Changed += (s, e) => ApplyOptions();
        OptionsBehavior.Changed += (s, e) => ApplyOptions();
        OptionsSelection.Changed += (s, e) => ApplyOptions();
        OptionsCustomization.Changed += (s, e) => ApplyOptions();
    }

    protected virtual GridColumnCollection CreateColumnCollection() => new GridColumnCollection(this);

    public GridColumnCollection Columns { get; }

    public GridColumnSortInfoCollection SortInfo { get; }

    public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();

    public ColumnViewOptionsView OptionsView { get; } = new Grid.GridOptionsView();
    public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
    public ColumnViewOptionsSelection OptionsSelection { get; } = new ColumnViewOptionsSelection();
    public ColumnViewOptionsCustomization OptionsCustomization { get; } = new ColumnViewOptionsCustomization();
    public ColumnViewOptionsMenu OptionsMenu { get; } = new ColumnViewOptionsMenu();
    public ColumnViewOptionsNavigation OptionsNavigation { get; } = new ColumnViewOptionsNavigation();
    public ColumnViewOptionsPrint OptionsPrint { get; } = new ColumnViewOptionsPrint();
    public ColumnViewOptionsDetail OptionsDetail { get; } = new ColumnViewOptionsDetail();
    public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();
    public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
    public ColumnViewOptionsLayout OptionsLayout { get; } = new ColumnViewOptionsLayout();
    public ColumnViewOptionsHint OptionsHint { get; } = new ColumnViewOptionsHint();

    public event FocusedRowChangedEventHandler FocusedRowChanged;
    public event FocusedColumnChangedEventHandler FocusedColumnChanged;
    public event CellValueChangedEventHandler CellValueChanged;
    public event CellValueChangedEventHandler CellValueChanging;
    public event CustomColumnDataEventHandler CustomUnboundColumnData;
    public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
    public event CustomColumnSortEventHandler CustomColumnSort;
    public event ValidateRowEventHandler ValidateRow;
    public event InvalidRowExceptionEventHandler InvalidRowException;
    public event BaseContainerValidateEditorEventHandler ValidatingEditor;
    public event CancelEventHandler ShowingEditor;
    public event EventHandler ShownEditor;
    public event EventHandler HiddenEditor;
    public event RowObjectEventHandler RowUpdated;
    public event Data.SelectionChangedEventHandler SelectionChanged;
    public event EventHandler ColumnFilterChanged;
    public event EventHandler DataSourceChanged;
    /// <summary>After the rows were sorted anew because a column's sort order changed.</summary>
    public event EventHandler EndSorting;
    /// <summary>Before the focus leaves a row; Allow = false keeps it there.</summary>
    public event RowAllowEventHandler BeforeLeaveRow;
    /// <summary>When a column's sort order changed, before the rows are sorted anew.</summary>
    public event EventHandler StartSorting;

    /// <summary>The columns shown, in their visible order.</summary>
    public GridColumnReadOnlyCollection VisibleColumns => new GridColumnReadOnlyCollection(Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList());

    public GridColumn GetVisibleColumn(int visibleIndex) => VisibleColumns.ElementAtOrDefault(visibleIndex);

    // ---------------------------------------------------------------- layout

    protected override void OnGridControlChanged() => SyncColumns();

    protected override void OnEndUpdate() => SyncColumns();

    internal void OnColumnsChanged() { if (!IsUpdating) SyncColumns(); }

    internal void OnColumnChanged(GridColumn column) { if (!IsUpdating) SyncColumns(); }

    internal DataGridViewColumn GetGridViewColumn(GridColumn column) => shown.TryGetValue(column, out var c) ? c : null;

    internal GridColumn GetColumn(DataGridViewColumn column) => column?.Tag as GridColumn;

    private bool IsMainView => GridControl != null && GridControl.MainView == this;

    /// <summary>Makes the grid's DataGridView columns match the visible columns; a column change made while it runs (a width handler's) starts no second sync.</summary>
    internal void SyncColumns()
    {
        var grid = GridControl;
        if (grid == null || !IsMainView || IsUpdating || syncing) return;
        syncing = true;
        grid.SuspendLayout();
        try
        {
            grid.Columns.Clear();
            shown.Clear();
            foreach (var c in VisibleColumns)
            {
                var dgc = CreateGridViewColumn(c);
                dgc.Tag = c;
                dgc.Name = string.IsNullOrEmpty(c.Name) ? c.FieldName : c.Name;
                dgc.HeaderText = c.OptionsColumn.ShowCaption ? c.Caption : string.Empty;
                if (!c.IsUnbound) dgc.DataPropertyName = c.FieldName;
                dgc.Width = Math.Max(c.Width, 5);
                dgc.MinimumWidth = Math.Max(2, c.MinWidth);
                dgc.ReadOnly = c.ReadOnly || !OptionsBehavior.Editable || OptionsBehavior.ReadOnly || c.RealColumnEdit.ReadOnly;
                // DataGridView freezes columns only from the left, so FixedStyle.Right leaves a
                // column scrolling here, unlike XtraGrid, which pins it to the right edge.
                dgc.Frozen = c.Fixed == FixedStyle.Left;
                dgc.SortMode = c.OptionsColumn.AllowSort != DefaultBoolean.False && OptionsCustomization.AllowSort ? DataGridViewColumnSortMode.Programmatic : DataGridViewColumnSortMode.NotSortable;
                dgc.ToolTipText = c.ToolTip;
                dgc.Resizable = c.OptionsColumn.AllowSize && !c.OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False;
                if (c.AppearanceCell.Options.UseTextOptions) dgc.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)c.AppearanceCell.TextOptions.ToContentAlignment();
                if (c.AppearanceCell.Options.UseBackColor) dgc.DefaultCellStyle.BackColor = c.AppearanceCell.BackColor;
                if (c.AppearanceCell.Options.UseForeColor) dgc.DefaultCellStyle.ForeColor = c.AppearanceCell.ForeColor;
                shown[c] = dgc;
                grid.Columns.Add(dgc);
            }
            ApplyOptions();
        }
        finally
        {
            syncing = false;
            grid.ResumeLayout();
        }
    }

    private static DataGridViewColumn CreateGridViewColumn(GridColumn c)
    {
        switch (c.ColumnEdit)
        {
            case RepositoryItemCheckEdit check:
                return new DataGridViewCheckBoxColumn { ThreeState = check.AllowGrayed, TrueValue = check.ValueChecked, FalseValue = check.ValueUnchecked };
            case RepositoryItemImageComboBox image:
            {
                var col = new DataGridViewComboBoxColumn { DisplayMember = "Description", ValueMember = "Value", DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing };
                col.DataSource = image.Items.Cast<ImageComboBoxItem>().ToList();
                return col;
            }
            case RepositoryItemLookUpEdit lookUp when lookUp.DataSource != null:
                return new DataGridViewComboBoxColumn { DataSource = lookUp.DataSource, DisplayMember = lookUp.DisplayMember, ValueMember = lookUp.ValueMember, DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing };
            case RepositoryItemComboBox combo:
            {
                var col = new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing };
                col.Items.AddRange(combo.Items.Cast<object>().ToArray());
                return col;
            }
            case RepositoryItemPictureEdit:
                return new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom };
            default:
                return new DataGridViewTextBoxColumn();
        }
    }

    internal virtual void ApplyOptions()
    {
        var grid = GridControl;
        if (grid == null || !IsMainView) return;
        grid.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
        grid.AllowUserToAddRows = OptionsBehavior.AllowAddRows == DefaultBoolean.True;
        grid.AllowUserToDeleteRows = OptionsBehavior.AllowDeleteRows == DefaultBoolean.True;
        grid.MultiSelect = OptionsSelection.MultiSelect;
        grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
        grid.RowHeadersVisible = OptionsView.ShowIndicator;
        grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
        grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
        grid.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
        grid.AllowUserToResizeRows = OptionsCustomization.AllowRowSizing;
        var h = OptionsView.ShowHorizontalLines != DefaultBoolean.False;
        var v = OptionsView.ShowVerticalLines != DefaultBoolean.False;
        grid.CellBorderStyle = h && v ? DataGridViewCellBorderStyle.Single : h ? DataGridViewCellBorderStyle.SingleHorizontal : v ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
    }

    // ---------------------------------------------------------------- rows

    private BindingSource Binding => GridControl?.Binding;

    public override int DataRowCount => GridControl == null ? 0 : GridControl.Rows.Count - (GridControl.AllowUserToAddRows ? 1 : 0);

    public int RowCount => DataRowCount;

    public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < DataRowCount;

    public bool IsDataRow(int rowHandle) => IsValidRowHandle(rowHandle);

    /// <summary>
    /// Always false whatever the handle, because rows are never grouped here; in XtraGrid, group
    /// rows have negative handles that give true.
    /// </summary>
    public bool IsGroupRow(int rowHandle) => false;

    public bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandle || (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count && GridControl.Rows[rowHandle].IsNewRow);

    public bool IsFirstRow => FocusedRowHandle == 0;

    public bool IsLastRow => FocusedRowHandle == DataRowCount - 1;

    /// <summary>The data object of a row (a DataRowView for a DataTable), or null.</summary>
    public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? GridControl.Rows[rowHandle].DataBoundItem : null;

    public DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row;

    public object GetFocusedRow() => GetRow(FocusedRowHandle);

    public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);

    public int GetDataSourceRowIndex(int rowHandle)
    {
        var row = GetRow(rowHandle);
        if (row == null) return -1;
        if (row is DataRowView drv) return drv.Row.Table.Rows.IndexOf(drv.Row);
        var list = ListBindingHelper.GetList(GridControl.DataSource, GridControl.DataMember) as IList;
        return list?.IndexOf(row) ?? rowHandle;
    }

    /// <summary>The older name of GetDataSourceRowIndex.</summary>
    public int ViewRowHandleToDataSourceIndex(int rowHandle) => GetDataSourceRowIndex(rowHandle);

    public int GetRowHandle(int dataSourceIndex)
    {
        for (int i = 0; i < DataRowCount; i++) if (GetDataSourceRowIndex(i) == dataSourceIndex) return i;
        return GridControl.InvalidRowHandle;
    }

    public int GetVisibleRowHandle(int rowVisibleIndex) => IsValidRowHandle(rowVisibleIndex) ? rowVisibleIndex : GridControl.InvalidRowHandle;

    public int GetVisibleIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? rowHandle : -1;

    /// <summary>The value of a cell: the row's field, or the unbound value the view was given.</summary>
    public object GetRowCellValue(int rowHandle, GridColumn column)
    {
        var row = GetRow(rowHandle);
        if (row == null || column == null) return null;
        return GetValue(row, column, GetDataSourceRowIndex(rowHandle));
    }

    public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName });

    public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);

    public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);

    public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column)
    {
        var list = ListBindingHelper.GetList(GridControl?.DataSource, GridControl?.DataMember) as IList;
        if (list == null || listSourceRowIndex < 0 || listSourceRowIndex >= list.Count) return null;
        return GetValue(list[listSourceRowIndex], column, listSourceRowIndex);
    }

    public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName) =>
        GetListSourceRowCellValue(listSourceRowIndex, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName });

    private object GetValue(object row, GridColumn column, int listIndex)
    {
        if (column.IsUnbound)
        {
            unboundValues.TryGetValue((row, column), out var stored);
            var e = new CustomColumnDataEventArgs(column, listIndex, row, stored, true);
            CustomUnboundColumnData?.Invoke(this, e);
            return e.Value;
        }
        var prop = TypeDescriptor.GetProperties(row)[column.FieldName];
        return prop?.GetValue(row);
    }

    /// <summary>Sets a cell's value in the row (or hands an unbound value to CustomUnboundColumnData).</summary>
    public void SetRowCellValue(int rowHandle, GridColumn column, object value)
    {
        var row = GetRow(rowHandle);
        if (row == null || column == null) return;
        if (column.IsUnbound)
        {
            unboundValues[(row, column)] = value;
            CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, GetDataSourceRowIndex(rowHandle), row, value, false));
        }
        else
        {
            var prop = TypeDescriptor.GetProperties(row)[column.FieldName];
            if (prop == null) return;
            prop.SetValue(row, value is string s && prop.PropertyType != typeof(string) && prop.PropertyType != typeof(object) ? TypeDescriptor.GetConverter(prop.PropertyType).ConvertFromString(s) : value);
        }
        GridControl.InvalidateRow(rowHandle);
        CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
    }

    public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName), value);

    public void SetFocusedRowCellValue(GridColumn column, object value) => SetRowCellValue(FocusedRowHandle, column, value);

    public void SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValue(FocusedRowHandle, fieldName, value);

    /// <summary>The text a cell shows: the column's display format, then CustomColumnDisplayText.</summary>
    public string GetRowCellDisplayText(int rowHandle, GridColumn column)
    {
        var value = GetRowCellValue(rowHandle, column);
        return RaiseCustomColumnDisplayText(0, rowHandle, column, value, FormatValue(column, value), false, null);
    }

    public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, Columns.ColumnByFieldName(fieldName));

    public string GetFocusedRowCellDisplayText(GridColumn column) => GetRowCellDisplayText(FocusedRowHandle, column);

    public string GetFocusedDisplayText() => FocusedColumn == null ? string.Empty : GetFocusedRowCellDisplayText(FocusedColumn);

    internal string FormatValue(GridColumn column, object value)
    {
        if (column == null) return Convert.ToString(value, CultureInfo.CurrentCulture);
        if (column.DisplayFormat.FormatType != FormatType.None) return column.DisplayFormat.GetDisplayText(value);
        if (column.ColumnEdit != null) return column.ColumnEdit.GetDisplayText(value);
        return value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    /// <summary>Raises CustomColumnDisplayText and gives the text a handler chose.</summary>
    protected string RaiseCustomColumnDisplayText(int groupRowHandle, int rowHandle, GridColumn column, object value, string displayText, bool forGroupRow, object tag)
    {
        if (CustomColumnDisplayText == null) return displayText;
        var e = new CustomColumnDisplayTextEventArgs(rowHandle, column, value, displayText, GetDataSourceRowIndex(rowHandle));
        CustomColumnDisplayText(this, e);
        return e.DisplayText;
    }

    // ---------------------------------------------------------------- focus and selection

    public int FocusedRowHandle
    {
        get => GridControl?.CurrentCell?.RowIndex ?? GridControl.InvalidRowHandle;
        set
        {
            var grid = GridControl;
            // Negative handles are ignored, so the new item row handle cannot be focused this way
            // here, as it can in XtraGrid.
            if (grid == null || value < 0 || value >= grid.Rows.Count) return;
            var col = grid.CurrentCell?.ColumnIndex ?? FirstVisibleColumnIndex();
            if (col < 0) return;
            grid.CurrentCell = grid.Rows[value].Cells[col];
            if (!OptionsSelection.MultiSelect)
            {
                grid.ClearSelection();
                grid.Rows[value].Selected = true;
            }
        }
    }

    private int FirstVisibleColumnIndex()
    {
        foreach (DataGridViewColumn c in GridControl.Columns) if (c.Visible) return c.Index;
        return -1;
    }

    public GridColumn FocusedColumn
    {
        get => GetColumn(GridControl?.CurrentCell?.OwningColumn);
        set
        {
            var dgc = value == null ? null : GetGridViewColumn(value);
            var grid = GridControl;
            if (dgc == null || grid?.CurrentCell == null) return;
            grid.CurrentCell = grid.Rows[grid.CurrentCell.RowIndex].Cells[dgc.Index];
        }
    }

    internal void OnCurrentCellChanged()
    {
        var row = FocusedRowHandle;
        if (row != lastFocusedRow)
        {
            var prev = lastFocusedRow;
            lastFocusedRow = row;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, row));
        }
        var col = FocusedColumn;
        if (col != lastFocusedColumn)
        {
            var prev = lastFocusedColumn;
            lastFocusedColumn = col;
            FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, col));
        }
    }

    /// <summary>
    /// Every change is reported as a Refresh of the focused row here, while XtraGrid reports added
    /// or removed rows with their handles.
    /// </summary>
    internal void OnSelectionChanged() => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, FocusedRowHandle));

    public int[] GetSelectedRows()
    {
        var grid = GridControl;
        if (grid == null) return new int[0];
        var rows = grid.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Index);
        if (!rows.Any() && IsValidRowHandle(FocusedRowHandle)) rows = new[] { FocusedRowHandle };
        return rows.OrderBy(i => i).ToArray();
    }

    public int SelectedRowsCount => GetSelectedRows().Length;

    public void SelectRow(int rowHandle) { if (IsValidRowHandle(rowHandle)) GridControl.Rows[rowHandle].Selected = true; }

    public void UnselectRow(int rowHandle) { if (IsValidRowHandle(rowHandle)) GridControl.Rows[rowHandle].Selected = false; }

    public bool IsRowSelected(int rowHandle) => IsValidRowHandle(rowHandle) && GridControl.Rows[rowHandle].Selected;

    public void SelectRange(int startRowHandle, int endRowHandle)
    {
        for (int i = Math.Min(startRowHandle, endRowHandle); i <= Math.Max(startRowHandle, endRowHandle); i++) SelectRow(i);
    }

    public void SelectAll() => GridControl?.SelectAll();

    public void ClearSelection() => GridControl?.ClearSelection();

    public void MoveBy(int delta) => FocusedRowHandle = Math.Min(Math.Max(FocusedRowHandle + delta, 0), DataRowCount - 1);

    public void MoveFirst() => FocusedRowHandle = 0;

    public void MoveLast() => FocusedRowHandle = DataRowCount - 1;

    public void MoveNext() => MoveBy(1);

    public void MovePrev() => MoveBy(-1);

    public void MakeRowVisible(int rowHandle) { if (IsValidRowHandle(rowHandle)) GridControl.FirstDisplayedScrollingRowIndex = rowHandle; }

    // The stand-in redraws on its own, so invalidate changes nothing
    public void MakeRowVisible(int rowHandle, bool invalidate) => MakeRowVisible(rowHandle);

    /// <summary>The sorted columns, in sort order.</summary>
    public GridColumnReadOnlyCollection SortedColumns =>
        new GridColumnReadOnlyCollection(Columns.Cast<GridColumn>().Where(c => c.SortOrder != DevExpress.Data.ColumnSortOrder.None).OrderBy(c => c.SortIndex).ToList());

    public int TopRowIndex
    {
        get => GridControl?.FirstDisplayedScrollingRowIndex ?? 0;
        set { if (GridControl != null && IsValidRowHandle(value)) GridControl.FirstDisplayedScrollingRowIndex = value; }
    }

    // ---------------------------------------------------------------- editing

    public BaseEdit ActiveEditor => null;

    public bool IsEditing => GridControl?.IsCurrentCellInEditMode ?? false;

    public void ShowEditor() => GridControl?.BeginEdit(true);

    public void HideEditor() => GridControl?.CancelEdit();

    public override void CloseEditor() => GridControl?.EndEdit();

    public bool PostEditor() => GridControl == null || GridControl.CommitEdit(DataGridViewDataErrorContexts.Commit);

    public override bool UpdateCurrentRow()
    {
        if (GridControl == null) return true;
        var ok = GridControl.EndEdit();
        Binding?.EndEdit();
        return ok;
    }

    /// <summary>
    /// The argument is ignored, and RefreshEdit always reloads the editing control from the cell's
    /// value.
    /// </summary>
    public void RefreshEditor(bool updateEditorValue) => GridControl?.RefreshEdit();

    public void CancelUpdateCurrentRow() => Binding?.CancelEdit();

    public void AddNewRow()
    {
        if (Binding == null) return;
        Binding.AddNew();
        var handle = DataRowCount - 1;
        RaiseInitNewRow(handle);
        FocusedRowHandle = handle;
    }

    protected internal virtual void RaiseInitNewRow(int rowHandle) { }

    /// <summary>Removes a row from the data source.</summary>
    public void DeleteRow(int rowHandle)
    {
        var row = GetRow(rowHandle);
        if (row == null) return;
        if (row is DataRowView drv) drv.Delete();
        else Binding?.Remove(row);
    }

    public void DeleteSelectedRows()
    {
        foreach (var h in GetSelectedRows().OrderByDescending(i => i)) DeleteRow(h);
    }

    public override void RefreshData()
    {
        unboundValues.Clear();
        Binding?.ResetBindings(false);
        GridControl?.Invalidate();
    }

    public void RefreshRow(int rowHandle) { if (IsValidRowHandle(rowHandle)) GridControl.InvalidateRow(rowHandle); }

    public void SetColumnError(GridColumn column, string errorText)
    {
        var grid = GridControl;
        if (grid?.CurrentRow == null) return;
        if (column == null) grid.CurrentRow.ErrorText = errorText ?? string.Empty;
        else if (GetGridViewColumn(column) is DataGridViewColumn dgc) grid.CurrentRow.Cells[dgc.Index].ErrorText = errorText ?? string.Empty;
    }

    public void ClearColumnErrors()
    {
        if (GridControl?.CurrentRow == null) return;
        GridControl.CurrentRow.ErrorText = string.Empty;
        foreach (DataGridViewCell c in GridControl.CurrentRow.Cells) c.ErrorText = string.Empty;
    }

    // ---------------------------------------------------------------- sort and filter

    internal void OnColumnSortChanged(GridColumn column)
    {
        var infos = Columns.Where(c => c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex)
            .Select(c => new GridColumnSortInfo(c, c.SortOrder)).ToArray();
        SortInfo.ClearAndAddRange(infos);
        // SortInfo has already sorted the data source again by the time both events fire, one
        // right after the other, while XtraGrid raises StartSorting before the rows are sorted.
        StartSorting?.Invoke(this, EventArgs.Empty);
        EndSorting?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Sorts the data source by the sort infos, when it can sort.</summary>
    internal void ApplySort()
    {
        // Sorting is left to the data source, so a source that cannot sort stays unsorted and
        // unbound columns are skipped, unlike XtraGrid, which sorts the rows itself.
        var b = Binding;
        if (b == null || !b.SupportsSorting) return;
        var parts = new List<string>();
        for (int i = 0; i < SortInfo.Count; i++)
        {
            var info = SortInfo[i];
            if (info.Column == null || info.SortOrder == ColumnSortOrder.None || info.Column.IsUnbound) continue;
            parts.Add(info.Column.FieldName + (info.SortOrder == ColumnSortOrder.Descending ? " DESC" : " ASC"));
        }
        try { b.Sort = string.Join(", ", parts); }
        catch (ArgumentException) { }
    }

    public void ClearSorting()
    {
        // Only SortIndex is reset; each column keeps its SortOrder, so SortedColumns still lists
        // it, while XtraGrid's ClearSorting sets every column's SortOrder to None.
        foreach (var c in Columns) c.SortIndex = -1;
        SortInfo.ClearSorting();
    }

    public string ActiveFilterString
    {
        get => activeFilterString;
        set
        {
            activeFilterString = value ?? string.Empty;
            ApplyColumnFilters();
        }
    }

    public bool ActiveFilterEnabled { get => activeFilterEnabled; set { activeFilterEnabled = value; ApplyColumnFilters(); } }

    public ViewFilter ActiveFilter => new ViewFilter(this);

    /// <summary>Filters the data source by the view filter and the column filters, when it can filter.</summary>
    internal void ApplyColumnFilters()
    {
        // The filter strings go to BindingSource.Filter, so they must use DataView expression
        // syntax rather than the criteria language XtraGrid parses, and a source that cannot
        // filter ignores them.
        var b = Binding;
        if (b == null || !b.SupportsFiltering) return;
        var parts = new List<string>();
        if (activeFilterEnabled && !string.IsNullOrWhiteSpace(activeFilterString)) parts.Add("(" + activeFilterString + ")");
        parts.AddRange(Columns.Where(c => !string.IsNullOrWhiteSpace(c.FilterInfo.FilterString)).Select(c => "(" + c.FilterInfo.FilterString + ")"));
        try
        {
            b.Filter = string.Join(" AND ", parts);
        }
        catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException || ex is ArgumentException)
        {
            throw new Data.Filtering.CriteriaCompilerException(ex.Message);
        }
        ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
    }

    public void ClearColumnsFilter()
    {
        foreach (var c in Columns) c.FilterInfo = ColumnFilterInfo.Empty;
        activeFilterString = string.Empty;
        ApplyColumnFilters();
    }

    public void ApplyColumnsFilter() => ApplyColumnFilters();

    // ---------------------------------------------------------------- events from the grid

    internal void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
    {
        var column = GetColumn(GridControl.Columns[e.ColumnIndex]);
        if (column != null && column.IsUnbound) e.Value = GetRowCellValue(e.RowIndex, column);
    }

    internal void OnCellValuePushed(DataGridViewCellValueEventArgs e)
    {
        var column = GetColumn(GridControl.Columns[e.ColumnIndex]);
        if (column != null && column.IsUnbound) SetRowCellValue(e.RowIndex, column, e.Value);
    }

    internal void OnCellValueChanged(DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0) return;
        var column = GetColumn(GridControl.Columns[e.ColumnIndex]);
        if (column == null || column.IsUnbound) return;
        CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, column, GridControl.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
    }

    internal void OnCellDirty()
    {
        var grid = GridControl;
        if (grid.CurrentCell == null || !grid.IsCurrentCellDirty) return;
        var column = GetColumn(grid.CurrentCell.OwningColumn);
        CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(grid.CurrentCell.RowIndex, column, grid.CurrentCell.EditedFormattedValue));
    }

    internal void OnCellValidating(DataGridViewCellValidatingEventArgs e)
    {
        if (ValidatingEditor == null || !GridControl.IsCurrentCellInEditMode) return;
        var args = new BaseContainerValidateEditorEventArgs(e.FormattedValue);
        ValidatingEditor(this, args);
        if (!args.Valid)
        {
            e.Cancel = true;
            GridControl.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = args.ErrorText ?? string.Empty;
        }
    }

    internal void OnRowValidating(DataGridViewCellCancelEventArgs e)
    {
        if (BeforeLeaveRow != null && e.RowIndex >= 0)
        {
            var leave = new RowAllowEventArgs(e.RowIndex, true);
            BeforeLeaveRow(this, leave);
            if (!leave.Allow) { e.Cancel = true; return; }
        }
        if (ValidateRow == null || e.RowIndex < 0 || e.RowIndex >= GridControl.Rows.Count || !GridControl.IsCurrentRowDirty) return;
        var row = GetRow(e.RowIndex);
        var args = new ValidateRowEventArgs(e.RowIndex, row);
        ValidateRow(this, args);
        if (args.Valid) return;
        var invalid = new InvalidRowExceptionEventArgs(e.RowIndex, row, args.ErrorText, null);
        InvalidRowException?.Invoke(this, invalid);
        if (invalid.ExceptionMode == ExceptionMode.Ignore) return;
        if (invalid.ExceptionMode == ExceptionMode.DisplayError) GridControl.Rows[e.RowIndex].ErrorText = invalid.ErrorText ?? string.Empty;
        e.Cancel = invalid.ExceptionMode != ExceptionMode.NoAction || true;
    }

    internal void OnRowValidated(DataGridViewCellEventArgs e)
    {
        if (e.RowIndex >= 0 && e.RowIndex < GridControl.Rows.Count) RowUpdated?.Invoke(this, new RowObjectEventArgs(e.RowIndex, GetRow(e.RowIndex)));
    }

    internal void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
    {
        var column = GetColumn(GridControl.Columns[e.ColumnIndex]);
        if (column != null && (!column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly)) { e.Cancel = true; return; }
        var args = new CancelEventArgs();
        ShowingEditor?.Invoke(this, args);
        e.Cancel = args.Cancel;
        if (!e.Cancel) ShownEditor?.Invoke(this, EventArgs.Empty);
    }

    internal void OnCellEndEdit() => HiddenEditor?.Invoke(this, EventArgs.Empty);

    internal void OnDataSourceChanged()
    {
        unboundValues.Clear();
        ApplySort();
        DataSourceChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Compares rows of a column sorted with ColumnSortMode.Custom; null when no handler decided.</summary>
    internal int? CompareCustom(GridColumn column, object v1, object v2, int i1, int i2)
    {
        if (CustomColumnSort == null) return null;
        var e = new CustomColumnSortEventArgs(column, v1, v2, i1, i2, column.SortOrder);
        CustomColumnSort(this, e);
        return e.Handled ? e.Result : (int?)null;
    }

    // ---------------------------------------------------------------- layout persistence

    public override void SaveLayoutToStream(Stream stream)
    {
        // This XML keeps only the name, field, visible index, width and sort of each column, so it
        // cannot read or write XtraGrid's own layout files.
        var doc = new XElement("layout", Columns.Select(c => new XElement("column",
            new XAttribute("name", c.Name ?? string.Empty), new XAttribute("field", c.FieldName),
            new XAttribute("visibleIndex", c.VisibleIndex), new XAttribute("width", c.Width),
            new XAttribute("sort", (int)c.SortOrder))));
        doc.Save(stream);
    }

    public override void RestoreLayoutFromStream(Stream stream)
    {
        var doc = XElement.Load(stream);
        BeginUpdate();
        try
        {
            foreach (var e in doc.Elements("column"))
            {
                var c = Columns.ColumnByName((string)e.Attribute("name")) ?? Columns.ColumnByFieldName((string)e.Attribute("field"));
                if (c == null) continue;
                c.VisibleIndex = (int)e.Attribute("visibleIndex");
                c.Width = (int)e.Attribute("width");
                c.SortOrder = (ColumnSortOrder)(int)e.Attribute("sort");
            }
        }
        finally { EndUpdate(); }
    }

    internal void BestFitColumn(GridColumn column)
    {
        var dgc = GetGridViewColumn(column);
        if (dgc == null) return;
        GridControl.AutoResizeColumn(dgc.Index, DataGridViewAutoSizeColumnMode.AllCells);
        column.Width = dgc.Width;
    }

    /// <summary>Whether a navigator button may act now.</summary>
    protected virtual bool IsNavigatorActionEnabled(NavigatorButtonType type) => type switch
    {
        NavigatorButtonType.First or NavigatorButtonType.Prev or NavigatorButtonType.PrevPage => FocusedRowHandle > 0,
        NavigatorButtonType.Last or NavigatorButtonType.Next or NavigatorButtonType.NextPage => FocusedRowHandle < DataRowCount - 1,
        NavigatorButtonType.Append => OptionsBehavior.Editable && Binding?.AllowNew == true,
        NavigatorButtonType.Remove => OptionsBehavior.Editable && DataRowCount > 0,
        _ => OptionsBehavior.Editable,
    };

    internal bool NavigatorActionEnabled(NavigatorButtonType type) => IsNavigatorActionEnabled(type);

    /// <summary>Does what a navigator button asks.</summary>
    protected virtual void DoNavigatorAction(NavigatorButtonType type)
    {
        switch (type)
        {
            case NavigatorButtonType.First: MoveFirst(); break;
            case NavigatorButtonType.Prev: MovePrev(); break;
            case NavigatorButtonType.Next: MoveNext(); break;
            case NavigatorButtonType.Last: MoveLast(); break;
            // A page here is a fixed ten rows, while XtraGrid moves by the number of rows that fit
            // in the view.
            case NavigatorButtonType.PrevPage: MoveBy(-10); break;
            case NavigatorButtonType.NextPage: MoveBy(10); break;
            case NavigatorButtonType.Append: AddNewRow(); break;
            case NavigatorButtonType.Remove: DeleteRow(FocusedRowHandle); break;
            case NavigatorButtonType.Edit: ShowEditor(); break;
            case NavigatorButtonType.EndEdit: UpdateCurrentRow(); break;
            case NavigatorButtonType.CancelEdit: CancelUpdateCurrentRow(); break;
        }
    }

    internal void NavigatorAction(NavigatorButtonType type) => DoNavigatorAction(type);
}

/// <summary>The filter of a view as a list of column filters.</summary>
public class ViewFilter
{
    private readonly ColumnView view;

    internal ViewFilter(ColumnView view) { this.view = view; }

    public void Add(GridColumn column, ColumnFilterInfo filter) => column.FilterInfo = filter;

    public void Clear() => view.ClearColumnsFilter();

    public bool IsEmpty => string.IsNullOrEmpty(view.ActiveFilterString) && view.Columns.All(c => string.IsNullOrEmpty(c.FilterInfo.FilterString));
}
