// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Base / .Grid): the
// option groups of grid views, which the view applies to its DataGridView where one stands for it.
using System;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Base;

/// <summary>An option group; a change tells its view to apply it.</summary>
public abstract class ViewOptionsBase
{
    internal event EventHandler Changed;

    /// <summary>
    /// Raises Changed with EventArgs.Empty on every set, even when the value is unchanged.
    /// DevExpress options instead skip a set that leaves the value equal, and they report the
    /// option's name with its old and new values.
    /// </summary>
    protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
}

public class ColumnViewOptionsView : ViewOptionsBase
{
    private bool showColumnHeaders = true, showIndicator = true, columnAutoWidth = true, enableAppearanceEvenRow, enableAppearanceOddRow;
    private DefaultBoolean showHorizontalLines, showVerticalLines;

    public bool ShowColumnHeaders { get => showColumnHeaders; set { showColumnHeaders = value; OnChanged(); } }
    public bool ShowIndicator { get => showIndicator; set { showIndicator = value; OnChanged(); } }
    public bool ColumnAutoWidth { get => columnAutoWidth; set { columnAutoWidth = value; OnChanged(); } }
    public bool EnableAppearanceEvenRow { get => enableAppearanceEvenRow; set { enableAppearanceEvenRow = value; OnChanged(); } }
    public bool EnableAppearanceOddRow { get => enableAppearanceOddRow; set { enableAppearanceOddRow = value; OnChanged(); } }
    public DefaultBoolean ShowHorizontalLines { get => showHorizontalLines; set { showHorizontalLines = value; OnChanged(); } }
    public DefaultBoolean ShowVerticalLines { get => showVerticalLines; set { showVerticalLines = value; OnChanged(); } }
    /// <summary>
    /// From here down in this class, the properties are plain auto-properties, so setting them
    /// raises no Changed. In DevExpress, every option setter notifies its view.
    /// </summary>
    public bool ShowGroupPanel { get; set; } = true;
    public bool ShowFooter { get; set; }
    public bool ShowDetailButtons { get; set; } = true;
    public bool ShowChildrenInGroupPanel { get; set; }
    public bool ShowGroupExpandCollapseButtons { get; set; } = true;
    public bool ShowGroupedColumns { get; set; }
    public bool RowAutoHeight { get; set; }
    public int BestFitMaxRowCount { get; set; } = -1;
    public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    public GridAnimationType AnimationType { get; set; }
    public Grid.GroupFooterShowMode GroupFooterShowMode { get; set; }
}

public class ColumnViewOptionsBehavior : ViewOptionsBase
{
    private bool editable = true, readOnly;
    private DefaultBoolean allowAddRows, allowDeleteRows;

    public bool Editable { get => editable; set { editable = value; OnChanged(); } }
    public bool ReadOnly { get => readOnly; set { readOnly = value; OnChanged(); } }
    public DefaultBoolean AllowAddRows { get => allowAddRows; set { allowAddRows = value; OnChanged(); } }
    public DefaultBoolean AllowDeleteRows { get => allowDeleteRows; set { allowDeleteRows = value; OnChanged(); } }
    /// <summary>
    /// As in the view group, only the four properties above raise Changed; these plain
    /// auto-properties stay silent when set.
    /// </summary>
    public DefaultBoolean AllowFixedGroups { get; set; }
    public bool AutoUpdateTotalSummary { get; set; } = true;
    public bool ImmediateUpdateRowPosition { get; set; } = true;
    public bool AllowIncrementalSearch { get; set; }
    public bool AutoPopulateColumns { get; set; } = true;
}

public class ColumnViewOptionsSelection : ViewOptionsBase
{
    private bool multiSelect;

    public bool MultiSelect { get => multiSelect; set { multiSelect = value; OnChanged(); } }
    /// <summary>
    /// Only MultiSelect raises Changed in this group; the auto-properties from here on never notify
    /// the view.
    /// </summary>
    public bool EnableAppearanceFocusedCell { get; set; } = true;
    public bool EnableAppearanceFocusedRow { get; set; } = true;
    public bool EnableAppearanceHideSelection { get; set; } = true;
    public bool UseIndicatorForSelection { get; set; } = true;
    public DefaultBoolean ShowCheckBoxSelectorInColumnHeader { get; set; }
    public DefaultBoolean ShowCheckBoxSelectorInGroupRow { get; set; }
    public DefaultBoolean ShowCheckBoxSelectorInPrintExport { get; set; }
}

public class ColumnViewOptionsCustomization : ViewOptionsBase
{
    private bool allowColumnMoving = true, allowColumnResizing = true, allowRowSizing, allowSort = true;

    public bool AllowColumnMoving { get => allowColumnMoving; set { allowColumnMoving = value; OnChanged(); } }
    public bool AllowColumnResizing { get => allowColumnResizing; set { allowColumnResizing = value; OnChanged(); } }
    public bool AllowRowSizing { get => allowRowSizing; set { allowRowSizing = value; OnChanged(); } }
    public bool AllowSort { get => allowSort; set { allowSort = value; OnChanged(); } }
    public bool AllowFilter { get; set; } = true;
    public bool AllowGroup { get; set; } = true;
    public bool AllowQuickHideColumns { get; set; } = true;
}

/// <summary>
/// This group and all the groups below it hold only auto-properties, so none of their setters ever
/// raises Changed.
/// </summary>
public class ColumnViewOptionsMenu : ViewOptionsBase
{
    public bool EnableColumnMenu { get; set; } = true;
    public bool EnableFooterMenu { get; set; } = true;
    public bool EnableGroupPanelMenu { get; set; } = true;
    public bool ShowAutoFilterRowItem { get; set; } = true;
    public bool ShowDateTimeGroupIntervalItems { get; set; } = true;
    public bool ShowGroupSortSummaryItems { get; set; } = true;
}

public class ColumnViewOptionsNavigation : ViewOptionsBase
{
    public bool AutoFocusNewRow { get; set; }
    public bool AutoMoveRowFocus { get; set; } = true;
    public bool UseOfficePageNavigation { get; set; } = true;
    public bool UseTabKey { get; set; } = true;
}

public class ColumnViewOptionsPrint : ViewOptionsBase
{
    public bool EnableAppearanceEvenRow { get; set; }
    public bool EnableAppearanceOddRow { get; set; }
    public bool ExpandAllGroups { get; set; } = true;
    public bool PrintHorzLines { get; set; } = true;
    public bool PrintPreview { get; set; }
}

public class ColumnViewOptionsDetail : ViewOptionsBase
{
    public bool AllowOnlyOneMasterRowExpanded { get; set; }
    public bool AllowZoomDetail { get; set; } = true;
    public bool EnableMasterViewMode { get; set; } = true;
    public bool ShowDetailTabs { get; set; } = true;
    public bool SmartDetailExpand { get; set; } = true;
    public bool SmartDetailHeight { get; set; }
    public Grid.DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; }
}

public class ColumnViewOptionsFilter : ViewOptionsBase
{
    public bool AllowFilter { get; set; } = true;
    public bool AllowAutoFilter { get; set; } = true;
    public bool AllowColumnMRUFilterList { get; set; } = true;
    public bool AllowFilterEditor { get; set; } = true;
    public bool AllowMRUFilterList { get; set; } = true;
    public bool ImmediateUpdateAutoFilter { get; set; } = true;
}

public class ColumnViewOptionsFind : ViewOptionsBase
{
    public bool AllowFindPanel { get; set; } = true;
}

public class ColumnViewOptionsLayout : ViewOptionsBase
{
    public string LayoutVersion { get; set; } = string.Empty;
}

public class ColumnViewOptionsHint : ViewOptionsBase
{
    public bool ShowCellHints { get; set; } = true;
    public bool ShowColumnHeaderHints { get; set; } = true;
}
