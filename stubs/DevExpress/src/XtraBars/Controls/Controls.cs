// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraBars.Controls) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Controls;

public class CustomBarControl : System.Windows.Forms.Control
{
}
