// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Localization): the texts
// the grid shows in its menus.
using DevExpress.Utils.Localization;

namespace DevExpress.XtraGrid.Localization;

public enum GridStringId
{
    MenuColumnSortAscending,
    MenuColumnSortDescending,
    MenuColumnClearSorting,
    MenuColumnGroup,
    MenuColumnColumnGroup,
    MenuColumnGroupBox,
    MenuColumnColumnCustomization,
    MenuColumnFilter,
    MenuColumnAutoFilterRow,
    MenuCustomizeText,
    Cmd_Filter_ClearFilter,
}

/// <summary>The English texts of the grid, replaceable by a translator.</summary>
public class GridLocalizer : XtraLocalizer<GridStringId>
{
    private static XtraLocalizer<GridStringId> active = new GridLocalizer();

    public static XtraLocalizer<GridStringId> Active { get => active; set => active = value ?? new GridLocalizer(); }

    /// <summary>
    /// Ids that have no text here, such as MenuColumnColumnGroup, give their enum name, while
    /// XtraGrid gives an English text for each id.
    /// </summary>
    public override string GetLocalizedString(GridStringId id) => id switch
    {
        GridStringId.MenuColumnSortAscending => "Sort Ascending",
        GridStringId.MenuColumnSortDescending => "Sort Descending",
        GridStringId.MenuColumnClearSorting => "Clear Sorting",
        GridStringId.MenuColumnGroup => "Group By This Column",
        GridStringId.MenuColumnGroupBox => "Group By Box",
        GridStringId.MenuColumnColumnCustomization => "Column Chooser",
        GridStringId.MenuColumnFilter => "Filter",
        GridStringId.MenuColumnAutoFilterRow => "Show Auto Filter Row",
        GridStringId.MenuCustomizeText => "Customize",
        GridStringId.Cmd_Filter_ClearFilter => "Clear Filter",
        _ => id.ToString(),
    };
}
