// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraEditors.ViewInfo) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.ViewInfo;

public class BaseEditViewInfo
{
}

public class ButtonEditViewInfo : BaseEditViewInfo
{
}

public class MemoEditViewInfo : BaseEditViewInfo
{
}

public class NavigatorButtonsViewInfo
{
}

public class NavigatorTextViewInfo
{
}
