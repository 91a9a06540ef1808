/*
 * Draws a text item centred on its world position rather than anchored at it: the start point is
 * converted to pixels, and half the measured text size is subtracted on each axis.
 */
using NPlot;

namespace Selratia.NPlotPlus
{
    public class CenteredTextItem : TextItem
    {
        public CenteredTextItem(PointD position, string text)
            : base(position, text)
        {

        }

        public override void Draw(System.Drawing.Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            System.Drawing.Point drawingPoint = new System.Drawing.Point(
                (int)(xAxis.WorldToPhysical(this.Start.X, true).X),
                (int)(yAxis.WorldToPhysical(this.Start.Y, true).Y));

            // For example, text measuring 40 by 12 pixels at pixel point (100, 50) is drawn from
            // (80, 44).
            System.Drawing.SizeF textSize = g.MeasureString(this.Text, this.TextFont);
            g.DrawString(base.Text, base.TextFont, base.TextBrush,
                drawingPoint.X - (textSize.Width/2), drawingPoint.Y - (textSize.Height/2));
        }
    }
}
