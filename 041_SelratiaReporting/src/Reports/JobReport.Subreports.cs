/*
 * Turns one report building block into the list of subreports it contributes for the current job.
 * The one-argument CreateSubreports handles blocks that cover the whole job. It passes any other
 * block to the two-argument overload once per dependent standard and joins the results in standard
 * order. That overload builds from the standard's result and returns an empty list for a block id
 * it does not handle, so such a block adds nothing. Both read the job, report settings and
 * statistics tables held by this JobReport.
 */
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Framework.Collections;
using Selratia.Reporting.Subreports;
using Selratia.Reporting.Subreports.HoeckerPlot;
using Selratia.Reporting.Subreports.TrendChart;
using Selratia.Services.Enumerations;

namespace Selratia.Reporting.Reports
{
    public partial class JobReport
    {
        /// <summary>
        /// The subreports of one building block for the whole job. A block drawn per standard gives
        /// its subreports for every standard of the job in turn.
        /// </summary>
        IEnumerable<Subreport> CreateSubreports(IBuildingBlock block)
        {
            var list = new List<Subreport>();
            IJob job = this.qcData.Job;

            // Block ids are compared in this order and the first match wins. A TREND_CHARTS block
            // reaches the per-standard path only when GroupByBreakdowns is off.
            if (block.BuildingBlockId == BuildingBlock.QC_JOB_ATTRIBUTES.BuildingBlockId)
            {
                var subreport = new KeyValuePairsSubreport(block, this.jobReportSettings.JobAttributesSettings);
                subreport.KeyValuePairs = job.GetJobAttributes(true);
                list.Add(subreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.QC_CUSTOM_PROPERTIES.BuildingBlockId)
            {
                var subreport = new KeyValuePairsSubreport(block, this.jobReportSettings.CustomPropertiesSettings);
                // The cast needs the job to be a JobImpl; any other IJob throws
                // InvalidCastException here.
                subreport.KeyValuePairs = ((JobImpl)job).GetCustomProperties(new KeyValuePairs(), true, true);
                list.Add(subreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.QC_STATISTICS.BuildingBlockId)
            {
                list.Add(new StatisticsSubreport(block, this.jobReportSettings.StatisticsSettings, this.StatisticsTables));
            }
            else if (block.BuildingBlockId == BuildingBlock.TREND_CHART_ALLCOLORS.BuildingBlockId ||
                     (block.BuildingBlockId == BuildingBlock.TREND_CHARTS.BuildingBlockId && this.jobReportSettings.GroupByBreakdowns))
            {
                // All standards in one chart per attribute and limit.
                var subreport = new TrendChartSubreport(block, this.jobReportSettings.TrendChartSettings, this.qcData);
                // A single subreport holds every dependent standard, instead of one subreport per
                // standard.
                foreach (IDependentStandard standard in job.DependentStandardList)
                {
                    subreport.AddStandard(standard);
                }
                list.Add(subreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.HOECKER_PLOT_ALLCOLORS.BuildingBlockId)
            {
                // No StandardOID: the statistics of all standards are pooled.
                list.Add(new HoeckerPlotSubreport(block, this.jobReportSettings.HoeckerPlotSettings, this.qcData,
                    this.StatisticsTables, this.jobReportSettings.TrendChartSettings));
            }
            else if (block.BuildingBlockId == BuildingBlock.IMAGE.BuildingBlockId)
            {
                list.Add(new ImageSubreport(block, this.jobReportSettings.ImageSettings));
            }
            else if (block.BuildingBlockId == BuildingBlock.MULTI_JOB_SCORECARD.BuildingBlockId)
            {
                list.Add(new ScorecardSubreport(block, job));
            }
            else if (block.BuildingBlockId == BuildingBlock.ChangeLog.BuildingBlockId)
            {
                list.Add(new ChangeLogSubreport(block, job.ChangeLog));
            }
            else
            {
                // This is the fallback for per-standard blocks. With three standards and a
                // SPECTRAL_CURVES block it yields three SpectrumChartSubreports; with no standards
                // the list stays empty.
                foreach (IDependentStandard standard in job.DependentStandardList)
                {
                    list.AddRange(this.CreateSubreports(block, standard));
                }
            }

            return list;
        }

        /// <summary>
        /// The subreports of one building block for one standard of the job, drawn from the
        /// standard's result with the QC settings' slot, sample filter and inactive-sample flag.
        /// </summary>
        IEnumerable<Subreport> CreateSubreports(IBuildingBlock block, IDependentStandard standard)
        {
            var list = new List<Subreport>();
            // This standard's result within the job, which every subreport below is built from.
            IResult result = this.qcData.Job.GetResult(standard);
            ResultSequenceListFilter filter = this.qcData.ResultSequenceListFilterAccordingQcSettings;

            if (block.BuildingBlockId == BuildingBlock.CIELAB_CHART.BuildingBlockId)
            {
                // One chart per limit of the result.
                foreach (ILimit limit in this.qcData.GetAllLimits(result))
                {
                    // A standard with two limits gives two CIELab charts, each titled with its
                    // limit's name instead of the block's. A standard with no limits gives none.
                    var subreport = new CieLabChartSubreport(block, result, limit, this.qcData);
                    subreport.MinorTitle = limit.DisplayName;
                    list.Add(subreport);
                }
            }
            else if (block.BuildingBlockId == BuildingBlock.SPECTRAL_CURVES.BuildingBlockId)
            {
                var subreport = new SpectrumChartSubreport(block, result, this.showInactiveSamples, filter, this.qcData.Slot,
                    this.jobReportSettings.SpectrumChartSettings);
                subreport.MinorTitle = block.DisplayName;
                list.Add(subreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.SPECTRA_DATA.BuildingBlockId)
            {
                var subreport = new SpectrumDataSubreport(block, result, this.showInactiveSamples, filter, this.qcData.Slot);
                subreport.MinorTitle = block.DisplayName;
                list.Add(subreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.QC_JOB_RESULTS.BuildingBlockId)
            {
                var subreport = new QCResultsSubreport(block, result, this.jobReportSettings.QCResultsSettings, this.qcData);
                subreport.MinorTitle = block.DisplayName;
                list.Add(subreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.TREND_CHARTS.BuildingBlockId)
            {
                // In the ungrouped case each call adds only this standard, so the block yields one
                // trend chart per standard.
                var subreport = new TrendChartSubreport(block, this.jobReportSettings.TrendChartSettings, this.qcData);
                subreport.AddStandard(standard);
                subreport.MinorTitle = block.DisplayName;
                list.Add(subreport);
            }
            else if (block.BuildingBlockId == BuildingBlock.HOECKER_PLOT.BuildingBlockId)
            {
                var subreport = new HoeckerPlotSubreport(block, this.jobReportSettings.HoeckerPlotSettings, this.qcData,
                    this.StatisticsTables, this.jobReportSettings.TrendChartSettings);
                // Tying the plot to one standard is what sets it apart from the pooled
                // HOECKER_PLOT_ALLCOLORS plot.
                subreport.StandardOID = standard.OID;
                subreport.MinorTitle = block.DisplayName;
                list.Add(subreport);
            }

            // The list is empty when the block id matches none of the cases above.
            return list;
        }
    }
}
