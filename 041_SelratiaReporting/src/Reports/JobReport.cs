/*
 * Builds a job quality-control report by turning the visible building blocks of its report
 * settings into titled blocks of subreports, then handing the filled block list to the base
 * report's CreateReport. Every constructor stores the QcData and routes its settings through the
 * JobReportSettings setter, which also copies the ShowInactiveSamples flag. CreateReport may swap
 * qcData for a new QcData made from the old one and applies that flag. It then builds either one
 * block per visible building block, or job-level blocks plus one block per dependent standard,
 * filled by the per-standard CreateSubreports overload. Statistics tables are computed from qcData
 * on first use and cached.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.QC.Model;
using Selratia.Services.Enumerations;

namespace Selratia.Reporting.Reports
{
    public partial class JobReport : Report
    {
        /// <summary>
        /// Can be replaced inside CreateReport, so code holding the instance passed to a
        /// constructor may not see the one the report is finally built from.
        /// </summary>
        private QcData qcData;

        JobReportSettingsImpl jobReportSettings;

        /// <summary>
        /// Stays null until StatisticsTables is first read, then is reused; neither the QCData
        /// setter nor CreateReport clears it, so tables computed earlier are not recalculated.
        /// </summary>
        List<StatisticsTable> statisticsTables = null;

        /// <summary>
        /// A copy taken when settings are assigned, so later changes to the settings object's
        /// ShowInactiveSamples are not seen by this report.
        /// </summary>
        bool showInactiveSamples = false;

        public JobReport(QcData qcData)
        {
            this.qcData = qcData;
            // The job must be a JobImpl, or the cast throws InvalidCastException.
            // JobReportSettings is set before ReportImpl so the inactive-sample flag is captured
            // from the same settings object.
            this.JobReportSettings = ((JobImpl)qcData.Job).JobReportSettingsImpl;
            this.ReportImpl = this.JobReportSettings;
        }

        public JobReport(QcData qcData, JobReportSettingsImpl jobReportSettingsImpl)
        {
            this.qcData = qcData;
            this.JobReportSettings = jobReportSettingsImpl;
            this.ReportImpl = this.JobReportSettings;
        }

        public JobReport(QcData qcData, ReportSettingsImpl reportSettingsImpl)
        {
            this.qcData = qcData;
            // Wraps generic report settings in job report settings so the job-specific properties
            // used below are available.
            this.JobReportSettings = new JobReportSettingsImpl(reportSettingsImpl);
            this.ReportImpl = this.JobReportSettings;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QcData QCData
        {
            get { return this.qcData; }
            set { this.qcData = value; }
        }

        public List<StatisticsTable> StatisticsTables
        {
            get
            {
                if (this.statisticsTables == null)
                {
                    QcStatisticsDisplayData qcStatisticsDisplayData = new QcStatisticsDisplayData(this.qcData);
                    this.statisticsTables = qcStatisticsDisplayData.CalculateStatisticsTables();
                }

                return this.statisticsTables;
            }
        }

        /// <summary>
        /// The setter reads value.ShowInactiveSamples, so a null settings object fails here rather
        /// than later during report creation.
        /// </summary>
        JobReportSettingsImpl JobReportSettings
        {
            get { return this.jobReportSettings; }
            set 
            { 
                this.jobReportSettings = value;
                this.showInactiveSamples = this.jobReportSettings.ShowInactiveSamples;
            }
        }//------------------------------------------------------------------------

        public override string ReportID
        {
            get 
            {
                // For a multi-job report the ID is the report info's combined JobIDs string;
                // otherwise the single job's ID, and a null JobReportInfo also falls through to
                // that.
                IJobReportInfo rpt = this.qcData.Job.JobReportInfo;
                if (rpt != null && rpt.IsMultiJobReport)
                {
                    return rpt.JobIDs;
                }


                return this.qcData.Job.ID; 
            }
        }//------------------------------------------------------------------------

        public override string ReportName
        {
            get 
            {
                IJobReportInfo rpt = this.qcData.Job.JobReportInfo;
                if (rpt != null && rpt.IsMultiJobReport)
                {
                    return rpt.JobNames;
                }

                return this.qcData.Job.Name;
            }
        }//------------------------------------------------------------------------

        public override void CreateReport()
        {
            // The new QcData is made only for a plain single-job report, one that is not
            // multi-job, single-sample, single-standard or selected-sample; in those four cases
            // the existing qcData is used as given.
            if (!this.qcData.Job.JobReportInfo.IsMultiJobReport &&
                !this.qcData.Job.JobReportInfo.IsSingleSampleJobReport &&
                !this.qcData.Job.JobReportInfo.IsSingleStandardJobReport &&
                !this.qcData.Job.JobReportInfo.IsSelectedSampleJobReport)
            {
                this.qcData = new QcData(this.qcData);
            }
            // Skipped when a report is single-sample or selected-sample; in every other case the
            // flag is applied.
            if (!this.qcData.Job.JobReportInfo.IsSingleSampleJobReport &&
                !this.qcData.Job.JobReportInfo.IsSelectedSampleJobReport)
            {
                this.qcData.ShowInactiveSamples = this.showInactiveSamples;
            }

            // Grouped mode gives every visible building block its own block, in settings order,
            // and skips the dependent-standard blocks built in the other branch.
            if (this.GroupByBuildingBlock)
            {
                foreach (IBuildingBlock buildingBlockImpl in this.ReportImpl.BuildingBlockList)
                {
                    if (buildingBlockImpl.Visible)
                    {
                        Block block = new Block(this.ReportImpl);
                        block.MajorTitle = buildingBlockImpl.DisplayName;
                        block.Subreports.AddRange(this.CreateSubreports(buildingBlockImpl));
                        this.Blocks.Add(block);
                    }
                }
            }
            else
            {
                foreach (IBuildingBlock buildingBlockImpl in this.ReportImpl.BuildingBlockList)
                {
                    if (buildingBlockImpl.Visible)
                    {
                        // Only these job-wide building blocks get a block of their own; the
                        // per-measurement blocks such as CIE Lab or spectral charts are instead
                        // repeated under each dependent standard below.
                        if (buildingBlockImpl.BuildingBlockId == BuildingBlock.QC_JOB_ATTRIBUTES.BuildingBlockId ||
                            buildingBlockImpl.BuildingBlockId == BuildingBlock.QC_CUSTOM_PROPERTIES.BuildingBlockId ||
                            buildingBlockImpl.BuildingBlockId == BuildingBlock.QC_STATISTICS.BuildingBlockId ||
                            buildingBlockImpl.BuildingBlockId == BuildingBlock.TREND_CHART_ALLCOLORS.BuildingBlockId ||
                            buildingBlockImpl.BuildingBlockId == BuildingBlock.HOECKER_PLOT_ALLCOLORS.BuildingBlockId ||
                            buildingBlockImpl.BuildingBlockId == BuildingBlock.IMAGE.BuildingBlockId ||
                            buildingBlockImpl.BuildingBlockId == BuildingBlock.MULTI_JOB_SCORECARD.BuildingBlockId ||
                            buildingBlockImpl.BuildingBlockId == BuildingBlock.ChangeLog.BuildingBlockId)
                        {
                            Block block = new Block(this.ReportImpl);
                            block.MajorTitle = buildingBlockImpl.DisplayName;
                            block.Subreports.AddRange(this.CreateSubreports(buildingBlockImpl));
                            this.Blocks.Add(block);
                        }
                        else if (buildingBlockImpl.BuildingBlockId == BuildingBlock.TREND_CHARTS.BuildingBlockId  && this.jobReportSettings.GroupByBreakdowns)
                        {
                            Block block = new Block(this.ReportImpl);
                            block.MajorTitle = BuildingBlock.TREND_CHARTS.DisplayName;
                            block.Subreports.AddRange(this.CreateSubreports(BuildingBlock.TREND_CHARTS));
                            this.Blocks.Add(block);
                        }
                    }
                }
                // One block per dependent standard in list order, added without a visibility
                // check, so a standard still gets a block even when none of the six per-standard
                // building blocks is visible.
                foreach (IDependentStandard dependentStandard in this.qcData.Job.DependentStandardList)
                {
                    Block block = new Block(this.ReportImpl);
                    block.MajorTitle = dependentStandard.Name;
                    block.Subreports.AddRange(this.CreateSubreports(dependentStandard));
                    this.Blocks.Add(block);
                }
            }

            // The base call runs last because it works on the Blocks list filled above.
            base.CreateReport();
        }//------------------------------------------------------------------------

        /// <summary>
        /// Collects, in settings order, subreports for the visible building blocks among six
        /// per-standard kinds. For example, visible QC_JOB_RESULTS followed by CIELAB_CHART yields
        /// the results subreports and then the chart subreports for that standard.
        /// </summary>
        IEnumerable<Subreports.Subreport> CreateSubreports(IDependentStandard standard)
        {
            List<Subreports.Subreport> subreportList = new List<Subreports.Subreport>();

            foreach (IBuildingBlock buildingBlockImpl in this.ReportImpl.BuildingBlockList)
            {
                if (buildingBlockImpl.Visible)
                {
                    if (buildingBlockImpl.BuildingBlockId == BuildingBlock.CIELAB_CHART.BuildingBlockId)
                    {
                        subreportList.AddRange(this.CreateSubreports(buildingBlockImpl, standard));
                    }
                    else if (buildingBlockImpl.BuildingBlockId == BuildingBlock.SPECTRAL_CURVES.BuildingBlockId)
                    {
                        subreportList.AddRange(this.CreateSubreports(buildingBlockImpl, standard));
                    }
                    else if (buildingBlockImpl.BuildingBlockId == BuildingBlock.SPECTRA_DATA.BuildingBlockId)
                    {
                        subreportList.AddRange(this.CreateSubreports(buildingBlockImpl, standard));
                    }
                    else if (buildingBlockImpl.BuildingBlockId == BuildingBlock.QC_JOB_RESULTS.BuildingBlockId)
                    {
                        subreportList.AddRange(this.CreateSubreports(buildingBlockImpl, standard));
                    }
                    else if (buildingBlockImpl.BuildingBlockId == BuildingBlock.TREND_CHARTS.BuildingBlockId && !this.jobReportSettings.GroupByBreakdowns)
                    {
                        subreportList.AddRange(this.CreateSubreports(buildingBlockImpl, standard));
                    }
                    else if (buildingBlockImpl.BuildingBlockId == BuildingBlock.HOECKER_PLOT.BuildingBlockId)
                    {
                        subreportList.AddRange(this.CreateSubreports(buildingBlockImpl, standard));
                    }
                }
            }
            return subreportList;

        }//------------------------------------------------------------------------
    }//------------------------------------------------------------------------
}
