using System.Data;
using System.Drawing;
using DevExpress.XtraCharts;

namespace Selratia.Reporting.Subreports.HoeckerPlot
{
    partial class AttributeHoeckerPlot
    {
        /// <summary>
        /// Adds one band of the plot: a bar centred on the band, as wide as the band and as tall as
        /// the number of results in it. The point is tagged with a row whose third column holds the
        /// band's colour, which chart_CustomDrawSeriesPoint paints it with.
        /// </summary>
        private void CreateSeries(double from, double to, int count, Color color)
        {
            var table = new DataTable();
            table.Columns.Add("Argument", typeof(double));
            table.Columns.Add("Value", typeof(int));
            table.Columns.Add("Color", typeof(string));
            table.Rows.Add((from + to) / 2, count, ColorTranslator.ToHtml(color));

            var series = new Series($"{from:0.##} - {to:0.##}", ViewType.Bar);
            ((BarSeriesView)series.View).BarWidth = to - from;
            series.Points.Add(new SeriesPoint((from + to) / 2, count) { Tag = table.DefaultView[0] });
            this.Series.Add(series);
        }
    }
}
