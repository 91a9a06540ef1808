/*
 * Draws a bar chart of how one attribute's values spread over four ranges around the mean: below
 * mean minus one standard deviation, up to the mean, up to mean plus one standard deviation, and
 * above. The constructor stores the statistics and the four counts and fills missing chart
 * settings with defaults. Attribute and Limit are set next, and CreateChart then builds the title,
 * series, axes and tolerance markings. Two draw handlers hooked up in CreateChart fill the bars
 * solidly and recolor each bar point from its bound data row.
 */
using Selratia.Biz.Datasets;
using Selratia.Controls;
using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraReports.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using Selratia.Biz.Interfaces;


namespace Selratia.Reporting.Subreports.HoeckerPlot
{
    partial class AttributeHoeckerPlot : XRChart
    {
        /// <summary>
        /// Statistics of the attribute: min and max close the outer ranges, while average and
        /// stdDev set the inner borders.
        /// </summary>
        private readonly double min;
        private readonly double max;
        private readonly double average;
        private readonly double stdDev;

        /// <summary>
        /// Counts of values in each of the four ranges, lowest range first, supplied by the caller.
        /// </summary>
        private readonly Int32 rect1;
        private readonly Int32 rect2;
        private readonly Int32 rect3;
        private readonly Int32 rect4;

        private string attribute;
        private ILimit limit = null;
        /// <summary>
        /// When the passed dataset has rows this is its first row, shared with the caller, so the
        /// defaults filled in by the constructor are written into the caller's row too.
        /// </summary>
        private readonly TrendChartSettingsDS.TrendChartSettingsRow trendChartSettings;

        #region ctor
        
        /// <summary>
        /// Uses only the first settings row, or a new row when the settings table is empty.
        /// </summary>
        public AttributeHoeckerPlot(double min, double max, double average, double stdDev, Int32 rect1, Int32 rect2, Int32 rect3, Int32 rect4, TrendChartSettingsDS trendChartSettingsDs)
        {
            this.min = min;
            this.max = max;
            this.average = average;
            this.stdDev = stdDev;

            this.rect1 = rect1;
            this.rect2 = rect2;
            this.rect3 = rect3;
            this.rect4 = rect4;

            // Daten der Diagrammeinstellungen holen
            this.trendChartSettings = trendChartSettingsDs.TrendChartSettings.Count > 0 ? trendChartSettingsDs.TrendChartSettings[0] : trendChartSettingsDs.TrendChartSettings.NewTrendChartSettingsRow();

            // fehlende Werte der DB-Einstellungen mit Default-Werten ergänzen
            if (trendChartSettings.IsFillTolerancesNull())
            {
                // Only null columns are filled, so values stored in the database are kept.
                trendChartSettings.FillTolerances = true;
            }
            if (trendChartSettings.IsGroupByBreakdownsNull())
            {
                trendChartSettings.GroupByBreakdowns = false;
            }
            if (trendChartSettings.IsLineStyleNull())
            {
                trendChartSettings.LineStyle = 0;
            }
            if (trendChartSettings.IsMarkDotsNull())
            {
                trendChartSettings.MarkDots = true;
            }
            if (trendChartSettings.IsShowBorderlineNull())
            {
                trendChartSettings.ShowBorderline = true;
            }
            if (trendChartSettings.IsShowTolerancesNull())
            {
                trendChartSettings.ShowTolerances = true;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Attribute and Limit must be set before this call, since the title and tolerance markings
        /// read them; e.g. an attribute with a limit whose display name is L1 gets the attribute
        /// title, a space and L1 as its title.
        /// </summary>
        public void CreateChart()
        {
            //Titel
            ChartTitle chartTitle = new ChartTitle();
            var title = Selratia.QC.Model.QCTableColumn.GetTitle(attribute);
            if (limit != null)
                title = title + " " + limit.DisplayName;
            chartTitle.Text = title;
            chartTitle.Alignment = StringAlignment.Center;
            chartTitle.Dock = ChartTitleDockStyle.Top;          
            chartTitle.EnableAntialiasing = DefaultBoolean.True;

            chartTitle.Font = new Font("Arial", 10.0f, FontStyle.Regular);
            chartTitle.TextColor = Color.Black;
            chartTitle.Indent = 10;
            this.Titles.Add(chartTitle);

            this.CustomDrawSeries += this.chart_CustomDrawSeries;
            this.CustomDrawSeriesPoint += this.chart_CustomDrawSeriesPoint;

            // Legende einschalten
            this.Legend.Visibility = DefaultBoolean.True;

            // Chart füllen

            this.CreateSeries(min, average - stdDev, rect1, Color.White);
            // Example: average 10, stdDev 2, min 5 and max 15 give the ranges 5–8, 8–10, 10–12 and
            // 12–15, filled from white to black as the range moves up.
            this.CreateSeries(average - stdDev, average, rect2, Color.LightGray);
            this.CreateSeries(average, average + stdDev, rect3, Color.Gray);
            this.CreateSeries(average + stdDev, max, rect4, Color.Black);

            // The null check skips all axis and tolerance setup when the chart has no diagram.
            XYDiagram diagramm = (XYDiagram)this.Diagram;
            if (diagramm != null)
            {
                // die X-Linie AXEN ist nicht vorhanden wenn der Wert 0 besitzt
                diagramm.AxisY.WholeRange.AlwaysShowZeroLevel = false;
                diagramm.AxisY.GridLines.Visible = false;
                diagramm.AxisX.GridLines.Visible = false;
                // Y-Achse ausblenden
                diagramm.AxisY.Visibility = DefaultBoolean.False;
                // X-Achse unterhalb des Komplette darstellung 
                diagramm.AxisX.Alignment = AxisAlignment.Near;

                // Tolerance lines, filled areas and borderline follow the settings row; the
                // remaining arguments are passed as fixed values.
                TrendChartAttribute.CreateTolerances(diagramm, limit, attribute, 0.0D,
                       trendChartSettings.ShowTolerances, trendChartSettings.FillTolerances, trendChartSettings.ShowBorderline, true, true);
            }
        }

        #endregion

        #region Custom Event Handling

        /// <summary>
        /// Füllart der Balkenserien wird gesetzt.
        /// </summary>
        private void chart_CustomDrawSeries(object sender, CustomDrawSeriesEventArgs e)
        {
            // Only bar views are changed: their draw options switch to a solid fill.
            if (e.Series.View is LineSeriesView || e.Series.View is BarSeriesView || e.Series.View is PointSeriesView)
            {
                if (e.Series.View is BarSeriesView)
                {
                    // Sollte eine Serie auf Barview bestehen, die Form der Linie zum Füllbalken ändern
                    var options = (BarDrawOptions)e.SeriesDrawOptions;
                    options.FillStyle.FillMode = FillMode.Solid;
                }
            }
        }
        /// <summary>
        /// Farbtabelle wird abgefragt.
        /// </summary>
        private void chart_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            // Points not drawn as bars, or without a DataRowView tag, keep the colors of their
            // series.
            BarDrawOptions barDrawOptions = e.SeriesDrawOptions as BarDrawOptions;
            if (barDrawOptions == null)
            {
                return;
            }

            DataRowView dataRowView = e.SeriesPoint.Tag as DataRowView;

            if (dataRowView == null)
            {
                return; // error: we should have something for tag of series
            }

            // Die Farben der Segmente laut dataRow ändern mit colorActive
            DataRow dataRow = dataRowView.Row;
            // The third column of the bound row must hold a color string that
            // ColorTranslator.FromHtml accepts, such as #FF0000 or a named color.
            Color color = ColorTranslator.FromHtml((string) dataRow[2]);
            barDrawOptions.Color = color;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Hidden from designer serialization, so the value is not saved with a layout and must be
        /// set in code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String Attribute
        {
            get { return this.attribute; }
            set { this.attribute = value; }
        }

        /// <summary>
        /// Write-only; CreateChart reads the value for the title and the tolerances.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ILimit Limit
        {
            set { this.limit = value; }
        }

        #endregion

    }
}
