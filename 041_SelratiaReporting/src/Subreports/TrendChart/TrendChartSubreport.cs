/*
 * Lays out a report section with one AttributeTrendChart for each pair of limit and visible
 * attribute, stacked vertically in the detail band. For each chart it walks every added standard's
 * result grid data for that limit. The standard row supplies a reference line, and the other rows
 * become series points colored by pass status and keyed by sequence number. AddStandard and
 * SetSequence must be called before CreateSubreport. AllLimits is recomputed on every access and
 * is used both to build the charts and, through NumberOfCharts, to size them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using DevExpress.XtraReports.UI;
using Selratia.QC.Model;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using C5.Windows.Utils;
using Selratia.Framework.Enum;

namespace Selratia.Reporting.Subreports.TrendChart
{
    public class TrendChartSubreport : Subreport
    {
        private readonly TrendChartSettingsDS trendChartSettingsDs;
        private readonly QcData qcData;
        /// <summary>
        /// Standards in AddStandard order; each one can add a line and a series to every chart.
        /// </summary>
        private readonly List<IDependentStandard> standards = new List<IDependentStandard>();
        /// <summary>
        /// Running Y offset of the next chart, reset at the start of CreateSubreport.
        /// </summary>
        private int reportContentHeight;
        private IResultSequence sequence;
        /// <summary>
        /// Limits set by SetSequence; when null or empty, AllLimits falls back to the standards'
        /// own limits.
        /// </summary>
        private IList<ILimit> selectedLimits;

        /// <summary>
        /// Lower bound on a chart's height when PreferredHeight is used.
        /// </summary>
        public static int MinimumHeight = 120;

        public TrendChartSubreport(IBuildingBlock buildingBlock, TrendChartSettingsDS trendChartSettingsDs, QcData qcData)
        {
            this.trendChartSettingsDs = trendChartSettingsDs;
            this.qcData = qcData;
            // buildingBlock is an inherited field.
            this.buildingBlock = buildingBlock;
        }

        public void AddStandard(IDependentStandard standard)
        {
            standards.Add(standard);
        }

        public override void CreateSubreport()
        {
            base.CreateSubreport();

            // The reset makes the layout start at the top each time CreateSubreport runs.
            reportContentHeight = 0;
            foreach (ILimit limit in AllLimits)
            {
                foreach (TrendChartSettingsDS.AttributesRow attributeRow in trendChartSettingsDs.Attributes)
                {
                    // This filter must stay the same as the one in NumberOfCharts, which sizes the
                    // charts by counting the same pairs.
                    if (attributeRow.Visible && QCTableColumn.GetColumn(attributeRow.Name) != null)
                    {
                        AttributeTrendChart attributeChart = new AttributeTrendChart(trendChartSettingsDs);
                        attributeChart.Attribute = attributeRow.Name;
                        attributeChart.Limit = limit;
                        attributeChart.SelectedSequence = this.sequence;

                        foreach (IDependentStandard standard in standards)
                        {
                            IResult result = qcData.GetResult(standard);
                            BindingList<ResultGridData> resultList = qcData.GetResultGridData(result.OID, limit);

                            List<double> values = new List<double>();
                            List<Color> seriesPointColors = new List<Color>();
                            List<int> sequences = new List<int>();
                            // Stays 0 when the data has no standard row, so a line at 0 is added
                            // for that standard; if there are several standard rows, the last one
                            // wins.
                            double standardValue = 0;
                            foreach (ResultGridData result1 in resultList)
                            {
                                double value = result1.GetAttributeValue(attributeRow.Name);
                                if (result1 is StandardGridData)
                                {
                                    standardValue = value;
                                }
                                else
                                {
                                    values.Add(value);
                                    // Green for passed, orange for borderline, red for failed and
                                    // gray for any other status; each color is appended in step
                                    // with its value.
                                    if (Passed.PASSED == result1.ResultSequenceLine.GetPassed())
                                        seriesPointColors.Add(System.Drawing.Color.Green);
                                    else if (Passed.BORDERLINE == result1.ResultSequenceLine.GetPassed())
                                        seriesPointColors.Add(System.Drawing.Color.Orange);
                                    else if (Passed.FAILED == result1.ResultSequenceLine.GetPassed())
                                        seriesPointColors.Add(System.Drawing.Color.Red);
                                    else
                                        seriesPointColors.Add(System.Drawing.Color.Gray);
                                    // The sequence number becomes the X argument and is matched
                                    // against SelectedSequence.
                                    sequences.Add(result1.ResultSequenceLine.ResultSequence.Sequence);
                                }
                            }
                            // A standard with no measured rows gets neither a line nor a series; a
                            // NaN standard value gives a series without a line.
                            if (values.Count > 0)
                            {
                                if (!Double.IsNaN(standardValue))
                                {
                                    attributeChart.AddLine(standard.Name, standardValue,
                                        DevExpressHelperWin.GetColorPreview(standard.ColorPreview)[0]);
                                }
                                attributeChart.AddSeries(standard, values, seriesPointColors, sequences);
                            }
                        }

                        // Initialize after a series has been added
                        attributeChart.CreateChart();

                        // Leaves a 5-pixel margin on each side.
                        attributeChart.Width = ReportContentWidth - 10;
                        attributeChart.Height = ChartHeight;
                        attributeChart.Location = new Point(5, reportContentHeight + 5);

                        // Charts are stacked 10 pixels apart; for example, with ChartHeight 150
                        // the first chart sits at y=5 and the second at y=165.
                        reportContentHeight += attributeChart.Height + 10;

                        detail.Controls.Add(attributeChart);
                    }
                }
            }
        }

        public override int ReportContentHeight
        {
            get
            {
                // Adds 10 pixels of bottom padding below the last chart.
                return reportContentHeight + 10;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PreferredHeight { get; set; }

        private int ChartHeight
        {
            get
            {
                if (PreferredHeight > 0)
                {
                    // For example, PreferredHeight 600 over 4 charts gives 140, while over 6
                    // charts it gives 90, which is raised to 120.
                    int height = PreferredHeight / NumberOfCharts - 10;
                    return height > MinimumHeight ? height : MinimumHeight;
                }
                else
                {
                    // Height follows width; the integer math multiplies first, so a width of 650
                    // gives 150 and a width of 500 gives 123 − 10 = 113.
                    return ReportContentWidth * 160 / 650 - 10;
                }
            }
        }

        private int NumberOfCharts
        {
            get
            {
                int numberOfCharts = 0;

                foreach (ILimit limit in AllLimits)
                {
                    foreach (TrendChartSettingsDS.AttributesRow attributeRow in trendChartSettingsDs.Attributes)
                    {
                        if (attributeRow.Visible && QCTableColumn.GetColumn(attributeRow.Name) != null)
                        {
                            ++numberOfCharts;
                        }
                    }
                }
                // Returns at least 1 so that ChartHeight never divides by zero.
                return numberOfCharts > 0 ? numberOfCharts : 1;
            }
        }

        private List<ILimit> AllLimits
        {
            get
            {
                List<ILimit> lst = new List<ILimit>();
                if (selectedLimits != null && selectedLimits.Count > 0)
                {
                    foreach (var limit in selectedLimits)
                    {
                        lst.Add(limit);
                    }
                }
                else
                {
                    // Builds the union of limits across standards; EqualLimit drops repeats,
                    // keeping the first one seen.
                    foreach (IDependentStandard standard in standards)
                    {
                        IEnumerator<ILimit> limitEnum = qcData.GetResult(standard).LimitEnum;
                        // A standard with no limits contributes LimitImpl.GetSomeLimits instead.
                        if (EnumeratorExtension.Count(limitEnum) == 0)
                            limitEnum = LimitImpl.GetSomeLimits().GetEnumerator();

                        while (limitEnum.MoveNext())
                        {
                            ILimit limit = limitEnum.Current;
                            bool addLimit = true;
                            foreach (ILimit limit2 in lst)
                            {
                                if (limit2.EqualLimit(limit))
                                {
                                    addLimit = false;
                                }
                            }
                            if (addLimit)
                            {
                                lst.Add(limit);
                            }
                        }
                        limitEnum.Dispose();
                    }
                }
                
                return lst;
            }
        }

        public void SetSequence(IResultSequence selectedSequence, IList<ILimit> limits)
        {
            // Only stores the values; they take effect at the next CreateSubreport, which passes
            // the sequence to each chart and uses these limits in place of the standards' own.
            this.sequence = selectedSequence;
            this.selectedLimits = limits;
        }
    }
}
