/*
 * Builds a subreport holding one bar chart per visible attribute and statistics table for a single
 * standard. For each statistics table it picks the row of the chosen standard and reads the
 * minimum, maximum, average and standard deviation of each visible attribute. It then counts the
 * active result lines of the job into four ranges around the average. Each set of counts goes into
 * an AttributeHoeckerPlot stacked below the previous one in the detail band, and
 * ReportContentHeight reports the stacked height. StandardOID should be set before
 * CreateSubreport, which reads it both for the row lookup and for the standard filter.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.QC.Model;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Selratia.Services.Enumerations;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;

namespace Selratia.Reporting.Subreports.HoeckerPlot
{
    public class HoeckerPlotSubreport : Subreport
    {
        #region attributes

        /// <summary>
        /// Fourteen sample-group attributes, each with index 0 and the limit attribute type.
        /// </summary>
        public static readonly QCTableColumn[] HOECKER_PLOT_ATTRIBUTES = [

                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.AeD), QC_ATTRIBUTE_TYPE.LIMIT),

                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.PassingZeroCrossings), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.Peaks), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.PowerWatt), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.RpmMax), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.RpmMean), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.RpmMin), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.Torque), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.VminRms), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.VmaxPeak), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.Crest), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.Rin), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.Rpolar), QC_ATTRIBUTE_TYPE.LIMIT),
                new QCTableColumn(QC_PARAMETER_GROUP.Sample, 0, LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.RmsMax), QC_ATTRIBUTE_TYPE.LIMIT)
            ];

        #endregion

        #region private Members

        /// <summary>
        /// One table per limit, or one with a null limit covering all lines; the constructor
        /// replaces this list with the caller's.
        /// </summary>
        private readonly List<StatisticsTable> statisticsTables = [];
        // Guid: Standard
        private Guid standardOid = Guid.Empty;
        /// <summary>
        /// Supplies the attribute rows; only rows marked Visible get a chart.
        /// </summary>
        private readonly HoeckerPlotSettingsDS hoeckerPlotSettingsDs;

        private readonly QcData qcData;
        /// <summary>
        /// Running height of the charts placed so far, which is also the top offset for the next
        /// chart.
        /// </summary>
        private Int32 reportContentHeight;
        /// <summary>
        /// Passed on unchanged to every chart for its settings.
        /// </summary>
        private readonly TrendChartSettingsDS trendChartSettingsDs;

        #endregion

        #region ctor

        /// <summary>
        /// Only stores its arguments; nothing is computed until CreateSubreport runs.
        /// </summary>
        public HoeckerPlotSubreport(IBuildingBlock buildingBlock, HoeckerPlotSettingsDS hoeckerPlotSettingsDs, QcData qcData, List<StatisticsTable> statisticsTables , TrendChartSettingsDS trendChartSettingsDs)
        {
            this.hoeckerPlotSettingsDs = hoeckerPlotSettingsDs;
            this.statisticsTables = statisticsTables;
            this.qcData = qcData;
            this.trendChartSettingsDs = trendChartSettingsDs;

            base.buildingBlock = buildingBlock;
        }
        #endregion

        #region public methods

        public override void CreateSubreport()
        {
            base.CreateSubreport();

            // Reset so that the first chart starts at the top on every call.
            this.reportContentHeight = 0;

            foreach (StatisticsTable statisticsTable in statisticsTables)
            {
                // A null limit means lines of any limit are counted for this table.
                ILimit limitTable = statisticsTable.Limit;

                System.Data.DataRow dataRow = null;
                // Scans all rows without stopping, so if several rows carry the standard's OID the
                // last one is used; each StandardOID cell must hold a GUID string, or the Guid
                // constructor throws.
                foreach (System.Data.DataRow statisticsDataRow in statisticsTable.StatisticsDataTable.Rows)          // Data pro Standard
                {
                    if (new Guid((String)statisticsDataRow["StandardOID"]) == this.standardOid)
                    {
                        // Daten des State holen
                        dataRow = statisticsDataRow;
                    }
                }                

                // Aggregieruhgs Job-Report Attribute durchlaufen
                foreach (HoeckerPlotSettingsDS.AttributesRow attributesRow in this.hoeckerPlotSettingsDs.Attributes)
                {
                    // Invisible attributes are skipped entirely.
                    if (attributesRow.Visible)
                    {
                        // Counts start at zero for each pair of attribute and table.
                        Int32 rect1 = 0;
                        Int32 rect2 = 0;
                        Int32 rect3 = 0;
                        Int32 rect4 = 0;
                        
                        // Attributwerte prüfen
                        if (dataRow != null && dataRow.Table.Columns.Contains("MIN_" + attributesRow.Name)
                            && dataRow.Table.Columns.Contains("MAX_" + attributesRow.Name)
                            && dataRow.Table.Columns.Contains("AVERAGE_" + attributesRow.Name)
                            && dataRow.Table.Columns.Contains("STD_DEV_" + attributesRow.Name))
                        {
                            // Values go through their string form and Double.Parse with the
                            // current culture; an attribute lacking any of the four columns, or a
                            // standard without a row, gets no chart.
                            Double min = Double.Parse(dataRow["MIN_" + attributesRow.Name].ToString());
                            Double max = Double.Parse(dataRow["MAX_" + attributesRow.Name].ToString());
                            Double average = Double.Parse(dataRow["AVERAGE_" + attributesRow.Name].ToString());
                            Double stdDev = Double.Parse(dataRow["STD_DEV_" + attributesRow.Name].ToString());

                            // A range with no width, e.g. min and max both 3, produces no chart;
                            // counting and chart creation happen only inside this branch.
                            if (min < max)
                            {
                                // A job is required here; with standardOid left empty, the results
                                // of every dependent standard are added to the same counts.
                                var standardEnum = qcData.Job.DependentStandardEnum;
                                while (standardEnum.MoveNext())
                                {
                                    var standardObj = standardEnum.Current;
                                    if (standardOid == Guid.Empty || standardObj.OID == standardOid)
                                    {
                                        // Resultobjekt bestimmen
                                        var res = qcData.Job.GetResult(standardObj);

                                        // alle Ergebnisse durchlaufen
                                        foreach (ResultGridData resultGridData in qcData.GetResultGridData(res.OID))
                                        {
                                            // keine Standards
                                            if (!(resultGridData is StandardGridData))
                                            {
                                                // auch wirklich aktive Datensätze nehmen
                                                if (resultGridData.ResultSequenceLine.GetActive())
                                                {
                                                    // wenn Aggregierung für Limit angefordert wird, dann muss Limit stimmen
                                                    if (limitTable != null && limitTable.EqualLimit(resultGridData.ResultSequenceLine.Limit) == false)
                                                    {
                                                        continue;

                                                    }
                                                    // Attribut des Limits besorgen
                                                    ILimitAttribute limitAttribute = resultGridData.ResultSequenceLine.GetAttribute(attributesRow.Name);
                                                    // lag ein Limit Attribut vor? 
                                                    if (limitAttribute != null)
                                                    {
                                                        // Each value lands in exactly one range, with the
                                                        // lower border included: with average 10 and stdDev
                                                        // 2, 7.9 counts in rect1, 8 in rect2, 10 in rect3
                                                        // and 12 in rect4; values outside min and max still
                                                        // go to the outer ranges.
                                                        Double value = limitAttribute.Value;
                                                        // verschiedene Rechtecke neustart
                                                        if (value < average - stdDev)
                                                        {
                                                            rect1++;
                                                        }
                                                        else
                                                        {
                                                            if (average - stdDev <= value && value < average)
                                                            {
                                                                rect2++;
                                                            }
                                                            else
                                                            {
                                                                if (average <= value && value < average + stdDev)
                                                                {
                                                                    rect3++;
                                                                }
                                                                else
                                                                {
                                                                    if (value >= average + stdDev)
                                                                    {
                                                                        rect4++;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        } // Ergebnisse durchlaufen
                                    }
                                }
                                // The counts cover all matching standards and result lines for
                                // this attribute and table.
                                AttributeHoeckerPlot ahp = new AttributeHoeckerPlot(min, max, average, stdDev, rect1, rect2, rect3, rect4, trendChartSettingsDs);
                                ahp.Attribute = attributesRow.Name;
                                ahp.Limit = limitTable;
                                ahp.CreateChart();
                                // The width leaves 5 units on each side; x is 5 and y is the
                                // running height plus 5.
                                ahp.Width = this.ReportContentWidth - 10;       // -10 randabstand
                                ahp.Height = 340;
                                ahp.Location = new System.Drawing.Point(5, this.reportContentHeight + 5);           // +5 randabstand

                                // Only the 340 chart height is added, so with the 5 offset the
                                // charts sit at 5, 345, 685 and so on without overlapping.
                                this.reportContentHeight = this.reportContentHeight + ahp.Height;

                                this.detail.Controls.Add(ahp);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region public properties


        /// <summary>
        /// Stacked chart height plus 10 units; two charts give 340 * 2 + 10 = 690, and no chart
        /// gives 10.
        /// </summary>
        public override Int32 ReportContentHeight
        {
            get
            {
                return this.reportContentHeight + 10;       //+10 Abstand zum Reportende
            }

        }

        /// <summary>
        /// Write-only and not saved with the layout; when left unset it stays Guid.Empty.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid StandardOID
        {
            set { this.standardOid = value; }
        }

        #endregion

    }
}
