// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraEditors.Drawing) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Drawing;

public class ButtonEditPainter
{
}
