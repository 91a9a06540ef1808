namespace Selratia.DataImport.iMatchConverter
{
    partial class iMatchImportForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iMatchImportForm));
            this.txtEditDestinationFolder = new DevExpress.XtraEditors.TextEdit();
            this.btnStartImport = new DevExpress.XtraEditors.SimpleButton();
            this.buttonEditSourceFile = new DevExpress.XtraEditors.ButtonEdit();
            this.progressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelTargetSpectrumCondtion = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditSpectrumCondition = new DevExpress.XtraEditors.ButtonEdit();
            this.groupBoxProgress = new DevExpress.XtraEditors.GroupControl();
            this.protocolControl = new Selratia.DataImport.ProtocolControl();
            this.createJobWithoutSampleCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtEditDestinationFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSpectrumCondition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxProgress)).BeginInit();
            this.groupBoxProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtEditDestinationFolder
            // 
            resources.ApplyResources(this.txtEditDestinationFolder, "txtEditDestinationFolder");
            this.txtEditDestinationFolder.Name = "txtEditDestinationFolder";
            this.txtEditDestinationFolder.EditValueChanged += new System.EventHandler(this.txtEditDestinationFolder_EditValueChanged);
            // 
            // btnStartImport
            // 
            resources.ApplyResources(this.btnStartImport, "btnStartImport");
            this.btnStartImport.Name = "btnStartImport";
            this.btnStartImport.Click += new System.EventHandler(this.btnStartImport_Click);
            // 
            // buttonEditSourceFile
            // 
            resources.ApplyResources(this.buttonEditSourceFile, "buttonEditSourceFile");
            this.buttonEditSourceFile.Name = "buttonEditSourceFile";
            this.buttonEditSourceFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditSourceFile.Properties.ReadOnly = true;
            this.buttonEditSourceFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditSourceFile_ButtonClick);
            // 
            // progressBarControl
            // 
            resources.ApplyResources(this.progressBarControl, "progressBarControl");
            this.progressBarControl.Name = "progressBarControl";
            this.progressBarControl.Properties.ShowTitle = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labelTargetSpectrumCondtion
            // 
            resources.ApplyResources(this.labelTargetSpectrumCondtion, "labelTargetSpectrumCondtion");
            this.labelTargetSpectrumCondtion.Name = "labelTargetSpectrumCondtion";
            // 
            // buttonEditSpectrumCondition
            // 
            resources.ApplyResources(this.buttonEditSpectrumCondition, "buttonEditSpectrumCondition");
            this.buttonEditSpectrumCondition.Name = "buttonEditSpectrumCondition";
            this.buttonEditSpectrumCondition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditSpectrumCondition.Properties.ReadOnly = true;
            this.buttonEditSpectrumCondition.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonEditSpectrumCondition.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditSpectrumCondition_ButtonClick);
            // 
            // groupBoxProgress
            // 
            resources.ApplyResources(this.groupBoxProgress, "groupBoxProgress");
            this.groupBoxProgress.Controls.Add(this.protocolControl);
            this.groupBoxProgress.Controls.Add(this.progressBarControl);
            this.groupBoxProgress.Name = "groupBoxProgress";
            // 
            // protocolControl
            // 
            resources.ApplyResources(this.protocolControl, "protocolControl");
            this.protocolControl.Name = "protocolControl";
            // 
            // createJobWithoutSampleCheckBox
            // 
            resources.ApplyResources(this.createJobWithoutSampleCheckBox, "createJobWithoutSampleCheckBox");
            this.createJobWithoutSampleCheckBox.Name = "createJobWithoutSampleCheckBox";
            this.createJobWithoutSampleCheckBox.UseVisualStyleBackColor = true;
            // 
            // iMatchImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.createJobWithoutSampleCheckBox);
            this.Controls.Add(this.groupBoxProgress);
            this.Controls.Add(this.labelTargetSpectrumCondtion);
            this.Controls.Add(this.buttonEditSpectrumCondition);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.buttonEditSourceFile);
            this.Controls.Add(this.btnStartImport);
            this.Controls.Add(this.txtEditDestinationFolder);
            this.Name = "iMatchImportForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.iMatchImportForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.txtEditDestinationFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSpectrumCondition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxProgress)).EndInit();
            this.groupBoxProgress.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit txtEditDestinationFolder;
        private DevExpress.XtraEditors.SimpleButton btnStartImport;
        private DevExpress.XtraEditors.ButtonEdit buttonEditSourceFile;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl labelTargetSpectrumCondtion;
        private DevExpress.XtraEditors.ButtonEdit buttonEditSpectrumCondition;
        private DevExpress.XtraEditors.GroupControl groupBoxProgress;
        private DataImport.ProtocolControl protocolControl;
        private System.Windows.Forms.CheckBox createJobWithoutSampleCheckBox;
    }
}
