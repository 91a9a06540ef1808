// Stand-in written for this project for DevExpress (DevExpress.Utils.Drawing): the drawing
// surface handed to custom-draw handlers.
using System;
using System.Drawing;

namespace DevExpress.Utils.Drawing;

/// <summary>A Graphics with the brushes and pens callers ask for.</summary>
public class GraphicsCache : IDisposable
{
    public GraphicsCache(Graphics graphics)
    {
        Graphics = graphics;
    }

    public GraphicsCache(System.Windows.Forms.PaintEventArgs e) : this(e.Graphics) { }

    public Graphics Graphics { get; }

    public Brush GetSolidBrush(Color color) => new SolidBrush(color);

    public Pen GetPen(Color color) => new Pen(color);

    public Pen GetPen(Color color, int width) => new Pen(color, width);

    public void FillRectangle(Brush brush, Rectangle rect) => Graphics.FillRectangle(brush, rect);

    public void FillRectangle(Color color, Rectangle rect)
    {
        using var b = new SolidBrush(color);
        Graphics.FillRectangle(b, rect);
    }

    public void DrawRectangle(Pen pen, Rectangle rect) => Graphics.DrawRectangle(pen, rect);

    public void DrawString(string text, Font font, Brush brush, Rectangle rect, StringFormat format) => Graphics.DrawString(text, font, brush, rect, format);

    public void DrawString(string text, Font font, Color foreColor, Rectangle rect, StringFormat format)
    {
        using var b = new SolidBrush(foreColor);
        Graphics.DrawString(text, font, b, rect, format);
    }

    public void Dispose() { }
}

/// <summary>Where and with what an element is drawn.</summary>
public class ObjectInfoArgs
{
    public ObjectInfoArgs() { }

    public ObjectInfoArgs(GraphicsCache cache) { Cache = cache; }

    public GraphicsCache Cache { get; set; }

    public Rectangle Bounds { get; set; }
}
