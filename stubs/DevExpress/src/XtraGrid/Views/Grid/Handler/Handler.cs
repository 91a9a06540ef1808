// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid.Views.Grid.Handler) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid.Handler;

public class GridHandler : DevExpress.XtraGrid.Views.Base.Handler.BaseViewHandler
{
}
