/*
 * Provides a dialog for editing the settings of a job report, built on ReportConfigurationForm.
 * All settings live in one JobReportSettingsImpl, and each constructor leaves it set. The designer
 * code places one configuration control on each of eight tab pages. The Load handler then gives
 * each control its part of the settings, plus sample keys and columns taken from a job built from
 * the default job template. The base form reads the settings through the ReportImpl override.
 */
namespace Selratia.Report
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraTab;

    using Selratia.BusinessObject;
    using Selratia.Biz.Interfaces;
    using Selratia.Framework.Collections;
    using Selratia.Print;
    using Selratia.QC.Model;
    using Selratia.Services;
    using Selratia.Domain.Constants;

    public class JobReportConfigurationForm : ReportConfigurationForm
    {
        /// <summary>
        /// The single settings object that every tab control edits once Load has run, and that
        /// ReportImpl returns.
        /// </summary>
        private JobReportSettingsImpl jobReportSettingsImpl;

        /// <summary>
        /// Designer component container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private XtraTabPage xtraTabPageTrendChart;
        private XtraTabPage xtraTabPageQCResults;
        private ReportSettingsConfigurationControl jobReportSettingsConfigurationControl;
        private XtraTabPage xtraTabPageReportstyle;
        private ReportStyleConfigurationControl reportStyleConfigurationControl;
        private XtraTabPage xtraTabPageReportSettings;
        private XtraTabPage xtraTabPageJobAttributes;
        private KeyValuePairsSubreportConfigurationControl jobAttributesSubreportConfigurationControl;
        private XtraTabPage xtraTabPageCustomProperties;
        private KeyValuePairsSubreportConfigurationControl customPropertiesSubreportConfigurationControl;
        private XtraTabPage xtraTabPageQCStatistics;
        private TableSubreportConfigurationControl tableSubreportConfigurationControlStatistics;
        private XtraTabPage xtraTabPageJobResults;
        private XtraTabPage xtraTabPageTrendCharts;
        private TableSubreportConfigurationControl tableSubreportConfigurationControlJobResults;
        private TrendChartConfigurationControl trendChartConfigurationControl;
        private XtraTabPage xtraTabPageHoeckerPlot;
        private HoeckerPlotConfigurationControl hoeckerPlotConfigurationControl;
        private XtraTabPage xtraTabPageImage;
        private ImageSubreportConfigurationControl imageSubreportConfigurationControl;
        private XtraTabPage xtraTabPageSpectrumChart;
        private SpectrumChartSubreportConfigurationControl spectrumChartSubreportConfigurationControl1;

        public JobReportConfigurationForm()
        {
            InitializeComponent();
            this.Icon = Selratia.Images.ImageLoader.Instance.GetColibriMainWindowIcon();
            this.IconOptions.ShowIcon = false;

            // The other constructors run this one first through this() and then replace the object
            // created here.
            if (this.jobReportSettingsImpl == null)
            {
                this.jobReportSettingsImpl = new JobReportSettingsImpl();
            }
        }

        /// <summary>
        /// A null argument falls back to fresh default settings, so ReportImpl does not return
        /// null.
        /// </summary>
        public JobReportConfigurationForm(JobReportSettingsImpl jobReportSettingsImpl)
            : this()
        {
            if (jobReportSettingsImpl == null)
            {
                this.jobReportSettingsImpl = new JobReportSettingsImpl();
            }
            else
            {
                this.jobReportSettingsImpl = jobReportSettingsImpl;
            }
        }

        /// <summary>
        /// Reuses the job's stored report dataset when the job already has job report settings.
        /// Otherwise it starts new settings keyed by the job's OID. Either way, the object made by
        /// the default constructor is dropped.
        /// </summary>
        public JobReportConfigurationForm(IJob job)
            : this()
        {
            if (job.HasReportSettings(ReportTypeEnum.JobReport))
            {
                this.jobReportSettingsImpl = new JobReportSettingsImpl(job.ReportSettingsDS);
            }
            else
            {
                this.jobReportSettingsImpl = new JobReportSettingsImpl(job.OID);
            }
        }

        #region ReportConfigurationForm

        /// <summary>
        /// Hidden from the designer's property grid and serialization, so the designer never writes
        /// the settings into InitializeComponent.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ReportImpl ReportImpl
        {
            get { return jobReportSettingsImpl; }
        }
        #endregion

        private void JobReportConfigurationForm_Load(object sender, EventArgs e)
        {
            // Each Load builds a new job from the default template, used only as sample data. Its
            // attributes and custom properties supply the keys that the two key-value tabs list,
            // independent of the job being configured.
            IJob defaultJob = ColibriBusinessObjectFactory.GetDefaultJobTemplate().CreateJobFromTemplate();
            jobAttributesSubreportConfigurationControl.KeyValuePairs = defaultJob.GetJobAttributes(true, null);
            jobAttributesSubreportConfigurationControl.KeyValuePairsSettingsDs = this.jobReportSettingsImpl.JobAttributesSettings;

            KeyValuePairs oidDictionary = new KeyValuePairs();
            customPropertiesSubreportConfigurationControl.KeyValuePairs = new QcData(defaultJob).GetCustomProperties(oidDictionary, true, true);
            customPropertiesSubreportConfigurationControl.KeyValuePairsSettingsDs = this.jobReportSettingsImpl.CustomPropertiesSettings;

            // The statistics table gets a new list built from
            // QcStatisticsDisplayData.DefaultColumns as its columns, and a separate list of the
            // default columns. The job results table below gets every QcDisplayData column but an
            // empty default list.
            tableSubreportConfigurationControlStatistics.Columns = new List<IPrintGridColumn>(QcStatisticsDisplayData.DefaultColumns);
            tableSubreportConfigurationControlStatistics.DefaultColumns = new List<IPrintGridColumn>(QcStatisticsDisplayData.GetDefaultColumns().ToArray());
            tableSubreportConfigurationControlStatistics.BuildingBlock = Selratia.Services.Enumerations.BuildingBlock.QC_STATISTICS;
            tableSubreportConfigurationControlStatistics.TableSettingsDS = this.jobReportSettingsImpl.StatisticsSettings;

            tableSubreportConfigurationControlJobResults.Columns = QcDisplayData.AllColumns;
            tableSubreportConfigurationControlJobResults.DefaultColumns = new List<IPrintGridColumn>();
            tableSubreportConfigurationControlJobResults.BuildingBlock = Selratia.Services.Enumerations.BuildingBlock.QC_JOB_RESULTS;
            tableSubreportConfigurationControlJobResults.TableSettingsDS = this.jobReportSettingsImpl.QCResultsSettings;

            trendChartConfigurationControl.TrendChartSettingsDs = this.jobReportSettingsImpl.TrendChartSettings;

            hoeckerPlotConfigurationControl.HoeckerPlotSettingsDs = this.jobReportSettingsImpl.HoeckerPlotSettings;

            // Unlike the other controls, the image control also receives the whole settings
            // object, not just its own section.
            imageSubreportConfigurationControl.ReportImpl = this.jobReportSettingsImpl;
            imageSubreportConfigurationControl.ImageSettingsDs = this.jobReportSettingsImpl.ImageSettings;

            spectrumChartSubreportConfigurationControl1.SpectrumChartSettingsDs = this.jobReportSettingsImpl.SpectrumChartSettings;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex call moves a page to index 0, so the calls run in reverse tab order.
        /// The last call, for job attributes, leaves that page at the front of the control
        /// collection.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobReportConfigurationForm));
            this.xtraTabPageTrendChart = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageQCResults = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageReportSettings = new DevExpress.XtraTab.XtraTabPage();
            this.jobReportSettingsConfigurationControl = new ReportSettingsConfigurationControl();
            this.xtraTabPageReportstyle = new DevExpress.XtraTab.XtraTabPage();
            this.reportStyleConfigurationControl = new ReportStyleConfigurationControl();
            this.xtraTabPageJobAttributes = new DevExpress.XtraTab.XtraTabPage();
            this.jobAttributesSubreportConfigurationControl = new KeyValuePairsSubreportConfigurationControl();
            this.xtraTabPageCustomProperties = new DevExpress.XtraTab.XtraTabPage();
            this.customPropertiesSubreportConfigurationControl = new KeyValuePairsSubreportConfigurationControl();
            this.xtraTabPageQCStatistics = new DevExpress.XtraTab.XtraTabPage();
            this.tableSubreportConfigurationControlStatistics = new TableSubreportConfigurationControl();
            this.xtraTabPageJobResults = new DevExpress.XtraTab.XtraTabPage();
            this.tableSubreportConfigurationControlJobResults = new TableSubreportConfigurationControl();
            this.xtraTabPageTrendCharts = new DevExpress.XtraTab.XtraTabPage();
            this.trendChartConfigurationControl = new TrendChartConfigurationControl();
            this.xtraTabPageHoeckerPlot = new DevExpress.XtraTab.XtraTabPage();
            this.hoeckerPlotConfigurationControl = new HoeckerPlotConfigurationControl();
            this.xtraTabPageImage = new DevExpress.XtraTab.XtraTabPage();
            this.imageSubreportConfigurationControl = new ImageSubreportConfigurationControl();
            this.xtraTabPageSpectrumChart = new DevExpress.XtraTab.XtraTabPage();
            this.spectrumChartSubreportConfigurationControl1 = new SpectrumChartSubreportConfigurationControl();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlReportConfiguration)).BeginInit();
            this.xtraTabControlReportConfiguration.SuspendLayout();
            this.xtraTabPageReportSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jobReportSettingsConfigurationControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jobReportSettingsConfigurationControl.ScrollableArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportStyleConfigurationControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportStyleConfigurationControl.ScrollableArea)).BeginInit();
            this.xtraTabPageJobAttributes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jobAttributesSubreportConfigurationControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jobAttributesSubreportConfigurationControl.ScrollableArea)).BeginInit();
            this.xtraTabPageCustomProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customPropertiesSubreportConfigurationControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customPropertiesSubreportConfigurationControl.ScrollableArea)).BeginInit();
            this.xtraTabPageQCStatistics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlStatistics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlStatistics.ScrollableArea)).BeginInit();
            this.xtraTabPageJobResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlJobResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlJobResults.ScrollableArea)).BeginInit();
            this.xtraTabPageTrendCharts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trendChartConfigurationControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trendChartConfigurationControl.ScrollableArea)).BeginInit();
            this.xtraTabPageHoeckerPlot.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hoeckerPlotConfigurationControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hoeckerPlotConfigurationControl.ScrollableArea)).BeginInit();
            this.xtraTabPageImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageSubreportConfigurationControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageSubreportConfigurationControl.ScrollableArea)).BeginInit();
            this.xtraTabPageSpectrumChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1.ScrollableArea)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControlReportConfiguration
            // 
            resources.ApplyResources(this.xtraTabControlReportConfiguration, "xtraTabControlReportConfiguration");
            this.xtraTabControlReportConfiguration.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageJobAttributes,
            this.xtraTabPageCustomProperties,
            this.xtraTabPageQCStatistics,
            this.xtraTabPageJobResults,
            this.xtraTabPageTrendCharts,
            this.xtraTabPageHoeckerPlot,
            this.xtraTabPageImage,
            this.xtraTabPageSpectrumChart});
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageSpectrumChart, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageImage, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageHoeckerPlot, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageTrendCharts, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageJobResults, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageQCStatistics, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageCustomProperties, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageJobAttributes, 0);
            // 
            // xtraTabPageTrendChart
            // 
            this.xtraTabPageTrendChart.Name = "xtraTabPageTrendChart";
            resources.ApplyResources(this.xtraTabPageTrendChart, "xtraTabPageTrendChart");
            // 
            // xtraTabPageQCResults
            // 
            this.xtraTabPageQCResults.Name = "xtraTabPageQCResults";
            resources.ApplyResources(this.xtraTabPageQCResults, "xtraTabPageQCResults");
            // 
            // xtraTabPageReportSettings
            // 
            resources.ApplyResources(this.xtraTabPageReportSettings, "xtraTabPageReportSettings");
            this.xtraTabPageReportSettings.Controls.Add(this.jobReportSettingsConfigurationControl);
            this.xtraTabPageReportSettings.Name = "xtraTabPageReportSettings";
            // 
            // jobReportSettingsConfigurationControl
            // 
            resources.ApplyResources(this.jobReportSettingsConfigurationControl, "jobReportSettingsConfigurationControl");
            this.jobReportSettingsConfigurationControl.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.jobReportSettingsConfigurationControl.Name = "jobReportSettingsConfigurationControl";
            // 
            // jobReportSettingsConfigurationControl.ScrollableArea
            // 
            this.jobReportSettingsConfigurationControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.jobReportSettingsConfigurationControl.ScrollableArea, "jobReportSettingsConfigurationControl.ScrollableArea");
            this.jobReportSettingsConfigurationControl.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageReportstyle
            // 
            this.xtraTabPageReportstyle.Name = "xtraTabPageReportstyle";
            resources.ApplyResources(this.xtraTabPageReportstyle, "xtraTabPageReportstyle");
            // 
            // reportStyleConfigurationControl
            // 
            resources.ApplyResources(this.reportStyleConfigurationControl, "reportStyleConfigurationControl");
            this.reportStyleConfigurationControl.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.reportStyleConfigurationControl.Name = "reportStyleConfigurationControl";
            this.reportStyleConfigurationControl.ReportType = Selratia.Domain.Constants.ReportTypeEnum.JobReport;
            // 
            // reportStyleConfigurationControl.ScrollableArea
            // 
            this.reportStyleConfigurationControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.reportStyleConfigurationControl.ScrollableArea, "reportStyleConfigurationControl.ScrollableArea");
            this.reportStyleConfigurationControl.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageJobAttributes
            // 
            this.xtraTabPageJobAttributes.Controls.Add(this.jobAttributesSubreportConfigurationControl);
            this.xtraTabPageJobAttributes.Name = "xtraTabPageJobAttributes";
            resources.ApplyResources(this.xtraTabPageJobAttributes, "xtraTabPageJobAttributes");
            // 
            // jobAttributesSubreportConfigurationControl
            // 
            resources.ApplyResources(this.jobAttributesSubreportConfigurationControl, "jobAttributesSubreportConfigurationControl");
            this.jobAttributesSubreportConfigurationControl.KeyValuePairs = null;
            this.jobAttributesSubreportConfigurationControl.KeyValuePairsSettingsDs = null;
            this.jobAttributesSubreportConfigurationControl.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.jobAttributesSubreportConfigurationControl.Name = "jobAttributesSubreportConfigurationControl";
            // 
            // jobAttributesSubreportConfigurationControl.ScrollableArea
            // 
            this.jobAttributesSubreportConfigurationControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.jobAttributesSubreportConfigurationControl.ScrollableArea, "jobAttributesSubreportConfigurationControl.ScrollableArea");
            this.jobAttributesSubreportConfigurationControl.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageCustomProperties
            // 
            this.xtraTabPageCustomProperties.Controls.Add(this.customPropertiesSubreportConfigurationControl);
            this.xtraTabPageCustomProperties.Name = "xtraTabPageCustomProperties";
            resources.ApplyResources(this.xtraTabPageCustomProperties, "xtraTabPageCustomProperties");
            // 
            // customPropertiesSubreportConfigurationControl
            // 
            resources.ApplyResources(this.customPropertiesSubreportConfigurationControl, "customPropertiesSubreportConfigurationControl");
            this.customPropertiesSubreportConfigurationControl.KeyValuePairs = null;
            this.customPropertiesSubreportConfigurationControl.KeyValuePairsSettingsDs = null;
            this.customPropertiesSubreportConfigurationControl.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.customPropertiesSubreportConfigurationControl.Name = "customPropertiesSubreportConfigurationControl";
            // 
            // customPropertiesSubreportConfigurationControl.ScrollableArea
            // 
            this.customPropertiesSubreportConfigurationControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.customPropertiesSubreportConfigurationControl.ScrollableArea, "customPropertiesSubreportConfigurationControl.ScrollableArea");
            this.customPropertiesSubreportConfigurationControl.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageQCStatistics
            // 
            this.xtraTabPageQCStatistics.Controls.Add(this.tableSubreportConfigurationControlStatistics);
            this.xtraTabPageQCStatistics.Name = "xtraTabPageQCStatistics";
            resources.ApplyResources(this.xtraTabPageQCStatistics, "xtraTabPageQCStatistics");
            // 
            // tableSubreportConfigurationControlStatistics
            // 
            this.tableSubreportConfigurationControlStatistics.Columns = null;
            this.tableSubreportConfigurationControlStatistics.DefaultColumns = null;
            resources.ApplyResources(this.tableSubreportConfigurationControlStatistics, "tableSubreportConfigurationControlStatistics");
            this.tableSubreportConfigurationControlStatistics.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.tableSubreportConfigurationControlStatistics.Name = "tableSubreportConfigurationControlStatistics";
            // 
            // tableSubreportConfigurationControlStatistics.ScrollableArea
            // 
            this.tableSubreportConfigurationControlStatistics.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.tableSubreportConfigurationControlStatistics.ScrollableArea, "tableSubreportConfigurationControlStatistics.ScrollableArea");
            this.tableSubreportConfigurationControlStatistics.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageJobResults
            // 
            this.xtraTabPageJobResults.Controls.Add(this.tableSubreportConfigurationControlJobResults);
            this.xtraTabPageJobResults.Name = "xtraTabPageJobResults";
            resources.ApplyResources(this.xtraTabPageJobResults, "xtraTabPageJobResults");
            // 
            // tableSubreportConfigurationControlJobResults
            // 
            this.tableSubreportConfigurationControlJobResults.Columns = null;
            this.tableSubreportConfigurationControlJobResults.DefaultColumns = null;
            resources.ApplyResources(this.tableSubreportConfigurationControlJobResults, "tableSubreportConfigurationControlJobResults");
            this.tableSubreportConfigurationControlJobResults.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.tableSubreportConfigurationControlJobResults.Name = "tableSubreportConfigurationControlJobResults";
            // 
            // tableSubreportConfigurationControlJobResults.ScrollableArea
            // 
            this.tableSubreportConfigurationControlJobResults.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.tableSubreportConfigurationControlJobResults.ScrollableArea, "tableSubreportConfigurationControlJobResults.ScrollableArea");
            this.tableSubreportConfigurationControlJobResults.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageTrendCharts
            // 
            this.xtraTabPageTrendCharts.Controls.Add(this.trendChartConfigurationControl);
            this.xtraTabPageTrendCharts.Name = "xtraTabPageTrendCharts";
            resources.ApplyResources(this.xtraTabPageTrendCharts, "xtraTabPageTrendCharts");
            // 
            // trendChartConfigurationControl
            // 
            resources.ApplyResources(this.trendChartConfigurationControl, "trendChartConfigurationControl");
            this.trendChartConfigurationControl.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.trendChartConfigurationControl.Name = "trendChartConfigurationControl";
            // 
            // trendChartConfigurationControl.ScrollableArea
            // 
            this.trendChartConfigurationControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.trendChartConfigurationControl.ScrollableArea, "trendChartConfigurationControl.ScrollableArea");
            this.trendChartConfigurationControl.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageHoeckerPlot
            // 
            this.xtraTabPageHoeckerPlot.Controls.Add(this.hoeckerPlotConfigurationControl);
            this.xtraTabPageHoeckerPlot.Name = "xtraTabPageHoeckerPlot";
            resources.ApplyResources(this.xtraTabPageHoeckerPlot, "xtraTabPageHoeckerPlot");
            // 
            // hoeckerPlotConfigurationControl
            // 
            resources.ApplyResources(this.hoeckerPlotConfigurationControl, "hoeckerPlotConfigurationControl");
            this.hoeckerPlotConfigurationControl.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.hoeckerPlotConfigurationControl.Name = "hoeckerPlotConfigurationControl";
            // 
            // hoeckerPlotConfigurationControl.ScrollableArea
            // 
            this.hoeckerPlotConfigurationControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.hoeckerPlotConfigurationControl.ScrollableArea, "hoeckerPlotConfigurationControl.ScrollableArea");
            this.hoeckerPlotConfigurationControl.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageImage
            // 
            this.xtraTabPageImage.Controls.Add(this.imageSubreportConfigurationControl);
            this.xtraTabPageImage.Name = "xtraTabPageImage";
            resources.ApplyResources(this.xtraTabPageImage, "xtraTabPageImage");
            // 
            // imageSubreportConfigurationControl
            // 
            resources.ApplyResources(this.imageSubreportConfigurationControl, "imageSubreportConfigurationControl");
            this.imageSubreportConfigurationControl.Image = null;
            this.imageSubreportConfigurationControl.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.imageSubreportConfigurationControl.Name = "imageSubreportConfigurationControl";
            // 
            // imageSubreportConfigurationControl.ScrollableArea
            // 
            this.imageSubreportConfigurationControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.imageSubreportConfigurationControl.ScrollableArea, "imageSubreportConfigurationControl.ScrollableArea");
            this.imageSubreportConfigurationControl.ScrollableArea.Name = "ScrollableArea";
            // 
            // xtraTabPageSpectrumChart
            // 
            this.xtraTabPageSpectrumChart.Controls.Add(this.spectrumChartSubreportConfigurationControl1);
            this.xtraTabPageSpectrumChart.Name = "xtraTabPageSpectrumChart";
            resources.ApplyResources(this.xtraTabPageSpectrumChart, "xtraTabPageSpectrumChart");
            // 
            // spectrumChartSubreportConfigurationControl1
            // 
            resources.ApplyResources(this.spectrumChartSubreportConfigurationControl1, "spectrumChartSubreportConfigurationControl1");
            this.spectrumChartSubreportConfigurationControl1.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.spectrumChartSubreportConfigurationControl1.Name = "spectrumChartSubreportConfigurationControl1";
            // 
            // spectrumChartSubreportConfigurationControl1.ScrollableArea
            // 
            this.spectrumChartSubreportConfigurationControl1.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.spectrumChartSubreportConfigurationControl1.ScrollableArea, "spectrumChartSubreportConfigurationControl1.ScrollableArea");
            this.spectrumChartSubreportConfigurationControl1.ScrollableArea.Name = "ScrollableArea";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "JobReportConfigurationForm";
            this.Load += new System.EventHandler(this.JobReportConfigurationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlReportConfiguration)).EndInit();
            this.xtraTabControlReportConfiguration.ResumeLayout(false);
            this.xtraTabPageReportSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.jobReportSettingsConfigurationControl.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jobReportSettingsConfigurationControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportStyleConfigurationControl.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportStyleConfigurationControl)).EndInit();
            this.xtraTabPageJobAttributes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.jobAttributesSubreportConfigurationControl.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jobAttributesSubreportConfigurationControl)).EndInit();
            this.xtraTabPageCustomProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.customPropertiesSubreportConfigurationControl.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customPropertiesSubreportConfigurationControl)).EndInit();
            this.xtraTabPageQCStatistics.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlStatistics.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlStatistics)).EndInit();
            this.xtraTabPageJobResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlJobResults.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableSubreportConfigurationControlJobResults)).EndInit();
            this.xtraTabPageTrendCharts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trendChartConfigurationControl.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trendChartConfigurationControl)).EndInit();
            this.xtraTabPageHoeckerPlot.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.hoeckerPlotConfigurationControl.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hoeckerPlotConfigurationControl)).EndInit();
            this.xtraTabPageImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageSubreportConfigurationControl.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageSubreportConfigurationControl)).EndInit();
            this.xtraTabPageSpectrumChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
