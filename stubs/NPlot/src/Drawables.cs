// NPlot stand-in: reference lines, filled regions, candle (low/high) plots and gradient brushes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NPlot
{
    /// <summary>A line across the whole plot area at one y value.</summary>
    public class HorizontalLine : IDrawable
    {
        public HorizontalLine(double ordinateValue, Pen pen)
        {
            OrdinateValue = ordinateValue;
            Pen = pen;
        }

        public double OrdinateValue { get; set; }

        public Pen Pen { get; set; }

        public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            float y = yAxis.WorldToPhysical(OrdinateValue, false).Y;
            g.DrawLine(Pen, xAxis.PhysicalMin.X, y, xAxis.PhysicalMax.X, y);
        }
    }

    /// <summary>A line across the whole plot area at one x value.</summary>
    public class VerticalLine : IDrawable
    {
        public VerticalLine(double abscissaValue, Pen pen)
        {
            AbscissaValue = abscissaValue;
            Pen = pen;
        }

        public double AbscissaValue { get; set; }

        public Pen Pen { get; set; }

        public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            float x = xAxis.WorldToPhysical(AbscissaValue, false).X;
            g.DrawLine(Pen, x, yAxis.PhysicalMin.Y, x, yAxis.PhysicalMax.Y);
        }
    }

    /// <summary>
    /// Fills the region between two line plots: the points of the first in order, then those of
    /// the second backwards, closed into one polygon (a second plot of one point gives a fan).
    /// </summary>
    public class FilledRegion : IDrawable
    {
        private readonly LinePlot lp1;
        private readonly LinePlot lp2;
        private readonly HorizontalLine h1;
        private readonly HorizontalLine h2;
        private readonly VerticalLine v1;
        private readonly VerticalLine v2;

        public FilledRegion(LinePlot lp1, LinePlot lp2)
        {
            this.lp1 = lp1;
            this.lp2 = lp2;
        }

        /// <summary>The band across the plot area between two y values.</summary>
        public FilledRegion(HorizontalLine h1, HorizontalLine h2)
        {
            this.h1 = h1;
            this.h2 = h2;
        }

        /// <summary>The band across the plot area between two x values.</summary>
        public FilledRegion(VerticalLine v1, VerticalLine v2)
        {
            this.v1 = v1;
            this.v2 = v2;
        }

        /// <summary>The fill; used when no RectangleBrush is set.</summary>
        public Brush Brush { get; set; } = new SolidBrush(Color.GhostWhite);

        /// <summary>Gives the fill for the region's bounding box; takes precedence over Brush.</summary>
        public IRectangleBrush RectangleBrush { get; set; }

        public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            var polygon = new List<PointF>();
            if (h1 != null)
            {
                float y1 = yAxis.WorldToPhysical(h1.OrdinateValue, false).Y;
                float y2 = yAxis.WorldToPhysical(h2.OrdinateValue, false).Y;
                polygon.Add(new PointF(xAxis.PhysicalMin.X, y1));
                polygon.Add(new PointF(xAxis.PhysicalMax.X, y1));
                polygon.Add(new PointF(xAxis.PhysicalMax.X, y2));
                polygon.Add(new PointF(xAxis.PhysicalMin.X, y2));
            }
            else if (v1 != null)
            {
                float x1 = xAxis.WorldToPhysical(v1.AbscissaValue, false).X;
                float x2 = xAxis.WorldToPhysical(v2.AbscissaValue, false).X;
                polygon.Add(new PointF(x1, yAxis.PhysicalMin.Y));
                polygon.Add(new PointF(x1, yAxis.PhysicalMax.Y));
                polygon.Add(new PointF(x2, yAxis.PhysicalMax.Y));
                polygon.Add(new PointF(x2, yAxis.PhysicalMin.Y));
            }
            else
            {
                polygon.AddRange(PhysicalPoints(lp1, xAxis, yAxis));
                List<PointF> second = PhysicalPoints(lp2, xAxis, yAxis);
                second.Reverse();
                polygon.AddRange(second);
            }

            if (polygon.Count < 3)
            {
                return;
            }

            if (RectangleBrush != null)
            {
                RectangleF box = Bounds(polygon);
                using (Brush brush = RectangleBrush.Get(Rectangle.Round(box)))
                {
                    g.FillPolygon(brush, polygon.ToArray());
                }
            }
            else
            {
                g.FillPolygon(Brush, polygon.ToArray());
            }
        }

        private static List<PointF> PhysicalPoints(LinePlot plot, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            var points = new List<PointF>();
            var data = new SequenceAdapter(plot.DataSource, plot.DataMember, plot.OrdinateData, plot.AbscissaData);
            for (int i = 0; i < data.Count; i++)
            {
                PointD p = data[i];
                if (double.IsNaN(p.X) || double.IsNaN(p.Y))
                {
                    continue;
                }

                points.Add(new PointF(xAxis.WorldToPhysical(p.X, false).X, yAxis.WorldToPhysical(p.Y, false).Y));
            }

            return points;
        }

        private static RectangleF Bounds(List<PointF> points)
        {
            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            foreach (PointF p in points)
            {
                left = Math.Min(left, p.X);
                top = Math.Min(top, p.Y);
                right = Math.Max(right, p.X);
                bottom = Math.Max(bottom, p.Y);
            }

            // A brush over an empty box cannot be made; keep at least one pixel each way.
            return RectangleF.FromLTRB(left, top, Math.Max(right, left + 1), Math.Max(bottom, top + 1));
        }
    }

    /// <summary>Brushes that fill a rectangle with a colour gradient.</summary>
    public class RectangleBrushes
    {
        /// <summary>A gradient from the first colour at the top to the second at the bottom.</summary>
        public class Vertical : IRectangleBrush
        {
            private readonly Color c1;
            private readonly Color c2;

            public Vertical(Color c1, Color c2)
            {
                this.c1 = c1;
                this.c2 = c2;
            }

            public Brush Get(Rectangle rectangle)
            {
                return new LinearGradientBrush(rectangle, c1, c2, LinearGradientMode.Vertical);
            }
        }

        /// <summary>A gradient from the first colour at the left to the second at the right.</summary>
        public class Horizontal : IRectangleBrush
        {
            private readonly Color c1;
            private readonly Color c2;

            public Horizontal(Color c1, Color c2)
            {
                this.c1 = c1;
                this.c2 = c2;
            }

            public Brush Get(Rectangle rectangle)
            {
                return new LinearGradientBrush(rectangle, c1, c2, LinearGradientMode.Horizontal);
            }
        }
    }

    /// <summary>
    /// Draws, at each abscissa, the range from LowData[i] to HighData[i] (a stick with Style
    /// Stick) and the open/close values (a box between them with the other styles).
    /// </summary>
    public class CandlePlot : IPlot
    {
        public enum Styles
        {
            Stick,
            Filled
        }

        public Styles Style { get; set; } = Styles.Filled;

        public string Label { get; set; } = "";

        /// <summary>A plot with this false has no legend entry even when it has a label.</summary>
        public bool ShowInLegend { get; set; } = true;

        /// <summary>With true the stick stands on its abscissa; with false it starts there and extends to the right.</summary>
        public bool Centered { get; set; } = true;

        public object AbscissaData { get; set; }

        public object OpenData { get; set; }

        public object CloseData { get; set; }

        public object LowData { get; set; }

        public object HighData { get; set; }

        public Color Color { get; set; } = Color.Black;

        /// <summary>Width in pixels of a stick (and of a box).</summary>
        public int StickWidth { get; set; } = 1;

        public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            var low = new SequenceAdapter(null, null, LowData, AbscissaData);
            var high = new SequenceAdapter(null, null, HighData, AbscissaData);
            var open = new SequenceAdapter(null, null, OpenData, AbscissaData);
            var close = new SequenceAdapter(null, null, CloseData, AbscissaData);
            int count = Math.Min(low.Count, high.Count);
            using (var pen = new Pen(Color, Math.Max(1, StickWidth)))
            using (var brush = new SolidBrush(Color))
            {
                for (int i = 0; i < count; i++)
                {
                    PointD l = low[i];
                    PointD h = high[i];
                    if (double.IsNaN(l.X) || double.IsNaN(l.Y) || double.IsNaN(h.Y))
                    {
                        continue;
                    }

                    float x = xAxis.WorldToPhysical(l.X, false).X;
                    if (!Centered)
                    {
                        x += StickWidth / 2f;
                    }

                    float yLow = yAxis.WorldToPhysical(l.Y, false).Y;
                    float yHigh = yAxis.WorldToPhysical(h.Y, false).Y;
                    if (Style == Styles.Stick || i >= open.Count || i >= close.Count)
                    {
                        g.DrawLine(pen, x, yLow, x, yHigh);
                        continue;
                    }

                    using (var thin = new Pen(Color))
                    {
                        g.DrawLine(thin, x, yLow, x, yHigh);
                    }

                    float yOpen = yAxis.WorldToPhysical(open[i].Y, false).Y;
                    float yClose = yAxis.WorldToPhysical(close[i].Y, false).Y;
                    g.FillRectangle(brush, x - StickWidth / 2f, Math.Min(yOpen, yClose), Math.Max(1, StickWidth), Math.Max(1, Math.Abs(yOpen - yClose)));
                }
            }
        }

        public Axis SuggestXAxis()
        {
            return new SequenceAdapter(null, null, LowData, AbscissaData).SuggestXAxis();
        }

        /// <summary>An axis from the lowest low to the highest high.</summary>
        public Axis SuggestYAxis()
        {
            Axis axis = new SequenceAdapter(null, null, LowData, AbscissaData).SuggestYAxis();
            axis.Include(new SequenceAdapter(null, null, HighData, AbscissaData).SuggestYAxis());
            return axis;
        }

        /// <summary>A short stick in the middle of the legend box.</summary>
        public void DrawInLegend(Graphics g, Rectangle startEnd)
        {
            using (var pen = new Pen(Color, Math.Max(1, StickWidth)))
            {
                int x = startEnd.Left + startEnd.Width / 2;
                g.DrawLine(pen, x, startEnd.Top, x, startEnd.Bottom);
            }
        }
    }

    /// <summary>
    /// A grid for charts with several axes: its lines follow the ticks of the axes it is drawn
    /// against, large ticks (Major) and, with MajorAndMinor, the small ticks too.
    /// </summary>
    public class IntelligentGrid : Grid
    {
    }
}
