namespace Selratia.RecipeCalculation.FormulationControls
{
    partial class UnitControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.RecipeCalculation.FormulationControls.UnitControl));
            this.simpleButtonEdit = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonReset = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlUnitSettings = new DevExpress.XtraEditors.PanelControl();
            this.labelUnitPreviewWhite = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelUnitPreviewTotal = new DevExpress.XtraEditors.LabelControl();
            this.labelUnitPreviewColorant = new DevExpress.XtraEditors.LabelControl();
            this.labelUnitPreviewBinder = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlUnitSettings)).BeginInit();
            this.panelControlUnitSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // simpleButtonEdit
            // 
            resources.ApplyResources(this.simpleButtonEdit, "simpleButtonEdit");
            this.simpleButtonEdit.Name = "simpleButtonEdit";
            this.simpleButtonEdit.Click += new System.EventHandler(this.simpleButtonEdit_Click);
            // 
            // simpleButtonReset
            // 
            resources.ApplyResources(this.simpleButtonReset, "simpleButtonReset");
            this.simpleButtonReset.Name = "simpleButtonReset";
            this.simpleButtonReset.Click += new System.EventHandler(this.simpleButtonReset_Click);
            // 
            // panelControlUnitSettings
            // 
            resources.ApplyResources(this.panelControlUnitSettings, "panelControlUnitSettings");
            this.panelControlUnitSettings.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlUnitSettings.Controls.Add(this.labelUnitPreviewWhite);
            this.panelControlUnitSettings.Controls.Add(this.labelControl5);
            this.panelControlUnitSettings.Controls.Add(this.labelControl4);
            this.panelControlUnitSettings.Controls.Add(this.labelControl3);
            this.panelControlUnitSettings.Controls.Add(this.labelControl2);
            this.panelControlUnitSettings.Controls.Add(this.labelUnitPreviewTotal);
            this.panelControlUnitSettings.Controls.Add(this.labelUnitPreviewColorant);
            this.panelControlUnitSettings.Controls.Add(this.labelUnitPreviewBinder);
            this.panelControlUnitSettings.Controls.Add(this.labelControl1);
            this.panelControlUnitSettings.Controls.Add(this.simpleButtonReset);
            this.panelControlUnitSettings.Controls.Add(this.simpleButtonEdit);
            this.panelControlUnitSettings.Name = "panelControlUnitSettings";
            // 
            // labelUnitPreviewWhite
            // 
            resources.ApplyResources(this.labelUnitPreviewWhite, "labelUnitPreviewWhite");
            this.labelUnitPreviewWhite.Name = "labelUnitPreviewWhite";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelUnitPreviewTotal
            // 
            resources.ApplyResources(this.labelUnitPreviewTotal, "labelUnitPreviewTotal");
            this.labelUnitPreviewTotal.Name = "labelUnitPreviewTotal";
            // 
            // labelUnitPreviewColorant
            // 
            resources.ApplyResources(this.labelUnitPreviewColorant, "labelUnitPreviewColorant");
            this.labelUnitPreviewColorant.Name = "labelUnitPreviewColorant";
            // 
            // labelUnitPreviewBinder
            // 
            resources.ApplyResources(this.labelUnitPreviewBinder, "labelUnitPreviewBinder");
            this.labelUnitPreviewBinder.Name = "labelUnitPreviewBinder";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // UnitControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControlUnitSettings);
            this.Name = "UnitControl";
            ((System.ComponentModel.ISupportInitialize)(this.panelControlUnitSettings)).EndInit();
            this.panelControlUnitSettings.ResumeLayout(false);
            this.panelControlUnitSettings.PerformLayout();
            this.ResumeLayout(false);
        }
        private DevExpress.XtraEditors.SimpleButton simpleButtonEdit;
        private DevExpress.XtraEditors.SimpleButton simpleButtonReset;
        private DevExpress.XtraEditors.PanelControl panelControlUnitSettings;
        private DevExpress.XtraEditors.LabelControl labelUnitPreviewBinder;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelUnitPreviewTotal;
        private DevExpress.XtraEditors.LabelControl labelUnitPreviewColorant;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelUnitPreviewWhite;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        #endregion
    }
}
