using System.Windows.Forms;
using System.Drawing;

namespace Selratia.Controls.UI;

//https://supportcenter.devexpress.com/ticket/details/E3026/the-waiting-dialog-doesn-t-show-progress-bar
/// <summary>
/// https://docs.microsoft.com/en-us/archive/blogs/dotnetinterop/creating-transparent-controls-for-winforms-the-easy-way
/// http://www.codeproject.com/cs/miscctrl/TransparentPanel.asp           
/// </summary>
public class GlassPane : Panel
{
    public GlassPane()
    {

    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            cp.ExStyle |= 0x20; //to be transparent
            return cp;
        }
    }

    /// <summary>
    /// Invalidates the parent area under the pane, including children, so the content beneath is
    /// repainted and shows through. Does nothing without a parent.
    /// </summary>
    public void InvalidateEx()
    {
        if (Parent == null)
            return;

        Rectangle rc = new Rectangle(Location, Size);
        Parent.Invalidate(rc, true);
    }

    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
        //Don't draw the background, say "the background has been drawn already"
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        //Nothing is painted, the pane stays transparent
    }
}
