// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraTab) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTab;

public class XtraTabControl : System.Windows.Forms.TabControl
{
}

public class XtraTabPage : System.Windows.Forms.TabPage
{
}

public class TabPageChangedEventArgs : System.EventArgs
{
}

public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

public class TabPageChangingEventArgs : System.ComponentModel.CancelEventArgs
{
}

public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);
