// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraPdfViewer) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraPdfViewer;

public class PdfViewer : System.Windows.Forms.Control
{
}
