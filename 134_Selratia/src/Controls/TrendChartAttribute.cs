/*
 * Draws a DevExpress trend chart of measured values for one attribute, with one series per
 * dependent standard, dashed reference lines and optional tolerance bands or lines. Callers add
 * data with AddSeries and reference lines with AddLine, set Attribute, Limit, Title, ShowLegend
 * and SelectedSequence, and then call CreateChart. CreateChart places the queued lines, widens the
 * Y range around them and, when a limit is set, paints pass, fail and borderline strips or lines
 * taken from that limit's row. The two draw handlers wired in the constructor recolour each series
 * from its standard and each point from the colour stored in its data row, and they highlight the
 * selected sequence. CreateTolerances is public and static, so another XYDiagram can get the same
 * tolerance drawing without this control.
 */
namespace Selratia.Controls {
    using C5.Windows.Utils;
    using Selratia.Biz.Datasets;
    using Selratia.Biz.Interfaces;
    using Selratia.Biz.Sample;
    using Selratia.Biz.Spectrum;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Localization;
    using Selratia.Localization.Abstractions;
    using DevExpress.Utils;
    using DevExpress.XtraCharts;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;

    /// <summary>
    /// All state is filled in by the property setters, AddSeries and AddLine, and most of it is
    /// only read when CreateChart runs. Each call to CreateChart adds another chart title.
    /// </summary>
    public class TrendChartAttribute : ChartControl {
        
        /// <summary>
        /// Standards in the order their series were added. Their count decides Multicolor, and
        /// chart_CustomDrawSeries finds each series' colour here by matching the series name to the
        /// standard's OID.
        /// </summary>
        private readonly List<IDependentStandard> standards = [];
        /// <summary>
        /// Reference lines queued by AddLine. They reach the Y axis only inside CreateChart. The
        /// first one gives the value that all tolerances are measured from.
        /// </summary>
        private readonly List<ConstantLine> lines = [];
        private bool showLegend = true;
        private string attribute;
        /// <summary>
        /// Settings row that is read for line style, tolerance filling, borderline display and dot
        /// marking. The constructor gives every null column a value, so later reads always find
        /// one.
        /// </summary>
        private readonly TrendChartSettingsDS.TrendChartSettingsRow trendChartSettings;
        /// <summary>
        /// Limit whose Sample_LimitsRow supplies the tolerance columns. When it is null,
        /// CreateChart paints no tolerances and the title carries no limit name.
        /// </summary>
        private ILimit limit;
        private IResultSequence selectedSequence;
        /// <summary>
        /// Largest number of values in any added series, never below 1. CreateChart compares it
        /// with the control width to pick the X grid spacing.
        /// </summary>
        private int maxNrValues = 1;
        private string title;

        /// <summary>
        /// Minimum width of the chart control.
        /// </summary>
        public static int MinimumWidth = 200;

        /// <summary>
        /// Minimum height of the chart control.
        /// </summary>
        public static int MinimumHeight = 120;

        /// <summary>
        /// Fill colours for the pass, borderline and fail strips. Tolerance lines take their
        /// colours from the Passed constants through FromSelratiaColor.
        /// </summary>
        private static readonly Color PassedColor = Color.FromArgb(222, 250, 222);
        private static readonly Color BorderlineColor = Color.FromArgb(255, 229, 180);
        private static readonly Color FailedColor = Color.FromArgb(241, 206, 191);

        /// <summary>
        /// Builds a System.Drawing colour from the alpha, red, green and blue channels of a
        /// SelratiaColor.
        /// </summary>
        private static Color FromSelratiaColor(SelratiaColor c) => Color.FromArgb(c.A, c.R, c.G, c.B);

        /// <summary>
        /// Passes an empty settings dataset, so the row comes from NewTrendChartSettingsRow and
        /// every setting falls back to the defaults below.
        /// </summary>
        public TrendChartAttribute()
            : this(new TrendChartSettingsDS()) {
        }

        /// <summary>
        /// Hooks both draw events before anything else, so every later rendering goes through the
        /// per-series and per-point colouring.
        /// </summary>
        public TrendChartAttribute(TrendChartSettingsDS trendChartSettingsDs) {
            this.CustomDrawSeries += this.chart_CustomDrawSeries;
            this.CustomDrawSeriesPoint += this.chart_CustomDrawSeriesPoint;

            // Uses the first settings row if there is one. Otherwise it uses a new row that is not
            // added to the table, so changes made to it stay with this control.
            this.trendChartSettings = trendChartSettingsDs.TrendChartSettings.Count > 0 ? trendChartSettingsDs.TrendChartSettings[0] : trendChartSettingsDs.TrendChartSettings.NewTrendChartSettingsRow();
            // Gives each null setting a default: fill, show tolerances, show borderline and mark
            // dots are on, grouping by breakdowns is off, and the line style code is 0. Writing
            // these values back lets the typed getters be read later without throwing on a null
            // column.
            if (this.trendChartSettings.IsFillTolerancesNull()) {
                this.trendChartSettings.FillTolerances = true;
            }
            if (this.trendChartSettings.IsGroupByBreakdownsNull()) {
                this.trendChartSettings.GroupByBreakdowns = false;
            }
            if (this.trendChartSettings.IsLineStyleNull()) {
                this.trendChartSettings.LineStyle = 0;
            }
            if (this.trendChartSettings.IsMarkDotsNull()) {
                this.trendChartSettings.MarkDots = true;
            }
            if (this.trendChartSettings.IsShowBorderlineNull()) {
                this.trendChartSettings.ShowBorderline = true;
            }
            if (this.trendChartSettings.IsShowTolerancesNull()) {
                this.trendChartSettings.ShowTolerances = true;
            }
        }

        /// <summary>
        /// Write-only, and read only by CreateChart, so it must be set before that call. The
        /// attribute keeps the forms designer from writing the value into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowLegend {
            set { this.showLegend = value; }
        }

        /// <summary>
        /// Run this after all AddSeries and AddLine calls and after the properties are set. The
        /// range and grid logic below depends on the series, the lines, maxNrValues and Width at
        /// that moment.
        /// </summary>
        public void CreateChart() {
            this.MinimumSize = new Size(MinimumWidth, MinimumHeight);
            var chartTitle = new ChartTitle();
            var titleFont = new Font("Arial", 8, FontStyle.Regular);
            // With a limit the title becomes, for example, "Title LimitName". Without one it is
            // the title alone, which may be null.
            chartTitle.Text = this.limit is not null ? this.title + " " + this.limit.DisplayName : this.title;
            chartTitle.Alignment = StringAlignment.Near;
            chartTitle.Dock = ChartTitleDockStyle.Top;
            chartTitle.EnableAntialiasing = DefaultBoolean.True;
            chartTitle.Font = titleFont;
            chartTitle.TextColor = Color.Black;
            chartTitle.Indent = 10;
            this.Titles.Add(chartTitle);

            // Only the showLegend value at this moment counts. Changing ShowLegend afterwards does
            // not change the legend.
            this.Legend.Visibility = this.showLegend ? DefaultBoolean.True : DefaultBoolean.False;
            // The null check only covers a missing diagram. Everything below, including tolerance
            // painting, is skipped when there is none.
            var diagram = (XYDiagram) this.Diagram;
            if (diagram != null) {
                // Makes sure there is always at least one line, so lines[0] below exists. By
                // default the reference value is 0, drawn in black.
                if (this.lines.Count == 0) {
                    this.AddLine(CustomizedLiterals.Standard, 0, Color.Black);
                }

                // Starting values that any line value replaces. Because at least one line exists,
                // both hold real line values after the loop.
                var minTol = double.MaxValue;
                var maxTol = double.MinValue;
                foreach (var constantLine in this.lines) {
                    // For attributes in IsDeltaAttribute the reference lines are not drawn. They
                    // still count toward the Y range and still give the tolerance reference value.
                    if (!this.IsDeltaAttribute()) {
                        diagram.AxisY.ConstantLines.Add(constantLine);
                    }
                    double tol = (double) constantLine.AxisValue;

                    if (tol < minTol) {
                        minTol = tol;
                    }
                    if (tol > maxTol) {
                        maxTol = tol;
                    }
                }

                // The range is only widened, never narrowed. For example, a data range of 3..8
                // with lines at 0 and 10 becomes 0..10.
                diagram.AxisY.WholeRange.AlwaysShowZeroLevel = false;
                if ((double) diagram.AxisY.WholeRange.MinValue > minTol) {
                    diagram.AxisY.WholeRange.MinValue = minTol;
                }
                if ((double) diagram.AxisY.WholeRange.MaxValue < maxTol) {
                    diagram.AxisY.WholeRange.MaxValue = maxTol;
                }
                // Pads each end by one twentieth of the range. For example, 0..10 gives a margin
                // of 0.5 and becomes -0.5..10.5. The strips painted later are bounded by this
                // padded range.
                double margin = ((double) diagram.AxisY.WholeRange.MaxValue - (double) diagram.AxisY.WholeRange.MinValue) / 20;
                diagram.AxisY.WholeRange.MinValue = (double) diagram.AxisY.WholeRange.MinValue - margin; // Add some margin
                diagram.AxisY.WholeRange.MaxValue = (double) diagram.AxisY.WholeRange.MaxValue + margin; // Add some margin
                // Uses about 30 pixels per value as the threshold. For example, 10 values on a
                // 250-pixel-wide chart need 300, so the grid is automatic. On a 400-pixel chart
                // every integer argument gets its own gridline.
                if (this.maxNrValues * 30 > this.Width) {
                    diagram.AxisX.NumericScaleOptions.AutoGrid = true;
                }
                else {
                    diagram.AxisX.NumericScaleOptions.AutoGrid = false;
                    diagram.AxisX.NumericScaleOptions.GridSpacing = 1;
                }
                // Tolerances are centred on the first reference line. Painting comes after the
                // range is padded because the fail strips run out to the axis range ends.
                if (this.limit is not null) {
                    CreateTolerances(diagram, this.limit, this.attribute, (double) this.lines[0].AxisValue, this.trendChartSettings.ShowTolerances, this.trendChartSettings.FillTolerances, this.trendChartSettings.ShowBorderline, this.Multicolor);
                }
            }
        }

        /// <summary>
        /// Returns true only when the attribute equals one of the listed attribute names. Names
        /// such as DeltaGloss or DensityIsoE, which CreateTolerances also handles, return false, so
        /// their reference lines are still drawn.
        /// </summary>
        private bool IsDeltaAttribute() {
            if (this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.da) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.db) ||

                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dCMC) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE00) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE94) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dFMC2) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE_Hunter) ||

                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DIN6175_2) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DIN6175_2_paintout) ||

                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dC) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dh) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dX) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dY) ||
                this.attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dZ)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as the overload below, with the tolerances placed on the Y axis.
        /// </summary>
        public static void CreateTolerances(XYDiagram diagram, ILimit limit, string attribute, double axisValue, bool showTolerances, bool fillTolerances, bool showBorderline, bool multicolor) {
            CreateTolerances(diagram, limit, attribute, axisValue, showTolerances, fillTolerances, showBorderline, multicolor, false);
        }

        /// <summary>
        /// Picks the lower and upper tolerance columns that match the attribute name and hands them
        /// to a PaintTolerances overload. With only an upper column the tolerance is one-sided. An
        /// unknown attribute paints nothing. addToXAxis moves the strips to the X axis, but
        /// tolerance lines from the two-column and mirrored cases still go to the Y axis for their
        /// second line.
        /// </summary>
        public static void CreateTolerances(XYDiagram diagram, ILimit limit, string attribute, double axisValue, bool showTolerances, bool fillTolerances, bool showBorderline, bool multicolor, bool addToXAxis) {
            // Columns are taken from the limit row's own table, so the later IsNull and indexer
            // calls read that same row.
            var table = (SampleDS.Sample_LimitsDataTable) limit.Sample_LimitsRow.Table;
            var borderline = table.BorderlinePercentColumn;

            // The attribute names in this chain are exclusive, so at most one PaintTolerances call
            // comes from it.
            if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dL)) {
                var lower = table.lLColumn;
                var upper = table.uLColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.da)) {
                var lower = table.laColumn;
                var upper = table.uaColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.db)) {
                var lower = table.lbColumn;
                var upper = table.ubColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE)) {
                // Only an upper column exists here, so the one-sided painter draws from the
                // reference value upward.
                var upper = table.dE_CIELabColumn;
                PaintTolerances(diagram, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dCMC)) {
                var upper = table.dCMCColumn;
                PaintTolerances(diagram, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE00)) {
                var upper = table.dE_2000Column;
                PaintTolerances(diagram, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE94)) {
                var upper = table.dE_94Column;
                PaintTolerances(diagram, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dFMC2)) {
                var upper = table.dFMC2Column;
                PaintTolerances(diagram, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE_Hunter)) {
                var upper = table.dE_HunterColumn;
                PaintTolerances(diagram, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DIN6175_2)) {
                var upper = table.dDIN6175_2Column;
                PaintTolerances(diagram, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DIN6175_2_paintout)) {
                var upper = table.dDIN6175_2_paintoutColumn;
                PaintTolerances(diagram, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dC)) {
                var lower = table.lCColumn;
                var upper = table.uCColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dh)) {
                // dh is the only case drawn as a mirrored band, spanning the reference value plus
                // and minus the upper tolerance.
                var upper = table.uhColumn;
                PaintTolerances(diagram, upper, borderline, true, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dX)) {
                var lower = table.lXColumn;
                var upper = table.uXColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dY)) {
                var lower = table.lYColumn;
                var upper = table.uYColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dZ)) {
                var lower = table.lZColumn;
                var upper = table.uZColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DeltaGloss)) {
                var lower = table.lGlossColumn;
                var upper = table.uGlossColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DensityIsoE)) {
                var lower = table.lDensityIsoEColumn;
                var upper = table.uDensityIsoEColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DeltaDensityIsoE)) {
                var lower = table.lDeltaDensityIsoEColumn;
                var upper = table.uDeltaDensityIsoEColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.BrillianceIndex)) {
                var lower = table.lBrillianceIndexColumn;
                var upper = table.uBrillianceIndexColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.DeltaBrillianceIndex)) {
                var lower = table.lDeltaBrillianceIndexColumn;
                var upper = table.uDeltaBrillianceIndexColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            else if (attribute == LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.SurfaceTemperature)) {
                var lower = table.lSurfaceTemperatureColumn;
                var upper = table.uSurfaceTemperatureColumn;
                PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
            }
            // This check runs separately from the chain above, and only when there are fewer than
            // two standards. With several standards, tolerances for L, a, b, C, X, Y and Z are not
            // drawn.
            if (!multicolor) {
                if (attribute == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L)) {
                    var lower = table.lLColumn;
                    var upper = table.uLColumn;
                    PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
                }
                else if (attribute == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.a)) {
                    var lower = table.laColumn;
                    var upper = table.uaColumn;
                    PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
                }
                else if (attribute == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.b)) {
                    var lower = table.lbColumn;
                    var upper = table.ubColumn;
                    PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
                }
                else if (attribute == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.C)) {
                    var lower = table.lCColumn;
                    var upper = table.uCColumn;
                    PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
                }
                else if (attribute == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.X)) {
                    var lower = table.lXColumn;
                    var upper = table.uXColumn;
                    PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
                }
                else if (attribute == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Y)) {
                    var lower = table.lYColumn;
                    var upper = table.uYColumn;
                    PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
                }
                else if (attribute == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Z)) {
                    var lower = table.lZColumn;
                    var upper = table.uZColumn;
                    PaintTolerances(diagram, lower, upper, borderline, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
                }
            }
        }

        /// <summary>
        /// One-sided painting that is not mirrored, so only the range above the reference value is
        /// marked.
        /// </summary>
        private static void PaintTolerances(XYDiagram diagram, DataColumn upper, DataColumn borderline, ILimit limit, double axisValue, bool showTolerances, bool fillTolerances, bool showBorderline, bool addToXAxis) {
            PaintTolerances(diagram, upper, borderline, false, limit, axisValue, showTolerances, fillTolerances, showBorderline, addToXAxis);
        }

        /// <summary>
        /// Paints from a single upper tolerance value. When mirrorLimit is true the band is
        /// symmetric around axisValue; otherwise it runs from axisValue up to axisValue plus the
        /// tolerance. A null upper value means nothing is painted, not even the borderline.
        /// </summary>
        private static void PaintTolerances(XYDiagram diagram, DataColumn upper, DataColumn borderline, bool mirrorLimit, ILimit limit, double axisValue, bool showTolerances, bool fillTolerances, bool showBorderline, bool addToXAxis) {
            if (!limit.Sample_LimitsRow.IsNull(upper)) {
                Axis axis;
                if (addToXAxis) {
                    axis = diagram.AxisX;
                }
                else {
                    axis = diagram.AxisY;
                }
                if (showTolerances) {
                    if (mirrorLimit) {
                        if (fillTolerances) {
                            // For example, reference 0 and tolerance 2 give a pass strip from -2
                            // to 2. The fail strips then fill whatever remains of the axis range
                            // on each side.
                            axis.Strips.Add(CreateStrip("Passed.PASSED", axisValue - (double) limit.Sample_LimitsRow[upper], axisValue + (double) limit.Sample_LimitsRow[upper], PassedColor));
                            if (axisValue + (double) limit.Sample_LimitsRow[upper] < (double) axis.VisualRange.MaxValue) {
                                // The upper fail strip is only added when the pass band ends below
                                // the visible maximum, so no strip with inverted bounds is
                                // created.
                                axis.Strips.Add(CreateStrip("Passed.FAILED", axisValue + (double) limit.Sample_LimitsRow[upper], (double) axis.VisualRange.MaxValue, FailedColor));
                            }
                            // The lower fail strip is tested against the visible minimum but
                            // starts at the whole-range minimum.
                            if ((double) axis.VisualRange.MinValue < axisValue - (double) limit.Sample_LimitsRow[upper]) {
                                axis.Strips.Add(CreateStrip("Passed.FAILED", (double) axis.WholeRange.MinValue, axisValue - (double) limit.Sample_LimitsRow[upper], FailedColor));
                            }
                        }
                        else {
                            // Without filling, the band is marked by two solid lines at plus and
                            // minus the tolerance. Only the first one appears in the legend.
                            CreateToleranceLine(diagram, "Passed.FAILED", axisValue + (double) limit.Sample_LimitsRow[upper], FromSelratiaColor(Passed.FAILED_COLOR), addToXAxis);
                            CreateToleranceLine(diagram, "Passed.FAILED", axisValue - (double) limit.Sample_LimitsRow[upper], FromSelratiaColor(Passed.FAILED_COLOR), false, addToXAxis);
                        }
                    }
                    else {
                        // For example, reference 0 and tolerance 2 give a pass strip from 0 to 2
                        // and a fail strip from 2 to the top of the range.
                        if (fillTolerances) {
                            axis.Strips.Add(CreateStrip("Passed.PASSED", axisValue, axisValue + (double) limit.Sample_LimitsRow[upper], PassedColor));
                            if (axisValue + (double) limit.Sample_LimitsRow[upper] < (double) axis.WholeRange.MaxValue) {
                                axis.Strips.Add(CreateStrip("Passed.FAILED", axisValue + (double) limit.Sample_LimitsRow[upper], (double) axis.WholeRange.MaxValue, FailedColor));
                            }
                        }
                        else {
                            // Without filling, a single line at the tolerance marks the fail
                            // threshold, and it is shown in the legend.
                            CreateToleranceLine(diagram, "Passed.FAILED", axisValue + (double) limit.Sample_LimitsRow[upper], FromSelratiaColor(Passed.FAILED_COLOR), addToXAxis);
                        }
                    }
                }
                // The borderline needs its own percentage column. It is drawn even when
                // showTolerances is false.
                if (showBorderline && !limit.Sample_LimitsRow.IsNull(borderline)) {
                    // borderlinePercent is the outer share of the tolerance. For example, a
                    // borderline of 80 gives 0.2, so with a tolerance of 2 the borderline zone
                    // runs from 1.6 to 2 above the reference.
                    double borderlinePercent = 1 - (double) limit.Sample_LimitsRow[borderline] / 100;
                    if (mirrorLimit) {
                        if (fillTolerances) {
                            // The upper zone ends at the tolerance. The lower mirrored zone
                            // mirrors it and is kept out of the legend, so only one borderline
                            // entry is listed.
                            axis.Strips.Add(CreateStrip("Passed.BORDERLINE", axisValue + (double) limit.Sample_LimitsRow[upper] - ((double) limit.Sample_LimitsRow[upper]) * borderlinePercent, axisValue + (double) limit.Sample_LimitsRow[upper], BorderlineColor));
                            axis.Strips.Add(CreateStrip("Passed.BORDERLINE", axisValue - (double) limit.Sample_LimitsRow[upper], axisValue - (double) limit.Sample_LimitsRow[upper] + ((double) limit.Sample_LimitsRow[upper]) * borderlinePercent, BorderlineColor, false));
                        }
                        else {
                            // Unfilled mode marks only the inner edge of each borderline zone with
                            // a line. With tolerance 2 and borderline 80, the lines sit at plus
                            // and minus 1.6.
                            CreateToleranceLine(diagram, "Passed.BORDERLINE", axisValue + (double) limit.Sample_LimitsRow[upper] - ((double) limit.Sample_LimitsRow[upper]) * borderlinePercent, FromSelratiaColor(Passed.BORDERLINE_COLOR), addToXAxis);
                            CreateToleranceLine(diagram, "Passed.BORDERLINE", axisValue - (double) limit.Sample_LimitsRow[upper] + ((double) limit.Sample_LimitsRow[upper]) * borderlinePercent, FromSelratiaColor(Passed.BORDERLINE_COLOR), false, addToXAxis);
                        }
                    }
                    else {
                        if (fillTolerances) {
                            axis.Strips.Add(CreateStrip("Passed.BORDERLINE", axisValue + (double) limit.Sample_LimitsRow[upper] - ((double) limit.Sample_LimitsRow[upper]) * borderlinePercent, axisValue + (double) limit.Sample_LimitsRow[upper], BorderlineColor));
                        }
                        else {
                            CreateToleranceLine(diagram, "Passed.BORDERLINE", axisValue + (double) limit.Sample_LimitsRow[upper] - ((double) limit.Sample_LimitsRow[upper]) * borderlinePercent, FromSelratiaColor(Passed.BORDERLINE_COLOR), addToXAxis);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints an asymmetric band. Both values are offsets from axisValue: lower is subtracted
        /// and upper is added. Nothing is drawn unless both columns hold a value.
        /// </summary>
        private static void PaintTolerances(XYDiagram diagram, DataColumn lower, DataColumn upper, DataColumn borderline, ILimit limit, double axisValue, bool showTolerances, bool fillTolerances, bool showBorderline, bool addToXAxis) {
            if (!limit.Sample_LimitsRow.IsNull(upper) && !limit.Sample_LimitsRow.IsNull(lower)) {
                Axis axis;
                if (addToXAxis) {
                    axis = diagram.AxisX;
                }
                else {
                    axis = diagram.AxisY;
                }
                if (showTolerances) {
                    if (fillTolerances) {
                        // For example, reference 50 with lower 1 and upper 2 gives a pass strip
                        // from 49 to 52.
                        axis.Strips.Add(CreateStrip("Passed.PASSED", axisValue - (double) limit.Sample_LimitsRow[lower], axisValue + (double) limit.Sample_LimitsRow[upper], PassedColor));
                        // Only the first fail strip that is added shows in the legend, so "failed"
                        // is listed once even when both sides get a strip.
                        var showInLegend = true;
                        if ((double) axis.WholeRange.MinValue < axisValue - (double) limit.Sample_LimitsRow[lower]) {
                            axis.Strips.Add(CreateStrip("Passed.FAILED", (double) axis.WholeRange.MinValue, axisValue - (double) limit.Sample_LimitsRow[lower], FailedColor, true));
                            showInLegend = false;
                        }
                        if (axisValue + (double) limit.Sample_LimitsRow[upper] < (double) axis.WholeRange.MaxValue) {
                            axis.Strips.Add(CreateStrip("Passed.FAILED", axisValue + (double) limit.Sample_LimitsRow[upper], (double) axis.WholeRange.MaxValue, FailedColor, showInLegend));
                        }
                    }
                    else {
                        // The lower line carries the legend entry and the upper line does not.
                        CreateToleranceLine(diagram, "Passed.FAILED", axisValue - (double) limit.Sample_LimitsRow[lower], FromSelratiaColor(Passed.FAILED_COLOR), addToXAxis);
                        CreateToleranceLine(diagram, "Passed.FAILED", axisValue + (double) limit.Sample_LimitsRow[upper], FromSelratiaColor(Passed.FAILED_COLOR), false, addToXAxis);
                    }
                }
                if (showBorderline && !limit.Sample_LimitsRow.IsNull(borderline)) {
                    // The same percentage is applied to each side's own tolerance. For example,
                    // lower 1, upper 2 and a borderline of 80 give zones from 49 to 49.2 and from
                    // 51.6 to 52 around 50.
                    double borderlinePercent = 1 - ((double) limit.Sample_LimitsRow[borderline] / 100);
                    if (fillTolerances) {
                        axis.Strips.Add(CreateStrip("Passed.BORDERLINE", axisValue - (double) limit.Sample_LimitsRow[lower], axisValue - (double) limit.Sample_LimitsRow[lower] + ((double) limit.Sample_LimitsRow[lower]) * borderlinePercent, BorderlineColor));
                        axis.Strips.Add(CreateStrip("Passed.BORDERLINE", axisValue + (double) limit.Sample_LimitsRow[upper] - ((double) limit.Sample_LimitsRow[upper]) * borderlinePercent, axisValue + (double) limit.Sample_LimitsRow[upper], BorderlineColor, false));
                    }
                    else {
                        CreateToleranceLine(diagram, "Passed.BORDERLINE", axisValue - (double) limit.Sample_LimitsRow[lower] + ((double) limit.Sample_LimitsRow[lower]) * borderlinePercent, FromSelratiaColor(Passed.BORDERLINE_COLOR), addToXAxis);
                        CreateToleranceLine(diagram, "Passed.BORDERLINE", axisValue + (double) limit.Sample_LimitsRow[upper] - ((double) limit.Sample_LimitsRow[upper]) * borderlinePercent, FromSelratiaColor(Passed.BORDERLINE_COLOR), false, addToXAxis);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the line in the legend.
        /// </summary>
        private static void CreateToleranceLine(XYDiagram diagram, string name, double value, Color color, bool addToXAxis) {
            CreateToleranceLine(diagram, name, value, color, true, addToXAxis);
        }
        /// <summary>
        /// Adds a solid one-pixel line straight to the chosen axis, unlike AddLine, which only
        /// queues its line. name is used both as the line's name and as the key for looking up its
        /// localized legend text.
        /// </summary>
        private static void CreateToleranceLine(XYDiagram diagram, string name, double value, Color color, bool showInLegend, bool addToXAxis) {
            Axis axis;
            if (addToXAxis) {
                axis = diagram.AxisX;
            }
            else {
                axis = diagram.AxisY;
            }

            var constantLine = new ConstantLine(name);
            constantLine.AxisValue = value;
            constantLine.Visible = true;
            constantLine.ShowInLegend = showInLegend;
            constantLine.LegendText = Literals.Instance.GetLiteral(name);
            constantLine.ShowBehind = false;
            constantLine.Title.Visible = false;
            constantLine.Color = color;
            constantLine.LineStyle.DashStyle = DashStyle.Solid;
            constantLine.LineStyle.Thickness = 1;
            axis.ConstantLines.Add(constantLine);
        }

        
        /// <summary>
        /// Queues a dashed reference line that is drawn later by CreateChart, and whose legend text
        /// is the name itself. Its value also stretches the Y range. The first line added becomes
        /// the tolerance reference.
        /// </summary>
        public void AddLine(string name, double value, Color color) {
            var constantLine = new ConstantLine(name);
            constantLine.AxisValue = value;
            constantLine.Visible = true;
            constantLine.ShowInLegend = true;
            constantLine.LegendText = name;
            constantLine.ShowBehind = false;
            constantLine.Title.Visible = false;
            constantLine.Color = color;
            constantLine.LineStyle.DashStyle = DashStyle.Dash;
            constantLine.LineStyle.Thickness = 1;
            this.lines.Add(constantLine);
        }

        /// <summary>
        /// The standard must be added together with its series, because the draw handler looks up
        /// the series colour by the standard's OID and Multicolor counts the standards.
        /// </summary>
        public void AddSeries(IDependentStandard standard, List<double> values, List<Color> colors, List<int> sequences) {
            this.standards.Add(standard);
            this.Series.Add(CreateSeries(standard, values, colors, sequences));
            this.maxNrValues = Math.Max(this.maxNrValues, values.Count);
        }

        /// <summary>
        /// Builds one series whose name is the standard's OID string; the draw handlers rely on
        /// that name to match the series to its standard. The values are bound through a private
        /// DataTable. sequences and colors must have at least as many entries as values, or
        /// indexing them fails.
        /// </summary>
        private Series CreateSeries(IDependentStandard standard, List<double> values, List<Color> colors, List<int> sequences) {
            Series series;
            // The line style code stored in the settings chooses the view: bars, plain dots, a
            // line without markers, or by default a line with solid markers.
            if (this.trendChartSettings.LineStyle == Selratia.Domain.Constants.LineStyle.BAR.Code) {
                series = new Series(standard.OID.ToString(), ViewType.Bar);
            }
            else if (this.trendChartSettings.LineStyle == Selratia.Domain.Constants.LineStyle.DOTS.Code) {
                series = new Series(standard.OID.ToString(), ViewType.Point);
                ((PointSeriesView) series.View).PointMarkerOptions.Size = 5;
                ((PointSeriesView) series.View).PointMarkerOptions.FillStyle.FillMode = FillMode.Solid;
            }
            else if (this.trendChartSettings.LineStyle == Selratia.Domain.Constants.LineStyle.LINE.Code) {
                series = new Series(standard.OID.ToString(), ViewType.Line);
                ((LineSeriesView) series.View).MarkerVisibility = DefaultBoolean.False;
            }
            else {
                // The default branch also sets the view colour from the first point colour.
                // chart_CustomDrawSeries later replaces it with the standard's colour when it
                // draws.
                series = new Series(standard.OID.ToString(), ViewType.Line);
                ((LineSeriesView) series.View).LineMarkerOptions.Size = 5;
                LineSeriesView view = (LineSeriesView) series.View;
                view.LineMarkerOptions.FillStyle.FillMode = FillMode.Solid;
                view.MarkerVisibility = DefaultBoolean.True;
                if (colors.Count > 0) {
                    view.Color = colors[0];
                }
            }
            // The member names must match the DataTable columns below. Arguments are sequence
            // numbers, so the X axis is numeric, not ordinal.
            series.ArgumentScaleType = ScaleType.Numerical;
            series.ArgumentDataMember = "Argument";
            series.ValueScaleType = ScaleType.Numerical;
            series.ValueDataMembers.AddRange(["Value"]);
            series.LabelsVisibility = DefaultBoolean.False;
            series.LegendText = standard.Name;
            // Column order matters: chart_CustomDrawSeriesPoint reads index 0 as the sequence and
            // index 3 as the ARGB colour.
            var dt = new DataTable(standard.OID.ToString());
            dt.Columns.Add("Argument", typeof(int));
            dt.Columns.Add("Value", typeof(double));
            dt.Columns.Add("Color", typeof(string));
            dt.Columns.Add("ColorArgb", typeof(int));
            for (int i = 0; i < values.Count; i++) {
                DataRow row = dt.NewRow();
                row["Argument"] = sequences[i];
                row["Value"] = values[i];
                // Stores the colour as an ARGB integer, so the point handler can rebuild it with
                // Color.FromArgb.
                row["ColorArgb"] = colors[i].ToArgb();
                dt.Rows.Add(row);
            }
            series.DataSource = dt;
            return series;
        }

        /// <summary>
        /// Shows the strip in the legend.
        /// </summary>
        private static Strip CreateStrip(string name, double lower, double upper, Color color) {
            return CreateStrip(name, lower, upper, color, true);
        }

        private static Strip CreateStrip(string name, double lower, double upper, Color color, bool showInLegend) {
            // A strip only shows when its bounds differ by more than 1e-07, so a zero tolerance
            // yields an invisible strip and not a zero-height band.
            var strip = new Strip(name, lower, upper) {
                Visible = Math.Abs(lower - upper) > 1e-07,
                ShowAxisLabel = false,
                ShowInLegend = showInLegend,
                LegendText = Literals.Instance.GetLiteral(name),
                Color = color
            };
            strip.FillStyle.FillMode = FillMode.Solid;
            return strip;
        }

        /// <summary>
        /// Colours bar, line and point series with the first colour of the matching standard's
        /// preview. A series without a matching standard is drawn black. The series view colour is
        /// set as well, so the legend and later drawing agree.
        /// </summary>
        private void chart_CustomDrawSeries(object sender, CustomDrawSeriesEventArgs e) {
            if (e.Series.View is LineSeriesView || e.Series.View is BarSeriesView || e.Series.View is PointSeriesView) {
                Color color = Color.Black;
                foreach (var standard in this.standards) {
                    if (e.Series.Name == standard.OID.ToString()) {
                        color = DevExpressHelperWin.GetColorPreview(standard.ColorPreview)[0];
                        break;
                    }
                }
                e.SeriesDrawOptions.Color = color;
                if (e.Series.View is BarSeriesView) {
                    if (e.SeriesDrawOptions is BarDrawOptions barDrawOptions) {
                        barDrawOptions.FillStyle.FillMode = FillMode.Solid;
                    }
                }
                // Sets a fixed 12 by 12 legend marker, and bar legend markers get a solid fill to
                // match the bars.
                e.LegendMarkerSize = new Size(12, 12);
                if (e.LegendDrawOptions is BarDrawOptions legendOptions) {
                    legendOptions.FillStyle.FillMode = FillMode.Solid;
                }
                e.LegendDrawOptions.Color = color;
                e.Series.View.Color = color;
            }
        }

        /// <summary>
        /// Runs for each point. It only acts on points whose Tag is a DataRowView, meaning points
        /// bound from the DataTable built in CreateSeries.
        /// </summary>
        private void chart_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e) {
            var pointOptions = e.SeriesDrawOptions as PointDrawOptions;
            var barOptions = e.SeriesDrawOptions as BarDrawOptions;
            var point = e.SeriesPoint;
            var series = e.Series;
            if (point.Tag is not DataRowView { Row: DataRow dataRow }) {
                return;
            }
            if (pointOptions != null) {
                // With MarkDots on, each point takes the colour stored in its row, which overrides
                // the series colour set in chart_CustomDrawSeries.
                if (this.trendChartSettings.MarkDots) {
                    Color color = Color.FromArgb((int) dataRow[3]);
                    pointOptions.Color = color;
                }
                // The selected point is the one whose series belongs to the selected standard and
                // whose sequence argument matches. It is drawn as a larger diamond with a black
                // border.
                if (this.selectedSequence != null) {
                    if (series.Name == this.selectedSequence.DependentStandard.OID.ToString()) {
                        if ((int) dataRow[0] == this.selectedSequence.Sequence) {
                            pointOptions.Marker.Size = 10;
                            pointOptions.Marker.Kind = MarkerKind.Diamond;
                            pointOptions.Marker.BorderVisible = true;
                            pointOptions.Marker.BorderColor = Color.Black;
                        }
                    }
                }
            }
            // Bars cannot change marker shape, so MarkDots shows the row colour as a shadow, and
            // selection switches the fill to a gradient.
            if (barOptions != null) {
                if (this.trendChartSettings.MarkDots) {
                    Color color = Color.FromArgb((int) dataRow[3]);
                    barOptions.Shadow.Color = color;
                    barOptions.Shadow.Visible = true;
                }
                if (this.selectedSequence != null) {
                    if (series.Name == this.selectedSequence.DependentStandard.OID.ToString()) {
                        if ((int) dataRow[0] == this.selectedSequence.Sequence) {
                            barOptions.FillStyle.FillMode = FillMode.Gradient;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Chooses the tolerance columns in CreateTolerances and decides in IsDeltaAttribute
        /// whether reference lines are drawn. Set it before CreateChart.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Attribute {
            get => this.attribute;
            set => this.attribute = value;
        }

        /// <summary>
        /// Write-only. It is read by CreateChart for the title and the tolerances, so setting it
        /// afterwards has no effect.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ILimit Limit {
            set => this.limit = value;
        }

        /// <summary>
        /// True once a second series has been added. While it is true, CreateTolerances skips the
        /// L, a, b, C, X, Y and Z tolerances.
        /// </summary>
        public bool Multicolor {
            get => this.standards.Count > 1;
        }

        /// <summary>
        /// Read by chart_CustomDrawSeriesPoint while drawing. Null means no point is highlighted.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IResultSequence SelectedSequence {
            get => this.selectedSequence;
            set => this.selectedSequence = value;
        }

        /// <summary>
        /// Becomes the start of the chart title when CreateChart runs.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Title {
            get => this.title;
            set => this.title = value;
        }

    }
}
