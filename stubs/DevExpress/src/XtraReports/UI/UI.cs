// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraReports.UI) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UI;

public class XtraReport : Band
{
}

public class XRControl : System.ComponentModel.Component
{
}

public class Band : XRControl
{
}

public class DetailBand : Band
{
}

public class DetailReportBand : Band
{
}

public class TopMarginBand : Band
{
}

public class BottomMarginBand : Band
{
}

public class PageHeaderBand : Band
{
}

public class PageFooterBand : Band
{
}

public class ReportHeaderBand : Band
{
}

public class GroupHeaderBand : Band
{
}

public class GroupFooterBand : Band
{
}

public class CalculatedField : System.ComponentModel.Component
{
}

public class FormattingRule : System.ComponentModel.Component
{
}

public class XRLabel : XRControl
{
}

public class XRLine : XRControl
{
}

public class XRPageBreak : XRControl
{
}

public class XRPageInfo : XRLabel
{
}

public class XRPanel : XRControl
{
}

public class XRPictureBox : XRControl
{
}

public class XRTable : XRControl
{
}

public class XRTableRow : XRControl
{
}

public class XRTableCell : XRLabel
{
}

public class XtraReportPreviewExtensions
{
}
