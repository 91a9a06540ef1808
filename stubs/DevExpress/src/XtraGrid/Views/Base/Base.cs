// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Base): the event
// arguments and enums of grid views.
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base;

public enum GridAnimationType { Default, AnimateAllContent, AnimateFocusedItem, NeverAnimate }

public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedCell, ShowForFocusedRow, ShowOnlyInEditor }

public enum ShowFilterPanelMode { Default, ShowAlways, Never, ByMultiColumn }

public enum ScrollVisibility { Never, Always, Auto }

/// <summary>Arguments of a custom draw: a handler that draws itself sets Handled.</summary>
public class CustomDrawEventArgs : EventArgs
{
    public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
    {
        Cache = cache;
        Bounds = bounds;
        Appearance = appearance;
    }

    public GraphicsCache Cache { get; }

    public Graphics Graphics => Cache.Graphics;

    public Rectangle Bounds { get; }

    public AppearanceObject Appearance { get; }

    public bool Handled { get; set; }
}

public class CellValueChangedEventArgs : EventArgs
{
    public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
    {
        RowHandle = rowHandle;
        Column = column;
        Value = value;
    }

    public int RowHandle { get; }

    public GridColumn Column { get; }

    public object Value { get; }
}

public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

public class ColumnEventArgs : EventArgs
{
    public ColumnEventArgs(GridColumn column) { Column = column; }

    public GridColumn Column { get; }
}

public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);

/// <summary>Asks for (IsGetData) or hands over (IsSetData) the value of an unbound cell.</summary>
public class CustomColumnDataEventArgs : EventArgs
{
    public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGetData)
    {
        Column = column;
        ListSourceRowIndex = listSourceRowIndex;
        Row = row;
        Value = value;
        IsGetData = isGetData;
    }

    public GridColumn Column { get; }

    public int ListSourceRowIndex { get; }

    public object Row { get; }

    public object Value { get; set; }

    public bool IsGetData { get; }

    public bool IsSetData => !IsGetData;
}

public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

public class CustomColumnDisplayTextEventArgs : EventArgs
{
    public CustomColumnDisplayTextEventArgs(int rowHandle, GridColumn column, object value, string displayText, int listSourceRowIndex)
    {
        RowHandle = rowHandle;
        Column = column;
        Value = value;
        DisplayText = displayText;
        ListSourceRowIndex = listSourceRowIndex;
    }

    public int RowHandle { get; }

    public GridColumn Column { get; }

    public object Value { get; }

    public string DisplayText { get; set; }

    public int ListSourceRowIndex { get; }

    public int GroupRowHandle => RowHandle;

    /// <summary>
    /// Always false here, and GroupRowHandle repeats RowHandle, because these views show no group
    /// rows; XtraGrid raises the event with true for a group row's text.
    /// </summary>
    public bool IsForGroupRow => false;
}

public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

/// <summary>Compares two rows of a column sorted with ColumnSortMode.Custom.</summary>
public class CustomColumnSortEventArgs : EventArgs
{
    public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, int listSourceRowIndex1, int listSourceRowIndex2, Data.ColumnSortOrder sortOrder)
    {
        Column = column;
        Value1 = value1;
        Value2 = value2;
        ListSourceRowIndex1 = listSourceRowIndex1;
        ListSourceRowIndex2 = listSourceRowIndex2;
        SortOrder = sortOrder;
    }

    public GridColumn Column { get; }

    public object Value1 { get; }

    public object Value2 { get; }

    public int ListSourceRowIndex1 { get; }

    public int ListSourceRowIndex2 { get; }

    public Data.ColumnSortOrder SortOrder { get; }

    public int Result { get; set; }

    public bool Handled { get; set; }
}

public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

public class FocusedColumnChangedEventArgs : EventArgs
{
    public FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn)
    {
        PrevFocusedColumn = prevFocusedColumn;
        FocusedColumn = focusedColumn;
    }

    public GridColumn PrevFocusedColumn { get; }

    public GridColumn FocusedColumn { get; }
}

public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

public class FocusedRowChangedEventArgs : EventArgs
{
    public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
    {
        PrevFocusedRowHandle = prevFocusedRowHandle;
        FocusedRowHandle = focusedRowHandle;
    }

    public int PrevFocusedRowHandle { get; }

    public int FocusedRowHandle { get; }
}

public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

public class InvalidRowExceptionEventArgs : EventArgs
{
    public InvalidRowExceptionEventArgs(int rowHandle, object row, string errorText, Exception exception)
    {
        RowHandle = rowHandle;
        Row = row;
        ErrorText = errorText;
        Exception = exception;
    }

    public int RowHandle { get; }

    public object Row { get; }

    public string ErrorText { get; set; }

    public Exception Exception { get; }

    public string WindowCaption { get; set; }

    public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
}

public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);

public class RowAllowEventArgs : EventArgs
{
    public RowAllowEventArgs(int rowHandle, bool allow)
    {
        RowHandle = rowHandle;
        Allow = allow;
    }

    public int RowHandle { get; }

    public bool Allow { get; set; }
}

public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
{
    public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText)
        : base(cache, bounds, appearance)
    {
        RowHandle = rowHandle;
        Column = column;
        CellValue = cellValue;
        DisplayText = displayText;
    }

    public int RowHandle { get; }

    public GridColumn Column { get; }

    public object CellValue { get; set; } // set: used by the external QC (custom-drawn unbound cells)

    public string DisplayText { get; set; }
}

public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

public class RowObjectEventArgs : EventArgs
{
    public RowObjectEventArgs(int rowHandle, object row)
    {
        RowHandle = rowHandle;
        Row = row;
    }

    public int RowHandle { get; }

    public object Row { get; }
}

public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);

public class ValidateRowEventArgs : EventArgs
{
    public ValidateRowEventArgs(int rowHandle, object row)
    {
        RowHandle = rowHandle;
        Row = row;
    }

    public int RowHandle { get; }

    public object Row { get; }

    public bool Valid { get; set; } = true;

    public string ErrorText { get; set; }
}

public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);
