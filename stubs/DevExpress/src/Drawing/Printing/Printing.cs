// Stand-in written for this project: the parts of DevExpress (DevExpress.Drawing.Printing) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Drawing.Printing;

public enum DXPaperKind
{
    A3,
    A4,
    A5,
    Custom,
    Letter,
}
