/*
 * Abstract base for report sections that are embedded as subreports, each holding its own
 * XtraReport and detail band. Fonts, colors, margins, page size and frame settings are all read
 * from ReportImpl, so it must be assigned before those members are used. CreateSubreport sets up
 * the page, adds an optional minor-title header and the detail band, and assigns the report as
 * ReportSource. Derived classes call it first, then add their controls to detail and report the
 * resulting height through ReportContentHeight. CreateBlockFrames uses that height.
 */
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.ComponentModel;
using System.Drawing;
using PaperFormat = C5.Utils.PaperFormat;
using DevExpress.Drawing;

namespace Selratia.Reporting.Subreports
{
  public abstract class Subreport : XRSubreport
  {
    /// <summary>
    /// Space in pixels the subreports leave around their images, tables and label columns.
    /// </summary>
    public const int ImageSpacing = 10;

    public IBuildingBlock buildingBlock;
    private ReportImpl reportImpl;
    private string minorTitle;
    private int reportContentWidth;

    public IBuildingBlock BuildingBlock => buildingBlock;

    /// <summary>
    /// Each read creates a new Font from the report's font settings.
    /// </summary>
    public Font DefaultFont => reportImpl.DefaultFontRow.CreateFont();

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string MinorTitle
    {
      get { return minorTitle; }
      set { minorTitle = value; }
    }

    public Font MinorTitleFont => reportImpl.MinorTitleFontRow.CreateFont();

    public Color MinorTitleForeground => reportImpl.MinorTitleForeground;

    public Color MinorTitleBackground => reportImpl.MinorTitleBackground;

    public bool BlockFrames => reportImpl.BlockFrames;

    /// <summary>
    /// Each margin is truncated to a whole number before conversion, so 12.7 becomes 12.
    /// </summary>
    public DXMargins Margins => new DXMargins((float)(int)reportImpl.MarginLeft,
      (float)(int)reportImpl.MarginRight,
      (float)(int)reportImpl.MarginTop, 
      (float)(int)reportImpl.MarginBottom);

    public virtual void CreateSubreport()
    {
      report.Margins = Margins;

      // The page kind, orientation and size are looked up from the report's width and height,
      // truncated to integers.
      var reportHelper = PaperFormat.GetPaperFormat((int)ReportWidth, (int)ReportHeight);

      report.PaperKind = reportHelper.Kind;
      report.Landscape = reportHelper.Landscape;
      report.Dpi = 100;
      report.PageWidth = reportHelper.Width;
      report.PageHeight = reportHelper.Height;

#pragma warning disable 612,618
      report.ReportUnit = ReportUnit.TenthsOfAMillimeter;
#pragma warning restore 612,618

      if (!string.IsNullOrEmpty(MinorTitle))
      {
        // WithFirstDetail keeps the minor title on the same page as the first detail content.
        var groupHeader = new GroupHeaderBand {GroupUnion = GroupUnion.WithFirstDetail};

        var header = new XRLabel
        {
          Text = MinorTitle,
          Font = MinorTitleFont,
          BackColor = MinorTitleBackground,
          ForeColor = MinorTitleForeground
        };

        // With block frames, the header sizes to its text and leaves its bottom edge open, so it
        // joins the frame box drawn around the detail. Without frames, it spans the full content
        // width.
        if (BlockFrames)
        {
          header.AutoWidth = true;
          header.WordWrap = false;
          header.Padding = new PaddingInfo(5, 5, 0, 0, 100);
          header.Borders = BorderSide.Top | BorderSide.Left | BorderSide.Right;
        }
        else
        {
          header.Size = new Size(ReportContentWidth, (int) MinorTitleFont.GetHeight() + 5);
          header.Padding = new PaddingInfo(5, 0, 0, 0, 100);
        }

        header.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
        header.Location = new Point(0, 5);

        groupHeader.Controls.Add(header);
        // The band height follows the header's height.
        groupHeader.Height = header.Height;

        report.Bands.Add(groupHeader);
      }

      report.Bands.Add(detail);

      ReportSource = report;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int ReportContentWidth
    {
      get { return reportContentWidth; }
      set { reportContentWidth = value; }
    }

    public decimal ReportWidth => reportImpl.Width;

    public decimal ReportHeight => reportImpl.Height;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Size Size
    {
      get
      {
        // Layout is performed first so the size returned reflects the current layout.
        PerformLayout();

        return base.Size;
      }
      set => base.Size = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public abstract int ReportContentHeight { get; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ReportImpl ReportImpl
    {
      get { return reportImpl; }
      set { reportImpl = value; }
    }

    /// <summary>
    /// Shared with derived classes, which add their controls to detail after CreateSubreport has
    /// added it to report.
    /// </summary>
    public XtraReport report = new XtraReport();
    public DetailBand detail = new DetailBand();

    public void CreateBlockFrames()
    {
      if (BlockFrames)
      {
        // The box spans from the top of the detail band to ReportContentHeight across the content
        // width, so this must be called after the content height has been computed.
        var lines2 = new CrossBandBoxRenderer(detail,
          detail,
          new Point(0, 0),
          new Point(0, ReportContentHeight), 
          ReportContentWidth);

        lines2.CreateCrossBandBox();

        report.CrossBandControls.Add(lines2);
      }
    }
  }
}
