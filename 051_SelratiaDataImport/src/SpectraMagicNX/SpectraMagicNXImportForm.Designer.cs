using System;

namespace Selratia.DataImport.SpectraMagicNX
{
    partial class SpectraMagicNXImportForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectraMagicNXImportForm));
            this.labelSourceFile = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditSourceFile = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonCancelImport = new DevExpress.XtraEditors.SimpleButton();
            this.buttonImport = new DevExpress.XtraEditors.SimpleButton();
            this.groupBoxProgress = new DevExpress.XtraEditors.GroupControl();
            this.protocolControl = new Selratia.DataImport.ProtocolControl();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.checkEditImportCustomProperties = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditCreateFolderForEachFile = new DevExpress.XtraEditors.CheckEdit();
            this.buttonEditIllMapping = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.textEditSpecCondPrefix = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditTargetSpectrumConditions = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditSelectQCTemplate = new DevExpress.XtraEditors.ButtonEdit();
            this.radioGroupQCImport1JobPerStd = new DevExpress.XtraEditors.RadioGroup();
            this.labelDestFolderQC = new DevExpress.XtraEditors.LabelControl();
            this.labelDestFolderStd = new DevExpress.XtraEditors.LabelControl();
            this.textEditDestFolderStd = new DevExpress.XtraEditors.TextEdit();
            this.textEditDestFolderQC = new DevExpress.XtraEditors.TextEdit();
            this.checkEditImportQC = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditImportStandards = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxProgress)).BeginInit();
            this.groupBoxProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditImportCustomProperties.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCreateFolderForEachFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditIllMapping.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSpecCondPrefix.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTargetSpectrumConditions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSelectQCTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupQCImport1JobPerStd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDestFolderStd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDestFolderQC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditImportQC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditImportStandards.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelSourceFile
            // 
            resources.ApplyResources(this.labelSourceFile, "labelSourceFile");
            this.labelSourceFile.Name = "labelSourceFile";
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
            // buttonCancelImport
            // 
            resources.ApplyResources(this.buttonCancelImport, "buttonCancelImport");
            this.buttonCancelImport.Name = "buttonCancelImport";
            this.buttonCancelImport.Click += new System.EventHandler(this.buttonCancelImport_Click);
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // groupBoxProgress
            // 
            resources.ApplyResources(this.groupBoxProgress, "groupBoxProgress");
            this.groupBoxProgress.Controls.Add(this.protocolControl);
            this.groupBoxProgress.Name = "groupBoxProgress";
            // 
            // protocolControl
            // 
            resources.ApplyResources(this.protocolControl, "protocolControl");
            this.protocolControl.Name = "protocolControl";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.checkEditImportCustomProperties);
            this.groupBox1.Controls.Add(this.checkEditCreateFolderForEachFile);
            this.groupBox1.Controls.Add(this.buttonEditIllMapping);
            this.groupBox1.Controls.Add(this.labelControl4);
            this.groupBox1.Controls.Add(this.textEditSpecCondPrefix);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Controls.Add(this.buttonEditTargetSpectrumConditions);
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.buttonEditSelectQCTemplate);
            this.groupBox1.Controls.Add(this.radioGroupQCImport1JobPerStd);
            this.groupBox1.Controls.Add(this.labelDestFolderQC);
            this.groupBox1.Controls.Add(this.labelDestFolderStd);
            this.groupBox1.Controls.Add(this.textEditDestFolderStd);
            this.groupBox1.Controls.Add(this.textEditDestFolderQC);
            this.groupBox1.Controls.Add(this.checkEditImportQC);
            this.groupBox1.Controls.Add(this.checkEditImportStandards);
            this.groupBox1.Name = "groupBox1";
            // 
            // checkEditImportCustomProperties
            // 
            resources.ApplyResources(this.checkEditImportCustomProperties, "checkEditImportCustomProperties");
            this.checkEditImportCustomProperties.Name = "checkEditImportCustomProperties";
            this.checkEditImportCustomProperties.Properties.AutoWidth = true;
            this.checkEditImportCustomProperties.Properties.Caption = ((string)(resources.GetObject("checkImportCustomProperties.Properties.Caption")));
            // 
            // checkEditCreateFolderForEachFile
            // 
            resources.ApplyResources(this.checkEditCreateFolderForEachFile, "checkEditCreateFolderForEachFile");
            this.checkEditCreateFolderForEachFile.Name = "checkEditCreateFolderForEachFile";
            this.checkEditCreateFolderForEachFile.Properties.AutoWidth = true;
            this.checkEditCreateFolderForEachFile.Properties.Caption = ((string)(resources.GetObject("checkEditCreateFolderForEachFile.Properties.Caption")));
            // 
            // buttonEditIllMapping
            // 
            resources.ApplyResources(this.buttonEditIllMapping, "buttonEditIllMapping");
            this.buttonEditIllMapping.Name = "buttonEditIllMapping";
            this.buttonEditIllMapping.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditIllMapping.Properties.ReadOnly = true;
            this.buttonEditIllMapping.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditIllMapping_ButtonClick);
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // textEditSpecCondPrefix
            // 
            resources.ApplyResources(this.textEditSpecCondPrefix, "textEditSpecCondPrefix");
            this.textEditSpecCondPrefix.Name = "textEditSpecCondPrefix";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // buttonEditTargetSpectrumConditions
            // 
            resources.ApplyResources(this.buttonEditTargetSpectrumConditions, "buttonEditTargetSpectrumConditions");
            this.buttonEditTargetSpectrumConditions.Name = "buttonEditTargetSpectrumConditions";
            this.buttonEditTargetSpectrumConditions.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditTargetSpectrumConditions.Properties.ReadOnly = true;
            this.buttonEditTargetSpectrumConditions.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditTargetSpectrumConditions_ButtonClick);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // buttonEditSelectQCTemplate
            // 
            resources.ApplyResources(this.buttonEditSelectQCTemplate, "buttonEditSelectQCTemplate");
            this.buttonEditSelectQCTemplate.Name = "buttonEditSelectQCTemplate";
            this.buttonEditSelectQCTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditSelectQCTemplate.Properties.ReadOnly = true;
            this.buttonEditSelectQCTemplate.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditSelectQCTemplate_ButtonClick);
            // 
            // radioGroupQCImport1JobPerStd
            // 
            resources.ApplyResources(this.radioGroupQCImport1JobPerStd, "radioGroupQCImport1JobPerStd");
            this.radioGroupQCImport1JobPerStd.Name = "radioGroupQCImport1JobPerStd";
            this.radioGroupQCImport1JobPerStd.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupQCImport1JobPerStd.Properties.Items"))), ((string)(resources.GetObject("radioGroupQCImport1JobPerStd.Properties.Items1")))),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupQCImport1JobPerStd.Properties.Items2"))), ((string)(resources.GetObject("radioGroupQCImport1JobPerStd.Properties.Items3"))))});
            // 
            // labelDestFolderQC
            // 
            resources.ApplyResources(this.labelDestFolderQC, "labelDestFolderQC");
            this.labelDestFolderQC.Name = "labelDestFolderQC";
            // 
            // labelDestFolderStd
            // 
            resources.ApplyResources(this.labelDestFolderStd, "labelDestFolderStd");
            this.labelDestFolderStd.Name = "labelDestFolderStd";
            // 
            // textEditDestFolderStd
            // 
            resources.ApplyResources(this.textEditDestFolderStd, "textEditDestFolderStd");
            this.textEditDestFolderStd.Name = "textEditDestFolderStd";
            // 
            // textEditDestFolderQC
            // 
            resources.ApplyResources(this.textEditDestFolderQC, "textEditDestFolderQC");
            this.textEditDestFolderQC.Name = "textEditDestFolderQC";
            // 
            // checkEditImportQC
            // 
            resources.ApplyResources(this.checkEditImportQC, "checkEditImportQC");
            this.checkEditImportQC.Name = "checkEditImportQC";
            this.checkEditImportQC.Properties.AutoWidth = true;
            this.checkEditImportQC.Properties.Caption = ((string)(resources.GetObject("checkEditImportQC.Properties.Caption")));
            this.checkEditImportQC.CheckedChanged += new System.EventHandler(this.checkEditImportQC_CheckedChanged);
            // 
            // checkEditImportStandards
            // 
            resources.ApplyResources(this.checkEditImportStandards, "checkEditImportStandards");
            this.checkEditImportStandards.Name = "checkEditImportStandards";
            this.checkEditImportStandards.Properties.AutoWidth = true;
            this.checkEditImportStandards.Properties.Caption = ((string)(resources.GetObject("checkEditImportStandards.Properties.Caption")));
            this.checkEditImportStandards.CheckedChanged += new System.EventHandler(this.checkEditImportStandards_CheckedChanged);
            // 
            // SpectraMagicNXImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancelImport);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxProgress);
            this.Controls.Add(this.labelSourceFile);
            this.Controls.Add(this.buttonEditSourceFile);
            this.Name = "SpectraMagicNXImportForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SpectraMagicNXImportForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxProgress)).EndInit();
            this.groupBoxProgress.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditImportCustomProperties.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCreateFolderForEachFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditIllMapping.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSpecCondPrefix.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTargetSpectrumConditions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSelectQCTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupQCImport1JobPerStd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDestFolderStd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDestFolderQC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditImportQC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditImportStandards.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelSourceFile;
        private DevExpress.XtraEditors.ButtonEdit buttonEditSourceFile;
        private DevExpress.XtraEditors.GroupControl groupBoxProgress;
        private ProtocolControl protocolControl;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit checkEditImportStandards;
        private DevExpress.XtraEditors.CheckEdit checkEditImportQC;
        private DevExpress.XtraEditors.TextEdit textEditDestFolderStd;
        private DevExpress.XtraEditors.TextEdit textEditDestFolderQC;
        private DevExpress.XtraEditors.LabelControl labelDestFolderStd;
        private DevExpress.XtraEditors.LabelControl labelDestFolderQC;
        private DevExpress.XtraEditors.SimpleButton buttonCancelImport;
        private DevExpress.XtraEditors.SimpleButton buttonImport;
        private DevExpress.XtraEditors.RadioGroup radioGroupQCImport1JobPerStd;
        private DevExpress.XtraEditors.ButtonEdit buttonEditSelectQCTemplate;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ButtonEdit buttonEditTargetSpectrumConditions;
        private DevExpress.XtraEditors.TextEdit textEditSpecCondPrefix;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ButtonEdit buttonEditIllMapping;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.CheckEdit checkEditCreateFolderForEachFile;
        private DevExpress.XtraEditors.CheckEdit checkEditImportCustomProperties;
    }
}
