/*
 * Draws a list of trend charts, one per entry of the model's TrendChartModelList, dividing the
 * given rectangle into equal bands from top to bottom. Repaint is the single drawing path: OnPaint
 * calls it with the client area, GetImage calls it with a fresh white bitmap, and other callers
 * can pass any Graphics and rectangle. DrawChart scales each entry's finite values and both limits
 * into one shared vertical range. It draws the limits as red dashed lines, the values as coloured
 * dots joined by grey lines, and the first and last sample labels under the plot. Setting
 * TrendChartModel only stores the model and invalidates; nothing is cached.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Selratia.Print;

namespace Selratia.Controls
{
    /// <summary>
    /// The trend charts of one standard for reports and prints: one chart per series of the
    /// <see cref="ITrendChartModel"/>, stacked top to bottom, each with the series label, the
    /// samples' values in their colours joined by a line, and the lower and upper limit as dashed
    /// lines. Draws the same on screen, into an image and onto a print page.
    /// </summary>
    public class TrendChartContainerControlOld : UserControl, IRepaintable
    {
        private ITrendChartModel trendChartModel;

        public TrendChartContainerControlOld()
        {
            BackColor = Color.White;
            // Double buffering avoids flicker, because the whole chart is redrawn on every paint.
            DoubleBuffered = true;
        }

        public ITrendChartModel TrendChartModel
        {
            get => trendChartModel;
            set
            {
                trendChartModel = value;
                Invalidate();
            }
        }

        public Bitmap GetImage(int width, int height)
        {
            // Bitmap dimensions must be positive, so a request of zero or less becomes 1 pixel.
            Bitmap bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height));
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                Repaint(graphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            }
            return bitmap;
        }

        public void Repaint(Graphics graphics, Rectangle bounds)
        {
            // With no model or no entries nothing is drawn, and GetImage then returns a plain
            // white bitmap.
            if (trendChartModel == null || trendChartModel.TrendChartModelList == null ||
                trendChartModel.TrendChartModelList.Count == 0)
            {
                return;
            }

            int count = trendChartModel.TrendChartModelList.Count;
            // Integer division: 301 pixels shared by 3 charts gives 100 each, and the last pixel
            // row stays empty.
            int chartHeight = bounds.Height / count;
            for (int i = 0; i < count; i++)
            {
                Rectangle chartBounds = new Rectangle(bounds.X, bounds.Y + i * chartHeight, bounds.Width, chartHeight);
                DrawChart(graphics, chartBounds, trendChartModel.TrendChartModelList[i]);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Repaint(e.Graphics, ClientRectangle);
        }

        private void DrawChart(Graphics graphics, Rectangle bounds, ITrendChartValues values)
        {
            const int margin = 6;
            Font font = Font;
            // Height of one text line, reserved for the series label above the plot and for the
            // sample labels below it.
            int labelHeight = (int)Math.Ceiling(font.GetHeight(graphics));

            graphics.DrawString(values.Label ?? "", font, Brushes.Black, bounds.X + margin, bounds.Y + margin);

            // The plot leaves one margin plus one text line above and one text line below. With a
            // band height of 100, margin 6 and a 13-pixel line, the plot starts 25 pixels down and
            // is 100 - 18 - 26 = 56 pixels high.
            Rectangle plot = new Rectangle(bounds.X + margin, bounds.Y + 2 * margin + labelHeight,
                                           bounds.Width - 2 * margin, bounds.Height - 3 * margin - 2 * labelHeight);
            // A band too small for a plot shows only its label.
            if (plot.Width <= 0 || plot.Height <= 0)
            {
                return;
            }
            graphics.DrawRectangle(Pens.Gray, plot);

            double[] data = values.Value ?? new double[0];

            // The value range covers the values and the limits, so both limit lines are inside.
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (double v in data)
            {
                if (!double.IsNaN(v) && !double.IsInfinity(v))
                {
                    min = Math.Min(min, v);
                    max = Math.Max(max, v);
                }
            }
            foreach (double limit in new[] { values.MinLimitValue, values.MaxLimitValue })
            {
                if (!double.IsNaN(limit) && !double.IsInfinity(limit))
                {
                    min = Math.Min(min, limit);
                    max = Math.Max(max, limit);
                }
            }
            // min stays above max only when neither a value nor a limit is finite, so there is
            // nothing to scale.
            if (min > max)
            {
                return;
            }
            // A flat range would make toY divide by zero, so it is widened by 1 in each direction.
            // If every value is 5, the range becomes 4 to 6.
            if (max - min < 1e-9)
            {
                min -= 1;
                max += 1;
            }

            // min maps to the plot's bottom edge and max to its top edge, because screen y grows
            // downward.
            Func<double, float> toY = v => (float)(plot.Bottom - (v - min) / (max - min) * plot.Height);
            // A single point is centred. Otherwise points spread from the left edge to the right
            // edge, so 5 points over 200 pixels sit 50 pixels apart.
            Func<int, float> toX = k => data.Length <= 1
                ? plot.X + plot.Width / 2f
                : plot.X + k * (float)plot.Width / (data.Length - 1);

            using (Pen limitPen = new Pen(Color.Red) { DashStyle = DashStyle.Dash })
            {
                foreach (double limit in new[] { values.MinLimitValue, values.MaxLimitValue })
                {
                    if (!double.IsNaN(limit) && !double.IsInfinity(limit))
                    {
                        float y = toY(limit);
                        graphics.DrawLine(limitPen, plot.X, y, plot.Right, y);
                    }
                }
            }

            PointF? previous = null;
            for (int k = 0; k < data.Length; k++)
            {
                // A NaN or infinite value is skipped and breaks the line, so the next finite point
                // starts a new segment.
                if (double.IsNaN(data[k]) || double.IsInfinity(data[k]))
                {
                    previous = null;
                    continue;
                }
                PointF point = new PointF(toX(k), toY(data[k]));
                if (previous != null)
                {
                    graphics.DrawLine(Pens.DimGray, previous.Value, point);
                }
                // A point with no matching entry in Color is drawn black.
                Color color = values.Color != null && k < values.Color.Length ? values.Color[k] : Color.Black;
                using (Brush brush = new SolidBrush(color))
                {
                    // Draws a 6-pixel dot centred on the point.
                    graphics.FillEllipse(brush, point.X - 3, point.Y - 3, 6, 6);
                }
                previous = point;
            }

            // Sample labels under the plot: first and last only, so they stay readable.
            string[] labels = values.SampleLabel;
            if (labels != null && labels.Length > 0)
            {
                graphics.DrawString(labels[0] ?? "", font, Brushes.Black, plot.X, plot.Bottom + 2);
                if (labels.Length > 1)
                {
                    string last = labels[labels.Length - 1] ?? "";
                    float w = graphics.MeasureString(last, font).Width;
                    // The last label is right-aligned using its measured width, so it ends at the
                    // plot's right edge.
                    graphics.DrawString(last, font, Brushes.Black, plot.Right - w, plot.Bottom + 2);
                }
            }
        }
    }
}
