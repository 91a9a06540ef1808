namespace Selratia.QC
{
    partial class CIELab3D
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CIELab3D));
            this.checkEditExpand = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlViewSettings = new DevExpress.XtraEditors.PanelControl();
            this.checkEditLightMoves = new DevExpress.XtraEditors.CheckEdit();
            this.checkStretchLAxis = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlLch = new DevExpress.XtraEditors.PanelControl();
            this.checkEditShowCylinder = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowCH = new DevExpress.XtraEditors.CheckEdit();
            this.trackBarControl1 = new DevExpress.XtraEditors.TrackBarControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditShowAxis = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowMesh = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowWireframe = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlLab = new DevExpress.XtraEditors.PanelControl();
            this.checkEditShowLB = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowLA = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowAB = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUseLCH = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditDelta = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUseSpheres = new DevExpress.XtraEditors.CheckEdit();
            this.CIELab3DControl1 = new Selratia.Mosaic.CIELab3D.CieLab3DControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlViewSettings)).BeginInit();
            this.panelControlViewSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLightMoves.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkStretchLAxis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLch)).BeginInit();
            this.panelControlLch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowCylinder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowCH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowAxis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowMesh.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowWireframe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLab)).BeginInit();
            this.panelControlLab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLA.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowAB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseLCH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDelta.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseSpheres.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkEditExpand
            // 
            resources.ApplyResources(this.checkEditExpand, "checkEditExpand");
            this.checkEditExpand.Name = "checkEditExpand";
            this.checkEditExpand.Properties.Caption = resources.GetString("checkEditExpand.Properties.Caption");
            this.checkEditExpand.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.checkEditExpand.CheckedChanged += new System.EventHandler(this.checkEditExpand_CheckedChanged);
            // 
            // panelControlViewSettings
            // 
            resources.ApplyResources(this.panelControlViewSettings, "panelControlViewSettings");
            this.panelControlViewSettings.Controls.Add(this.checkEditLightMoves);
            this.panelControlViewSettings.Controls.Add(this.checkStretchLAxis);
            this.panelControlViewSettings.Controls.Add(this.panelControlLch);
            this.panelControlViewSettings.Controls.Add(this.trackBarControl1);
            this.panelControlViewSettings.Controls.Add(this.labelControl1);
            this.panelControlViewSettings.Controls.Add(this.checkEditShowAxis);
            this.panelControlViewSettings.Controls.Add(this.checkEditShowMesh);
            this.panelControlViewSettings.Controls.Add(this.checkEditShowWireframe);
            this.panelControlViewSettings.Controls.Add(this.panelControlLab);
            this.panelControlViewSettings.Controls.Add(this.checkEditUseLCH);
            this.panelControlViewSettings.Controls.Add(this.checkEditAbsolute);
            this.panelControlViewSettings.Controls.Add(this.checkEditDelta);
            this.panelControlViewSettings.Controls.Add(this.checkEditUseSpheres);
            this.panelControlViewSettings.Name = "panelControlViewSettings";
            // 
            // checkEditLightMoves
            // 
            resources.ApplyResources(this.checkEditLightMoves, "checkEditLightMoves");
            this.checkEditLightMoves.Name = "checkEditLightMoves";
            this.checkEditLightMoves.Properties.Caption = resources.GetString("checkEditLightMoves.Properties.Caption");
            this.checkEditLightMoves.CheckedChanged += new System.EventHandler(this.checkEditLightMoves_CheckedChanged);
            // 
            // checkStretchLAxis
            // 
            resources.ApplyResources(this.checkStretchLAxis, "checkStretchLAxis");
            this.checkStretchLAxis.Name = "checkStretchLAxis";
            this.checkStretchLAxis.Properties.Caption = resources.GetString("checkStretchLAxis.Properties.Caption");
            this.checkStretchLAxis.CheckedChanged += new System.EventHandler(this.checkStretchLight_CheckedChanged);
            // 
            // panelControlLch
            // 
            resources.ApplyResources(this.panelControlLch, "panelControlLch");
            this.panelControlLch.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlLch.Controls.Add(this.checkEditShowCylinder);
            this.panelControlLch.Controls.Add(this.checkEditShowCH);
            this.panelControlLch.Name = "panelControlLch";
            // 
            // checkEditShowCylinder
            // 
            resources.ApplyResources(this.checkEditShowCylinder, "checkEditShowCylinder");
            this.checkEditShowCylinder.Name = "checkEditShowCylinder";
            this.checkEditShowCylinder.Properties.Caption = resources.GetString("checkEditShowCylinder.Properties.Caption");
            this.checkEditShowCylinder.CheckedChanged += new System.EventHandler(this.checkEditShowCylinder_CheckedChanged);
            // 
            // checkEditShowCH
            // 
            resources.ApplyResources(this.checkEditShowCH, "checkEditShowCH");
            this.checkEditShowCH.Name = "checkEditShowCH";
            this.checkEditShowCH.Properties.Caption = resources.GetString("checkEditShowCH.Properties.Caption");
            this.checkEditShowCH.CheckedChanged += new System.EventHandler(this.checkEditShowCH_CheckedChanged);
            // 
            // trackBarControl1
            // 
            resources.ApplyResources(this.trackBarControl1, "trackBarControl1");
            this.trackBarControl1.Name = "trackBarControl1";
            this.trackBarControl1.EditValueChanged += new System.EventHandler(this.trackBarControl1_EditValueChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // checkEditShowAxis
            // 
            resources.ApplyResources(this.checkEditShowAxis, "checkEditShowAxis");
            this.checkEditShowAxis.Name = "checkEditShowAxis";
            this.checkEditShowAxis.Properties.Caption = resources.GetString("checkEditShowAxis.Properties.Caption");
            this.checkEditShowAxis.CheckedChanged += new System.EventHandler(this.checkEditShowAxis_CheckedChanged);
            // 
            // checkEditShowMesh
            // 
            resources.ApplyResources(this.checkEditShowMesh, "checkEditShowMesh");
            this.checkEditShowMesh.Name = "checkEditShowMesh";
            this.checkEditShowMesh.Properties.Caption = resources.GetString("checkEditShowMesh.Properties.Caption");
            this.checkEditShowMesh.CheckedChanged += new System.EventHandler(this.checkEditShowMesh_CheckedChanged);
            // 
            // checkEditShowWireframe
            // 
            resources.ApplyResources(this.checkEditShowWireframe, "checkEditShowWireframe");
            this.checkEditShowWireframe.Name = "checkEditShowWireframe";
            this.checkEditShowWireframe.Properties.Caption = resources.GetString("checkEditShowWireframe.Properties.Caption");
            this.checkEditShowWireframe.CheckedChanged += new System.EventHandler(this.checkEditShowWireframe_CheckedChanged);
            // 
            // panelControlLab
            // 
            resources.ApplyResources(this.panelControlLab, "panelControlLab");
            this.panelControlLab.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlLab.Controls.Add(this.checkEditShowLB);
            this.panelControlLab.Controls.Add(this.checkEditShowLA);
            this.panelControlLab.Controls.Add(this.checkEditShowAB);
            this.panelControlLab.Name = "panelControlLab";
            // 
            // checkEditShowLB
            // 
            resources.ApplyResources(this.checkEditShowLB, "checkEditShowLB");
            this.checkEditShowLB.Name = "checkEditShowLB";
            this.checkEditShowLB.Properties.Caption = resources.GetString("checkEditShowLB.Properties.Caption");
            this.checkEditShowLB.CheckedChanged += new System.EventHandler(this.checkEditShowLB_CheckedChanged);
            // 
            // checkEditShowLA
            // 
            resources.ApplyResources(this.checkEditShowLA, "checkEditShowLA");
            this.checkEditShowLA.Name = "checkEditShowLA";
            this.checkEditShowLA.Properties.Caption = resources.GetString("checkEditShowLA.Properties.Caption");
            this.checkEditShowLA.CheckedChanged += new System.EventHandler(this.checkEditShowLA_CheckedChanged);
            // 
            // checkEditShowAB
            // 
            resources.ApplyResources(this.checkEditShowAB, "checkEditShowAB");
            this.checkEditShowAB.Name = "checkEditShowAB";
            this.checkEditShowAB.Properties.Caption = resources.GetString("checkEditShowAB.Properties.Caption");
            this.checkEditShowAB.CheckedChanged += new System.EventHandler(this.checkEditShowAB_CheckedChanged);
            // 
            // checkEditUseLCH
            // 
            resources.ApplyResources(this.checkEditUseLCH, "checkEditUseLCH");
            this.checkEditUseLCH.Name = "checkEditUseLCH";
            this.checkEditUseLCH.Properties.Caption = resources.GetString("checkEditUseLCH.Properties.Caption");
            this.checkEditUseLCH.CheckedChanged += new System.EventHandler(this.checkEditUseLCH_CheckedChanged);
            // 
            // checkEditAbsolute
            // 
            resources.ApplyResources(this.checkEditAbsolute, "checkEditAbsolute");
            this.checkEditAbsolute.Name = "checkEditAbsolute";
            this.checkEditAbsolute.Properties.Caption = resources.GetString("checkEditAbsolute.Properties.Caption");
            this.checkEditAbsolute.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.checkEditAbsolute.Properties.RadioGroupIndex = 1;
            this.checkEditAbsolute.TabStop = false;
            this.checkEditAbsolute.CheckedChanged += new System.EventHandler(this.checkEditAbsolute_CheckedChanged);
            // 
            // checkEditDelta
            // 
            resources.ApplyResources(this.checkEditDelta, "checkEditDelta");
            this.checkEditDelta.Name = "checkEditDelta";
            this.checkEditDelta.Properties.Caption = resources.GetString("checkEditDelta.Properties.Caption");
            this.checkEditDelta.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.checkEditDelta.Properties.RadioGroupIndex = 1;
            // 
            // checkEditUseSpheres
            // 
            resources.ApplyResources(this.checkEditUseSpheres, "checkEditUseSpheres");
            this.checkEditUseSpheres.Name = "checkEditUseSpheres";
            this.checkEditUseSpheres.Properties.Caption = resources.GetString("checkEditUseSpheres.Properties.Caption");
            this.checkEditUseSpheres.CheckedChanged += new System.EventHandler(this.checkEditUseSpheres_CheckedChanged);
            // 
            // CIELab3DControl1
            // 
            resources.ApplyResources(this.CIELab3DControl1, "CIELab3DControl1");
            this.CIELab3DControl1.BackColor = System.Drawing.Color.Black;
            this.CIELab3DControl1.Name = "CIELab3DControl1";
            this.CIELab3DControl1.Load += new System.EventHandler(this.CIELab3DControl1_Load);
            // 
            // CIELab3D
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControlViewSettings);
            this.Controls.Add(this.checkEditExpand);
            this.Controls.Add(this.CIELab3DControl1);
            this.Name = "CIELab3D";
            this.Controls.SetChildIndex(this.CIELab3DControl1, 0);
            this.Controls.SetChildIndex(this.checkEditExpand, 0);
            this.Controls.SetChildIndex(this.panelControlViewSettings, 0);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlViewSettings)).EndInit();
            this.panelControlViewSettings.ResumeLayout(false);
            this.panelControlViewSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLightMoves.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkStretchLAxis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLch)).EndInit();
            this.panelControlLch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowCylinder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowCH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowAxis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowMesh.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowWireframe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLab)).EndInit();
            this.panelControlLab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLA.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowAB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseLCH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDelta.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseSpheres.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Selratia.Mosaic.CIELab3D.CieLab3DControl CIELab3DControl1;
        private DevExpress.XtraEditors.CheckEdit checkEditExpand;
        private DevExpress.XtraEditors.PanelControl panelControlViewSettings;
        private DevExpress.XtraEditors.CheckEdit checkEditUseSpheres;
        private DevExpress.XtraEditors.CheckEdit checkEditAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditDelta;
        private DevExpress.XtraEditors.CheckEdit checkEditUseLCH;
        private DevExpress.XtraEditors.PanelControl panelControlLab;
        private DevExpress.XtraEditors.CheckEdit checkEditShowLB;
        private DevExpress.XtraEditors.CheckEdit checkEditShowLA;
        private DevExpress.XtraEditors.CheckEdit checkEditShowAB;
        private DevExpress.XtraEditors.PanelControl panelControlLch;
        private DevExpress.XtraEditors.CheckEdit checkEditShowCylinder;
        private DevExpress.XtraEditors.CheckEdit checkEditShowCH;
        private DevExpress.XtraEditors.CheckEdit checkEditShowMesh;
        private DevExpress.XtraEditors.CheckEdit checkEditShowWireframe;
        private DevExpress.XtraEditors.CheckEdit checkEditShowAxis;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit checkStretchLAxis;
        private DevExpress.XtraEditors.CheckEdit checkEditLightMoves;
    }
}
