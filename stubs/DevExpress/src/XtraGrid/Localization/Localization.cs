// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid.Localization) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Localization;

public enum GridStringId
{
    Cmd_Filter_ClearFilter,
    MenuColumnAutoFilterRow,
    MenuColumnClearSorting,
    MenuColumnColumnCustomization,
    MenuColumnColumnGroup,
    MenuColumnFilter,
    MenuColumnGroupBox,
    MenuColumnSortAscending,
    MenuColumnSortDescending,
    MenuCustomizeText,
}
