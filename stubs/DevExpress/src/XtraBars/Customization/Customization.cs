// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraBars.Customization) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Customization;

public class CustomizationForm : System.Windows.Forms.Form
{
}

public class CustomizationControl : System.Windows.Forms.UserControl
{
}
