// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid.Menu) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Menu;

public class GridViewMenu : DevExpress.Utils.Menu.DXPopupMenu
{
}

public class GridViewColumnMenu : GridViewMenu
{
}
