// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Columns): grid columns and
// their settings; a view shows each visible column as a DataGridView column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns;

public enum ColumnFilterType { None, Value, Custom, AutoFilter }

public enum FixedStyle { None, Left, Right }

/// <summary>
/// A column of a view: the field it shows, its caption, place and width, its editor settings and
/// its display format. A change tells the view to lay its columns out again.
/// </summary>
public class GridColumn : Component
{
    private string fieldName = string.Empty, caption, name = string.Empty;
    private bool visible;
    private int visibleIndex = -1, width = 75, minWidth = 20, maxWidth;
    private ColumnSortOrder sortOrder;
    private RepositoryItem columnEdit;
    private ColumnFilterInfo filterInfo = ColumnFilterInfo.Empty;

    public GridColumn()
    {
        DisplayFormat = new FormatInfo();
        AppearanceCell.Changed += (s, e) => Changed();
        SummaryItem = new GridColumnSummaryItem { Column = this };
    }

    internal ColumnView OwnerView { get; set; }

    public ColumnView View => OwnerView;

    public string Name { get => name; set => name = value ?? string.Empty; }

    public string FieldName { get => fieldName; set { fieldName = value ?? string.Empty; Changed(); } }

    public string Caption { get => caption ?? fieldName; set { caption = value; Changed(); } }

    public string CustomizationCaption { get; set; }

    public bool Visible
    {
        get => visible;
        set
        {
            if (visible == value) return;
            visible = value;
            if (value && visibleIndex < 0) visibleIndex = OwnerView?.VisibleColumns.Count ?? 0;
            if (!value) visibleIndex = -1;
            Changed();
        }
    }

    public int VisibleIndex
    {
        get => visibleIndex;
        set
        {
            // Other columns keep their indexes, so two columns can share one; XtraGrid instead
            // moves the other columns aside to make room.
            visibleIndex = value;
            visible = value >= 0;
            Changed();
        }
    }

    public int Width { get => width; set { width = Math.Max(value, minWidth); Changed(); } }

    public int MinWidth { get => minWidth; set { minWidth = value; Changed(); } }

    public int MaxWidth { get => maxWidth; set { maxWidth = value; Changed(); } }

    /// <summary>The width the column shows with.</summary>
    public int VisibleWidth { get; set; }

    /// <summary>
    /// Setting the index is ignored here, while in XtraGrid it moves the column to that place in
    /// the view's Columns.
    /// </summary>
    public int AbsoluteIndex { get => OwnerView?.Columns.IndexOf(this) ?? -1; set { } }

    public int ColumnHandle => AbsoluteIndex;

    public RepositoryItem ColumnEdit { get => columnEdit; set { columnEdit = value; Changed(); } }

    /// <summary>The editor settings the column edits with: its own, else plain text.</summary>
    public RepositoryItem RealColumnEdit => columnEdit ?? (realEdit ??= new RepositoryItemTextEdit());
    private RepositoryItem realEdit;

    public FormatInfo DisplayFormat { get; }

    public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

    public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();

    public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

    public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

    public ColumnSortOrder SortOrder
    {
        get => sortOrder;
        set
        {
            sortOrder = value;
            OwnerView?.OnColumnSortChanged(this);
        }
    }

    /// <summary>
    /// Setting SortIndex alone neither sorts nor clears a sort here, while in XtraGrid -1 clears
    /// the column's sort and other values reorder the sorts; only SortOrder's setter sorts the view
    /// again.
    /// </summary>
    public int SortIndex { get; set; } = -1;

    public ColumnSortMode SortMode { get; set; }

    /// <summary>
    /// The view never reads this value, so rows stay ungrouped here, unlike XtraGrid, which groups
    /// by every column with a GroupIndex of zero or more.
    /// </summary>
    public int GroupIndex { get; set; } = -1;

    public FixedStyle Fixed { get; set; }

    public UnboundColumnType UnboundType { get; set; }

    public string UnboundExpression { get; set; }

    public bool ReadOnly => OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;

    public ShowButtonModeEnum ShowButtonMode { get; set; }

    public string ToolTip { get; set; }

    public object Tag { get; set; }

    public int ImageIndex { get; set; } = -1;

    public StringAlignment ImageAlignment { get; set; }

    public GridColumnImageOptions ImageOptions { get; } = new GridColumnImageOptions();

    public GridColumnSummaryItem SummaryItem { get; }

    public GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();

    public ColumnFilterInfo FilterInfo
    {
        get => filterInfo;
        set
        {
            filterInfo = value ?? ColumnFilterInfo.Empty;
            OwnerView?.ApplyColumnFilters();
        }
    }

    public void ClearFilter() => FilterInfo = ColumnFilterInfo.Empty;

    public void BestFit() => OwnerView?.BestFitColumn(this);

    internal bool IsUnbound => UnboundType != UnboundColumnType.Bound;

    /// <summary>The type of the column's values: the unbound type, else the field's type in the data.</summary>
    public Type ColumnType
    {
        get
        {
            switch (UnboundType)
            {
                case UnboundColumnType.Integer: return typeof(int);
                case UnboundColumnType.Decimal: return typeof(decimal);
                case UnboundColumnType.DateTime: return typeof(DateTime);
                case UnboundColumnType.String: return typeof(string);
                case UnboundColumnType.Boolean: return typeof(bool);
                case UnboundColumnType.Object: return typeof(object);
            }
            var grid = OwnerView?.GridControl;
            var props = grid == null ? null : ListBindingHelper.GetListItemProperties(grid.DataSource, grid.DataMember, null);
            return props?[FieldName]?.PropertyType ?? typeof(object);
        }
    }

    private void Changed() => OwnerView?.OnColumnChanged(this);

    public override string ToString() => Caption;
}

/// <summary>The image of a column header.</summary>
public class GridColumnImageOptions
{
    public StringAlignment Alignment { get; set; }

    public Image Image { get; set; }

    public int ImageIndex { get; set; } = -1;
}

/// <summary>What the user may do with a column.</summary>
public class OptionsColumn
{
    public bool AllowEdit { get; set; } = true;
    public bool ReadOnly { get; set; }
    public bool AllowFocus { get; set; } = true;
    public DevExpress.Utils.DefaultBoolean AllowGroup { get; set; }
    public DevExpress.Utils.DefaultBoolean AllowSort { get; set; }
    public bool AllowMove { get; set; } = true;
    public bool AllowSize { get; set; } = true;
    public bool AllowShowHide { get; set; } = true;
    public DevExpress.Utils.DefaultBoolean AllowMerge { get; set; }
    public bool AllowIncrementalSearch { get; set; } = true;
    public bool FixedWidth { get; set; }
    public bool ShowCaption { get; set; } = true;
    public bool ShowInCustomizationForm { get; set; } = true;
    public bool TabStop { get; set; } = true;
}

/// <summary>How a column may be filtered.</summary>
public class OptionsColumnFilter
{
    public bool AllowFilter { get; set; } = true;
    public bool AllowAutoFilter { get; set; } = true;
    public bool ImmediateUpdateAutoFilter { get; set; } = true;
    public bool AllowFilterModeChanging { get; set; } = true;
}

/// <summary>
/// The columns of a view. The view builds its columns through CreateColumn, which a derived
/// collection may replace.
/// </summary>
public class GridColumnCollection : CollectionBase, IEnumerable<GridColumn>
{
    public GridColumnCollection(ColumnView view) { View = view; }

    public ColumnView View { get; }

    public GridColumn this[int index] => (GridColumn)List[index];

    public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);

    protected virtual GridColumn CreateColumn() => new GridColumn();

    public GridColumn Add() => AddCore(CreateColumn());

    public void Add(GridColumn column) => AddCore(column);

    public GridColumn AddField(string fieldName)
    {
        var c = CreateColumn();
        c.FieldName = fieldName;
        return AddCore(c);
    }

    public GridColumn AddVisible(string fieldName, string caption = null)
    {
        var c = AddField(fieldName);
        if (caption != null) c.Caption = caption;
        c.Visible = true;
        return c;
    }

    public void AddRange(GridColumn[] columns)
    {
        View?.BeginUpdate();
        try { foreach (var c in columns) AddCore(c); }
        finally { View?.EndUpdate(); }
    }

    private GridColumn AddCore(GridColumn column)
    {
        column.OwnerView = View;
        List.Add(column);
        return column;
    }

    public void Remove(GridColumn column) => List.Remove(column);

    public int IndexOf(GridColumn column) => List.IndexOf(column);

    public bool Contains(GridColumn column) => List.Contains(column);

    public GridColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);

    public GridColumn ColumnByName(string name) => this.FirstOrDefault(c => c.Name == name);

    protected override void OnInsertComplete(int index, object value) => View?.OnColumnsChanged();

    protected override void OnRemoveComplete(int index, object value)
    {
        ((GridColumn)value).OwnerView = null;
        View?.OnColumnsChanged();
    }

    protected override void OnClearComplete() => View?.OnColumnsChanged();

    public new IEnumerator<GridColumn> GetEnumerator() => InnerList.Cast<GridColumn>().GetEnumerator();
}

/// <summary>A filter on one column: a filter string on the view's data.</summary>
public class ColumnFilterInfo
{
    public static readonly ColumnFilterInfo Empty = new ColumnFilterInfo();

    public ColumnFilterInfo() { }

    public ColumnFilterInfo(string filterString) : this(ColumnFilterType.Custom, null, filterString, filterString) { }

    public ColumnFilterInfo(string filterString, string displayText) : this(ColumnFilterType.Custom, null, filterString, displayText) { }

    public ColumnFilterInfo(ColumnFilterType type, object value, string filterString, string displayText)
    {
        Type = type;
        Value = value;
        FilterString = filterString;
        DisplayText = displayText;
    }

    public ColumnFilterType Type { get; }

    public object Value { get; }

    public string FilterString { get; } = string.Empty;

    public string DisplayText { get; } = string.Empty;
}

/// <summary>A sort of a view on a column.</summary>
public class GridColumnSortInfo
{
    public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
    {
        Column = column;
        SortOrder = sortOrder;
    }

    public GridColumn Column { get; }

    public ColumnSortOrder SortOrder { get; }
}

/// <summary>The sorts of a view, first sort first; a change sorts the view anew.</summary>
public class GridColumnSortInfoCollection : CollectionBase
{
    private readonly ColumnView view;

    public GridColumnSortInfoCollection(ColumnView view) { this.view = view; }

    public GridColumnSortInfo this[int index] => (GridColumnSortInfo)List[index];

    public void Add(GridColumnSortInfo info) => AddRange(new[] { info });

    public void Add(GridColumn column, ColumnSortOrder order) => Add(new GridColumnSortInfo(column, order));

    public void AddRange(GridColumnSortInfo[] infos)
    {
        foreach (var i in infos) InnerList.Add(i);
        view.ApplySort();
    }

    public void ClearAndAddRange(GridColumnSortInfo[] infos)
    {
        InnerList.Clear();
        AddRange(infos);
    }

    public void ClearSorting()
    {
        InnerList.Clear();
        view.ApplySort();
    }
}

/// <summary>A fixed list of columns, such as the visible ones in order.</summary>
public class GridColumnReadOnlyCollection : System.Collections.ObjectModel.ReadOnlyCollection<GridColumn>
{
    public GridColumnReadOnlyCollection(IList<GridColumn> columns) : base(columns) { }

    public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
}
