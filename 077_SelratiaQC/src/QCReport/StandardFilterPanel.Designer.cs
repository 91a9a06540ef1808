namespace Selratia.QC.QCReport
{
    partial class StandardFilterPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardFilterPanel));
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.textEditStandardName = new DevExpress.XtraEditors.TextEdit();
            this.textEditStandardId = new DevExpress.XtraEditors.TextEdit();
            this.textEditMasterName = new DevExpress.XtraEditors.TextEdit();
            this.textEditMasterId = new DevExpress.XtraEditors.TextEdit();
            this.textEditBrand = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditStandardName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditStandardId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMasterName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMasterId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBrand.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textEditStandardName
            // 
            resources.ApplyResources(this.textEditStandardName, "textEditStandardName");
            this.textEditStandardName.Name = "textEditStandardName";
            // 
            // textEditStandardId
            // 
            resources.ApplyResources(this.textEditStandardId, "textEditStandardId");
            this.textEditStandardId.Name = "textEditStandardId";
            // 
            // textEditMasterName
            // 
            resources.ApplyResources(this.textEditMasterName, "textEditMasterName");
            this.textEditMasterName.Name = "textEditMasterName";
            // 
            // textEditMasterId
            // 
            resources.ApplyResources(this.textEditMasterId, "textEditMasterId");
            this.textEditMasterId.Name = "textEditMasterId";
            // 
            // textEditBrand
            // 
            resources.ApplyResources(this.textEditBrand, "textEditBrand");
            this.textEditBrand.Name = "textEditBrand";
            // 
            // StandardFilterPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.textEditBrand);
            this.Controls.Add(this.textEditMasterId);
            this.Controls.Add(this.textEditMasterName);
            this.Controls.Add(this.textEditStandardId);
            this.Controls.Add(this.textEditStandardName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "StandardFilterPanel";
            ((System.ComponentModel.ISupportInitialize)(this.textEditStandardName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditStandardId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMasterName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMasterId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBrand.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.TextEdit textEditStandardName;
        private DevExpress.XtraEditors.TextEdit textEditStandardId;
        private DevExpress.XtraEditors.TextEdit textEditMasterName;
        private DevExpress.XtraEditors.TextEdit textEditMasterId;
        private DevExpress.XtraEditors.TextEdit textEditBrand;
    }
}
