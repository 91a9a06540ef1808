// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraRichEdit) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit;

public class RichEditControl : System.Windows.Forms.RichTextBox
{
}

public enum DocumentFormat
{
    Docm,
    PlainText,
    Rtf,
}

public enum DocumentLayoutUnit
{
    Pixel,
}

public enum RichEditViewType
{
    Draft,
    Simple,
}
