// NPlot stand-in: grid lines at the axes' ticks.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NPlot
{
    /// <summary>Draws lines across the plot area at the large ticks of the x axis (vertical lines) and of the y axis (horizontal lines).</summary>
    public class Grid : IDrawable
    {
        public enum GridType
        {
            None,
            Coarse,
            /// <summary>Lines at the large ticks (as Coarse).</summary>
            Major,
            /// <summary>Lines at the large ticks and, with the minor pen, at the small ticks.</summary>
            MajorAndMinor
        }

        public GridType HorizontalGridType { get; set; } = GridType.Coarse;

        public GridType VerticalGridType { get; set; } = GridType.Coarse;

        public Pen MajorGridPen { get; set; } = new Pen(Color.LightGray);

        public Pen MinorGridPen { get; set; } = new Pen(Color.LightGray) { DashStyle = DashStyle.Dot };

        public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            if (VerticalGridType == GridType.MajorAndMinor)
            {
                foreach (double x in xAxis.Axis.SmallTickPositions(xAxis.PhysicalLength))
                {
                    float px = xAxis.WorldToPhysical(x).X;
                    g.DrawLine(MinorGridPen, px, yAxis.PhysicalMin.Y, px, yAxis.PhysicalMax.Y);
                }
            }

            if (HorizontalGridType == GridType.MajorAndMinor)
            {
                foreach (double y in yAxis.Axis.SmallTickPositions(yAxis.PhysicalLength))
                {
                    float py = yAxis.WorldToPhysical(y).Y;
                    g.DrawLine(MinorGridPen, xAxis.PhysicalMin.X, py, xAxis.PhysicalMax.X, py);
                }
            }

            if (VerticalGridType != GridType.None)
            {
                foreach (double x in xAxis.Axis.LargeTickPositions(xAxis.PhysicalLength))
                {
                    float px = xAxis.WorldToPhysical(x).X;
                    g.DrawLine(MajorGridPen, px, yAxis.PhysicalMin.Y, px, yAxis.PhysicalMax.Y);
                }
            }

            if (HorizontalGridType != GridType.None)
            {
                foreach (double y in yAxis.Axis.LargeTickPositions(yAxis.PhysicalLength))
                {
                    float py = yAxis.WorldToPhysical(y).Y;
                    g.DrawLine(MajorGridPen, xAxis.PhysicalMin.X, py, xAxis.PhysicalMax.X, py);
                }
            }
        }
    }
}
