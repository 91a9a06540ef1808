// Stand-in written for this project for DevExpress (DevExpress.XtraGrid): the grid control, a
// DataGridView whose main view decides its columns and raises the view events, with its summaries,
// format conditions, levels and embedded navigator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid;

public enum FormatConditionEnum { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }

public enum ColumnSortMode { Default, Value, DisplayText, Custom }

/// <summary>
/// A grid control: a DataGridView bound (through a BindingSource) to DataSource. Its MainView
/// decides the columns and raises the view events while the DataGridView paints and edits.
/// Row handles are row positions as shown.
/// </summary>
public class GridControl : XtraEditors.Container.EditorContainer, INavigatableControl
{
    public const int InvalidRowHandle = int.MinValue;
    public const int NewItemRowHandle = int.MinValue + 1;
    public const int AutoFilterRowHandle = int.MinValue + 2;

    private BaseView mainView;
    private object dataSource;
    private string dataMember = string.Empty;
    private ControlNavigator embeddedNavigator;
    private bool useEmbeddedNavigator;
    private InfoCollection availableViews;

    public GridControl()
    {
        AutoGenerateColumns = false;
        VirtualMode = true;
        AllowUserToAddRows = false;
        AllowUserToDeleteRows = false;
        RowHeadersWidth = 24;
        BackgroundColor = SystemColors.Window;
        Binding.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.Reset) (mainView as ColumnView)?.OnDataSourceChanged(); };
        ViewCollection = new ViewRepositoryCollection(this);
    }

    internal BindingSource Binding { get; } = new BindingSource();

    public ViewRepositoryCollection ViewCollection { get; }

    /// <summary>All views of the control.</summary>
    public IEnumerable<BaseView> Views => ViewCollection.Cast<BaseView>();

    /// <summary>
    /// Levels added here are kept, but nothing in the control reads them, so no detail view is
    /// shown for any relation; DevExpress shows the level's view under an expanded master row.
    /// </summary>
    public GridLevelNode LevelTree { get; } = new GridLevelNode();

    /// <summary>Set while the default main view is made, so that its constructor, which asks the grid for
    /// its main view, does not make another one.</summary>
    private bool creatingDefaultView;

    public BaseView MainView
    {
        get
        {
            if (creatingDefaultView) return null; // The default view's constructor asks whether it is the main view
            if (mainView == null && !DesignMode)
            {
                creatingDefaultView = true;
                mainView = CreateDefaultView();
                creatingDefaultView = false;
                mainView.GridControl = this;
            }
            return mainView;
        }
        set
        {
            mainView = value;
            if (value != null)
            {
                if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                value.GridControl = this;
            }
        }
    }

    public BaseView DefaultView => MainView;

    /// <summary>
    /// The getter always returns the main view and the setter ignores its value; in DevExpress,
    /// setting it moves focus to the given view, such as a detail view.
    /// </summary>
    public BaseView FocusedView { get => MainView; set { } }

    public new object DataSource
    {
        get => dataSource;
        set
        {
            dataSource = value;
            Rebind();
        }
    }

    public new string DataMember
    {
        get => dataMember;
        set
        {
            dataMember = value ?? string.Empty;
            Rebind();
        }
    }

    private void Rebind()
    {
        EndEdit();
        Binding.DataMember = string.Empty;
        Binding.DataSource = dataSource;
        if (!string.IsNullOrEmpty(dataMember) && dataSource != null) Binding.DataMember = dataMember;
        base.DataSource = dataSource == null ? null : Binding;
        (MainView as ColumnView)?.SyncColumns();
        (MainView as ColumnView)?.OnDataSourceChanged();
    }

    /// <summary>Reads the data source anew, as after its rows changed.</summary>
    public void RefreshDataSource()
    {
        Binding.ResetBindings(false);
        Invalidate();
    }

    public void BeginUpdate() => mainView?.BeginUpdate();

    public void EndUpdate() => mainView?.EndUpdate();

    public void BeginInit() => mainView?.BeginUpdate();

    public void EndInit()
    {
        mainView?.EndUpdate();
        (mainView as ColumnView)?.SyncColumns();
    }

    // ---------------------------------------------------------------- views

    protected virtual BaseView CreateDefaultView() => CreateView("GridView");

    protected virtual void RegisterAvailableViewsCore(InfoCollection collection)
    {
        collection.Add(new GridInfoRegistrator());
    }

    private InfoCollection AvailableViews
    {
        get
        {
            if (availableViews == null)
            {
                availableViews = new InfoCollection();
                RegisterAvailableViewsCore(availableViews);
            }
            return availableViews;
        }
    }

    /// <summary>Makes a view of a registered kind; an unknown kind gives a grid view.</summary>
    public BaseView CreateView(string name) => AvailableViews[name]?.CreateView(this) ?? new GridView(this);

    /// <summary>
    /// Any point in the client area gives the main view, and any other point gives null; DevExpress
    /// returns the view under the point, which may be a detail view.
    /// </summary>
    public BaseView GetViewAt(Point pt) => ClientRectangle.Contains(pt) ? MainView : null;

    // ---------------------------------------------------------------- embedded navigator

    public bool UseEmbeddedNavigator
    {
        get => useEmbeddedNavigator;
        set
        {
            useEmbeddedNavigator = value;
            if (value && EmbeddedNavigator.Parent == null) Controls.Add(EmbeddedNavigator);
            EmbeddedNavigator.Visible = value;
        }
    }

    public ControlNavigator EmbeddedNavigator
    {
        get
        {
            if (embeddedNavigator == null)
            {
                embeddedNavigator = CreateEmbeddedNavigator();
                embeddedNavigator.NavigatableControl = this;
                embeddedNavigator.Dock = DockStyle.Bottom;
                embeddedNavigator.Visible = useEmbeddedNavigator;
                embeddedNavigator.SizeChanged += OnEmbeddedNavigator_SizeChanged;
            }
            return embeddedNavigator;
        }
    }

    protected virtual ControlNavigator CreateEmbeddedNavigator() => new GridControlNavigator(this);

    protected virtual void OnEmbeddedNavigator_SizeChanged(object sender, EventArgs e) { }

    int INavigatableControl.RecordCount => (MainView as ColumnView)?.DataRowCount ?? 0;

    int INavigatableControl.Position => Math.Max(0, (MainView as ColumnView)?.FocusedRowHandle ?? 0);

    bool INavigatableControl.IsActionEnabled(NavigatorButtonType type) => (MainView as ColumnView)?.NavigatorActionEnabled(type) ?? false;

    void INavigatableControl.DoAction(NavigatorButtonType type) => (MainView as ColumnView)?.NavigatorAction(type);

    // ---------------------------------------------------------------- printing

    public bool IsPrintingAvailable => true;

    /// <summary>Builds the print-out of the main view; nothing here renders it.</summary>
    public void ShowPrintPreview() => (MainView as GridView)?.CreatePrintInfo().PrintRows();

    /// <summary>
    /// Sends nothing to a printer: it only builds the print-out, as ShowPrintPreview does, whereas
    /// DevExpress prints the grid.
    /// </summary>
    public void Print() => ShowPrintPreview();

    /// <summary>
    /// Writes comma-separated text rather than an Excel workbook, whatever the file's extension,
    /// and ExportToXls below does the same; DevExpress writes a real XLSX or XLS file.
    /// </summary>
    public void ExportToXlsx(string path) => ExportToCsv(path);

    public void ExportToXls(string path) => ExportToCsv(path);

    /// <summary>Writes the shown cells as comma-separated text.</summary>
    public void ExportToCsv(string path)
    {
        if (MainView is not ColumnView view) return;
        var columns = view.VisibleColumns.ToList();
        using var w = new System.IO.StreamWriter(path);
        w.WriteLine(string.Join(",", columns.Select(c => Quote(c.Caption))));
        for (int r = 0; r < view.DataRowCount; r++)
            w.WriteLine(string.Join(",", columns.Select(c => Quote(view.GetRowCellDisplayText(r, c)))));
    }

    private static string Quote(string s) => "\"" + (s ?? string.Empty).Replace("\"", "\"\"") + "\"";

    // ---------------------------------------------------------------- DataGridView events to the view

    private ColumnView View => MainView as ColumnView;

    protected override void OnCurrentCellChanged(EventArgs e) { base.OnCurrentCellChanged(e); View?.OnCurrentCellChanged(); embeddedNavigator?.RefreshButtons(); }

    protected override void OnSelectionChanged(EventArgs e) { base.OnSelectionChanged(e); View?.OnSelectionChanged(); }

    protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e) { base.OnCellValueNeeded(e); View?.OnCellValueNeeded(e); }

    protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e) { base.OnCellValuePushed(e); View?.OnCellValuePushed(e); }

    protected override void OnCellValueChanged(DataGridViewCellEventArgs e) { base.OnCellValueChanged(e); View?.OnCellValueChanged(e); }

    protected override void OnCurrentCellDirtyStateChanged(EventArgs e) { base.OnCurrentCellDirtyStateChanged(e); View?.OnCellDirty(); }

    protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e) { base.OnCellValidating(e); View?.OnCellValidating(e); }

    protected override void OnRowValidating(DataGridViewCellCancelEventArgs e) { base.OnRowValidating(e); View?.OnRowValidating(e); }

    protected override void OnRowValidated(DataGridViewCellEventArgs e) { base.OnRowValidated(e); View?.OnRowValidated(e); }

    protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e) { base.OnCellBeginEdit(e); View?.OnCellBeginEdit(e); }

    protected override void OnCellEndEdit(DataGridViewCellEventArgs e) { base.OnCellEndEdit(e); View?.OnCellEndEdit(); }

    protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) { base.OnCellFormatting(e); (MainView as GridView)?.OnCellFormatting(e); }

    protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e) { base.OnCellPainting(e); (MainView as GridView)?.OnCellPainting(e); }

    protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
    {
        base.OnRowsAdded(e);
        if (MainView is GridView g) for (int i = 0; i < e.RowCount; i++) g.OnRowAdded(e.RowIndex + i);
    }

    protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e) { base.OnColumnWidthChanged(e); (MainView as GridView)?.OnColumnWidthChanged(e.Column); }

    protected override void OnDefaultValuesNeeded(DataGridViewRowEventArgs e) { base.OnDefaultValuesNeeded(e); (MainView as GridView)?.OnDefaultValuesNeeded(e.Row.Index); }

    protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
    {
        base.OnColumnHeaderMouseClick(e);
        if (e.Button == MouseButtons.Left) (MainView as GridView)?.OnColumnHeaderClick(Columns[e.ColumnIndex]);
    }

    protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
    {
        e.ThrowException = false;
        base.OnDataError(false, e);
    }

    protected override void OnClick(EventArgs e) { base.OnClick(e); MainView?.RaiseClick(e); }

    protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); MainView?.RaiseDoubleClick(e); }

    protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); MainView?.RaiseMouseDown(e); }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        MainView?.RaiseMouseUp(e);
        if (e.Button == MouseButtons.Right) (MainView as GridView)?.OnRightClick(e.Location);
    }

    protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); MainView?.RaiseMouseMove(e); }

    protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); MainView?.RaiseKeyDown(e); }

    protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); MainView?.RaiseKeyUp(e); }

    protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); MainView?.RaiseKeyPress(e); }

    protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); MainView?.RaiseGotFocus(e); }

    protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); MainView?.RaiseLostFocus(e); }
}

/// <summary>The views a grid control holds.</summary>
public class ViewRepositoryCollection : CollectionBase
{
    private readonly GridControl grid;

    internal ViewRepositoryCollection(GridControl grid) { this.grid = grid; }

    public BaseView this[int index] => (BaseView)List[index];

    public int Add(BaseView view)
    {
        if (view.GridControl == null) view.GridControl = grid;
        return List.Add(view);
    }

    public void AddRange(BaseView[] views)
    {
        foreach (var v in views) if (!List.Contains(v)) Add(v);
    }

    public bool Contains(BaseView view) => List.Contains(view);

    public void Remove(BaseView view) => List.Remove(view);
}

/// <summary>A level of master-detail views: the view shown for a relation.</summary>
public class GridLevelNode
{
    public GridLevelNode() { }

    public GridLevelNode(string relationName, BaseView levelTemplate)
    {
        RelationName = relationName;
        LevelTemplate = levelTemplate;
    }

    public string RelationName { get; set; }

    public BaseView LevelTemplate { get; set; }

    public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
}

/// <summary>The detail levels under a level.</summary>
public class GridLevelNodeCollection : CollectionBase
{
    public GridLevelNode this[int index] => (GridLevelNode)List[index];

    public GridLevelNode this[string relationName] => InnerList.Cast<GridLevelNode>().FirstOrDefault(n => n.RelationName == relationName);

    public int Add(GridLevelNode node) => List.Add(node);

    public GridLevelNode Add(string relationName, BaseView view)
    {
        var n = new GridLevelNode(relationName, view);
        List.Add(n);
        return n;
    }

    public void AddRange(GridLevelNode[] nodes)
    {
        foreach (var n in nodes) List.Add(n);
    }
}

/// <summary>A summary: the kind, the field and its format; the view puts the computed value in it.</summary>
public class GridSummaryItem
{
    public GridSummaryItem() { }

    public GridSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat)
    {
        SummaryType = summaryType;
        FieldName = fieldName;
        DisplayFormat = displayFormat;
    }

    public SummaryItemType SummaryType { get; set; } = SummaryItemType.None;

    public string FieldName { get; set; } = string.Empty;

    public string DisplayFormat { get; set; } = string.Empty;

    public object Tag { get; set; }

    public object SummaryValue { get; private set; }

    public string GetDisplayText(object value, bool isExporting) => string.IsNullOrEmpty(DisplayFormat) ? Convert.ToString(value) : string.Format(DisplayFormat, value);

    internal void SetValue(object value) => SummaryValue = value;
}

/// <summary>A column's total summary.</summary>
public class GridColumnSummaryItem : GridSummaryItem
{
    public GridColumnSummaryItem() { }

    public GridColumnSummaryItem(SummaryItemType summaryType) : this(summaryType, string.Empty, string.Empty) { }

    public GridColumnSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat) : base(summaryType, fieldName, displayFormat) { }

    public GridColumnSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat, object tag) : base(summaryType, fieldName, displayFormat)
    {
        Tag = tag;
    }

    public GridColumn Column { get; internal set; }

    public string SummaryText => SummaryValue == null ? string.Empty : GetDisplayText(SummaryValue, false);
}

/// <summary>The total summaries of a column.</summary>
public class GridColumnSummaryItemCollection : CollectionBase
{
    public GridSummaryItem this[int index] => (GridSummaryItem)List[index];

    public int Add(GridSummaryItem item) => List.Add(item);

    public GridColumnSummaryItem Add(SummaryItemType type, string fieldName, string displayFormat)
    {
        var i = new GridColumnSummaryItem(type, fieldName, displayFormat);
        List.Add(i);
        return i;
    }

    public void AddRange(GridSummaryItem[] items)
    {
        foreach (var i in items) List.Add(i);
    }
}

/// <summary>The group summaries of a view.</summary>
public class GridGroupSummaryItemCollection : CollectionBase
{
    public GridSummaryItem this[int index] => (GridSummaryItem)List[index];

    public int Add(GridSummaryItem item) => List.Add(item);

    public void AddRange(GridSummaryItem[] items)
    {
        foreach (var i in items) List.Add(i);
    }
}

/// <summary>An appearance applied to the cells (or rows) whose value meets a condition.</summary>
public class StyleFormatCondition
{
    public StyleFormatCondition() { }

    public StyleFormatCondition(FormatConditionEnum condition, GridColumn column, object tag, object value1)
    {
        Condition = condition;
        Column = column;
        Tag = tag;
        Value1 = value1;
    }

    public StyleFormatCondition(FormatConditionEnum condition, GridColumn column, object tag, object value1, object value2, bool applyToRow)
        : this(condition, column, tag, value1)
    {
        Value2 = value2;
        ApplyToRow = applyToRow;
    }

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public FormatConditionEnum Condition { get; set; }

    public GridColumn Column { get; set; }

    public object Value1 { get; set; }

    public object Value2 { get; set; }

    public string Expression { get; set; }

    public bool ApplyToRow { get; set; }

    public bool Enabled { get; set; } = true;

    public object Tag { get; set; }

    /// <summary>Whether a cell value meets the condition; an expression condition is not evaluated.</summary>
    public bool Matches(object value)
    {
        if (!Enabled) return false;
        int Cmp(object other)
        {
            if (value == null || other == null) return Equals(value, other) ? 0 : -2;
            try { return Comparer.Default.Compare(Convert.ChangeType(value, other.GetType()), other); }
            catch { return string.CompareOrdinal(Convert.ToString(value), Convert.ToString(other)); }
        }
        return Condition switch
        {
            FormatConditionEnum.Equal => Cmp(Value1) == 0,
            FormatConditionEnum.NotEqual => Cmp(Value1) != 0,
            FormatConditionEnum.Greater => Cmp(Value1) > 0,
            FormatConditionEnum.GreaterOrEqual => Cmp(Value1) >= 0,
            FormatConditionEnum.Less => Cmp(Value1) == -1,
            FormatConditionEnum.LessOrEqual => Cmp(Value1) is -1 or 0,
            FormatConditionEnum.Between => Cmp(Value1) >= 0 && Cmp(Value2) is -1 or 0,
            FormatConditionEnum.NotBetween => !(Cmp(Value1) >= 0 && Cmp(Value2) is -1 or 0),
            _ => false,
        };
    }
}

/// <summary>The format conditions of a view.</summary>
public class StyleFormatConditionCollection : CollectionBase
{
    public StyleFormatCondition this[int index] => (StyleFormatCondition)List[index];

    public int Add(StyleFormatCondition condition) => List.Add(condition);

    public void AddRange(StyleFormatCondition[] conditions)
    {
        foreach (var c in conditions) List.Add(c);
    }
}

/// <summary>The navigator a grid control embeds below its rows.</summary>
public class GridControlNavigator : ControlNavigator
{
    public GridControlNavigator(GridControl grid)
    {
        Grid = grid;
        NavigatableControl = grid;
    }

    public GridControl Grid { get; }
}
