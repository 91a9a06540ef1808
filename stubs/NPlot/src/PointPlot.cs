// NPlot stand-in: plots that draw a marker at each point, with or without a text beside it.
using System;
using System.Drawing;

namespace NPlot
{
    /// <summary>Draws its marker at each point (abscissa[i], ordinate[i]); NaN points are left out.</summary>
    public class PointPlot : IPlot
    {
        public PointPlot()
            : this(new Marker())
        {
        }

        public PointPlot(Marker marker)
        {
            Marker = marker;
        }

        public Marker Marker { get; set; }

        public object DataSource { get; set; }

        public string DataMember { get; set; }

        public object OrdinateData { get; set; }

        public object AbscissaData { get; set; }

        public string Label { get; set; } = "";

        /// <summary>A plot with this false has no legend entry even when it has a label.</summary>
        public bool ShowInLegend { get; set; } = true;

        public virtual void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            var points = new SequenceAdapter(DataSource, DataMember, OrdinateData, AbscissaData);
            for (int i = 0; i < points.Count; i++)
            {
                PointD p = points[i];
                if (double.IsNaN(p.X) || double.IsNaN(p.Y))
                {
                    continue;
                }

                Marker.Draw(g, (int)xAxis.WorldToPhysical(p.X, false).X, (int)yAxis.WorldToPhysical(p.Y, false).Y);
            }
        }

        public Axis SuggestXAxis()
        {
            return new SequenceAdapter(DataSource, DataMember, OrdinateData, AbscissaData).SuggestXAxis();
        }

        public Axis SuggestYAxis()
        {
            return new SequenceAdapter(DataSource, DataMember, OrdinateData, AbscissaData).SuggestYAxis();
        }

        /// <summary>The marker in the middle of the legend box.</summary>
        public void DrawInLegend(Graphics g, Rectangle startEnd)
        {
            Marker.Draw(g, startEnd.Left + startEnd.Width / 2, startEnd.Top + startEnd.Height / 2);
        }
    }

    /// <summary>A point plot that writes a text (TextData[i]) beside each point.</summary>
    public class LabelPointPlot : PointPlot
    {
        /// <summary>
        /// Where the text goes: the first eight are the directions from the point in 45° steps
        /// counter-clockwise from the right (so a direction index 0..7 can be cast to them).
        /// </summary>
        public enum LabelPositions
        {
            Right,
            UpperRight,
            Above,
            UpperLeft,
            Left,
            LowerLeft,
            Below,
            LowerRight,
            /// <summary>Centred on the point.</summary>
            Center,
            /// <summary>To the right, one marker further out than Right.</summary>
            RightRight,
            /// <summary>No text.</summary>
            None
        }

        private const int Gap = 2;

        public LabelPointPlot()
        {
        }

        public LabelPointPlot(Marker marker)
            : base(marker)
        {
        }

        public LabelPointPlot(Marker marker, LabelPositions labelTextPosition)
            : base(marker)
        {
            LabelTextPosition = labelTextPosition;
        }

        public object TextData { get; set; }

        public LabelPositions LabelTextPosition { get; set; } = LabelPositions.Above;

        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);

        public override void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            base.Draw(g, xAxis, yAxis);
            if (LabelTextPosition == LabelPositions.None)
            {
                return;
            }

            var points = new SequenceAdapter(DataSource, DataMember, OrdinateData, AbscissaData);
            var texts = new TextDataAdapter(DataSource, DataMember, TextData);
            using (var brush = new SolidBrush(Color.Black))
            {
                for (int i = 0; i < Math.Min(points.Count, texts.Count); i++)
                {
                    PointD p = points[i];
                    string text = texts[i];
                    if (string.IsNullOrEmpty(text) || double.IsNaN(p.X) || double.IsNaN(p.Y))
                    {
                        continue;
                    }

                    var centre = new PointF(xAxis.WorldToPhysical(p.X, false).X, yAxis.WorldToPhysical(p.Y, false).Y);
                    SizeF size = g.MeasureString(text, Font);
                    g.DrawString(text, Font, brush, TextCorner(centre, size));
                }
            }
        }

        /// <summary>The top-left corner of a text of the given size placed at LabelTextPosition from the point.</summary>
        private PointF TextCorner(PointF point, SizeF size)
        {
            float reach = Marker.Size / 2f + Gap;
            float x = point.X - size.Width / 2;
            float y = point.Y - size.Height / 2;
            switch (LabelTextPosition)
            {
                case LabelPositions.Right:
                    x = point.X + reach;
                    break;
                case LabelPositions.RightRight:
                    x = point.X + reach + Marker.Size;
                    break;
                case LabelPositions.Left:
                    x = point.X - reach - size.Width;
                    break;
                case LabelPositions.Above:
                    y = point.Y - reach - size.Height;
                    break;
                case LabelPositions.Below:
                    y = point.Y + reach;
                    break;
                case LabelPositions.UpperRight:
                    x = point.X + reach;
                    y = point.Y - reach - size.Height;
                    break;
                case LabelPositions.UpperLeft:
                    x = point.X - reach - size.Width;
                    y = point.Y - reach - size.Height;
                    break;
                case LabelPositions.LowerLeft:
                    x = point.X - reach - size.Width;
                    y = point.Y + reach;
                    break;
                case LabelPositions.LowerRight:
                    x = point.X + reach;
                    y = point.Y + reach;
                    break;
            }

            return new PointF(x, y);
        }
    }
}
