// Stand-in written for this project: the parts of DevExpress (DevExpress.Data) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Data;

public enum ColumnSortOrder
{
    Ascending,
    Descending,
    None,
}

public enum SummaryItemType
{
    Custom,
    None,
    Sum,
}

public enum UnboundColumnType
{
    Boolean,
    DateTime,
    Decimal,
    Integer,
    Object,
    String,
}

public class CustomSummaryEventArgs : System.EventArgs
{
}

public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

public class SelectionChangedEventArgs : System.EventArgs
{
}

public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

public interface IDisplayNameProvider
{
}

public interface IRelationList
{
}
