namespace Selratia.StandardCloud
{
    partial class StandardCloudLimints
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

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardCloudLimints));
            this.groupBoxLimits = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonApply = new DevExpress.XtraEditors.SimpleButton();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.illuminantControl1 = new Selratia.Controls.UI.IlluminantControl();
            this.textBoxBorderline = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.labelK3 = new DevExpress.XtraEditors.LabelControl();
            this.labelK2 = new DevExpress.XtraEditors.LabelControl();
            this.labelK1 = new DevExpress.XtraEditors.LabelControl();
            this.textBoxK3 = new DevExpress.XtraEditors.TextEdit();
            this.textBoxK2 = new DevExpress.XtraEditors.TextEdit();
            this.textBoxK1 = new DevExpress.XtraEditors.TextEdit();
            this.labelColorLimitDeltaE = new DevExpress.XtraEditors.LabelControl();
            this.textBoxColorDeltaE = new DevExpress.XtraEditors.TextEdit();
            this.checkBoxAutoLimits = new System.Windows.Forms.CheckBox();
            this.lookUpEditColorDiff = new DevExpress.XtraEditors.LookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxLimits)).BeginInit();
            this.groupBoxLimits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBorderline.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxK3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxK2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxK1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxColorDeltaE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditColorDiff.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxLimits
            // 
            this.groupBoxLimits.Controls.Add(this.simpleButtonApply);
            this.groupBoxLimits.Controls.Add(this.label2);
            this.groupBoxLimits.Controls.Add(this.illuminantControl1);
            this.groupBoxLimits.Controls.Add(this.textBoxBorderline);
            this.groupBoxLimits.Controls.Add(this.label1);
            this.groupBoxLimits.Controls.Add(this.labelK3);
            this.groupBoxLimits.Controls.Add(this.labelK2);
            this.groupBoxLimits.Controls.Add(this.labelK1);
            this.groupBoxLimits.Controls.Add(this.textBoxK3);
            this.groupBoxLimits.Controls.Add(this.textBoxK2);
            this.groupBoxLimits.Controls.Add(this.textBoxK1);
            this.groupBoxLimits.Controls.Add(this.labelColorLimitDeltaE);
            this.groupBoxLimits.Controls.Add(this.textBoxColorDeltaE);
            this.groupBoxLimits.Controls.Add(this.checkBoxAutoLimits);
            this.groupBoxLimits.Controls.Add(this.lookUpEditColorDiff);
            resources.ApplyResources(this.groupBoxLimits, "groupBoxLimits");
            this.groupBoxLimits.Name = "groupBoxLimits";
            // 
            // simpleButtonApply
            // 
            resources.ApplyResources(this.simpleButtonApply, "simpleButtonApply");
            this.simpleButtonApply.Name = "simpleButtonApply";
            this.simpleButtonApply.Click += new System.EventHandler(this.simpleButtonApply_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // illuminantControl1
            // 
            resources.ApplyResources(this.illuminantControl1, "illuminantControl1");
            this.illuminantControl1.Name = "illuminantControl1";
            this.illuminantControl1.ObserverVisible = true;
            // 
            // textBoxBorderline
            // 
            resources.ApplyResources(this.textBoxBorderline, "textBoxBorderline");
            this.textBoxBorderline.Name = "textBoxBorderline";
            this.textBoxBorderline.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;            
            this.textBoxBorderline.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            //
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelK3
            // 
            resources.ApplyResources(this.labelK3, "labelK3");
            this.labelK3.Name = "labelK3";
            // 
            // labelK2
            // 
            resources.ApplyResources(this.labelK2, "labelK2");
            this.labelK2.Name = "labelK2";
            // 
            // labelK1
            // 
            resources.ApplyResources(this.labelK1, "labelK1");
            this.labelK1.Name = "labelK1";
            // 
            // textBoxK3
            // 
            resources.ApplyResources(this.textBoxK3, "textBoxK3");
            this.textBoxK3.Name = "textBoxK3";
            this.textBoxK3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textBoxK3.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // textBoxK2
            // 
            resources.ApplyResources(this.textBoxK2, "textBoxK2");
            this.textBoxK2.Name = "textBoxK2";
            this.textBoxK2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textBoxK2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // textBoxK1
            // 
            resources.ApplyResources(this.textBoxK1, "textBoxK1");
            this.textBoxK1.Name = "textBoxK1";
            this.textBoxK1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textBoxK1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // labelColorLimitDeltaE
            // 
            resources.ApplyResources(this.labelColorLimitDeltaE, "labelColorLimitDeltaE");
            this.labelColorLimitDeltaE.Name = "labelColorLimitDeltaE";
            // 
            // textBoxColorDeltaE
            // 
            resources.ApplyResources(this.textBoxColorDeltaE, "textBoxColorDeltaE");
            this.textBoxColorDeltaE.Name = "textBoxColorDeltaE";
            this.textBoxColorDeltaE.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textBoxColorDeltaE.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // checkBoxAutoLimits
            // 
            resources.ApplyResources(this.checkBoxAutoLimits, "checkBoxAutoLimits");
            this.checkBoxAutoLimits.Name = "checkBoxAutoLimits";
            this.checkBoxAutoLimits.UseVisualStyleBackColor = true;
            this.checkBoxAutoLimits.CheckedChanged += new System.EventHandler(this.checkBoxAutoLimits_CheckedChanged);
            // 
            // lookUpEditColorDiff
            // 
            resources.ApplyResources(this.lookUpEditColorDiff, "lookUpEditColorDiff");
            this.lookUpEditColorDiff.Name = "lookUpEditColorDiff";
            this.lookUpEditColorDiff.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditColorDiff.Properties.Buttons"))))});
            this.lookUpEditColorDiff.Properties.LookAndFeel.UseWindowsXPTheme = true;
            this.lookUpEditColorDiff.Properties.ShowFooter = false;
            this.lookUpEditColorDiff.Properties.ShowHeader = false;
            this.lookUpEditColorDiff.EditValueChanged += new System.EventHandler(this.lookUpEditColorDiff_EditValueChanged);
            // 
            // StandardCloudLimints
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.groupBoxLimits);
            this.Name = "StandardCloudLimints";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxLimits)).EndInit();
            this.groupBoxLimits.ResumeLayout(false);
            this.groupBoxLimits.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBorderline.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxK3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxK2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxK1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxColorDeltaE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditColorDiff.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupBoxLimits;
        private DevExpress.XtraEditors.LookUpEdit lookUpEditColorDiff;
        private System.Windows.Forms.CheckBox checkBoxAutoLimits;
        private DevExpress.XtraEditors.TextEdit textBoxColorDeltaE;
        private DevExpress.XtraEditors.LabelControl labelColorLimitDeltaE;
        private DevExpress.XtraEditors.LabelControl labelK3;
        private DevExpress.XtraEditors.LabelControl labelK2;
        private DevExpress.XtraEditors.LabelControl labelK1;
        private DevExpress.XtraEditors.TextEdit textBoxK3;
        private DevExpress.XtraEditors.TextEdit textBoxK2;
        private DevExpress.XtraEditors.TextEdit textBoxK1;
        private DevExpress.XtraEditors.TextEdit textBoxBorderline;
        private DevExpress.XtraEditors.LabelControl label1;
        private Selratia.Controls.UI.IlluminantControl illuminantControl1;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.SimpleButton simpleButtonApply;        
    }
}
