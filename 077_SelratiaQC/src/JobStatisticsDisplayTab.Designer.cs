#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

#endregion

namespace Selratia.QC {
	partial class JobStatisticsDisplayTab : XtraUserControl {

		private readonly System.Data.DataTable precisionTable;

		private IContainer components = null;

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobStatisticsDisplayTab));
			this.labelControlStatisticsTabName = new DevExpress.XtraEditors.LabelControl();
			this.textEditStatisticsTabName = new DevExpress.XtraEditors.TextEdit();
			this.gridControlStatistics = new DevExpress.XtraGrid.GridControl();
			this.gridViewStatistics = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.simpleButtonRemoveTab = new DevExpress.XtraEditors.SimpleButton();
			this.checkEditOnScreen = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditOnPrintout = new DevExpress.XtraEditors.CheckEdit();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.textEditStatisticsTabName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlStatistics)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewStatistics)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditOnScreen.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditOnPrintout.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelControlStatisticsTabName
			// 
			resources.ApplyResources(this.labelControlStatisticsTabName, "labelControlStatisticsTabName");
			this.labelControlStatisticsTabName.Name = "labelControlStatisticsTabName";
			// 
			// textEditStatisticsTabName
			// 
			resources.ApplyResources(this.textEditStatisticsTabName, "textEditStatisticsTabName");
			this.textEditStatisticsTabName.Name = "textEditStatisticsTabName";
			this.textEditStatisticsTabName.EditValueChanged += new System.EventHandler(this.textEditStatisticsTabName_EditValueChanged);
			// 
			// gridControlStatistics
			// 
			resources.ApplyResources(this.gridControlStatistics, "gridControlStatistics");
			this.gridControlStatistics.MainView = this.gridViewStatistics;
			this.gridControlStatistics.Name = "gridControlStatistics";
			this.gridControlStatistics.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridViewStatistics});
			// 
			// gridViewStatistics
			// 
			this.gridViewStatistics.GridControl = this.gridControlStatistics;
			this.gridViewStatistics.Name = "gridViewStatistics";
			this.gridViewStatistics.OptionsView.ShowGroupPanel = false;
			// 
			// simpleButtonRemoveTab
			// 
			resources.ApplyResources(this.simpleButtonRemoveTab, "simpleButtonRemoveTab");
			this.simpleButtonRemoveTab.Name = "simpleButtonRemoveTab";
			this.simpleButtonRemoveTab.Click += new System.EventHandler(this.simpleButtonRemoveTab_Click);
			// 
			// checkEditOnScreen
			// 
			this.checkEditOnScreen.AutoSizeInLayoutControl = true;
			resources.ApplyResources(this.checkEditOnScreen, "checkEditOnScreen");
			this.checkEditOnScreen.Name = "checkEditOnScreen";
			this.checkEditOnScreen.Properties.AutoWidth = true;
			this.checkEditOnScreen.Properties.Caption = resources.GetString("checkEditOnScreen.Properties.Caption");
			// 
			// checkEditOnPrintout
			// 
			this.checkEditOnPrintout.AutoSizeInLayoutControl = true;
			resources.ApplyResources(this.checkEditOnPrintout, "checkEditOnPrintout");
			this.checkEditOnPrintout.Name = "checkEditOnPrintout";
			this.checkEditOnPrintout.Properties.AutoWidth = true;
			this.checkEditOnPrintout.Properties.Caption = resources.GetString("checkEditOnPrintout.Properties.Caption");
			// 
			// panelControl1
			// 
			resources.ApplyResources(this.panelControl1, "panelControl1");
			this.panelControl1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControl1.Appearance.BackColor")));
			this.panelControl1.Appearance.Options.UseBackColor = true;
			this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl1.Controls.Add(this.checkEditOnScreen);
			this.panelControl1.Controls.Add(this.checkEditOnPrintout);
			this.panelControl1.Name = "panelControl1";
			// 
			// JobStatisticsDisplayTab
			// 
			this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("JobStatisticsDisplayTab.Appearance.BackColor")));
			this.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelControl1);
			this.Controls.Add(this.simpleButtonRemoveTab);
			this.Controls.Add(this.labelControlStatisticsTabName);
			this.Controls.Add(this.textEditStatisticsTabName);
			this.Controls.Add(this.gridControlStatistics);
			this.Name = "JobStatisticsDisplayTab";
			((System.ComponentModel.ISupportInitialize)(this.textEditStatisticsTabName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlStatistics)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewStatistics)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditOnScreen.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditOnPrintout.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private DevExpress.XtraEditors.LabelControl labelControlStatisticsTabName;
		private DevExpress.XtraEditors.TextEdit textEditStatisticsTabName;
		private DevExpress.XtraGrid.GridControl gridControlStatistics;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewStatistics;
		private DevExpress.XtraEditors.SimpleButton simpleButtonRemoveTab;
		private DevExpress.XtraEditors.CheckEdit checkEditOnScreen;
		private DevExpress.XtraEditors.CheckEdit checkEditOnPrintout;
		private DevExpress.XtraEditors.PanelControl panelControl1;

	}
}
