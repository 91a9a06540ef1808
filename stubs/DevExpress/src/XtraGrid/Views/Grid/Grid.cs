// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid.Views.Grid) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid;

public class GridView : DevExpress.XtraGrid.Views.Base.ColumnView
{
}

public enum DetailExpandButtonMode
{
    CheckAllDetails,
}

public enum DrawFocusRectStyle
{
    CellFocus,
    None,
    RowFocus,
}

public enum GridMenuType
{
    Column,
    Row,
}

public enum GroupFooterShowMode
{
    Hidden,
}

public class FooterCellCustomDrawEventArgs : System.EventArgs
{
}

public delegate void FooterCellCustomDrawEventHandler(object sender, FooterCellCustomDrawEventArgs e);

public class InitNewRowEventArgs : System.EventArgs
{
}

public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);

public class PopupMenuShowingEventArgs : System.EventArgs
{
}

public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

public class RowHeightEventArgs : System.EventArgs
{
}

public delegate void RowHeightEventHandler(object sender, RowHeightEventArgs e);

public class RowIndicatorCustomDrawEventArgs : System.EventArgs
{
}

public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

public class RowStyleEventArgs : System.EventArgs
{
}

public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

public class RowCellStyleEventArgs : System.EventArgs
{
}

public class ColumnHeaderCustomDrawEventArgs : System.EventArgs
{
}

public class DragObjectOverEventArgs : System.EventArgs
{
}
