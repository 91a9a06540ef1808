// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid.Views.Base.ViewInfo) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base.ViewInfo;

public class BaseViewInfo
{
}
