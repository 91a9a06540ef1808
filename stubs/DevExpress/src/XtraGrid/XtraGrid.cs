// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid;

public class GridControl : System.Windows.Forms.DataGridView
{
}

public class GridLevelNode
{
}

public class GridSummaryItem
{
}

public class GridColumnSummaryItem : GridSummaryItem
{
}

public class StyleFormatCondition
{
}

public enum FormatConditionEnum
{
    Equal,
    Expression,
    NotBetween,
}

public enum ColumnSortMode
{
    Custom,
    DisplayText,
    Value,
}

public class GridControlNavigator
{
}
