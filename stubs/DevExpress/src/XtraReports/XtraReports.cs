// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraReports) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraReports;

public class ReportInitializer
{
}
