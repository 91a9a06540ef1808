/*
 * Shows three print option panels for the standard report, a default one and two user options,
 * each a ReportPrintOptionsControl with its own print settings type. The user panels are hidden
 * when persistence is not initialized, and AcceptData reads all three.
 */
using Selratia.BusinessLayer;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Selratia.Report
{
	/// <summary>
	/// Print options control for the Standard report.
	/// </summary>
	public class StandardReportPrintOptionsControl : Selratia.Controls.UI.ScrollableDockControl
	{
		private System.ComponentModel.IContainer components = null;
		private GroupControl groupControlStandardUser1;
		private ReportPrintOptionsControl standardPrinterSettingsControlUser1;
		private GroupControl groupControlStandardUser2;
		private ReportPrintOptionsControl standardPrinterSettingsControlUser2;
		private GroupControl groupControlStandard;
		private ReportPrintOptionsControl standardPrinterSettingsControl;

		/// <summary>
		/// Constructor.
		/// </summary>
		public StandardReportPrintOptionsControl()
			: base()
		{
			InitializeComponent();

			if (DesignMode)
			{
				return;
			}
			// Without an initialized persistence manager only the default panel remains, and the
			// minimum scroll size drops from the 324 by 491 set in InitializeComponent to zero.
			if (!SelratiaPersistenceManager.IsInitialized)
			{
				MinimumScrollSize = new Size(0, 0);
				groupControlStandardUser1.Visible = false;
				groupControlStandardUser1.Enabled = false;
				groupControlStandardUser2.Visible = false;
				groupControlStandardUser2.Enabled = false;
			}
		} /* StandardReportPrintOptionsControl */

		/// <summary>
		/// Reads the report options from the controls.
		/// </summary>
		public bool AcceptData()
		{
			// The && short-circuits: the first panel returning false ends the call and later
			// panels are not read.
			return standardPrinterSettingsControl.AcceptData()
				&& standardPrinterSettingsControlUser1.AcceptData()
				&& standardPrinterSettingsControlUser2.AcceptData();
		} /* AcceptData */


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		} /* Dispose */

		#region Component Designer generated code

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Report.StandardReportPrintOptionsControl));
            this.groupControlStandardUser1 = new DevExpress.XtraEditors.GroupControl();
            this.standardPrinterSettingsControlUser1 = new Selratia.Report.ReportPrintOptionsControl();
            this.groupControlStandardUser2 = new DevExpress.XtraEditors.GroupControl();
            this.standardPrinterSettingsControlUser2 = new Selratia.Report.ReportPrintOptionsControl();
            this.groupControlStandard = new DevExpress.XtraEditors.GroupControl();
            this.standardPrinterSettingsControl = new Selratia.Report.ReportPrintOptionsControl();
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlStandardUser1)).BeginInit();
            this.groupControlStandardUser1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlStandardUser2)).BeginInit();
            this.groupControlStandardUser2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlStandard)).BeginInit();
            this.groupControlStandard.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // scrollableArea
            // 
            this.scrollableArea.Controls.Add(this.groupControlStandard);
            this.scrollableArea.Controls.Add(this.groupControlStandardUser2);
            this.scrollableArea.Controls.Add(this.groupControlStandardUser1);
            resources.ApplyResources(this.scrollableArea, "scrollableArea");
            // 
            // groupControlStandardUser1
            // 
            resources.ApplyResources(this.groupControlStandardUser1, "groupControlStandardUser1");
            this.groupControlStandardUser1.Controls.Add(this.standardPrinterSettingsControlUser1);
            this.groupControlStandardUser1.Name = "groupControlStandardUser1";
            // 
            // standardPrinterSettingsControlUser1
            // 
            resources.ApplyResources(this.standardPrinterSettingsControlUser1, "standardPrinterSettingsControlUser1");
            this.standardPrinterSettingsControlUser1.DefaultPrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsStandardReport;
            this.standardPrinterSettingsControlUser1.Name = "standardPrinterSettingsControlUser1";
            this.standardPrinterSettingsControlUser1.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsStandardReportOption1;
            // 
            // groupControlStandardUser2
            // 
            resources.ApplyResources(this.groupControlStandardUser2, "groupControlStandardUser2");
            this.groupControlStandardUser2.Controls.Add(this.standardPrinterSettingsControlUser2);
            this.groupControlStandardUser2.Name = "groupControlStandardUser2";
            // 
            // standardPrinterSettingsControlUser2
            // 
            resources.ApplyResources(this.standardPrinterSettingsControlUser2, "standardPrinterSettingsControlUser2");
            this.standardPrinterSettingsControlUser2.DefaultPrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsStandardReport;
            this.standardPrinterSettingsControlUser2.Name = "standardPrinterSettingsControlUser2";
            this.standardPrinterSettingsControlUser2.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsStandardReportOption2;
            // 
            // groupControlStandard
            // 
            resources.ApplyResources(this.groupControlStandard, "groupControlStandard");
            this.groupControlStandard.Controls.Add(this.standardPrinterSettingsControl);
            this.groupControlStandard.Name = "groupControlStandard";
            // 
            // standardPrinterSettingsControl
            // 
            resources.ApplyResources(this.standardPrinterSettingsControl, "standardPrinterSettingsControl");
            this.standardPrinterSettingsControl.DefaultPrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsStandardReport;
            this.standardPrinterSettingsControl.Name = "standardPrinterSettingsControl";
            this.standardPrinterSettingsControl.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsStandardReport;
            // 
            // StandardReportPrintOptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumScrollSize = new System.Drawing.Size(324, 491);
            this.Name = "StandardReportPrintOptionsControl";
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlStandardUser1)).EndInit();
            this.groupControlStandardUser1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlStandardUser2)).EndInit();
            this.groupControlStandardUser2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlStandard)).EndInit();
            this.groupControlStandard.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		} /* InitializeComponent */
		#endregion
	} /* StandardReportPrintOptionsControl */
} /* Colibri.Report */
