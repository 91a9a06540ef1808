// Stand-in written for this project for DevExpress (DevExpress.XtraEditors.ViewInfo): the layout
// facts of an editor that custom controls read, and the text of a record navigator.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.XtraEditors.ViewInfo;

/// <summary>Something whose height follows its content at a given width.</summary>
public interface IHeightAdaptable
{
    int CalcHeight(GraphicsCache cache, int width);
}

/// <summary>Where the parts of an editor lie.</summary>
public class BaseEditViewInfo
{
    public BaseEditViewInfo() { }

    public BaseEditViewInfo(BaseEdit edit)
    {
        Edit = edit;
        Bounds = new Rectangle(Point.Empty, edit.Size);
        ClientRect = edit.ClientRectangle;
        var inner = edit.Inner;
        MaskBoxRect = inner != null ? inner.Bounds : ClientRect;
    }

    public BaseEdit Edit { get; }

    public Rectangle Bounds { get; }

    public Rectangle ClientRect { get; }

    public Rectangle MaskBoxRect { get; }

    public BorderPainter BorderPainter { get; } = new BorderPainter();
}

/// <summary>The layout of a button editor.</summary>
public class ButtonEditViewInfo : BaseEditViewInfo
{
    public ButtonEditViewInfo() { }

    public ButtonEditViewInfo(BaseEdit edit) : base(edit) { }
}

/// <summary>The layout of a memo; its height is that of its wrapped text.</summary>
public class MemoEditViewInfo : BaseEditViewInfo, IHeightAdaptable
{
    public MemoEditViewInfo(MemoEdit edit) : base(edit) { }

    public int CalcHeight(GraphicsCache cache, int width)
    {
        var size = TextRenderer.MeasureText(cache.Graphics, Edit.Text ?? string.Empty, Edit.Font, new Size(width, int.MaxValue), TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
        return size.Height;
    }
}

/// <summary>The buttons of a record navigator and the text that shows the record position.</summary>
public class NavigatorButtonsViewInfo
{
    public NavigatorButtonsViewInfo(NavigatorButtonsBase buttons)
    {
        Buttons = buttons;
        TextViewInfo = CreateTextViewInfo();
    }

    public NavigatorButtonsBase Buttons { get; }

    public NavigatorTextViewInfo TextViewInfo { get; }

    protected virtual NavigatorTextViewInfo CreateTextViewInfo() => new NavigatorTextViewInfo(this);
}

/// <summary>The "record N of M" text of a navigator.</summary>
public class NavigatorTextViewInfo
{
    public NavigatorTextViewInfo(NavigatorButtonsViewInfo owner)
    {
        Owner = owner;
    }

    public NavigatorButtonsViewInfo Owner { get; }

    public NavigatorButtonsBase Buttons => Owner.Buttons;

    /// <summary>The text shown for a one-based record position and the record count.</summary>
    protected virtual string GetText(int currentRecord, int count)
    {
        var format = Buttons.Owner?.TextStringFormat;
        return string.IsNullOrEmpty(format) ? $"{currentRecord} / {count}" : string.Format(format, currentRecord, count);
    }

    internal string Text(int currentRecord, int count) => GetText(currentRecord, count);
}
