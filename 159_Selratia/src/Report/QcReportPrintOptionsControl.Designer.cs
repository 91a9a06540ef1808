namespace Selratia.Report
{
    partial class QcReportPrintOptionsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl groupControlQcUser1;
        private ReportPrintOptionsControl qcPrinterSettingsControlUser1;
        private DevExpress.XtraEditors.GroupControl groupControlQcUser2;
        private ReportPrintOptionsControl qcPrinterSettingsControlUser2;
        private DevExpress.XtraEditors.GroupControl groupControlQc;
        private ReportPrintOptionsControl qcPrinterSettingsControl;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QcReportPrintOptionsControl));
            this.groupControlQcUser1 = new DevExpress.XtraEditors.GroupControl();
            this.groupControlQcUser2 = new DevExpress.XtraEditors.GroupControl();
            this.groupControlQc = new DevExpress.XtraEditors.GroupControl();
            this.qcPrinterSettingsControlUser1 = new Selratia.Report.ReportPrintOptionsControl();
            this.qcPrinterSettingsControlUser2 = new Selratia.Report.ReportPrintOptionsControl();
            this.qcPrinterSettingsControl = new Selratia.Report.ReportPrintOptionsControl();
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlQcUser1)).BeginInit();
            this.groupControlQcUser1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlQcUser2)).BeginInit();
            this.groupControlQcUser2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlQc)).BeginInit();
            this.groupControlQc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // scrollableArea
            // 
            this.scrollableArea.Controls.Add(this.groupControlQc);
            this.scrollableArea.Controls.Add(this.groupControlQcUser2);
            this.scrollableArea.Controls.Add(this.groupControlQcUser1);
            resources.ApplyResources(this.scrollableArea, "scrollableArea");
            // 
            // groupControlQcUser1
            // 
            resources.ApplyResources(this.groupControlQcUser1, "groupControlQcUser1");
            this.groupControlQcUser1.Controls.Add(this.qcPrinterSettingsControlUser1);
            this.groupControlQcUser1.Name = "groupControlQcUser1";
            // 
            // groupControlQcUser2
            // 
            resources.ApplyResources(this.groupControlQcUser2, "groupControlQcUser2");
            this.groupControlQcUser2.Controls.Add(this.qcPrinterSettingsControlUser2);
            this.groupControlQcUser2.Name = "groupControlQcUser2";
            // 
            // groupControlQc
            // 
            resources.ApplyResources(this.groupControlQc, "groupControlQc");
            this.groupControlQc.Controls.Add(this.qcPrinterSettingsControl);
            this.groupControlQc.Name = "groupControlQc";
            // 
            // qcPrinterSettingsControlUser1
            // 
            resources.ApplyResources(this.qcPrinterSettingsControlUser1, "qcPrinterSettingsControlUser1");
            this.qcPrinterSettingsControlUser1.DefaultPrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsQc;
            this.qcPrinterSettingsControlUser1.Name = "qcPrinterSettingsControlUser1";
            this.qcPrinterSettingsControlUser1.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsQcReportOption1;
            // 
            // qcPrinterSettingsControlUser2
            // 
            resources.ApplyResources(this.qcPrinterSettingsControlUser2, "qcPrinterSettingsControlUser2");
            this.qcPrinterSettingsControlUser2.DefaultPrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsQc;
            this.qcPrinterSettingsControlUser2.Name = "qcPrinterSettingsControlUser2";
            this.qcPrinterSettingsControlUser2.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsQcReportOption2;
            // 
            // qcPrinterSettingsControl
            // 
            resources.ApplyResources(this.qcPrinterSettingsControl, "qcPrinterSettingsControl");
            this.qcPrinterSettingsControl.DefaultPrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsQc;
            this.qcPrinterSettingsControl.Name = "qcPrinterSettingsControl";
            this.qcPrinterSettingsControl.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsQc;
            // 
            // QcReportPrintOptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumScrollSize = new System.Drawing.Size(324, 491);
            this.Name = "QcReportPrintOptionsControl";
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlQcUser1)).EndInit();
            this.groupControlQcUser1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlQcUser2)).EndInit();
            this.groupControlQcUser2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlQc)).EndInit();
            this.groupControlQc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
