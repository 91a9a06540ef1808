// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Grid.ViewInfo): what
// lies where in a grid view, worked out from the DataGridView that shows it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo;

public enum GridHitTest { None, Row, RowCell, RowIndicator, RowEdge, EmptyRow, Column, ColumnEdge, ColumnPanel, GroupPanel, GroupPanelColumn, FilterPanel, Footer, FooterPanel, VScrollBar, HScrollBar }

/// <summary>What is at a point of a grid view.</summary>
public class GridHitInfo
{
    public GridHitTest HitTest { get; set; }

    public Point HitPoint { get; set; }

    public int RowHandle { get; set; } = GridControl.InvalidRowHandle;

    public GridColumn Column { get; set; }

    public GridView View { get; set; }

    public bool IsValid => HitTest != GridHitTest.None;

    public bool InRow => HitTest is GridHitTest.Row or GridHitTest.RowCell or GridHitTest.RowIndicator or GridHitTest.RowEdge;

    public bool InRowCell => HitTest == GridHitTest.RowCell;

    public bool InColumn => HitTest is GridHitTest.Column or GridHitTest.ColumnEdge;

    public bool InColumnPanel => HitTest is GridHitTest.Column or GridHitTest.ColumnEdge or GridHitTest.ColumnPanel;

    public bool InFilterPanel => HitTest == GridHitTest.FilterPanel;

    public bool InGroupColumn => HitTest == GridHitTest.GroupPanelColumn;

    public bool InGroupPanel => HitTest is GridHitTest.GroupPanel or GridHitTest.GroupPanelColumn;

    public bool InFooter => HitTest is GridHitTest.Footer or GridHitTest.FooterPanel;
}

/// <summary>The bounds of one row.</summary>
public class GridRowInfo
{
    public int RowHandle { get; set; }

    public Rectangle Bounds { get; set; }
}

/// <summary>The bounds of one column header.</summary>
public class GridColumnInfoArgs : ObjectInfoArgs
{
    public GridColumn Column { get; set; }
}

/// <summary>The column headers of a view, left to right.</summary>
public class GridColumnsInfo : IEnumerable<GridColumnInfoArgs>
{
    private readonly List<GridColumnInfoArgs> items;

    internal GridColumnsInfo(List<GridColumnInfoArgs> items) { this.items = items; }

    public GridColumnInfoArgs FirstColumnInfo => items.FirstOrDefault();

    public GridColumnInfoArgs LastColumnInfo => items.LastOrDefault();

    public GridColumnInfoArgs this[GridColumn column] => items.FirstOrDefault(i => i.Column == column);

    public IEnumerator<GridColumnInfoArgs> GetEnumerator() => items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>The layout of a grid view as it is shown now.</summary>
public class GridViewInfo : BaseViewInfo
{
    public GridViewInfo(GridView view) : base(view) { }

    public GridColumn FixedLeftColumn => View.VisibleColumns.LastOrDefault(c => c.Fixed == FixedStyle.Left);

    public GridColumn FixedRightColumn => View.VisibleColumns.FirstOrDefault(c => c.Fixed == FixedStyle.Right);

    public new GridView View => (GridView)base.View;

    public int RowLineCount => 1;

    public GridColumnsInfo ColumnsInfo
    {
        get
        {
            var grid = View.GridControl;
            var list = new List<GridColumnInfoArgs>();
            if (grid != null)
                foreach (var c in View.VisibleColumns)
                {
                    var dgc = View.GetGridViewColumn(c);
                    if (dgc == null) continue;
                    list.Add(new GridColumnInfoArgs { Column = c, Bounds = grid.GetCellDisplayRectangle(dgc.Index, -1, false) });
                }
            return new GridColumnsInfo(list);
        }
    }

    public GridRowInfo GetGridRowInfo(int rowHandle)
    {
        var grid = View.GridControl;
        if (grid == null || rowHandle < 0 || rowHandle >= grid.Rows.Count) return null;
        return new GridRowInfo { RowHandle = rowHandle, Bounds = grid.GetRowDisplayRectangle(rowHandle, false) };
    }
}

/// <summary>A cell as printed.</summary>
public class GridCellInfo
{
    public GridColumn Column { get; set; }

    public int RowHandle { get; set; }

    public object CellValue { get; set; }

    public Rectangle Bounds { get; set; }

    public bool CustomDrawHandled { get; set; }
}

/// <summary>A footer cell: its summary value.</summary>
public class FooterCellInfoArgs : ObjectInfoArgs
{
    public GridColumn Column { get; set; }

    public object Value { get; set; }

    public string DisplayText { get; set; }

    public AppearanceObject Appearance { get; set; } = new AppearanceObject();
}

/// <summary>What widths are shared out: the objects, whether to fit them, and the width to fill.</summary>
public class AutoWidthCalculatorArgs
{
    public AutoWidthCalculatorArgs(AutoWidthObjectInfoCollection objects, bool isAutoWidth, int maxVisibleWidth)
    {
        Objects = objects;
        IsAutoWidth = isAutoWidth;
        MaxVisibleWidth = maxVisibleWidth;
    }

    public AutoWidthObjectInfoCollection Objects { get; }

    public bool IsAutoWidth { get; }

    public int MaxVisibleWidth { get; }
}

/// <summary>The column widths of a grid view to be fitted, from a start column on.</summary>
public class GridAutoWidthCalculatorArgs : AutoWidthCalculatorArgs
{
    public GridAutoWidthCalculatorArgs(AutoWidthObjectInfoCollection objects, bool isAutoWidth, int maxVisibleWidth)
        : base(objects, isAutoWidth, maxVisibleWidth) { }

    public int StartColumn { get; set; }
}

/// <summary>The width an object (a column) takes when widths are fitted.</summary>
public class AutoWidthObjectInfo
{
    public AutoWidthObjectInfo(object obj, int minWidth, int maxWidth, int width, int visibleWidth, bool fixedWidth)
    {
        Object = obj;
        MinWidth = minWidth;
        MaxWidth = maxWidth;
        Width = width;
        VisibleWidth = visibleWidth;
        IsFixedWidth = fixedWidth;
    }

    public object Object { get; }

    public int Width { get; set; }

    public int MinWidth { get; set; }

    public int MaxWidth { get; set; }

    public int VisibleWidth { get; set; }

    public bool IsFixedWidth { get; set; }

    public AutoWidthObjectInfoCollection Children { get; } = new AutoWidthObjectInfoCollection();

    public bool HasChildren => Children.Count > 0;
}

/// <summary>Several rows of widths under one object.</summary>
public class MultiRowAutoWidthObjectInfo : AutoWidthObjectInfo
{
    public MultiRowAutoWidthObjectInfo(object obj, int minWidth, int maxWidth, int width, int visibleWidth, bool fixedWidth)
        : base(obj, minWidth, maxWidth, width, visibleWidth, fixedWidth) { }

    public List<AutoWidthObjectRow> Rows { get; } = new List<AutoWidthObjectRow>();
}

/// <summary>One row of widths.</summary>
public class AutoWidthObjectRow
{
    public AutoWidthObjectInfoCollection Objects { get; } = new AutoWidthObjectInfoCollection();
}

/// <summary>Widths with their totals.</summary>
public class AutoWidthObjectInfoCollection : CollectionBase
{
    public AutoWidthObjectInfo this[int index] => (AutoWidthObjectInfo)List[index];

    public int Add(AutoWidthObjectInfo info) => List.Add(info);

    public int IndexOf(AutoWidthObjectInfo info) => List.IndexOf(info);

    public int TotalWidth { get; set; }

    public int TotalFixedWidth { get; set; }

    public bool IsAllFixed => InnerList.Cast<AutoWidthObjectInfo>().All(i => i.IsFixedWidth);

    public AutoWidthObjectInfo Last => Count == 0 ? null : this[Count - 1];

    public AutoWidthObjectInfo LastNonFixed => InnerList.Cast<AutoWidthObjectInfo>().LastOrDefault(i => !i.IsFixedWidth);

    public void UpdateTotals()
    {
        TotalWidth = InnerList.Cast<AutoWidthObjectInfo>().Sum(i => i.Width);
        TotalFixedWidth = InnerList.Cast<AutoWidthObjectInfo>().Where(i => i.IsFixedWidth).Sum(i => i.Width);
    }
}

/// <summary>
/// Fits a grid view's column widths into a width: CreateList makes one object per column,
/// CalcAutoWidth shares the width among them, and the results become the columns' VisibleWidth.
/// </summary>
public class GridAutoWidthCalculator
{
    public GridAutoWidthCalculator(GridView view) { View = view; }

    public GridView View { get; }

    public GridViewInfo ViewInfo => View.ViewInfo;

    public AutoWidthObjectInfoCollection Objects { get; } = new AutoWidthObjectInfoCollection();

    /// <summary>The narrowest a column may be.</summary>
    public virtual int GetObjectMinWidth(object obj) => obj is GridColumn c ? Math.Max(c.MinWidth, 10) : 10;

    public virtual void CreateList(AutoWidthCalculatorArgs e)
    {
        Objects.Clear();
        var start = (e as GridAutoWidthCalculatorArgs)?.StartColumn ?? 0;
        var columns = View.VisibleColumns;
        for (int i = Math.Max(0, start); i < columns.Count; i++)
        {
            var c = columns[i];
            Objects.Add(new AutoWidthObjectInfo(c, GetObjectMinWidth(c), c.MaxWidth, c.Width, c.VisibleWidth, c.OptionsColumn.FixedWidth || c.Fixed != FixedStyle.None));
        }
    }

    /// <summary>Shares the width among the objects in proportion to their widths, within their limits.</summary>
    protected virtual void CalcAutoWidth(AutoWidthCalculatorArgs e)
    {
        var objects = e.Objects;
        objects.UpdateTotals();
        var free = e.MaxVisibleWidth - objects.TotalFixedWidth;
        var total = objects.TotalWidth - objects.TotalFixedWidth;
        foreach (AutoWidthObjectInfo o in objects)
        {
            if (o.IsFixedWidth || total <= 0) { o.VisibleWidth = o.Width; continue; }
            var w = Math.Max(o.MinWidth, o.Width * free / total);
            o.VisibleWidth = o.MaxWidth > 0 ? Math.Min(w, o.MaxWidth) : w;
        }
    }

    public void Calc(GridAutoWidthCalculatorArgs e)
    {
        CreateList(e);
        CalcAutoWidth(new AutoWidthCalculatorArgs(Objects, e.IsAutoWidth, e.MaxVisibleWidth));
        foreach (AutoWidthObjectInfo o in Objects)
            if (o.Object is GridColumn c) c.VisibleWidth = o.VisibleWidth;
    }
}
