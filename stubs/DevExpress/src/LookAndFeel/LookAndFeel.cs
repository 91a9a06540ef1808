// Stand-in written for this project: the parts of DevExpress (DevExpress.LookAndFeel) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel;

public class UserLookAndFeel
{
}

public enum LookAndFeelStyle
{
    Flat,
    Office2003,
    Skin,
    Style3D,
    UltraFlat,
    WindowsXP,
}

public class LookAndFeelHelper
{
}
