namespace Selratia.Report
{
    partial class ReportConfigurationForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportConfigurationForm));
            this.simpleButtonSaveAs = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabControlReportConfiguration = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageReportSettings = new DevExpress.XtraTab.XtraTabPage();
            this.reportSettingsConfigurationControl = new Selratia.Report.ReportSettingsConfigurationControl();
            this.xtraTabPageReportStyle = new DevExpress.XtraTab.XtraTabPage();
            this.reportStyleConfigurationControl = new Selratia.Report.ReportStyleConfigurationControl();
            this.simpleButtonPreview = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlReportConfiguration)).BeginInit();
            this.xtraTabControlReportConfiguration.SuspendLayout();
            this.xtraTabPageReportSettings.SuspendLayout();
            this.xtraTabPageReportStyle.SuspendLayout();
            this.SuspendLayout();
            // 
            // simpleButtonSaveAs
            // 
            resources.ApplyResources(this.simpleButtonSaveAs, "simpleButtonSaveAs");
            this.simpleButtonSaveAs.Name = "simpleButtonSaveAs";
            this.simpleButtonSaveAs.Click += new System.EventHandler(this.simpleButtonSaveAs_Click);
            // 
            // simpleButtonClose
            // 
            resources.ApplyResources(this.simpleButtonClose, "simpleButtonClose");
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // simpleButtonSave
            // 
            resources.ApplyResources(this.simpleButtonSave, "simpleButtonSave");
            this.simpleButtonSave.Name = "simpleButtonSave";
            this.simpleButtonSave.Click += new System.EventHandler(this.simpleButtonSave_Click);
            // 
            // xtraTabControlReportConfiguration
            // 
            resources.ApplyResources(this.xtraTabControlReportConfiguration, "xtraTabControlReportConfiguration");
            this.xtraTabControlReportConfiguration.Name = "xtraTabControlReportConfiguration";
            this.xtraTabControlReportConfiguration.SelectedTabPage = this.xtraTabPageReportSettings;
            this.xtraTabControlReportConfiguration.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageReportSettings,
            this.xtraTabPageReportStyle});
            // 
            // xtraTabPageReportSettings
            // 
            this.xtraTabPageReportSettings.Controls.Add(this.reportSettingsConfigurationControl);
            this.xtraTabPageReportSettings.Name = "xtraTabPageReportSettings";
            resources.ApplyResources(this.xtraTabPageReportSettings, "xtraTabPageReportSettings");
            // 
            // reportSettingsConfigurationControl
            // 
            resources.ApplyResources(this.reportSettingsConfigurationControl, "reportSettingsConfigurationControl");
            this.reportSettingsConfigurationControl.Name = "reportSettingsConfigurationControl";
            // 
            // xtraTabPageReportStyle
            // 
            this.xtraTabPageReportStyle.Controls.Add(this.reportStyleConfigurationControl);
            this.xtraTabPageReportStyle.Name = "xtraTabPageReportStyle";
            resources.ApplyResources(this.xtraTabPageReportStyle, "xtraTabPageReportStyle");
            // 
            // reportStyleConfigurationControl
            // 
            resources.ApplyResources(this.reportStyleConfigurationControl, "reportStyleConfigurationControl");
            this.reportStyleConfigurationControl.Name = "reportStyleConfigurationControl";
            this.reportStyleConfigurationControl.ReportType = global::Selratia.Domain.Constants.ReportTypeEnum.JobReport;
            // 
            // simpleButtonPreview
            // 
            resources.ApplyResources(this.simpleButtonPreview, "simpleButtonPreview");
            this.simpleButtonPreview.Name = "simpleButtonPreview";
            this.simpleButtonPreview.Click += new System.EventHandler(this.simpleButtonPreview_Click);
            // 
            // ReportConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.simpleButtonSave;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButtonPreview);
            this.Controls.Add(this.xtraTabControlReportConfiguration);
            this.Controls.Add(this.simpleButtonSaveAs);
            this.Controls.Add(this.simpleButtonClose);
            this.Controls.Add(this.simpleButtonSave);
            this.Name = "ReportConfigurationForm";
            this.Load += new System.EventHandler(this.ReportConfigurationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlReportConfiguration)).EndInit();
            this.xtraTabControlReportConfiguration.ResumeLayout(false);
            this.xtraTabPageReportSettings.ResumeLayout(false);
            this.xtraTabPageReportStyle.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton simpleButtonSaveAs;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageReportSettings;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageReportStyle;
        private ReportSettingsConfigurationControl reportSettingsConfigurationControl;
        private ReportStyleConfigurationControl reportStyleConfigurationControl;
        public DevExpress.XtraTab.XtraTabControl xtraTabControlReportConfiguration;
        private DevExpress.XtraEditors.SimpleButton simpleButtonPreview;
    }
}
