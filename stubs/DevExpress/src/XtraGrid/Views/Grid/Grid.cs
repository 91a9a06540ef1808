// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Grid): the event
// arguments and enums of the grid view.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid;

public enum DetailExpandButtonMode { Default, AlwaysEnabled, CheckDefaultDetail, CheckAllDetails }

public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

public enum GridMenuType { User, Summary, Column, Group, Row }

public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }

public class FooterCellCustomDrawEventArgs : CustomDrawEventArgs
{
    public FooterCellCustomDrawEventArgs(GraphicsCache cache, int rowHandle, GridColumn column, FooterCellInfoArgs info)
        : base(cache, info.Bounds, info.Appearance)
    {
        RowHandle = rowHandle;
        Column = column;
        Info = info;
    }

    public int RowHandle { get; }

    public GridColumn Column { get; }

    public FooterCellInfoArgs Info { get; }
}

public delegate void FooterCellCustomDrawEventHandler(object sender, FooterCellCustomDrawEventArgs e);

public class InitNewRowEventArgs : EventArgs
{
    public InitNewRowEventArgs(int rowHandle) { RowHandle = rowHandle; }

    public int RowHandle { get; }
}

public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);

public class PopupMenuShowingEventArgs : EventArgs
{
    public PopupMenuShowingEventArgs(GridMenuType menuType, GridViewMenu menu, GridHitInfo hitInfo)
    {
        MenuType = menuType;
        Menu = menu;
        HitInfo = hitInfo;
    }

    public GridMenuType MenuType { get; }

    public GridViewMenu Menu { get; set; }

    public GridHitInfo HitInfo { get; }

    public Point Point => HitInfo.HitPoint;

    public bool Allow { get; set; } = true;
}

public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

public class RowHeightEventArgs : EventArgs
{
    public RowHeightEventArgs(int rowHandle, int rowHeight)
    {
        RowHandle = rowHandle;
        RowHeight = rowHeight;
    }

    public int RowHandle { get; }

    public int RowHeight { get; set; }
}

public delegate void RowHeightEventHandler(object sender, RowHeightEventArgs e);

public class RowIndicatorCustomDrawEventArgs : CustomDrawEventArgs
{
    public RowIndicatorCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowHandle)
        : base(cache, bounds, appearance)
    {
        RowHandle = rowHandle;
        Info = new IndicatorObjectInfoArgs { Bounds = bounds };
    }

    public int RowHandle { get; }

    public IndicatorObjectInfoArgs Info { get; }
}

/// <summary>What a row indicator shows.</summary>
public class IndicatorObjectInfoArgs : ObjectInfoArgs
{
    public string DisplayText { get; set; }

    public int ImageIndex { get; set; } = -1;
}

public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

public class RowStyleEventArgs : EventArgs
{
    public RowStyleEventArgs(int rowHandle, AppearanceObject appearance)
    {
        RowHandle = rowHandle;
        Appearance = appearance;
    }

    public int RowHandle { get; }

    public AppearanceObject Appearance { get; }

    public bool HighPriority { get; set; }
}

public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

public class RowCellStyleEventArgs : EventArgs
{
    public RowCellStyleEventArgs(int rowHandle, GridColumn column, object cellValue, AppearanceObject appearance)
    {
        RowHandle = rowHandle;
        Column = column;
        CellValue = cellValue;
        Appearance = appearance;
    }

    public int RowHandle { get; }

    public GridColumn Column { get; }

    public object CellValue { get; }

    public AppearanceObject Appearance { get; }
}

public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

/// <summary>The header of a column being drawn.</summary>
public class ColumnHeaderCustomDrawEventArgs : CustomDrawEventArgs
{
    public ColumnHeaderCustomDrawEventArgs(GraphicsCache cache, GridColumn column, ColumnHeaderObjectInfoArgs info, AppearanceObject appearance)
        : base(cache, info.Bounds, appearance)
    {
        Column = column;
        Info = info;
    }

    public GridColumn Column { get; }

    public ColumnHeaderObjectInfoArgs Info { get; }

    public HeaderObjectPainter Painter { get; } = new HeaderObjectPainter();
}

/// <summary>What a column header shows and where.</summary>
public class ColumnHeaderObjectInfoArgs : ObjectInfoArgs
{
    public string Caption { get; set; }

    public Rectangle CaptionRect { get; set; }
}

/// <summary>Draws a column header: its background, border and caption.</summary>
public class HeaderObjectPainter
{
    public void DrawObject(ObjectInfoArgs e)
    {
        var g = e.Cache.Graphics;
        // Draws a flat Windows Forms button, then only the caption, in the default control font
        // and the ControlText color, with no sort glyph and no use of any appearance; DevExpress's
        // header painter draws the header with the current skin and the header's appearance,
        // including the sort glyph of a sorted column.
        System.Windows.Forms.ControlPaint.DrawButton(g, e.Bounds, System.Windows.Forms.ButtonState.Flat);
        if (e is ColumnHeaderObjectInfoArgs h && !string.IsNullOrEmpty(h.Caption))
            System.Windows.Forms.TextRenderer.DrawText(g, h.Caption, System.Windows.Forms.Control.DefaultFont, h.CaptionRect, SystemColors.ControlText);
    }
}

public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

/// <summary>Something is dragged over the view (a column header, for one).</summary>
public class DragObjectOverEventArgs : EventArgs
{
    public DragObjectOverEventArgs(object dragObject, PositionInfo dropInfo)
    {
        DragObject = dragObject;
        DropInfo = dropInfo;
    }

    public object DragObject { get; }

    public PositionInfo DropInfo { get; }
}

/// <summary>Where a dragged object would drop.</summary>
public class PositionInfo
{
    public int Index { get; set; } = -1;

    public bool Valid { get; set; } = true;
}

public delegate void DragObjectOverEventHandler(object sender, DragObjectOverEventArgs e);
