// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid.Views.Base) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base;

public class BaseView : System.ComponentModel.Component
{
}

public class ColumnView : BaseView
{
}

public enum GridAnimationType
{
    AnimateFocusedItem,
}

public enum ShowButtonModeEnum
{
    ShowAlways,
    ShowForFocusedCell,
}

public enum ShowFilterPanelMode
{
    ByMultiColumn,
    Never,
}

public class CellValueChangedEventArgs : System.EventArgs
{
}

public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

public class ColumnEventArgs : System.EventArgs
{
}

public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);

public class CustomColumnDataEventArgs : System.EventArgs
{
}

public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

public class CustomColumnDisplayTextEventArgs : System.EventArgs
{
}

public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

public class CustomColumnSortEventArgs : System.EventArgs
{
}

public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

public class FocusedColumnChangedEventArgs : System.EventArgs
{
}

public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

public class FocusedRowChangedEventArgs : System.EventArgs
{
}

public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

public class InvalidRowExceptionEventArgs : System.EventArgs
{
}

public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);

public class RowAllowEventArgs : System.EventArgs
{
}

public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

public class RowCellCustomDrawEventArgs : System.EventArgs
{
}

public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

public class RowObjectEventArgs : System.EventArgs
{
}

public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);

public class ValidateRowEventArgs : System.EventArgs
{
}

public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

public class CustomDrawEventArgs : System.EventArgs
{
}
