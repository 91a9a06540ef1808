// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraGrid.Views.Printing) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Printing;

public class BaseViewPrintInfo
{
}

public class PrintInfoArgs
{
}
