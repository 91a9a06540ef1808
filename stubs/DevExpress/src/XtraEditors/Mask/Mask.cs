// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraEditors.Mask) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Mask;

public enum MaskType
{
    DateTimeAdvancingCaret,
    Numeric,
    RegEx,
    Simple,
}
