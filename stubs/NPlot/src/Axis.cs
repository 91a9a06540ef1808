// NPlot stand-in: a linear axis and its placement between two physical points.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace NPlot
{
    /// <summary>
    /// A linear axis over the world range WorldMin..WorldMax. It draws its line, a tick at each
    /// round step (1, 2 or 5 times a power of ten) with the value beside it, and its label.
    /// </summary>
    public class Axis : ICloneable
    {
        private const int TextGap = 2;
        // Roughly one tick for every this many pixels of axis length.
        private const int PixelsPerTick = 60;

        public Axis()
        {
            WorldMin = double.NaN;
            WorldMax = double.NaN;
        }

        public Axis(double worldMin, double worldMax)
        {
            WorldMin = worldMin;
            WorldMax = worldMax;
        }

        public double WorldMin { get; set; }

        public double WorldMax { get; set; }

        public string Label { get; set; } = "";

        public bool HideTickText { get; set; }

        /// <summary>A hidden axis still maps world to physical coordinates but draws nothing.</summary>
        public bool Hidden { get; set; }

        internal Font TickTextFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);

        public Font LabelFont { get; set; } = new Font(FontFamily.GenericSansSerif, 9f);

        /// <summary>Colour of the axis label.</summary>
        public Color LabelColor { get; set; } = Color.Black;

        /// <summary>Colour of the values written beside the ticks.</summary>
        public Color TickTextColor { get; set; } = Color.Black;

        /// <summary>Length in pixels of the large ticks (0 draws none).</summary>
        public int LargeTickSize { get; set; } = 4;

        /// <summary>Length in pixels of the small ticks between the large ones.</summary>
        public int SmallTickSize { get; set; } = 2;

        /// <summary>The length of the world range.</summary>
        public double WorldLength => Math.Abs(WorldMax - WorldMin);

        /// <summary>
        /// Widens the world range by the given fraction of its length at each end
        /// (0.05 adds 5 % below WorldMin and 5 % above WorldMax).
        /// </summary>
        public void IncreaseRange(double percent)
        {
            double range = WorldMax - WorldMin;
            WorldMin -= range * percent;
            WorldMax += range * percent;
        }

        /// <summary>A fixed distance between large ticks; NaN lets the axis choose a round step.</summary>
        internal virtual double FixedLargeTickStep => double.NaN;

        /// <summary>How many small ticks lie between two large ticks.</summary>
        internal virtual int SmallTicksBetweenLarge => 0;

        /// <summary>
        /// Which side the ticks, values and label go, as a unit step: (0, 1) below, (0, -1) above,
        /// (-1, 0) left, (1, 0) right. The plot surface sets it for the position it draws the axis at.
        /// </summary>
        internal Point TextSide { get; set; } = new Point(0, 1);

        /// <summary>
        /// Draws the axis from physicalMin (where WorldMin lies) to physicalMax (where WorldMax
        /// lies) and gives the box of everything drawn.
        /// </summary>
        public virtual void Draw(Graphics g, Point physicalMin, Point physicalMax, out Rectangle boundingBox)
        {
            boundingBox = Normalize(physicalMin, physicalMax);
            if (Hidden)
            {
                return;
            }

            using (var pen = new Pen(Color.Black))
            using (var brush = new SolidBrush(TickTextColor))
            using (var labelBrush = new SolidBrush(LabelColor))
            {
                g.DrawLine(pen, physicalMin, physicalMax);

                Point side = TextSide;
                bool horizontal = physicalMin.Y == physicalMax.Y;
                float textExtent = 0;
                double physicalLength = Distance(physicalMin, physicalMax);
                if (SmallTickSize > 0)
                {
                    foreach (double tick in SmallTickPositions(physicalLength))
                    {
                        PointF p = WorldToPhysical(tick, physicalMin, physicalMax);
                        g.DrawLine(pen, p, new PointF(p.X + side.X * SmallTickSize, p.Y + side.Y * SmallTickSize));
                    }
                }

                foreach (double tick in LargeTickPositions(physicalLength))
                {
                    PointF p = WorldToPhysical(tick, physicalMin, physicalMax);
                    var tickEnd = new PointF(p.X + side.X * LargeTickSize, p.Y + side.Y * LargeTickSize);
                    g.DrawLine(pen, p, tickEnd);
                    boundingBox = Rectangle.Union(boundingBox, Rectangle.Round(Normalize(p, tickEnd)));
                    if (HideTickText)
                    {
                        continue;
                    }

                    string text = tick.ToString("G5", CultureInfo.CurrentCulture);
                    SizeF size = g.MeasureString(text, TickTextFont);
                    RectangleF textBox = PlaceBeside(tickEnd, size, side);
                    g.DrawString(text, TickTextFont, brush, textBox.Location);
                    boundingBox = Rectangle.Union(boundingBox, Rectangle.Ceiling(textBox));
                    textExtent = Math.Max(textExtent, horizontal ? size.Height : size.Width);
                }

                if (!string.IsNullOrEmpty(Label))
                {
                    SizeF size = g.MeasureString(Label, LabelFont);
                    float offset = LargeTickSize + TextGap + textExtent + TextGap;
                    var middle = new PointF((physicalMin.X + physicalMax.X) / 2f, (physicalMin.Y + physicalMax.Y) / 2f);
                    var anchor = new PointF(middle.X + side.X * offset, middle.Y + side.Y * offset);
                    RectangleF labelBox;
                    if (horizontal)
                    {
                        labelBox = PlaceBeside(anchor, size, side);
                        g.DrawString(Label, LabelFont, labelBrush, labelBox.Location);
                    }
                    else
                    {
                        // Vertical axes carry their label turned a quarter to the left, read bottom to top.
                        var turned = new SizeF(size.Height, size.Width);
                        labelBox = PlaceBeside(anchor, turned, side);
                        var state = g.Save();
                        g.TranslateTransform(labelBox.Left, labelBox.Bottom);
                        g.RotateTransform(-90);
                        g.DrawString(Label, LabelFont, labelBrush, 0, 0);
                        g.Restore(state);
                    }

                    boundingBox = Rectangle.Union(boundingBox, Rectangle.Ceiling(labelBox));
                }
            }
        }

        /// <summary>
        /// Creates a copy of an axis, not including links.
        /// </summary>
        public virtual object Clone()
        {
            if (GetType() != typeof(Axis))
            {
                throw new NPlotException("Clone not defined in derived type.");
            }

            var axis = new Axis();
            DoClone(this, axis);
            return axis;
        }

        /// <summary>Copies the settings of b into a.</summary>
        protected static void DoClone(Axis b, Axis a)
        {
            a.WorldMin = b.WorldMin;
            a.WorldMax = b.WorldMax;
            a.Label = b.Label;
            a.HideTickText = b.HideTickText;
            a.Hidden = b.Hidden;
            a.TickTextFont = b.TickTextFont;
            a.LabelFont = b.LabelFont;
            a.LabelColor = b.LabelColor;
            a.TickTextColor = b.TickTextColor;
            a.LargeTickSize = b.LargeTickSize;
            a.SmallTickSize = b.SmallTickSize;
            a.TextSide = b.TextSide;
        }

        /// <summary>Widens this axis so that it also covers the world range of other.</summary>
        internal void Include(Axis other)
        {
            if (other == null)
            {
                return;
            }

            WorldMin = double.IsNaN(WorldMin) ? other.WorldMin : Math.Min(WorldMin, other.WorldMin);
            WorldMax = double.IsNaN(WorldMax) ? other.WorldMax : Math.Max(WorldMax, other.WorldMax);
        }

        internal bool HasRange => !double.IsNaN(WorldMin) && !double.IsNaN(WorldMax) && WorldMax != WorldMin;

        /// <summary>The point on the line physicalMin..physicalMax where world lies.</summary>
        internal PointF WorldToPhysical(double world, Point physicalMin, Point physicalMax)
        {
            double fraction = HasRange ? (world - WorldMin) / (WorldMax - WorldMin) : 0.5;
            return new PointF(
                (float)(physicalMin.X + fraction * (physicalMax.X - physicalMin.X)),
                (float)(physicalMin.Y + fraction * (physicalMax.Y - physicalMin.Y)));
        }

        /// <summary>The world value at the point's projection onto the line physicalMin..physicalMax.</summary>
        internal double PhysicalToWorld(PointF point, Point physicalMin, Point physicalMax)
        {
            double dx = physicalMax.X - physicalMin.X;
            double dy = physicalMax.Y - physicalMin.Y;
            double lengthSquared = dx * dx + dy * dy;
            if (lengthSquared == 0 || !HasRange)
            {
                return WorldMin;
            }

            double fraction = ((point.X - physicalMin.X) * dx + (point.Y - physicalMin.Y) * dy) / lengthSquared;
            return WorldMin + fraction * (WorldMax - WorldMin);
        }

        /// <summary>
        /// The world positions of the ticks for an axis of the given physical length: multiples of
        /// a round step (1, 2 or 5 times a power of ten) inside the world range.
        /// </summary>
        internal IList<double> LargeTickPositions(double physicalLength)
        {
            var ticks = new List<double>();
            if (!HasRange)
            {
                return ticks;
            }

            double min = Math.Min(WorldMin, WorldMax);
            double max = Math.Max(WorldMin, WorldMax);
            double step = LargeTickStep(physicalLength);
            double first = Math.Ceiling(min / step - 1e-9) * step;
            for (int i = 0; ; i++)
            {
                double tick = first + i * step;
                if (tick > max + step * 1e-9)
                {
                    break;
                }

                ticks.Add(tick);
            }

            return ticks;
        }

        /// <summary>The distance between large ticks: the fixed step if set, else a round step.</summary>
        internal double LargeTickStep(double physicalLength)
        {
            double fixedStep = FixedLargeTickStep;
            if (!double.IsNaN(fixedStep) && fixedStep > 0)
            {
                return fixedStep;
            }

            int wanted = Math.Max(2, (int)(physicalLength / PixelsPerTick));
            return RoundStep(WorldLength / wanted);
        }

        /// <summary>
        /// The world positions of the small ticks: SmallTicksBetweenLarge evenly spaced ticks in
        /// each large step, including the steps before the first and after the last large tick.
        /// </summary>
        internal IList<double> SmallTickPositions(double physicalLength)
        {
            var ticks = new List<double>();
            int between = SmallTicksBetweenLarge;
            if (!HasRange || between <= 0)
            {
                return ticks;
            }

            double min = Math.Min(WorldMin, WorldMax);
            double max = Math.Max(WorldMin, WorldMax);
            double step = LargeTickStep(physicalLength);
            double smallStep = step / (between + 1);
            double first = (Math.Ceiling(min / step - 1e-9) - 1) * step;
            for (double large = first; large <= max + step * 1e-9; large += step)
            {
                for (int i = 1; i <= between; i++)
                {
                    double tick = large + i * smallStep;
                    if (tick >= min - smallStep * 1e-9 && tick <= max + smallStep * 1e-9)
                    {
                        ticks.Add(tick);
                    }
                }
            }

            return ticks;
        }

        private static double RoundStep(double rough)
        {
            double power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double mantissa = rough / power;
            double nice = mantissa <= 1 ? 1 : mantissa <= 2 ? 2 : mantissa <= 5 ? 5 : 10;
            return nice * power;
        }

        private static RectangleF PlaceBeside(PointF anchor, SizeF size, Point side)
        {
            float x = anchor.X + side.X * TextGap;
            float y = anchor.Y + side.Y * TextGap;
            if (side.X == 0)
            {
                x -= size.Width / 2;
                if (side.Y < 0)
                {
                    y -= size.Height;
                }
            }
            else
            {
                y -= size.Height / 2;
                if (side.X < 0)
                {
                    x -= size.Width;
                }
            }

            return new RectangleF(x, y, size.Width, size.Height);
        }

        private static double Distance(Point a, Point b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        private static Rectangle Normalize(Point a, Point b)
        {
            return Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }

        private static RectangleF Normalize(PointF a, PointF b)
        {
            return RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }
    }

    /// <summary>An axis laid between two physical points of the plot area.</summary>
    public class PhysicalAxis
    {
        public PhysicalAxis(Axis axis, Point physicalMin, Point physicalMax)
        {
            Axis = axis;
            PhysicalMin = physicalMin;
            PhysicalMax = physicalMax;
        }

        public Axis Axis { get; }

        public Point PhysicalMin { get; }

        public Point PhysicalMax { get; }

        public PointF WorldToPhysical(double world)
        {
            return Axis.WorldToPhysical(world, PhysicalMin, PhysicalMax);
        }

        public double PhysicalToWorld(PointF point)
        {
            return Axis.PhysicalToWorld(point, PhysicalMin, PhysicalMax);
        }

        /// <summary>The physical point of a world value; with clip, a value outside the axis lands on its nearer end.</summary>
        public PointF WorldToPhysical(double world, bool clip)
        {
            if (clip && Axis.HasRange)
            {
                double low = Math.Min(Axis.WorldMin, Axis.WorldMax);
                double high = Math.Max(Axis.WorldMin, Axis.WorldMax);
                world = Math.Max(low, Math.Min(high, world));
            }

            return Axis.WorldToPhysical(world, PhysicalMin, PhysicalMax);
        }

        /// <summary>The world value at a physical point; with clip, a point beyond the axis gives the nearer end's value.</summary>
        public double PhysicalToWorld(PointF point, bool clip)
        {
            double world = Axis.PhysicalToWorld(point, PhysicalMin, PhysicalMax);
            if (clip && Axis.HasRange)
            {
                double low = Math.Min(Axis.WorldMin, Axis.WorldMax);
                double high = Math.Max(Axis.WorldMin, Axis.WorldMax);
                world = Math.Max(low, Math.Min(high, world));
            }

            return world;
        }

        /// <summary>The world length of one pixel along the axis.</summary>
        public double PixelWorldLength => PhysicalLength == 0 ? 0 : (Axis.WorldMax - Axis.WorldMin) / PhysicalLength;

        public double PhysicalLength
        {
            get
            {
                double dx = PhysicalMax.X - PhysicalMin.X;
                double dy = PhysicalMax.Y - PhysicalMin.Y;
                return Math.Sqrt(dx * dx + dy * dy);
            }
        }
    }
}
