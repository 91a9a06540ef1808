// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraWaitForm) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWaitForm;

public class WaitForm : System.Windows.Forms.Form
{
}
