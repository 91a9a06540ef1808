// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraEditors.Controls) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls;

public enum BorderStyles
{
    Default,
    Flat,
    HotFlat,
    NoBorder,
    Office2003,
    Simple,
    Style3D,
    UltraFlat,
}

public enum ButtonPredefines
{
    Combo,
    Delete,
    DropDown,
    Ellipsis,
    Glyph,
    Right,
}

public enum CheckStyles
{
    Default,
    Radio,
    Standard,
    Style1,
    Style14,
    Style15,
    Style16,
    Style2,
    Style3,
    Style4,
    Style5,
    Style6,
    Style7,
    Style8,
    UserDefined,
}

public enum ColorText
{
    Integer,
}

public enum EditValueChangedFiringMode
{
    Buffered,
    Default,
}

public enum ExceptionMode
{
    Ignore,
    NoAction,
}

public enum PictureSizeMode
{
    Squeeze,
    Zoom,
}

public enum PopupBorderStyles
{
    Flat,
}

public enum ProgressViewStyle
{
    Broken,
    Solid,
}

public enum StyleIndeterminate
{
    Grayed,
    Unchecked,
}

public enum TextEditStyles
{
    DisableTextEditor,
    HideTextEditor,
    Standard,
}

public class EditorButton
{
}

public class EditorButtonImageOptions
{
}

public class ImageComboBoxItem
{
}

public class ComboBoxItem
{
}

public class CheckedListBoxItem
{
}

public class RadioGroupItem
{
}

public class LookUpColumnInfo
{
}

public class Localizer
{
}

public enum StringId
{
}

public class ButtonPressedEventArgs : System.EventArgs
{
}

public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

public class ChangingEventArgs : System.ComponentModel.CancelEventArgs
{
}

public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

public class CloseUpEventArgs : System.EventArgs
{
}

public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

public class CustomDisplayTextEventArgs : System.EventArgs
{
}

public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

public class InvalidValueExceptionEventArgs : System.EventArgs
{
}

public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

public class ItemCheckEventArgs : System.EventArgs
{
}

public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

public class ItemCheckingEventArgs : System.ComponentModel.CancelEventArgs
{
}

public class OpenLinkEventArgs : System.EventArgs
{
}

public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

public class ProcessNewValueEventArgs : System.EventArgs
{
}

public delegate void ProcessNewValueEventHandler(object sender, ProcessNewValueEventArgs e);

public class QueryResultValueEventArgs : System.EventArgs
{
}

public class SpinEventArgs : System.EventArgs
{
}

public class BaseContainerValidateEditorEventArgs : System.EventArgs
{
}

public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

public class LookUpEditAutoSuggestEventArgs : System.EventArgs
{
}
