/*
 * A report whose layout comes from stored settings or from an embedded default .repx, and whose
 * data source wraps a BindingList of IStandardData. Every constructor first runs
 * InitializeComponent to create empty header, detail and footer bands. It then sets the data list
 * and the settings and finally calls PrepareReport, which reads both.
 */
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Selratia.BusinessObject;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Reporting.Windows.Reports;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Selratia.Reporting.Reports
{
    public class AdvancedStandardReport : AdvancedReport
    {
        /// <summary>
        /// List that PrepareReport hands to the data source factory; the first two constructors
        /// start it empty.
        /// </summary>
        private readonly BindingList<IStandardData> data;
        private IContainer components;
        private DetailBand Detail;
        private PageHeaderBand PageHeader;
        private PageFooterBand PageFooter;

        public AdvancedStandardReport()
        {
            InitializeComponent();

            this.data = new BindingList<IStandardData>();
            this.ReportSettingsImpl = new ReportSettingsImpl(Domain.Constants.ReportTypeEnum.AdvancedStandardReport);

            PrepareReport();
        }

        /// <summary>
        /// A null reportSettingsImpl is accepted here: PrepareReport then falls back to the
        /// embedded default layout.
        /// </summary>
        public AdvancedStandardReport(ReportSettingsImpl reportSettingsImpl)
        {
            InitializeComponent();
            this.data = new BindingList<IStandardData>();
            this.ReportSettingsImpl = reportSettingsImpl;
            PrepareReport();
        }

        public AdvancedStandardReport(BindingList<IStandardData> data, ReportSettingsImpl reportSettingsImpl)
        {
            InitializeComponent();
            this.data = data;
            this.ReportSettingsImpl = reportSettingsImpl;
            PrepareReport();
        }

        private void PrepareReport()
        {
            // Stored design bytes take priority; null settings or a null ReportDesign value select
            // the embedded DefaultStandardReportXml resource instead.
            if (this.ReportSettingsImpl != null && !this.ReportSettingsImpl.ReportSettingsRow.IsReportDesignNull())
            {
                this.LoadLayoutFromXml(new MemoryStream(this.ReportSettingsImpl.ReportSettingsRow.ReportDesign), false);
            }
            else
            {
                var assembly = Assembly.GetExecutingAssembly();
                this.LoadLayoutFromXml(assembly.GetManifestResourceStream($"{typeof(AdvancedStandardReport).Namespace}.DefaultStandardReportXml.repx"), false);
            }

            // The data source is assigned only after the layout has been loaded, wrapping
            // whichever list the constructor stored.
            this.DataSource = WinFormsDataSourceProvider.Factory<IStandardData>().Invoke(data);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates three bands with zero padding and top-left text, with header and footer 30 high.
        /// BeginInit and EndInit bracket the setup so the report applies it as one initialization.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DetailBand();
            this.PageHeader = new PageHeaderBand();
            this.PageFooter = new PageFooterBand();
            ((ISupportInitialize)this).BeginInit();

            this.Detail.Name = "Detail";
            this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = TextAlignment.TopLeft;

            this.PageHeader.Height = 30;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            this.PageHeader.TextAlignment = TextAlignment.TopLeft;

            this.PageFooter.Height = 30;
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            this.PageFooter.TextAlignment = TextAlignment.TopLeft;

            this.Bands.AddRange(new Band[] { this.Detail, this.PageHeader, this.PageFooter });
            this.Version = "9.2";
            ((ISupportInitialize)this).EndInit();
        }
    }
}
