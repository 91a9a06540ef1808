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

/// <summary>What the automatic column widths are worked out from.</summary>
public class GridAutoWidthCalculatorArgs
{
    public GridAutoWidthCalculatorArgs(GridView view, int width)
    {
        View = view;
        Width = width;
    }

    public GridView View { get; }

    public int Width { get; }

    public GridColumn StartColumn { get; set; }
}

/// <summary>The width a column takes when widths fit the view.</summary>
public class AutoWidthObjectInfo
{
    public AutoWidthObjectInfo(object obj) { Object = obj; }

    public object Object { get; }

    public int Width { get; set; }

    public int MinWidth { get; set; }

    public int MaxWidth { get; set; }

    public int VisibleWidth { get; set; }

    public bool IsFixedWidth { get; set; }

    public AutoWidthObjectInfoCollection Children { get; } = new AutoWidthObjectInfoCollection();

    public bool HasChildren => Children.Count > 0;
}

/// <summary>Several rows of column widths.</summary>
public class MultiRowAutoWidthObjectInfo : AutoWidthObjectInfo
{
    public MultiRowAutoWidthObjectInfo(object obj) : base(obj) { }

    public List<AutoWidthObjectRow> Rows { get; } = new List<AutoWidthObjectRow>();
}

/// <summary>One row of column widths.</summary>
public class AutoWidthObjectRow
{
    public AutoWidthObjectInfoCollection Objects { get; } = new AutoWidthObjectInfoCollection();
}

/// <summary>Column widths with their totals.</summary>
public class AutoWidthObjectInfoCollection : CollectionBase
{
    public AutoWidthObjectInfo this[int index] => (AutoWidthObjectInfo)List[index];

    public int Add(AutoWidthObjectInfo info) => List.Add(info);

    public int IndexOf(AutoWidthObjectInfo info) => List.IndexOf(info);

    public int TotalWidth { get; private set; }

    public int TotalFixedWidth { get; private set; }

    public bool IsAllFixed => InnerList.Cast<AutoWidthObjectInfo>().All(i => i.IsFixedWidth);

    public AutoWidthObjectInfo Last => Count == 0 ? null : this[Count - 1];

    public AutoWidthObjectInfo LastNonFixed => InnerList.Cast<AutoWidthObjectInfo>().LastOrDefault(i => !i.IsFixedWidth);

    public void UpdateTotals()
    {
        TotalWidth = InnerList.Cast<AutoWidthObjectInfo>().Sum(i => i.Width);
        TotalFixedWidth = InnerList.Cast<AutoWidthObjectInfo>().Where(i => i.IsFixedWidth).Sum(i => i.Width);
    }
}

/// <summary>Fits the column widths of a view into its width.</summary>
public class GridAutoWidthCalculator
{
    public GridAutoWidthCalculator(GridView view) { View = view; }

    public GridView View { get; }

    /// <summary>The narrowest a column may be.</summary>
    public virtual int GetObjectMinWidth(object obj) => obj is GridColumn c ? Math.Max(c.MinWidth, 10) : 10;

    /// <summary>Shares the width among the columns in proportion to their widths.</summary>
    public virtual void Calc(GridAutoWidthCalculatorArgs e)
    {
        var columns = View.VisibleColumns.ToList();
        var total = columns.Sum(c => c.Width);
        if (total <= 0) return;
        foreach (var c in columns)
            c.VisibleWidth = Math.Max(GetObjectMinWidth(c), c.Width * e.Width / total);
    }
}
