#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

#endregion

namespace Selratia.QC {
	partial class LimitsControl:DevExpress.XtraEditors.XtraUserControl {
      private IContainer components;
      private DevExpress.XtraEditors.CheckEdit jobBeforeStandardLimitsCheckEdit;
      private Selratia.EditSample.StandardLimitsControl standardLimitsControl1;

     



		private void InitializeComponent()
		{
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LimitsControl));
         this.standardLimitsControl1 = new Selratia.EditSample.StandardLimitsControl();
         this.jobBeforeStandardLimitsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
         ((System.ComponentModel.ISupportInitialize)(this.jobBeforeStandardLimitsCheckEdit.Properties)).BeginInit();
         this.SuspendLayout();
         // 
         // standardLimitsControl1
         // 
         resources.ApplyResources(this.standardLimitsControl1, "standardLimitsControl1");
         this.standardLimitsControl1.Name = "standardLimitsControl1";
         this.standardLimitsControl1.ReadOnly = false;
         this.standardLimitsControl1.StandardData = null;
         // 
         // jobBeforeStandardLimitsCheckEdit
         // 
         resources.ApplyResources(this.jobBeforeStandardLimitsCheckEdit, "jobBeforeStandardLimitsCheckEdit");
         this.jobBeforeStandardLimitsCheckEdit.Name = "jobBeforeStandardLimitsCheckEdit";
         this.jobBeforeStandardLimitsCheckEdit.Properties.AutoWidth = true;
         this.jobBeforeStandardLimitsCheckEdit.Properties.Caption = resources.GetString("jobBeforeStandardLimitsCheckEdit.Properties.Caption");
         this.jobBeforeStandardLimitsCheckEdit.CheckedChanged += new System.EventHandler(this.jobBeforeStandardLimitsCheckEdit_CheckedChanged);
         // 
         // LimitsControl
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
         this.Controls.Add(this.jobBeforeStandardLimitsCheckEdit);
         this.Controls.Add(this.standardLimitsControl1);
         this.Name = "LimitsControl";
         resources.ApplyResources(this, "$this");
         ((System.ComponentModel.ISupportInitialize)(this.jobBeforeStandardLimitsCheckEdit.Properties)).EndInit();
         this.ResumeLayout(false);

		}

	}
}
