// NPlot stand-in: a plot of points joined by straight lines.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NPlot
{
    /// <summary>
    /// Joins the points (abscissa[i], ordinate[i]) with straight lines, in the order given. A NaN
    /// value breaks the line.
    /// </summary>
    public class LinePlot : IPlot
    {
        public LinePlot()
        {
        }

        public LinePlot(object ordinateData, object abscissaData)
        {
            OrdinateData = ordinateData;
            AbscissaData = abscissaData;
        }

        public object OrdinateData { get; set; }

        public object AbscissaData { get; set; }

        public object DataSource { get; set; }

        public string DataMember { get; set; }

        public string Label { get; set; } = "";

        /// <summary>A plot with this false has no legend entry even when it has a label.</summary>
        public bool ShowInLegend { get; set; } = true;

        public Pen Pen { get; set; } = new Pen(Color.Black);

        public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            var run = new List<PointF>();
            foreach (var (x, y) in Points())
            {
                if (double.IsNaN(x) || double.IsNaN(y))
                {
                    DrawRun(g, run);
                    run.Clear();
                    continue;
                }

                run.Add(new PointF(xAxis.WorldToPhysical(x).X, yAxis.WorldToPhysical(y).Y));
            }

            DrawRun(g, run);
        }

        public Axis SuggestXAxis()
        {
            return new SequenceAdapter(DataSource, DataMember, OrdinateData, AbscissaData).SuggestXAxis();
        }

        public Axis SuggestYAxis()
        {
            return new SequenceAdapter(DataSource, DataMember, OrdinateData, AbscissaData).SuggestYAxis();
        }

        /// <summary>A short stretch of the line's pen across the middle of the given box.</summary>
        public void DrawInLegend(Graphics g, Rectangle startEnd)
        {
            int y = startEnd.Top + startEnd.Height / 2;
            g.DrawLine(Pen, startEnd.Left, y, startEnd.Right, y);
        }

        private void DrawRun(Graphics g, List<PointF> run)
        {
            if (run.Count > 1)
            {
                g.DrawLines(Pen, run.ToArray());
            }
        }

        private IEnumerable<(double X, double Y)> Points()
        {
            var points = new SequenceAdapter(DataSource, DataMember, OrdinateData, AbscissaData);
            for (int i = 0; i < points.Count; i++)
            {
                PointD p = points[i];
                yield return (p.X, p.Y);
            }
        }
    }
}
