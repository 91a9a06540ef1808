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
        public LinePlot(object ordinateData, object abscissaData)
        {
            OrdinateData = ordinateData;
            AbscissaData = abscissaData;
        }

        public object OrdinateData { get; set; }

        public object AbscissaData { get; set; }

        public string Label { get; set; } = "";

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
            return Suggest(Values(AbscissaData));
        }

        public Axis SuggestYAxis()
        {
            return Suggest(Values(OrdinateData));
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
            IList<double> xs = Values(AbscissaData);
            IList<double> ys = Values(OrdinateData);
            int count = Math.Min(xs.Count, ys.Count);
            for (int i = 0; i < count; i++)
            {
                yield return (xs[i], ys[i]);
            }
        }

        private static IList<double> Values(object data)
        {
            return data as IList<double> ?? new double[0];
        }

        /// <summary>An axis from the smallest to the largest value; NaN values are left out.</summary>
        private static Axis Suggest(IList<double> values)
        {
            double min = double.NaN;
            double max = double.NaN;
            foreach (double value in values)
            {
                if (double.IsNaN(value))
                {
                    continue;
                }

                min = double.IsNaN(min) ? value : Math.Min(min, value);
                max = double.IsNaN(max) ? value : Math.Max(max, value);
            }

            return new Axis(min, max);
        }
    }
}
