// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraBars) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars;

public class BarManager : System.ComponentModel.Component
{
}

public class Bar
{
}

public class BarItem : System.ComponentModel.Component
{
}

public class BarBaseButtonItem : BarItem
{
}

public class BarButtonItem : BarBaseButtonItem
{
}

public class BarCheckItem : BarBaseButtonItem
{
}

public class BarStaticItem : BarItem
{
}

public class BarSubItem : BarItem
{
}

public class BarEditItem : BarItem
{
}

public class BarMdiChildrenListItem : BarItem
{
}

public class BarItemLink
{
}

public class BarDockControl : System.Windows.Forms.Panel
{
}

public class StandaloneBarDockControl : BarDockControl
{
}

public class BarAndDockingController : System.ComponentModel.Component
{
}

public class BarManagerCategory
{
}

public class BarShortcut
{
}

public class LinkPersistInfo
{
}

public class PopupMenu : System.ComponentModel.Component
{
    public void ShowPopup(System.Drawing.Point screenPoint) { }
}

public enum AnimationType
{
    System,
}

public enum BarButtonStyle
{
    Check,
}

public enum BarCanDockStyle
{
    Bottom,
    Floating,
    Right,
    Top,
}

public enum BarDockStyle
{
    Bottom,
    Top,
}

public enum BarItemPaintStyle
{
    CaptionGlyph,
    CaptionInMenu,
    Standard,
}

public enum BarItemVisibility
{
    Always,
    Never,
}

public enum BarLinkUserDefines
{
    None,
    PaintStyle,
}

public enum BarMdiMenuMergeStyle
{
    Always,
}

public enum BarMenuMerge
{
    MergeItems,
    Replace,
}

public enum BarStaticItemSize
{
    None,
    Spring,
}

public class ItemClickEventArgs : System.EventArgs
{
}

public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

public class CreateCustomizationFormEventArgs : System.EventArgs
{
}

public delegate void CreateCustomizationFormEventHandler(object sender, CreateCustomizationFormEventArgs e);
