// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraLayout) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraLayout;

public class LayoutControl : System.Windows.Forms.Panel
{
}

public class BaseLayoutItem : System.ComponentModel.Component
{
}

public class LayoutControlItem : BaseLayoutItem
{
}

public class LayoutControlGroup : BaseLayoutItem
{
}

public class EmptySpaceItem : BaseLayoutItem
{
}

public enum SizeConstraintsType
{
    Custom,
}
