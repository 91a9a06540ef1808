// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraEditors.DXErrorProvider) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider;

public class DXErrorProvider : System.ComponentModel.Component
{
}

public enum ErrorType
{
    Warning,
}
