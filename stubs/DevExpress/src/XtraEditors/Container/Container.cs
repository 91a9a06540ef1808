// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraEditors.Container) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Container;

public class EditorContainer : System.Windows.Forms.Control
{
}
