/*
 * Builds the advanced job report. Each constructor settles the QC data and report settings, then
 * PrepareReport picks a layout and binds the job report dataset as data source. The layout comes
 * from the settings' stored design, else from the default job template's stored design, else from
 * an embedded .repx resource. When DevExpress demands data, CreateTrendCharts renders one trend
 * chart per dependent standard of the job to PNG and stores the bytes in that standard's dataset
 * row, reading chart options from report parameters. Constructors must set qcData and
 * ReportSettingsImpl before PrepareReport runs, since it reads both.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using Selratia.QC.Model;
using Selratia.Reporting.Subreports;
using Selratia.Reporting.Subreports.TrendChart;
using Selratia.Services.Enumerations;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Selratia.Reporting.Reports
{
    public class AdvancedJobReport : AdvancedReport
    {
        #region Private Members

        /// <summary>
        /// Supplies the job, the job report dataset and the trend attributes; every constructor
        /// sets it before PrepareReport, which depends on it.
        /// </summary>
        private QcData qcData;
        private IContainer components;
        private DetailBand Detail;
        private PageHeaderBand PageHeader;
        private PageFooterBand PageFooter;

        #endregion
        #region Ctor

        /// <summary>
        /// Without arguments the report works on a fresh job created from the default job template,
        /// with new default settings for this report type.
        /// </summary>
        public AdvancedJobReport()
        {
            InitializeComponent();
            var jobImpl = ColibriBusinessObjectFactory.GetDefaultJobTemplate();
            this.qcData = new QcData(jobImpl.CreateJobFromTemplate());

            ReportSettingsImpl = new ReportSettingsImpl(ReportTypeEnum.AdvancedJobReport);

            PrepareReport();
        }

        /// <summary>
        /// Uses the caller's settings, but the data still comes from a fresh job created from the
        /// default job template.
        /// </summary>
        public AdvancedJobReport(ReportSettingsImpl reportSettingsImpl)
        {
            InitializeComponent();
            var jobImpl = ColibriBusinessObjectFactory.GetDefaultJobTemplate();
            this.qcData = new QcData(jobImpl.CreateJobFromTemplate());
            
            this.ReportSettingsImpl = reportSettingsImpl;

            PrepareReport();
        }

        /// <summary>
        /// Takes settings from the job's own stored settings for this report type when it has them,
        /// otherwise creates settings keyed by the job's OID; without a job, plain default settings
        /// are used.
        /// </summary>
        public AdvancedJobReport(QcData qcData)
        {
            InitializeComponent();
            this.qcData = qcData;
            var job = this.qcData.Job;
            if (job != null)
            {
                this.ReportSettingsImpl = job.HasReportSettings(ReportTypeEnum.AdvancedJobReport)
                    ? new ReportSettingsImpl(job.ReportSettingsDS, ReportTypeEnum.AdvancedJobReport)
                    : new ReportSettingsImpl(job.OID, ReportTypeEnum.AdvancedJobReport);
            }
            else
            {
                this.ReportSettingsImpl = new ReportSettingsImpl(ReportTypeEnum.AdvancedJobReport);
            }

            // reportSettings geladen/erstellt
            PrepareReport();
        }

        /// <summary>
        /// Settings are built from the given row, so a design stored in that row takes priority in
        /// PrepareReport.
        /// </summary>
        public AdvancedJobReport(QcData qcData, ReportSettingsDS.ReportSettingsRow reportSettingsRow)
        {
            InitializeComponent();
            this.qcData = qcData;
            ReportSettingsImpl = new ReportSettingsImpl(reportSettingsRow);

            PrepareReport();
        }

        #endregion


        #region Private Methods

        // some preparation for creating reports in the GUI (settings for data source and template for report)
        private void PrepareReport()
        {
            // Fetched first because, when no stored design exists, the template fallback compares
            // the job OID in its first JobAttributes row, so the dataset must then hold at least
            // one such row; it becomes the data source once a layout is loaded.
            var jobReportDs = qcData.GetJobReportDs();

            // set template for report
            if (ReportSettingsImpl != null && !ReportSettingsImpl.ReportSettingsRow.IsReportDesignNull())
            {
                // layout of report was loaded from database
                LoadLayoutFromXml(new MemoryStream(ReportSettingsImpl.ReportSettingsRow.ReportDesign), false);
            }
            else
            {
                // Stays null unless the default template supplies a design; a null stream selects
                // the embedded resource below.
                MemoryStream report = null;

                // based on jobReport for current job using standard template
                if (jobReportDs.JobAttributes[0].Job_OID != ColibriBusinessObjectFactory.GetDefaultJobTemplate().OID && ColibriBusinessObjectFactory.GetDefaultJobTemplate().HasReportSettings(ReportTypeEnum.AdvancedJobReport))
                {
                    // Reached only when the job is not the default template itself and the
                    // template has settings of this report type, so any other job reuses the
                    // template's stored layout if one was saved.
                    var reportSettings = new ReportSettingsImpl(ColibriBusinessObjectFactory.GetDefaultJobTemplate().ReportSettingsDS, ReportTypeEnum.AdvancedJobReport);

                    // Template settings may exist without a design, in which case report stays
                    // null.
                    if (reportSettings.ReportDesign != null)
                    {
                        report = new MemoryStream(reportSettings.ReportDesign);
                    }
                }
                // In den vorherigen Else-IfFällen wurde kein Report gefunden
                if (report == null)
                {
                    // wenn oben nicht gefunden, dann standard report
                    LoadLayoutFromXml(Assembly.GetExecutingAssembly().GetManifestResourceStream("Colibri.Reporting.Reports.DefaultJobReportXml.repx"), false);
                }
                else
                {
                    // report only from database (based on standard template)
                    LoadLayoutFromXml(report, false);
                }
            }

            // set data source for report
            DataSource = jobReportDs;
        }

        /// <summary>
        /// Charts are rebuilt each time DevExpress requests data, after the base handling, so the
        /// PNG bytes are in the Standards rows when the bands bind to them.
        /// </summary>
        protected override void OnDataSourceDemanded(EventArgs e)
        {
            base.OnDataSourceDemanded(e);

            this.CreateTrendCharts();
        }

        /// <summary>
        /// Erstellung der Trend-Charts
        /// </summary>
        private void CreateTrendCharts()
        {
            // Chart images are written into this dataset's Standards rows, so the data source must
            // be the JobReportDS set by PrepareReport.
            var data = DataSource as JobReportDS;
            // All options default to true and are overridden only by report parameters with
            // matching names; each such parameter value must be a bool, since it is cast directly.
            var showTrendLine = true;
            var showTrendDots = true;
            var showTolerances = true;
            var showBorderline = true;
            var markTrendDots = true;
            var fillTolerances = true;

            if (Parameters.Count() > 0)
            {
                foreach (var parameter in Parameters)
                {
                    if (parameter.Name == "TrendLine")
                        showTrendLine = (bool)parameter.Value;
                    else if (parameter.Name == "TrendDots")
                        showTrendDots = (bool)parameter.Value;
                    else if (parameter.Name == "TrendShowTolerances")
                        showTolerances = (bool)parameter.Value;
                    else if (parameter.Name == "TrendShowBorderline")
                        showBorderline = (bool)parameter.Value;
                    else if (parameter.Name == "TrendMarkDots")
                        markTrendDots = (bool)parameter.Value;
                    else if (parameter.Name == "TrendFillTolerances")
                        fillTolerances = (bool)parameter.Value;
                }
            }

            // Maps the two switches onto a style: both on keeps LINE_WITH_DOTS, line only gives
            // LINE, dots only gives DOTS, and both off falls back to BAR; e.g. TrendLine=false
            // with TrendDots=true yields DOTS.
            var lineStyle = LineStyle.LINE_WITH_DOTS;
            if (showTrendLine && !showTrendDots)
                lineStyle = LineStyle.LINE;
            else
            {
                if (!showTrendLine && showTrendDots)
                    lineStyle = LineStyle.DOTS;
                else
                {
                    if (!showTrendLine && !showTrendDots)
                        lineStyle = LineStyle.BAR;
                }
            }
            // One settings row, keyed by a new sequential GUID, is shared by every chart built
            // below.
            var trendChartSettings = new TrendChartSettingsDS();
            trendChartSettings.TrendChartSettings.AddTrendChartSettingsRow(SequentialGuidCreator.NewGuid(), false, showTolerances, showBorderline, markTrendDots, fillTolerances, lineStyle.Code, true);

            // Each trend attribute from the display data is added as an attribute row, so every
            // chart covers the same attributes.
            foreach (String attribute in this.qcData.QcDisplayData.TrendAttributes)
            {
                trendChartSettings.Attributes.AddAttributesRow(attribute, true);
            }

            // Without a job there are no dependent standards to chart.
            if (this.qcData.Job == null)
                return;

            // TrendChart für alle Standards herstellen
            foreach (var standardObj in this.qcData.Job.DependentStandardList)
            {
                // Standards of the job without a row in the dataset are skipped, since there is no
                // row to store their image in.
                var standard = data.Standards.FindByStandard_OID(standardObj.OID);
                if (standard != null)
                {
                    // TrendChart erstellen
                    XtraReport trendChartReport = new XtraReport();

                    // Each standard gets its own separate report with a single detail band, which
                    // exists only to render the subreport to an image.
                    DetailBand trendDetailBand = new DetailBand();
                    TrendChartSubreport trendChart = new TrendChartSubreport(BuildingBlock.TREND_CHARTS, trendChartSettings, this.qcData);
                    // The content width is fixed here and set before the standard is added and the
                    // subreport is created.
                    trendChart.ReportContentWidth = 650;
                    trendChart.AddStandard(standardObj);
                    trendChart.ReportImpl = new ReportImpl();

                    // Unterreport in den Report einfügen
                    trendChart.CreateSubreport();
                    trendDetailBand.Controls.Add(trendChart);

                    trendChartReport.Bands.Add(trendDetailBand);

                    using (MemoryStream memoryStream = new MemoryStream())
                    {   // memoryStream wird durch ExportImage gefüllt
                        trendChartReport.ExportToImage(memoryStream, System.Drawing.Imaging.ImageFormat.Png);

                        // ToArray copies the buffer before the using block disposes the stream, so
                        // the row keeps the PNG bytes.
                        standard.TrendChart = memoryStream.ToArray();
                    }
                }
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the component container when one exists, then the base report's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the detail, page header and page footer bands, the header and footer 30 units
        /// high, all with zero padding; it runs first in every constructor, before any layout is
        /// loaded.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)this).BeginInit();

            Detail = new DetailBand {
                Name = "Detail",
                Padding = new PaddingInfo(0, 0, 0, 0, 100F),
                TextAlignment = TextAlignment.TopLeft
            };
            PageHeader = new PageHeaderBand {
                Height = 30,
                Name = "PageHeader",
                Padding = new PaddingInfo(0, 0, 0, 0, 100F),
                TextAlignment = TextAlignment.TopLeft
            };
            PageFooter = new PageFooterBand {
                Height = 30,
                Name = "PageFooter",
                Padding = new PaddingInfo(0, 0, 0, 0, 100F),
                TextAlignment = TextAlignment.TopLeft
            };

            this.Bands.AddRange(new Band[] {
            this.Detail,
            this.PageHeader,
            this.PageFooter});
           
            Version = "9.2";

            ((ISupportInitialize)this).EndInit();
            
        }

        #endregion
    }
}
