// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid.Columns) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Columns;

public class GridColumn : System.ComponentModel.Component
{
}

public class GridColumnCollection
{
}

public class ColumnFilterInfo
{
}

public enum ColumnFilterType
{
    Custom,
    None,
    Value,
}

public enum FixedStyle
{
    None,
}

public class GridColumnSortInfo
{
}
