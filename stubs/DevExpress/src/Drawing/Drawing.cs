// Stand-in written for this project: the parts of DevExpress (DevExpress.Drawing) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Drawing;

public class DXFont
{
}

public enum DXGraphicsUnit
{
    Display,
    Document,
    Inch,
    Millimeter,
    Pixel,
    Point,
    World,
}

public class DXMargins
{
}
