// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraBars.Ribbon) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon;

public class RibbonControl : System.Windows.Forms.Control
{
}

public class RibbonStatusBar : System.Windows.Forms.StatusStrip
{
}
