// Stand-in written for this project for DevExpress (DevExpress.XtraEditors.Drawing): painters an
// editor kind is registered with, and the border of an editor.
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Drawing;

/// <summary>Draws a button editor; the hosted Windows Forms controls draw themselves.</summary>
public class ButtonEditPainter
{
}

/// <summary>The border around an editor's client area.</summary>
public class BorderPainter
{
    public int BorderWidth { get; set; } = 2;

    /// <summary>The bounds that hold the given client area with the border around it.</summary>
    public Rectangle CalcBoundsByClientRectangle(ObjectInfoArgs e)
    {
        var r = e.Bounds;
        r.Inflate(BorderWidth, BorderWidth);
        return new Rectangle(0, 0, r.Width, r.Height);
    }
}
