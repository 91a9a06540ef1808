namespace Selratia.QC.QCReport
{
    partial class SampleFilterPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleFilterPanel));
            this.checkBoxExcludeInactive = new System.Windows.Forms.CheckBox();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.textEditSampleName = new DevExpress.XtraEditors.TextEdit();
            this.checkBoxStandards = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSampleName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxExcludeInactive
            // 
            resources.ApplyResources(this.checkBoxExcludeInactive, "checkBoxExcludeInactive");
            this.checkBoxExcludeInactive.Name = "checkBoxExcludeInactive";
            this.checkBoxExcludeInactive.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textEditSampleName
            // 
            resources.ApplyResources(this.textEditSampleName, "textEditSampleName");
            this.textEditSampleName.Name = "textEditSampleName";
            // 
            // checkBoxStandards
            // 
            resources.ApplyResources(this.checkBoxStandards, "checkBoxStandards");
            this.checkBoxStandards.Name = "checkBoxStandards";
            this.checkBoxStandards.UseVisualStyleBackColor = true;
            this.checkBoxStandards.CheckedChanged += new System.EventHandler(this.checkBoxStandards_CheckedChanged);
            // 
            // SampleFilterPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.checkBoxStandards);
            this.Controls.Add(this.textEditSampleName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxExcludeInactive);
            this.Name = "SampleFilterPanel";
            ((System.ComponentModel.ISupportInitialize)(this.textEditSampleName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxExcludeInactive;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.TextEdit textEditSampleName;
        private System.Windows.Forms.CheckBox checkBoxStandards;
    }
}
