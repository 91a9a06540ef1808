/*
 * Paints an IRepaintable into a bitmap at 100 dpi and shows it in a picture box at (5,5).
 * ReportContentHeight adds the 10 units of top and bottom margin to the picture height.
 */
using System.Drawing;
using DevExpress.XtraReports.UI;
using Selratia.Biz.Interfaces;
using Selratia.Print;

namespace Selratia.Reporting.Subreports
{
  internal class RepaintableSubreport : Subreport
  {
    private readonly IRepaintable repaintable;
    private readonly XRPictureBox pictureBox = new();

    public RepaintableSubreport(IBuildingBlock buildingBlock, IRepaintable repaintable)
    {
      this.repaintable = repaintable;
      this.buildingBlock = buildingBlock;
    }

    public override void CreateSubreport()
    {
      base.CreateSubreport();
      var width = ReportContentWidth - 10;
      // Integer arithmetic, multiplying before dividing: a content width of 650 gives a 640 by 340
      // image.
      var height = ReportContentWidth * 350 / 650 - 10;
      var size = new Size(width, height);
      var image = new Bitmap(width, height);
      image.SetResolution(100, 100);
      var graphics = Graphics.FromImage(image);
      repaintable.Repaint(graphics, new Rectangle(new Point(0, 0), size));
      pictureBox.Location = new Point(5, 5);
      pictureBox.Image = image;
      pictureBox.Size = size;
      detail.Controls.Add(pictureBox);
    }

    public override int ReportContentHeight => pictureBox.Height + 10;
  }
}
