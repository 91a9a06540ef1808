// Stand-in written for this project for DevExpress (DevExpress.Drawing): the units, fonts and
// margins of reports.
using System.Drawing;

namespace DevExpress.Drawing;

public enum DXGraphicsUnit { World, Display, Pixel, Point, Inch, Document, Millimeter }

/// <summary>A font described by name, size and style.</summary>
public class DXFont
{
    public DXFont(string name, float size) : this(name, size, FontStyle.Regular) { }

    public DXFont(string name, float size, FontStyle style)
    {
        Name = name;
        Size = size;
        Style = style;
    }

    public string Name { get; }

    public float Size { get; }

    public FontStyle Style { get; }

    public Font ToFont() => new Font(Name, Size, Style);

    public static implicit operator Font(DXFont f) => f?.ToFont();

    public static implicit operator DXFont(Font f) => f == null ? null : new DXFont(f.Name, f.Size, f.Style);
}

/// <summary>The margins of a page, in the report's units.</summary>
public class DXMargins
{
    public DXMargins() { }

    public DXMargins(float left, float right, float top, float bottom)
    {
        Left = left; Right = right; Top = top; Bottom = bottom;
    }

    public float Left { get; set; }
    public float Right { get; set; }
    public float Top { get; set; }
    public float Bottom { get; set; }
}
