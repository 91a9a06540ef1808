namespace Selratia.Report
{
    partial class RecipeReportConfigurationForm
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
        private DevExpress.XtraTab.XtraTabPage xtraTabPageReportSettings;
        private ReportSettingsConfigurationControl reportSettingsConfigurationControlRecipe;
        private ReportStyleConfigurationControl reportStyleConfigurationControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageReportStyle;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageImage;
        private ImageSubreportConfigurationControl imageSubreportConfigurationControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSpectrumCharts;
        private SpectrumChartSubreportConfigurationControl spectrumChartSubreportConfigurationControl1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeReportConfigurationForm));
            this.xtraTabPageReportSettings = new DevExpress.XtraTab.XtraTabPage();
            this.reportSettingsConfigurationControlRecipe = new Selratia.Report.ReportSettingsConfigurationControl();
            this.xtraTabPageReportStyle = new DevExpress.XtraTab.XtraTabPage();
            this.reportStyleConfigurationControl = new Selratia.Report.ReportStyleConfigurationControl();
            this.xtraTabPageImage = new DevExpress.XtraTab.XtraTabPage();
            this.imageSubreportConfigurationControl = new Selratia.Report.ImageSubreportConfigurationControl();
            this.xtraTabPageSpectrumCharts = new DevExpress.XtraTab.XtraTabPage();
            this.spectrumChartSubreportConfigurationControl1 = new Selratia.Report.SpectrumChartSubreportConfigurationControl();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlReportConfiguration)).BeginInit();
            this.xtraTabControlReportConfiguration.SuspendLayout();
            this.xtraTabPageReportSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reportSettingsConfigurationControlRecipe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportSettingsConfigurationControlRecipe.ScrollableArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportStyleConfigurationControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportStyleConfigurationControl.ScrollableArea)).BeginInit();
            this.xtraTabPageImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageSubreportConfigurationControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageSubreportConfigurationControl.ScrollableArea)).BeginInit();
            this.xtraTabPageSpectrumCharts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1.ScrollableArea)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControlReportConfiguration
            // 
            this.xtraTabControlReportConfiguration.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageImage,
            this.xtraTabPageSpectrumCharts});
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageSpectrumCharts, 0);
            this.xtraTabControlReportConfiguration.Controls.SetChildIndex(this.xtraTabPageImage, 0);
            // 
            // xtraTabPageReportSettings
            // 
            this.xtraTabPageReportSettings.Controls.Add(this.reportSettingsConfigurationControlRecipe);
            this.xtraTabPageReportSettings.Name = "xtraTabPageReportSettings";
            resources.ApplyResources(this.xtraTabPageReportSettings, "xtraTabPageReportSettings");
            // 
            // reportSettingsConfigurationControlRecipe
            // 
            resources.ApplyResources(this.reportSettingsConfigurationControlRecipe, "reportSettingsConfigurationControlRecipe");
            this.reportSettingsConfigurationControlRecipe.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.reportSettingsConfigurationControlRecipe.Name = "reportSettingsConfigurationControlRecipe";
            // 
            // reportSettingsConfigurationControlRecipe.ScrollableArea
            // 
            this.reportSettingsConfigurationControlRecipe.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.reportSettingsConfigurationControlRecipe.ScrollableArea, "reportSettingsConfigurationControlRecipe.ScrollableArea");
            this.reportSettingsConfigurationControlRecipe.ScrollableArea.Name = "ScrollableArea";

            // 
            // xtraTabPageReportStyle
            // 
            this.xtraTabPageReportStyle.Name = "xtraTabPageReportStyle";
            resources.ApplyResources(this.xtraTabPageReportStyle, "xtraTabPageReportStyle");
            // 
            // reportStyleConfigurationControl
            // 
            resources.ApplyResources(this.reportStyleConfigurationControl, "reportStyleConfigurationControl");
            this.reportStyleConfigurationControl.MinimumScrollSize = new System.Drawing.Size(0, 0);
            this.reportStyleConfigurationControl.Name = "reportStyleConfigurationControl";
            this.reportStyleConfigurationControl.ReportType = Selratia.Domain.Constants.ReportTypeEnum.RecipeReport;
            // 
            // reportStyleConfigurationControl.ScrollableArea
            // 
            this.reportStyleConfigurationControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.reportStyleConfigurationControl.ScrollableArea, "reportStyleConfigurationControl.ScrollableArea");
            this.reportStyleConfigurationControl.ScrollableArea.Name = "ScrollableArea";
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
            // xtraTabPageSpectrumCharts
            // 
            this.xtraTabPageSpectrumCharts.Controls.Add(this.spectrumChartSubreportConfigurationControl1);
            this.xtraTabPageSpectrumCharts.Name = "xtraTabPageSpectrumCharts";
            resources.ApplyResources(this.xtraTabPageSpectrumCharts, "xtraTabPageSpectrumCharts");
            // 
            // spectrumChartSubreportConfigurationControl1
            // 
            resources.ApplyResources(this.spectrumChartSubreportConfigurationControl1, "spectrumChartSubreportConfigurationControl1");
            this.spectrumChartSubreportConfigurationControl1.MinimumScrollSize = new System.Drawing.Size(254, 30);
            this.spectrumChartSubreportConfigurationControl1.Name = "spectrumChartSubreportConfigurationControl1";
            // 
            // spectrumChartSubreportConfigurationControl1.ScrollableArea
            // 
            this.spectrumChartSubreportConfigurationControl1.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.spectrumChartSubreportConfigurationControl1.ScrollableArea, "spectrumChartSubreportConfigurationControl1.ScrollableArea");
            this.spectrumChartSubreportConfigurationControl1.ScrollableArea.Name = "ScrollableArea";
            // 
            // RecipeReportConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RecipeReportConfigurationForm";
            this.Load += new System.EventHandler(this.RecipeReportConfigurationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlReportConfiguration)).EndInit();
            this.xtraTabControlReportConfiguration.ResumeLayout(false);
            this.xtraTabPageReportSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.reportSettingsConfigurationControlRecipe.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportSettingsConfigurationControlRecipe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportStyleConfigurationControl.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportStyleConfigurationControl)).EndInit();
            this.xtraTabPageImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageSubreportConfigurationControl.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageSubreportConfigurationControl)).EndInit();
            this.xtraTabPageSpectrumCharts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1.ScrollableArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectrumChartSubreportConfigurationControl1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
