// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraEditors) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors;

public class XtraForm : System.Windows.Forms.Form
{
}

public class XtraUserControl : System.Windows.Forms.UserControl
{
}

public class XtraScrollableControl : System.Windows.Forms.ScrollableControl
{
}

public class XtraMessageBox
{
}

public class CheckedComboBoxEdit : ButtonEdit
{
}

public class ColorEdit : ButtonEdit
{
}

public class DateEdit : ButtonEdit
{
}

public class TimeEdit : ButtonEdit
{
}

public class LookUpEdit : ButtonEdit
{
}

public class GridLookUpEdit : ButtonEdit
{
}

public class HyperLinkEdit : ButtonEdit
{
}

public class CheckEdit : BaseEdit
{
}

public class PictureEdit : BaseEdit
{
}

public class RadioGroup : BaseEdit
{
}

public class ProgressBarControl : BaseEdit
{
}

public class MarqueeProgressBarControl : ProgressBarControl
{
}

public class TrackBarControl : BaseEdit
{
}

public class PopupContainerControl : System.Windows.Forms.Panel
{
}

public class LabelControl : System.Windows.Forms.Label
{
}

public class SimpleButton : System.Windows.Forms.Button
{
}

public class DropDownButton : SimpleButton
{
}

public class CheckButton : SimpleButton
{
}

public class PanelControl : System.Windows.Forms.Panel
{
}

public class GroupControl : System.Windows.Forms.GroupBox
{
}

public class SplitContainerControl : System.Windows.Forms.SplitContainer
{
}

public class SplitterControl : System.Windows.Forms.Splitter
{
}

public enum SplitFixedPanel
{
    None,
    Panel1,
    Panel2,
}

public class ListBoxControl : System.Windows.Forms.ListBox
{
}

public class CheckedListBoxControl : System.Windows.Forms.CheckedListBox
{
}

public class ListBoxDrawItemEventArgs : System.EventArgs
{
}

public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

public class StyleController : System.ComponentModel.Component
{
}

public class DataNavigator : System.Windows.Forms.Control
{
}

public class ControlNavigator : System.Windows.Forms.Control
{
}

public class ControlNavigatorButtons
{
}

public class NavigatorButtonsBase
{
}

public enum NavigatorButtonType
{
    EndEdit,
    First,
    Last,
    Next,
    Prev,
}

public class NavigatorCustomButton
{
}

public class NavigatorCustomButtons
{
}

public class NavigatorButtonClickEventArgs : System.EventArgs
{
}

public delegate void NavigatorButtonClickEventHandler(object sender, NavigatorButtonClickEventArgs e);

public enum ImageLocation
{
    MiddleCenter,
    MiddleLeft,
    TopCenter,
    TopRight,
}

public enum LabelAutoSizeMode
{
    Horizontal,
    None,
}

public class Popup
{
}
