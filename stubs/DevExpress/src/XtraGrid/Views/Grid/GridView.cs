// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Grid): the table view
// of a grid control, shown by its DataGridView.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Printing;

namespace DevExpress.XtraGrid.Views.Grid;

/// <summary>The options of a grid view's look.</summary>
public class GridOptionsView : ColumnViewOptionsView
{
}

/// <summary>The appearances of the parts of a grid view.</summary>
public class GridViewAppearances
{
    public AppearanceObject Row { get; } = new AppearanceObject();
    public AppearanceObject EvenRow { get; } = new AppearanceObject();
    public AppearanceObject OddRow { get; } = new AppearanceObject();
    public AppearanceObject FocusedRow { get; } = new AppearanceObject();
    public AppearanceObject FocusedCell { get; } = new AppearanceObject();
    public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
    public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
    public AppearanceObject FooterPanel { get; } = new AppearanceObject();
    public AppearanceObject GroupRow { get; } = new AppearanceObject();
    public AppearanceObject GroupPanel { get; } = new AppearanceObject();
    public AppearanceObject HorzLine { get; } = new AppearanceObject();
    public AppearanceObject VertLine { get; } = new AppearanceObject();
    public AppearanceObject RowSeparator { get; } = new AppearanceObject();
    public AppearanceObject Empty { get; } = new AppearanceObject();
    public AppearanceObject Preview { get; } = new AppearanceObject();
    public AppearanceObject ViewCaption { get; } = new AppearanceObject();
}

/// <summary>The state of a row resize in progress.</summary>
public class GridPainter
{
    public object ReSizingObject { get; internal set; } = -1;

    public int CurrentSizerPos { get; internal set; }
}

/// <summary>
/// A table view. Custom-draw and style events are raised while the DataGridView paints and
/// formats its cells; a handler that draws a cell itself sets Handled.
/// </summary>
public class GridView : ColumnView
{
    private GridViewInfo viewInfo;

    public GridView() : this(null) { }

    public GridView(GridControl grid) : base(grid)
    {
        Appearance.Row.Changed += (s, e) => ApplyAppearance();
        Appearance.EvenRow.Changed += (s, e) => ApplyAppearance();
        Appearance.OddRow.Changed += (s, e) => ApplyAppearance();
        Appearance.SelectedRow.Changed += (s, e) => ApplyAppearance();
        Appearance.FocusedRow.Changed += (s, e) => ApplyAppearance();
        Appearance.HeaderPanel.Changed += (s, e) => ApplyAppearance();
    }

    protected override string ViewName => "GridView";

    public new GridOptionsView OptionsView => (GridOptionsView)base.OptionsView;

    public GridViewAppearances Appearance { get; } = new GridViewAppearances();

    /// <summary>
    /// Returns the very object Appearance holds, so it shows only what was set there, and writing
    /// to it changes Appearance; in DevExpress, PaintAppearance is a separate set that merges
    /// Appearance with the skin's defaults, and painting uses that set.
    /// </summary>
    public GridViewAppearances PaintAppearance => Appearance;

    public GridPainter Painter { get; } = new GridPainter();

    /// <summary>The layout information, made by the view kind's registrator.</summary>
    public GridViewInfo ViewInfo => viewInfo ??= new GridViewInfo(this);

    public event RowCellCustomDrawEventHandler CustomDrawCell;
    public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
    public event FooterCellCustomDrawEventHandler CustomDrawFooterCell;
    public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
    public event RowStyleEventHandler RowStyle;
    public event RowCellStyleEventHandler RowCellStyle;
    public event RowHeightEventHandler CalcRowHeight;
    public event PopupMenuShowingEventHandler PopupMenuShowing;
    public event InitNewRowEventHandler InitNewRow;
    public event CustomSummaryEventHandler CustomSummaryCalculate;
    public event DragObjectOverEventHandler DragObjectOver;
    public event ColumnEventHandler ColumnWidthChanged;
    /// <summary>
    /// Never raised here, as the view shows no groups; DevExpress raises it while it groups a
    /// column whose SortMode is Custom.
    /// </summary>
    public event CustomColumnSortEventHandler CustomColumnGroup;
    public event RowAllowEventHandler MasterRowExpanding;
    public event EventHandler<CustomMasterRowEventArgs> MasterRowExpanded;

    public int RowHeight { get; set; } = -1;
    public int ColumnPanelRowHeight { get; set; } = -1;
    public int GroupRowHeight { get; set; } = -1;
    public int DetailHeight { get; set; } = 350;
    public int FixedLineWidth { get; set; } = 2;
    public int HorzScrollStep { get; set; }
    public ScrollVisibility HorzScrollVisibility { get; set; } = ScrollVisibility.Auto;
    public ScrollVisibility VertScrollVisibility { get; set; } = ScrollVisibility.Auto;
    public int LevelIndent { get; set; } = -1;
    public string PreviewFieldName { get; set; } = string.Empty;
    public int PreviewLineCount { get; set; } = -1;
    public int RowSeparatorHeight { get; set; }
    public int DefaultRelationIndex { get; set; }
    public int IndicatorWidth { get; set; } = -1;
    public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
    public string GroupPanelText { get; set; }
    public string NewItemRowText { get; set; }
    /// <summary>
    /// Items added here are never computed: UpdateTotalSummary covers only column summaries, and no
    /// group rows exist. DevExpress computes them for each group row.
    /// </summary>
    public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();

    protected static Keys ModifierKeys => Control.ModifierKeys;

    /// <summary>Whether all columns use the same editor settings.</summary>
    protected bool IsSameColumnEditor => Columns.Select(c => c.ColumnEdit).Distinct().Count() <= 1;

    /// <summary>The indent of a column's cells: none, as the view has no group levels.</summary>
    protected int GetColumnIndent(GridColumn column, bool includeGroupIndent) => 0;

    /// <summary>Called when a row resize ends.</summary>
    protected virtual void EndRowSizing() { }

    protected virtual BaseViewPrintInfo CreatePrintInfoInstance(PrintInfoArgs args) => new GridViewPrintInfo(args);

    internal BaseViewPrintInfo CreatePrintInfo() => CreatePrintInfoInstance(new PrintInfoArgs(this));

    public Base.ViewInfo.BaseViewInfo GetViewInfo() => ViewInfo;

    /// <summary>What is at a point of the grid control.</summary>
    public GridHitInfo CalcHitInfo(Point pt)
    {
        var info = new GridHitInfo { HitPoint = pt, View = this };
        var grid = GridControl;
        if (grid == null) return info;
        var hit = grid.HitTest(pt.X, pt.Y);
        info.Column = hit.ColumnIndex >= 0 ? GetColumn(grid.Columns[hit.ColumnIndex]) : null;
        switch (hit.Type)
        {
            case DataGridViewHitTestType.Cell:
                info.RowHandle = hit.RowIndex;
                var bounds = grid.GetRowDisplayRectangle(hit.RowIndex, false);
                info.HitTest = pt.Y >= bounds.Bottom - 3 ? GridHitTest.RowEdge : GridHitTest.RowCell;
                break;
            case DataGridViewHitTestType.RowHeader:
                info.RowHandle = hit.RowIndex;
                info.HitTest = GridHitTest.RowIndicator;
                break;
            case DataGridViewHitTestType.ColumnHeader:
                info.HitTest = GridHitTest.Column;
                break;
            case DataGridViewHitTestType.TopLeftHeader:
                info.HitTest = GridHitTest.ColumnPanel;
                break;
            case DataGridViewHitTestType.HorizontalScrollBar:
                info.HitTest = GridHitTest.HScrollBar;
                break;
            case DataGridViewHitTestType.VerticalScrollBar:
                info.HitTest = GridHitTest.VScrollBar;
                break;
            default:
                info.HitTest = pt.X >= 0 && pt.Y >= 0 && pt.X < grid.Width && pt.Y < grid.Height ? GridHitTest.EmptyRow : GridHitTest.None;
                break;
        }
        return info;
    }

    public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));

    public void BestFitColumns()
    {
        foreach (var c in VisibleColumns.ToList()) BestFitColumn(c);
    }

    /// <summary>
    /// Does nothing, and CollapseAllGroups below does the same, because no group rows exist here;
    /// DevExpress expands or collapses every group row.
    /// </summary>
    public void ExpandAllGroups() { }

    public void CollapseAllGroups() { }

    /// <summary>
    /// Always false, whatever the row; DevExpress reports whether the master row's detail is
    /// expanded.
    /// </summary>
    public bool GetMasterRowExpanded(int rowHandle) => false;

    /// <summary>Detail rows are not shown, so expanding a master row only raises the events.</summary>
    public void SetMasterRowExpanded(int rowHandle, bool expand)
    {
        var e = new RowAllowEventArgs(rowHandle, true);
        MasterRowExpanding?.Invoke(this, e);
        if (e.Allow && expand) MasterRowExpanded?.Invoke(this, new CustomMasterRowEventArgs(rowHandle));
    }

    /// <summary>Works out the summaries again and redraws the grid.</summary>
    public void UpdateSummary()
    {
        UpdateTotalSummary();
        GridControl?.Invalidate();
    }

    /// <summary>Group rows are not shown, so this only redraws the grid.</summary>
    public void UpdateGroupSummary() => GridControl?.Invalidate();

    /// <summary>Redraws every row.</summary>
    public void InvalidateRows() => GridControl?.Invalidate();

    /// <summary>
    /// Raised in DevExpress when an in-place editor refuses a value; the stand-in's cells validate
    /// through ValidatingEditor and report there, so it is declared for handlers to attach.
    /// </summary>
    public event DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler InvalidValueException;

    /// <summary>Works out every column's total summary again.</summary>
    public void UpdateTotalSummary()
    {
        foreach (var column in Columns)
        {
            foreach (GridSummaryItem item in column.Summary.Cast<GridSummaryItem>().Concat(new GridSummaryItem[] { column.SummaryItem }).Distinct())
            {
                if (item.SummaryType == SummaryItemType.None) continue;
                item.SetValue(CalculateSummary(column, item));
            }
        }
    }

    private object CalculateSummary(GridColumn column, GridSummaryItem item)
    {
        var fieldColumn = string.IsNullOrEmpty(item.FieldName) ? column : Columns.ColumnByFieldName(item.FieldName) ?? column;
        var values = Enumerable.Range(0, DataRowCount).Select(h => GetRowCellValue(h, fieldColumn)).ToList();
        decimal Num(object v) => v == null || v is DBNull ? 0m : Convert.ToDecimal(v, System.Globalization.CultureInfo.InvariantCulture);
        switch (item.SummaryType)
        {
            case SummaryItemType.Sum: return values.Sum(Num);
            case SummaryItemType.Min: return values.Where(v => v != null && !(v is DBNull)).DefaultIfEmpty(0m).Min(Num);
            case SummaryItemType.Max: return values.Where(v => v != null && !(v is DBNull)).DefaultIfEmpty(0m).Max(Num);
            case SummaryItemType.Count: return values.Count;
            case SummaryItemType.Average: return values.Count == 0 ? 0m : values.Average(Num);
            case SummaryItemType.Custom:
                object total = null;
                var start = new CustomSummaryEventArgs(GridControl.InvalidRowHandle, null, item, CustomSummaryProcess.Start, true);
                CustomSummaryCalculate?.Invoke(this, start);
                total = start.TotalValue;
                for (int h = 0; h < values.Count; h++)
                {
                    var calc = new CustomSummaryEventArgs(h, values[h], item, CustomSummaryProcess.Calculate, true) { TotalValue = total };
                    CustomSummaryCalculate?.Invoke(this, calc);
                    total = calc.TotalValue;
                }
                var fin = new CustomSummaryEventArgs(GridControl.InvalidRowHandle, null, item, CustomSummaryProcess.Finalize, true) { TotalValue = total };
                CustomSummaryCalculate?.Invoke(this, fin);
                return fin.TotalValue;
            default: return null;
        }
    }

    protected internal override void RaiseInitNewRow(int rowHandle) => InitNewRow?.Invoke(this, new InitNewRowEventArgs(rowHandle));

    internal override void ApplyOptions()
    {
        base.ApplyOptions();
        ApplyAppearance();
        var grid = GridControl;
        if (grid == null || grid.MainView != this) return;
        if (RowHeight > 0) grid.RowTemplate.Height = RowHeight;
        if (ColumnPanelRowHeight > 0) grid.ColumnHeadersHeight = ColumnPanelRowHeight;
        grid.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
        ApplyAutoFillColumn();
    }

    private GridColumn autoFillColumn;

    /// <summary>
    /// The column that takes up the width the other columns leave free while ColumnAutoWidth is
    /// off.
    /// </summary>
    public GridColumn AutoFillColumn
    {
        get => autoFillColumn;
        set { autoFillColumn = value; ApplyAutoFillColumn(); }
    }

    private void ApplyAutoFillColumn()
    {
        var grid = GridControl;
        if (grid == null || grid.MainView != this || OptionsView.ColumnAutoWidth) return;
        foreach (DataGridViewColumn dgc in grid.Columns)
            dgc.AutoSizeMode = autoFillColumn != null && dgc.Tag == autoFillColumn ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.NotSet;
    }

    /// <summary>
    /// Copies to the DataGridView styles only Row, one of OddRow or EvenRow, SelectedRow's colors
    /// and HeaderPanel. FocusedRow, FocusedCell, GroupRow, FooterPanel and the rest are never
    /// applied, although a FocusedRow change still reruns this method; DevExpress paints with all
    /// of them.
    /// </summary>
    private void ApplyAppearance()
    {
        var grid = GridControl;
        if (grid == null || grid.MainView != this) return;
        Apply(Appearance.Row, grid.RowsDefaultCellStyle);
        if (OptionsView.EnableAppearanceOddRow || OptionsView.EnableAppearanceEvenRow)
            Apply(OptionsView.EnableAppearanceOddRow ? Appearance.OddRow : Appearance.EvenRow, grid.AlternatingRowsDefaultCellStyle);
        if (Appearance.SelectedRow.Options.UseBackColor) grid.DefaultCellStyle.SelectionBackColor = Appearance.SelectedRow.BackColor;
        if (Appearance.SelectedRow.Options.UseForeColor) grid.DefaultCellStyle.SelectionForeColor = Appearance.SelectedRow.ForeColor;
        Apply(Appearance.HeaderPanel, grid.ColumnHeadersDefaultCellStyle);
    }

    private static void Apply(AppearanceObject a, DataGridViewCellStyle style)
    {
        if (a.Options.UseBackColor) style.BackColor = a.BackColor;
        if (a.Options.UseForeColor) style.ForeColor = a.ForeColor;
        if (a.Options.UseFont) style.Font = a.Font;
        if (a.Options.UseTextOptions) style.Alignment = (DataGridViewContentAlignment)a.TextOptions.ToContentAlignment();
    }

    // ---------------------------------------------------------------- events from the grid

    internal void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
    {
        var grid = GridControl;
        if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
        var column = GetColumn(grid.Columns[e.ColumnIndex]);
        if (column == null) return;
        if (!(grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn || grid.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn || grid.Columns[e.ColumnIndex] is DataGridViewImageColumn))
        {
            e.Value = RaiseCustomColumnDisplayText(0, e.RowIndex, column, e.Value, FormatValue(column, e.Value), false, null);
            e.FormattingApplied = true;
        }
        var appearance = new AppearanceObject();
        // Raised once for every cell the DataGridView formats, each time with a new empty
        // appearance, and HighPriority is never read; DevExpress raises RowStyle once per row.
        // Only BackColor, ForeColor and Font from the result reach the cell, after RowCellStyle
        // and any matching format conditions have also written to it.
        if (RowStyle != null)
        {
            RowStyle(this, new RowStyleEventArgs(e.RowIndex, appearance));
        }
        if (RowCellStyle != null)
        {
            RowCellStyle(this, new RowCellStyleEventArgs(e.RowIndex, column, GetRowCellValue(e.RowIndex, column), appearance));
        }
        foreach (StyleFormatCondition condition in FormatConditions)
        {
            if ((condition.Column == null || condition.Column == column || condition.ApplyToRow) && condition.Matches(GetRowCellValue(e.RowIndex, condition.Column ?? column)))
                appearance.Assign(condition.Appearance);
        }
        if (appearance.Options.UseBackColor) e.CellStyle.BackColor = appearance.BackColor;
        if (appearance.Options.UseForeColor) e.CellStyle.ForeColor = appearance.ForeColor;
        if (appearance.Options.UseFont) e.CellStyle.Font = appearance.Font;
    }

    internal void OnCellPainting(DataGridViewCellPaintingEventArgs e)
    {
        var grid = GridControl;
        var cache = new GraphicsCache(e.Graphics);
        if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && CustomDrawCell != null)
        {
            var column = GetColumn(grid.Columns[e.ColumnIndex]);
            var appearance = new AppearanceObject { BackColor = e.CellStyle.BackColor, ForeColor = e.CellStyle.ForeColor, Font = e.CellStyle.Font };
            var args = new RowCellCustomDrawEventArgs(cache, e.CellBounds, appearance, e.RowIndex, column, GetRowCellValue(e.RowIndex, column), Convert.ToString(e.FormattedValue));
            CustomDrawCell(this, args);
            if (args.Handled) e.Handled = true;
            else
            {
                e.CellStyle.BackColor = appearance.BackColor;
                e.CellStyle.ForeColor = appearance.ForeColor;
            }
        }
        else if (e.RowIndex == -1 && e.ColumnIndex >= 0 && CustomDrawColumnHeader != null)
        {
            var column = GetColumn(grid.Columns[e.ColumnIndex]);
            var info = new ColumnHeaderObjectInfoArgs { Cache = cache, Bounds = e.CellBounds, Caption = column?.Caption, CaptionRect = Rectangle.Inflate(e.CellBounds, -2, -2) };
            var args = new ColumnHeaderCustomDrawEventArgs(cache, column, info, new AppearanceObject { Font = e.CellStyle.Font, ForeColor = e.CellStyle.ForeColor });
            CustomDrawColumnHeader(this, args);
            if (args.Handled) e.Handled = true;
        }
        else if (e.ColumnIndex == -1 && e.RowIndex >= 0 && CustomDrawRowIndicator != null)
        {
            var args = new RowIndicatorCustomDrawEventArgs(cache, e.CellBounds, new AppearanceObject(), e.RowIndex);
            CustomDrawRowIndicator(this, args);
            if (args.Handled) e.Handled = true;
        }
    }

    internal void OnRowAdded(int rowIndex)
    {
        // Heights are asked for only here, once as each row is added. DevExpress raises
        // CalcRowHeight whenever it lays out rows, so a handler whose answer later changes is not
        // asked again here until the rows are added anew.
        if (CalcRowHeight == null || rowIndex < 0 || rowIndex >= GridControl.Rows.Count) return;
        var e = new RowHeightEventArgs(rowIndex, GridControl.Rows[rowIndex].Height);
        CalcRowHeight(this, e);
        if (e.RowHeight > 0) GridControl.Rows[rowIndex].Height = e.RowHeight;
    }

    internal void OnColumnWidthChanged(DataGridViewColumn dgc)
    {
        var column = GetColumn(dgc);
        if (column == null) return;
        column.VisibleWidth = dgc.Width;
        ColumnWidthChanged?.Invoke(this, new ColumnEventArgs(column));
    }

    internal void OnDefaultValuesNeeded(int rowIndex) => RaiseInitNewRow(rowIndex);

    internal void OnRightClick(Point pt)
    {
        var hit = CalcHitInfo(pt);
        GridViewMenu menu = null;
        var type = GridMenuType.Row;
        if (hit.InColumn && OptionsMenu.EnableColumnMenu)
        {
            var columnMenu = new GridViewColumnMenu(this);
            columnMenu.Init(hit.Column);
            menu = columnMenu;
            type = GridMenuType.Column;
        }
        var e = new PopupMenuShowingEventArgs(type, menu, hit);
        PopupMenuShowing?.Invoke(this, e);
        if (e.Allow && e.Menu != null && e.Menu.Items.Count > 0) e.Menu.ShowPopup(GridControl, pt);
    }

    internal void OnColumnHeaderClick(DataGridViewColumn dgc)
    {
        var column = GetColumn(dgc);
        if (column == null || dgc.SortMode == DataGridViewColumnSortMode.NotSortable) return;
        // Sorts by this column alone. Every other column gets SortIndex -1 and SortOrder None, and
        // this column's order flips: None or Descending gives Ascending, and Ascending gives
        // Descending, so a click never clears sorting. DevExpress adds the column to the sort on
        // Shift+click and clears it on Ctrl+click; neither key is checked here.
        foreach (var c in Columns.Where(c => c != column)) { c.SortIndex = -1; }
        column.SortIndex = 0;
        column.SortOrder = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
        foreach (var c in Columns.Where(c => c != column && c.SortOrder != ColumnSortOrder.None)) c.SortOrder = ColumnSortOrder.None;
        dgc.HeaderCell.SortGlyphDirection = column.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending;
    }

    internal bool RaiseDragObjectOver(object dragObject, PositionInfo info)
    {
        DragObjectOver?.Invoke(this, new DragObjectOverEventArgs(dragObject, info));
        return info.Valid;
    }
}

/// <summary>A master row was expanded.</summary>
public class CustomMasterRowEventArgs : EventArgs
{
    public CustomMasterRowEventArgs(int rowHandle) { RowHandle = rowHandle; }

    public int RowHandle { get; }

    public int RelationIndex { get; set; }
}
