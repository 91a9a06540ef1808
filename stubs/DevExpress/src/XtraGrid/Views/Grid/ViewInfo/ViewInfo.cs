// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid.Views.Grid.ViewInfo) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo;

public class GridHitInfo
{
}

public enum GridHitTest
{
    EmptyRow,
    RowEdge,
}

public class GridViewInfo : DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo
{
}

public class GridCellInfo
{
}

public class GridAutoWidthCalculator
{
}

public class GridAutoWidthCalculatorArgs
{
}

public class AutoWidthObjectInfo
{
}

public class AutoWidthObjectInfoCollection
{
}

public class AutoWidthObjectRow
{
}

public class MultiRowAutoWidthObjectInfo : AutoWidthObjectInfo
{
}
