/*
 * Builds one DevExpress chart that plots one attribute's values against result sequence numbers
 * for one or more standards. Each standard's value is shown as a dashed horizontal line, and
 * tolerance bands are added by TrendChartAttribute. Callers set Attribute, Limit and
 * SelectedSequence, call AddLine and AddSeries for each standard, and only then call CreateChart.
 * CreateChart reads the collected lines to widen the Y range and uses lines[0] as the base for the
 * tolerances. Each series is named by its standard's OID. The two custom-draw handlers use that
 * name to find the standard's color and the selected point, while each point's status color is
 * carried in the series' DataTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;
using C5.Windows.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;
using Selratia.QC.Model;
using Selratia.Domain.Localization;
using Selratia.Controls;
using Selratia.Biz.Datasets;
using LineStyle = Selratia.Domain.Constants.LineStyle;

namespace Selratia.Reporting.Subreports.TrendChart
{
    class AttributeTrendChart : XRChart
    {
        /// <summary>
        /// Column name of the plotted attribute; it drives the title, the delta check and the
        /// tolerance drawing.
        /// </summary>
        private string attribute;
        /// <summary>
        /// When the dataset already has a row, this is that shared row, so the defaults the
        /// constructor fills in are written back into it.
        /// </summary>
        private readonly TrendChartSettingsDS.TrendChartSettingsRow trendChartSettings;
        private ILimit limit;
        /// <summary>
        /// Standards in AddSeries order; the series draw handler looks up legend colors here, and
        /// Multicolor counts them.
        /// </summary>
        private readonly List<IDependentStandard> standards = new List<IDependentStandard>();
        /// <summary>
        /// Reference lines collected by AddLine; CreateChart puts them on the Y axis and uses their
        /// values to widen the range.
        /// </summary>
        private readonly List<ConstantLine> lines = new List<ConstantLine>();
        /// <summary>
        /// When set, the point with this standard and sequence number is drawn highlighted.
        /// </summary>
        private IResultSequence selectedSequence;

        public AttributeTrendChart(TrendChartSettingsDS trendChartSettingsDs)
        {
            // Both handlers expect series names to be standard OIDs, as CreateSeries sets them.
            CustomDrawSeries += chart_CustomDrawSeries;
            CustomDrawSeriesPoint += chart_CustomDrawSeriesPoint;

            // Takes the first settings row; with none, a row from NewTrendChartSettingsRow is
            // used, which this code does not add to the table.
            trendChartSettings = trendChartSettingsDs.TrendChartSettings.Count > 0 
                ? trendChartSettingsDs.TrendChartSettings[0] 
                : trendChartSettingsDs.TrendChartSettings.NewTrendChartSettingsRow();

            // Each null setting gets a default: tolerances shown and filled, borderline shown,
            // dots marked, legend shown, no grouping by breakdowns, and line style code 0.
            if (trendChartSettings.IsFillTolerancesNull())
            {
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

            if (trendChartSettings.IsShowLegendNull())
            {
                trendChartSettings.ShowLegend = true;
            }
        }

        public void CreateChart()
        {
            ChartTitle ct = new ChartTitle();
            // The title is the column title, followed by a space and the limit's display name when
            // a limit is set.
            string columnText = QCTableColumn.GetTitle(attribute);
            if (limit != null)
                columnText = columnText + " " + limit.DisplayName;
            ct.Text = columnText;
            ct.Alignment = System.Drawing.StringAlignment.Center;
            ct.Dock = ChartTitleDockStyle.Top;
            ct.EnableAntialiasing = DevExpress.Utils.DefaultBoolean.True;
            ct.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            ct.TextColor = Color.Black;
            ct.Indent = 10;
            Titles.Add(ct);

            Legend.Visibility = trendChartSettings.ShowLegend ? 
                DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

            // When Diagram is null, nothing below runs, so no lines, axis range or tolerances are
            // applied.
            XYDiagram diagram = (XYDiagram)Diagram;
            if (diagram != null)
            {
                // Guarantees at least one line, at zero, so that lines[0] below exists; this
                // happens when no standard supplied a standard value.
                if (lines.Count == 0)
                    AddLine(CustomizedLiterals.Standard, 0, System.Drawing.Color.Black);

                // The minimum and maximum start inverted so that the first line sets both.
                double minValue = double.MaxValue;
                double maxValue = double.MinValue;
                foreach (ConstantLine line in lines)
                {
                    // Lines for delta-type attributes are kept off the axis, but their values
                    // still widen the Y range below.
                    if (!IsDeltaAttribute())
                    {
                        diagram.AxisY.ConstantLines.Add(line);
                    }

                    double value = (double)line.AxisValue;
                    if (value < minValue)
                        minValue = value;
                    if (value > maxValue)
                        maxValue = value;
                }
                diagram.AxisX.WholeRange.AlwaysShowZeroLevel = false;
                // The visual range only grows to include every line and never shrinks. For
                // example, a range of 9–11 with lines at 10 and 12 becomes 9–12.
                if ((double)diagram.AxisY.VisualRange.MinValue > minValue)
                    diagram.AxisY.VisualRange.MinValue = minValue;
                if ((double)diagram.AxisY.VisualRange.MaxValue < maxValue)
                    diagram.AxisY.VisualRange.MaxValue = maxValue;

                // Adds 5% padding on each side: for 9–12 the offset is 3/20 = 0.15, giving
                // 8.85–12.15.
                double offset = ((double)diagram.AxisY.VisualRange.MaxValue - (double)diagram.AxisY.VisualRange.MinValue) / 20;
                diagram.AxisY.VisualRange.MinValue = (double)diagram.AxisY.VisualRange.MinValue - offset;
                diagram.AxisY.VisualRange.MaxValue = (double)diagram.AxisY.VisualRange.MaxValue + offset;

                // Puts a grid line at every whole argument, which here is every sequence number.
                diagram.AxisX.NumericScaleOptions.AutoGrid = false;
                diagram.AxisX.NumericScaleOptions.GridSpacing = 1;

                // Tolerances are based on the first line's value, which is either the first
                // standard line added or the zero line; Multicolor tells it whether more than one
                // standard is plotted.
                TrendChartAttribute.CreateTolerances(diagram, limit, attribute, 
                    (double)lines[0].AxisValue,
                    trendChartSettings.ShowTolerances, trendChartSettings.FillTolerances,
                    trendChartSettings.ShowBorderline, Multicolor);
            }
        }

        /// <summary>
        /// True when the attribute name equals any of the listed delta, residual, model-error or ON
        /// attribute names; strings are compared by value.
        /// </summary>
        private bool IsDeltaAttribute()
        {
            if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaLL4s) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaL1s) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaL2s) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaL3s) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaU1s) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaU2s) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaU3s) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaU4s) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaU5s) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaTBs) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.deltaTBr) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.modelResidual) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.standardErrorOfTheModel) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ON1) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ON2) ||
                attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.ON3))
            {
                return true;
            }

            return false;
        }

        #region Constant line
        /// <summary>
        /// Only queues a dashed reference line, which is drawn when CreateChart runs; the first
        /// line queued becomes the tolerance base. Its title is hidden, and its name appears in the
        /// legend instead.
        /// </summary>
        public void AddLine(string name, double value, Color color)
        {
            ConstantLine line = new ConstantLine(name);
            line.AxisValue = value;
            line.Visible = true;
            line.ShowInLegend = true;
            line.LegendText = name;
            line.ShowBehind = false;
            line.Title.Visible = false;
            line.Color = color;
            line.LineStyle.DashStyle = DevExpress.XtraCharts.DashStyle.Dash;
            line.LineStyle.Thickness = 1;
            lines.Add(line);
        }
        #endregion

        #region Series
        /// <summary>
        /// The standard is recorded together with its series so that the draw handlers can resolve
        /// the series name back to it. values, colors and sequences are parallel lists.
        /// </summary>
        public void AddSeries(IDependentStandard standard, List<double> values, 
            List<Color> colors, List<int> sequences)
        {
            standards.Add(standard);
            Series.Add(CreateSeries(standard, values, colors, sequences));
        }

        /// <summary>
        /// Create a series, based on the standard values
        /// </summary>
        /// <param name="sequences">Contains the sequence number from the results</param>
        /// <returns>The created series</returns>
        private Series CreateSeries(IDependentStandard standard, List<double> values, List<Color> colors, List<int> sequences)
        {
            Series series;
            // The line style code picks the view: BAR gives bars, DOTS gives size-5 solid points,
            // LINE gives a line without markers, and any other code gives a line with size-5 solid
            // markers.
            if (trendChartSettings.LineStyle == LineStyle.BAR.Code)
            {
                // The series name is the standard's OID; both draw handlers match on it.
                series = new Series(standard.OID.ToString(), DevExpress.XtraCharts.ViewType.Bar);
            }
            else if (trendChartSettings.LineStyle == LineStyle.DOTS.Code)
            {
                series = new Series(standard.OID.ToString(), DevExpress.XtraCharts.ViewType.Point);
                ((PointSeriesView)series.View).PointMarkerOptions.Size = 5;
                ((PointSeriesView)series.View).PointMarkerOptions.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;
            }
            else if (trendChartSettings.LineStyle == LineStyle.LINE.Code)
            {
                series = new Series(standard.OID.ToString(), DevExpress.XtraCharts.ViewType.Line);
                ((LineSeriesView)series.View).MarkerVisibility = DevExpress.Utils.DefaultBoolean.False;
            }
            else
            {
                series = new Series(standard.OID.ToString(), DevExpress.XtraCharts.ViewType.Line);
                ((LineSeriesView)series.View).LineMarkerOptions.Size = 5;
                ((LineSeriesView)series.View).LineMarkerOptions.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;
            }
            series.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
            series.ArgumentDataMember = "Argument";
            series.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
            series.ValueDataMembers.AddRange(new string[] { "Value" });
            series.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
            series.LegendText = standard.Name;

            // One row per value: Argument is the sequence number, Value the attribute value and
            // Color the status color as HTML text. The point handler reads these back by index as
            // row[0] and row[2].
            DataTable table = new DataTable(standard.OID.ToString());
            table.Columns.Add("Argument", typeof(int));
            table.Columns.Add("Value", typeof(double));
            table.Columns.Add("Color", typeof(string));
            // The loop runs over values only, so colors and sequences need at least as many
            // entries or the indexing throws.
            for (int i = 0; i < values.Count; i++)
            {
                DataRow row = table.NewRow();
                row["Argument"] = sequences[i];
                row["Value"] = values[i];
                // The color is stored as text so it fits the string column;
                // ColorTranslator.FromHtml restores it when the point is drawn.
                row["Color"] = System.Drawing.ColorTranslator.ToHtml(colors[i]);
                table.Rows.Add(row);
            }

            series.DataSource = table;
            return series;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Applies to line, bar and point views; a series whose name matches no added standard is
        /// drawn in black.
        /// </summary>
        private void chart_CustomDrawSeries(object sender, CustomDrawSeriesEventArgs e)
        {
            if (e.Series.View is DevExpress.XtraCharts.LineSeriesView
                || e.Series.View is DevExpress.XtraCharts.BarSeriesView
                || e.Series.View is PointSeriesView)
            {
                // Replacing a series' legend color
                Color color = Color.Black;
                foreach (IDependentStandard standard in standards)
                {
                    if (e.Series.Name == standard.OID.ToString())
                    {
                        // The first color of the standard's color preview is used for both the
                        // series and its legend marker.
                        color = DevExpressHelperWin.GetColorPreview(standard.ColorPreview)[0];
                        break;
                    }
                }
                e.SeriesDrawOptions.Color = color;
                // Bars are given a solid fill in the series color.
                if (e.Series.View is DevExpress.XtraCharts.BarSeriesView)
                {
                    if (e.SeriesDrawOptions is DevExpress.XtraCharts.BarDrawOptions barOptions1)
                        barOptions1.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;
                }

                // The legend marker is fixed at 12×12 and given the same color, so the legend
                // matches the series.
                e.LegendMarkerSize = new System.Drawing.Size(12, 12);
                if (e.LegendDrawOptions is DevExpress.XtraCharts.BarDrawOptions barOptions2)
                    barOptions2.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;
                e.LegendDrawOptions.Color = color;
            }
        }

        /// <summary>
        /// For each point, when MarkDots is set, the point takes its pass/fail color from its row;
        /// the point matching the selected sequence for its standard is highlighted.
        /// </summary>
        private void chart_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            PointDrawOptions drawOptions = e.SeriesDrawOptions as PointDrawOptions;
            BarDrawOptions options = e.SeriesDrawOptions as BarDrawOptions;
            SeriesPoint point = e.SeriesPoint;
            Series series = e.Series;

            // Points that carry no DataRowView in Tag keep their default drawing.
            DataRow row = (point.Tag as DataRowView)?.Row;
            if (row == null)
                return;

            if (drawOptions != null)
            {
                if (trendChartSettings.MarkDots)
                {
                    Color color = System.Drawing.ColorTranslator.FromHtml((string)row[2]);
                    drawOptions.Color = color;
                }
                if (selectedSequence != null)
                {
                    // The match needs both the series OID and the sequence number in Argument,
                    // because several standards can share a sequence number.
                    if (series.Name == selectedSequence.DependentStandard.OID.ToString() && (int)row[0] == selectedSequence.Sequence)
                    {
                        // The selected point becomes a size-10 diamond with a black border, twice
                        // the size-5 markers set in CreateSeries.
                        drawOptions.Marker.Size = 10;
                        drawOptions.Marker.Kind = MarkerKind.Diamond;
                        drawOptions.Marker.BorderVisible = true;
                        drawOptions.Marker.BorderColor = Color.Black;
                    }
                }
            }

            // Bars keep the series color; their status shows as a colored shadow, and the selected
            // bar switches to gradient fill.
            if (options != null)
            {
                if (trendChartSettings.MarkDots)
                {
                    Color color = System.Drawing.ColorTranslator.FromHtml((string)row[2]);
                    options.Shadow.Color = color;
                    options.Shadow.Visible = true;
                }
                if (selectedSequence != null)
                {
                    if (series.Name == selectedSequence.DependentStandard.OID.ToString() && (int)row[0] == selectedSequence.Sequence)
                    {
                        options.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Gradient;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Hidden from designer serialization; it must be set before CreateChart, which uses it for
        /// the title, the delta check and the tolerances.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Attribute
        {
            get { return attribute; }
            set { attribute = value; }
        }

        /// <summary>
        /// Write-only; when it is null the title has no suffix and null is passed on to the
        /// tolerance drawing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ILimit Limit
        {
            set { limit = value; }
        }

        /// <summary>
        /// True once two or more standards have been added through AddSeries; it is passed to the
        /// tolerance drawing.
        /// </summary>
        public bool Multicolor
        {
            get { return standards.Count > 1; }
        }

        /// <summary>
        /// Read by the point handler at draw time, so it can be changed after CreateChart.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IResultSequence SelectedSequence
        {
            get { return selectedSequence; }
            set { selectedSequence = value; }
        }
    }
}
