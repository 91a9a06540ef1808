// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraBars.Docking) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking;

public class DockManager : System.ComponentModel.Component
{
}

public class DockPanel : System.Windows.Forms.Panel
{
}

public class ControlContainer : System.Windows.Forms.Panel
{
}

public enum DockingStyle
{
    Bottom,
    Fill,
    Left,
}
