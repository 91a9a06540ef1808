namespace Selratia.ImportExportUI
{
    using System;
    using Selratia.Localization.Abstractions;

    partial class LargoRecipeImportForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Selratia.DataImport.ProtocolControl protocolControl;
        private DevExpress.XtraEditors.SimpleButton buttonImportRecipes;
        private DevExpress.XtraEditors.PanelControl panel;
        private DevExpress.XtraEditors.LabelControl labelRecipeFolder;
        private System.Windows.Forms.TextBox textBoxRecipeFolder;
        private DevExpress.XtraEditors.ButtonEdit buttonEditSourceFile;
        private DevExpress.XtraEditors.LabelControl labelAccuShadeDB;
        private DevExpress.XtraEditors.LabelControl labelImportTemplate;
        private DevExpress.XtraEditors.ButtonEdit buttonEditImportTemplate;
        private DevExpress.XtraEditors.SimpleButton buttonCancelImport;
        private DevExpress.XtraEditors.GroupControl groupBoxProgress;
        private DevExpress.XtraEditors.CheckEdit checkEditWeight;
        private DevExpress.XtraEditors.LabelControl labelControlVolumeWeight;
        private DevExpress.XtraEditors.CheckEdit checkEditVolume;
        private DevExpress.XtraEditors.ButtonEdit buttonEditMappingTable;
        private DevExpress.XtraEditors.LabelControl labelMappingTable;
        private DevExpress.XtraEditors.CheckEdit checkEditUpdate;
        private DevExpress.XtraEditors.CheckEdit checkEditImport;
        private DevExpress.XtraEditors.LabelControl labelMode;
        private DevExpress.XtraEditors.LabelControl colorantSetCustomPropertyLabel;
        private DevExpress.XtraEditors.LabelControl customerCustomPropertyLabel;
        private DevExpress.XtraEditors.ComboBoxEdit customerCustomPropertyComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit colorantSetCustomPropertyComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl numberCustomPropertyLabel;
        private DevExpress.XtraEditors.ComboBoxEdit numberCustomPropertyComboBoxEdit;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                importWorker.ImportProgress -= onImportProgress;
                importWorker.CancelAsync();
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LargoRecipeImportForm));
            this.buttonImportRecipes = new DevExpress.XtraEditors.SimpleButton();
            this.panel = new DevExpress.XtraEditors.PanelControl();
            this.numberCustomPropertyComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.numberCustomPropertyLabel = new DevExpress.XtraEditors.LabelControl();
            this.colorantSetCustomPropertyComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.customerCustomPropertyComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.colorantSetCustomPropertyLabel = new DevExpress.XtraEditors.LabelControl();
            this.customerCustomPropertyLabel = new DevExpress.XtraEditors.LabelControl();
            this.checkEditUpdate = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditImport = new DevExpress.XtraEditors.CheckEdit();
            this.labelMode = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditMappingTable = new DevExpress.XtraEditors.ButtonEdit();
            this.labelMappingTable = new DevExpress.XtraEditors.LabelControl();
            this.checkEditVolume = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditWeight = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlVolumeWeight = new DevExpress.XtraEditors.LabelControl();
            this.buttonCancelImport = new DevExpress.XtraEditors.SimpleButton();
            this.labelImportTemplate = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditImportTemplate = new DevExpress.XtraEditors.ButtonEdit();
            this.labelAccuShadeDB = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditSourceFile = new DevExpress.XtraEditors.ButtonEdit();
            this.textBoxRecipeFolder = new System.Windows.Forms.TextBox();
            this.labelRecipeFolder = new DevExpress.XtraEditors.LabelControl();
            this.groupBoxProgress = new DevExpress.XtraEditors.GroupControl();
            this.protocolControl = new Selratia.DataImport.ProtocolControl();
            ((System.ComponentModel.ISupportInitialize)(this.panel)).BeginInit();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberCustomPropertyComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorantSetCustomPropertyComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customerCustomPropertyComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUpdate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditImport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditMappingTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditVolume.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditWeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxProgress)).BeginInit();
            this.groupBoxProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonImportRecipes
            // 
            resources.ApplyResources(this.buttonImportRecipes, "buttonImportRecipes");
            this.buttonImportRecipes.Name = "buttonImportRecipes";
            this.buttonImportRecipes.Click += new System.EventHandler(this.buttonImportRecipes_Click);
            // 
            // panel
            // 
            this.panel.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.panel.Appearance.Options.UseBackColor = true;
            this.panel.Controls.Add(this.numberCustomPropertyComboBoxEdit);
            this.panel.Controls.Add(this.numberCustomPropertyLabel);
            this.panel.Controls.Add(this.colorantSetCustomPropertyComboBoxEdit);
            this.panel.Controls.Add(this.customerCustomPropertyComboBoxEdit);
            this.panel.Controls.Add(this.colorantSetCustomPropertyLabel);
            this.panel.Controls.Add(this.customerCustomPropertyLabel);
            this.panel.Controls.Add(this.checkEditUpdate);
            this.panel.Controls.Add(this.checkEditImport);
            this.panel.Controls.Add(this.labelMode);
            this.panel.Controls.Add(this.buttonEditMappingTable);
            this.panel.Controls.Add(this.labelMappingTable);
            this.panel.Controls.Add(this.checkEditVolume);
            this.panel.Controls.Add(this.checkEditWeight);
            this.panel.Controls.Add(this.labelControlVolumeWeight);
            this.panel.Controls.Add(this.buttonCancelImport);
            this.panel.Controls.Add(this.labelImportTemplate);
            this.panel.Controls.Add(this.buttonEditImportTemplate);
            this.panel.Controls.Add(this.labelAccuShadeDB);
            this.panel.Controls.Add(this.buttonEditSourceFile);
            this.panel.Controls.Add(this.textBoxRecipeFolder);
            this.panel.Controls.Add(this.buttonImportRecipes);
            this.panel.Controls.Add(this.labelRecipeFolder);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // numberCustomPropertyComboBoxEdit
            // 
            resources.ApplyResources(this.numberCustomPropertyComboBoxEdit, "numberCustomPropertyComboBoxEdit");
            this.numberCustomPropertyComboBoxEdit.Name = "numberCustomPropertyComboBoxEdit";
            this.numberCustomPropertyComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // numberCustomPropertyLabel
            // 
            resources.ApplyResources(this.numberCustomPropertyLabel, "numberCustomPropertyLabel");
            this.numberCustomPropertyLabel.Name = "numberCustomPropertyLabel";
            // 
            // colorantSetCustomPropertyComboBoxEdit
            // 
            resources.ApplyResources(this.colorantSetCustomPropertyComboBoxEdit, "colorantSetCustomPropertyComboBoxEdit");
            this.colorantSetCustomPropertyComboBoxEdit.Name = "colorantSetCustomPropertyComboBoxEdit";
            this.colorantSetCustomPropertyComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // customerCustomPropertyComboBoxEdit
            // 
            resources.ApplyResources(this.customerCustomPropertyComboBoxEdit, "customerCustomPropertyComboBoxEdit");
            this.customerCustomPropertyComboBoxEdit.Name = "customerCustomPropertyComboBoxEdit";
            this.customerCustomPropertyComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // colorantSetCustomPropertyLabel
            // 
            resources.ApplyResources(this.colorantSetCustomPropertyLabel, "colorantSetCustomPropertyLabel");
            this.colorantSetCustomPropertyLabel.Name = "colorantSetCustomPropertyLabel";
            // 
            // customerCustomPropertyLabel
            // 
            resources.ApplyResources(this.customerCustomPropertyLabel, "customerCustomPropertyLabel");
            this.customerCustomPropertyLabel.Name = "customerCustomPropertyLabel";
            // 
            // checkEditUpdate
            // 
            resources.ApplyResources(this.checkEditUpdate, "checkEditUpdate");
            this.checkEditUpdate.Name = "checkEditUpdate";
            this.checkEditUpdate.Properties.Caption = resources.GetString("checkEditUpdate.Properties.Caption");
            this.checkEditUpdate.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style8) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Default)));
            this.checkEditUpdate.CheckedChanged += new System.EventHandler(this.checkEditUpdate_CheckedChanged);
            // 
            // checkEditImport
            // 
            resources.ApplyResources(this.checkEditImport, "checkEditImport");
            this.checkEditImport.Name = "checkEditImport";
            this.checkEditImport.Properties.Caption = resources.GetString("checkEditImport.Properties.Caption");
            this.checkEditImport.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style8) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Default)));
            this.checkEditImport.CheckedChanged += new System.EventHandler(this.checkEditImport_CheckedChanged);
            // 
            // labelMode
            // 
            resources.ApplyResources(this.labelMode, "labelMode");
            this.labelMode.Name = "labelMode";
            // 
            // buttonEditMappingTable
            // 
            resources.ApplyResources(this.buttonEditMappingTable, "buttonEditMappingTable");
            this.buttonEditMappingTable.Name = "buttonEditMappingTable";
            this.buttonEditMappingTable.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.buttonEditMappingTable.Properties.Appearance.Options.UseBackColor = true;
            this.buttonEditMappingTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditMappingTable.Properties.ReadOnly = true;
            this.buttonEditMappingTable.Click += new System.EventHandler(this.buttonEditMappingTable_Click);
            // 
            // labelMappingTable
            // 
            resources.ApplyResources(this.labelMappingTable, "labelMappingTable");
            this.labelMappingTable.Name = "labelMappingTable";
            // 
            // checkEditVolume
            // 
            resources.ApplyResources(this.checkEditVolume, "checkEditVolume");
            this.checkEditVolume.Name = "checkEditVolume";
            this.checkEditVolume.Properties.Caption = resources.GetString("checkEditVolume.Properties.Caption");
            this.checkEditVolume.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style8) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Default)));
            this.checkEditVolume.CheckedChanged += new System.EventHandler(this.checkEditVolume_CheckedChanged);
            // 
            // checkEditWeight
            // 
            resources.ApplyResources(this.checkEditWeight, "checkEditWeight");
            this.checkEditWeight.Name = "checkEditWeight";
            this.checkEditWeight.Properties.Caption = resources.GetString("checkEditWeight.Properties.Caption");
            this.checkEditWeight.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style8) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Default)));
            this.checkEditWeight.CheckedChanged += new System.EventHandler(this.checkEditWeight_CheckedChanged);
            // 
            // labelControlVolumeWeight
            // 
            resources.ApplyResources(this.labelControlVolumeWeight, "labelControlVolumeWeight");
            this.labelControlVolumeWeight.Name = "labelControlVolumeWeight";
            // 
            // buttonCancelImport
            // 
            resources.ApplyResources(this.buttonCancelImport, "buttonCancelImport");
            this.buttonCancelImport.Name = "buttonCancelImport";
            this.buttonCancelImport.Click += new System.EventHandler(this.buttonCancelImport_Click);
            // 
            // labelImportTemplate
            // 
            resources.ApplyResources(this.labelImportTemplate, "labelImportTemplate");
            this.labelImportTemplate.Name = "labelImportTemplate";
            // 
            // buttonEditImportTemplate
            // 
            resources.ApplyResources(this.buttonEditImportTemplate, "buttonEditImportTemplate");
            this.buttonEditImportTemplate.Name = "buttonEditImportTemplate";
            this.buttonEditImportTemplate.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.buttonEditImportTemplate.Properties.Appearance.Options.UseBackColor = true;
            this.buttonEditImportTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditImportTemplate.Properties.ReadOnly = true;
            this.buttonEditImportTemplate.Click += new System.EventHandler(this.buttonEditImportTemplate_Click);
            // 
            // labelAccuShadeDB
            // 
            resources.ApplyResources(this.labelAccuShadeDB, "labelAccuShadeDB");
            this.labelAccuShadeDB.Name = "labelAccuShadeDB";
            // 
            // buttonEditSourceFile
            // 
            resources.ApplyResources(this.buttonEditSourceFile, "buttonEditSourceFile");
            this.buttonEditSourceFile.Name = "buttonEditSourceFile";
            this.buttonEditSourceFile.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.buttonEditSourceFile.Properties.Appearance.Options.UseBackColor = true;
            this.buttonEditSourceFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditSourceFile.Properties.ReadOnly = true;
            this.buttonEditSourceFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditSourceFile_ButtonClick);
            // 
            // textBoxRecipeFolder
            // 
            resources.ApplyResources(this.textBoxRecipeFolder, "textBoxRecipeFolder");
            this.textBoxRecipeFolder.Name = "textBoxRecipeFolder";
            // 
            // labelRecipeFolder
            // 
            resources.ApplyResources(this.labelRecipeFolder, "labelRecipeFolder");
            this.labelRecipeFolder.Name = "labelRecipeFolder";
            // 
            // groupBoxProgress
            // 
            this.groupBoxProgress.Controls.Add(this.protocolControl);
            resources.ApplyResources(this.groupBoxProgress, "groupBoxProgress");
            this.groupBoxProgress.Name = "groupBoxProgress";
            // 
            // protocolControl
            // 
            resources.ApplyResources(this.protocolControl, "protocolControl");
            this.protocolControl.Name = "protocolControl";
            // 
            // LargoRecipeImportForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxProgress);
            this.Controls.Add(this.panel);
            this.Name = "LargoRecipeImportForm";
            ((System.ComponentModel.ISupportInitialize)(this.panel)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberCustomPropertyComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorantSetCustomPropertyComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customerCustomPropertyComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUpdate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditImport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditMappingTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditVolume.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditWeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSourceFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxProgress)).EndInit();
            this.groupBoxProgress.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
