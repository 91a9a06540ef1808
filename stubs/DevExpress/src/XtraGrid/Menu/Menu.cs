// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Menu): the popup menus a
// grid view shows for its columns and rows.
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Menu;

/// <summary>A popup menu of a grid view.</summary>
public class GridViewMenu : DXPopupMenu
{
    public GridViewMenu(GridView view) { View = view; }

    public GridView View { get; }
}

/// <summary>The menu of a column header: sorting and clearing the sort.</summary>
public class GridViewColumnMenu : GridViewMenu
{
    public GridViewColumnMenu(GridView view) : base(view) { }

    public GridColumn Column { get; private set; }

    public void Init(GridColumn column)
    {
        Column = column;
        Items.Clear();
        var loc = Localization.GridLocalizer.Active;
        Items.Add(new DXMenuItem(loc.GetLocalizedString(Localization.GridStringId.MenuColumnSortAscending), (s, e) => column.SortOrder = Data.ColumnSortOrder.Ascending) { Tag = Localization.GridStringId.MenuColumnSortAscending });
        Items.Add(new DXMenuItem(loc.GetLocalizedString(Localization.GridStringId.MenuColumnSortDescending), (s, e) => column.SortOrder = Data.ColumnSortOrder.Descending) { Tag = Localization.GridStringId.MenuColumnSortDescending });
        Items.Add(new DXMenuItem(loc.GetLocalizedString(Localization.GridStringId.MenuColumnClearSorting), (s, e) => column.SortOrder = Data.ColumnSortOrder.None) { Tag = Localization.GridStringId.MenuColumnClearSorting });
    }
}
