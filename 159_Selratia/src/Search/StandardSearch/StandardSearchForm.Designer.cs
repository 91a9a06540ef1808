using System;

namespace Selratia.Search.StandardSearch
{
	partial class StandardSearchForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardSearchForm));
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonSearch = new DevExpress.XtraEditors.SimpleButton();
            this.groupBoxID = new DevExpress.XtraEditors.GroupControl();
            this.checkEditSampleName = new DevExpress.XtraEditors.CheckEdit();
            this.textEditSampleName = new DevExpress.XtraEditors.TextEdit();
            this.checkEditSampleID = new DevExpress.XtraEditors.CheckEdit();
            this.textEditSampleID = new DevExpress.XtraEditors.TextEdit();
            this.colorSelectionControl = new Selratia.RecipeCalculation.ColorSelectionControl();
            this.groupControlCustomProperties = new DevExpress.XtraEditors.GroupControl();
            this.customPropsStandard = new Selratia.Controls.UI.CustomPropertiesControl();
            this.colibriGroupControlStatus = new DevExpress.XtraEditors.GroupControl();
            this.panelControlHistorized = new DevExpress.XtraEditors.PanelControl();
            this.checkEditHistorized = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlArchived = new DevExpress.XtraEditors.PanelControl();
            this.checkEditArchived = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlExpired = new DevExpress.XtraEditors.PanelControl();
            this.checkEditExpired = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlDevelopment = new DevExpress.XtraEditors.PanelControl();
            this.checkEditDevelopment = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlApproved = new DevExpress.XtraEditors.PanelControl();
            this.checkEditApproved = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlUndefined = new DevExpress.XtraEditors.PanelControl();
            this.checkEditUndefined = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxID)).BeginInit();
            this.groupBoxID.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSampleName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSampleName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSampleID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSampleID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorSelectionControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCustomProperties)).BeginInit();
            this.groupControlCustomProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlStatus)).BeginInit();
            this.colibriGroupControlStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlHistorized)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHistorized.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlArchived)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditArchived.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlExpired)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpired.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlDevelopment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDevelopment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlApproved)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditApproved.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlUndefined)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUndefined.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Appearance.Font")));
            this.buttonCancel.Appearance.Options.UseFont = true;
            this.buttonCancel.Appearance.Options.UseTextOptions = true;
            this.buttonCancel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonSearch
            // 
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonSearch.Appearance.Font")));
            this.buttonSearch.Appearance.Options.UseFont = true;
            this.buttonSearch.Appearance.Options.UseTextOptions = true;
            this.buttonSearch.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.buttonSearch.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSearch.Name = "buttonSearch";
            // 
            // groupBoxID
            // 
            resources.ApplyResources(this.groupBoxID, "groupBoxID");
            this.groupBoxID.Controls.Add(this.checkEditSampleName);
            this.groupBoxID.Controls.Add(this.checkEditSampleID);
            this.groupBoxID.Controls.Add(this.textEditSampleName);
            this.groupBoxID.Controls.Add(this.textEditSampleID);
            this.groupBoxID.Name = "groupBoxID";
            this.groupBoxID.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseClick);
            // 
            // checkEditSampleName
            // 
            resources.ApplyResources(this.checkEditSampleName, "checkEditSampleName");
            this.checkEditSampleName.Name = "checkEditSampleName";
            this.checkEditSampleName.Properties.AccessibleDescription = resources.GetString("checkEditSampleName.Properties.AccessibleDescription");
            this.checkEditSampleName.Properties.AccessibleName = resources.GetString("checkEditSampleName.Properties.AccessibleName");
            this.checkEditSampleName.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditSampleName.Properties.Appearance.Font")));
            this.checkEditSampleName.Properties.Appearance.Options.UseFont = true;
            this.checkEditSampleName.Properties.Caption = resources.GetString("checkEditSampleName.Properties.Caption");
            this.checkEditSampleName.Tag = this.textEditSampleName;
            this.checkEditSampleName.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
            // 
            // textEditSampleName
            // 
            resources.ApplyResources(this.textEditSampleName, "textEditSampleName");
            this.textEditSampleName.Name = "textEditSampleName";
            this.textEditSampleName.Properties.AccessibleDescription = resources.GetString("textEditSampleName.Properties.AccessibleDescription");
            this.textEditSampleName.Properties.AccessibleName = resources.GetString("textEditSampleName.Properties.AccessibleName");
            this.textEditSampleName.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textEditSampleName.Properties.Appearance.Font")));
            this.textEditSampleName.Properties.Appearance.Options.UseFont = true;
            this.textEditSampleName.Properties.MaxLength = 255;
            this.textEditSampleName.Tag = this.checkEditSampleName;
            // 
            // checkEditSampleID
            // 
            resources.ApplyResources(this.checkEditSampleID, "checkEditSampleID");
            this.checkEditSampleID.Name = "checkEditSampleID";
            this.checkEditSampleID.Properties.AccessibleDescription = resources.GetString("checkEditSampleID.Properties.AccessibleDescription");
            this.checkEditSampleID.Properties.AccessibleName = resources.GetString("checkEditSampleID.Properties.AccessibleName");
            this.checkEditSampleID.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditSampleID.Properties.Appearance.Font")));
            this.checkEditSampleID.Properties.Appearance.Options.UseFont = true;
            this.checkEditSampleID.Properties.Caption = resources.GetString("checkEditSampleID.Properties.Caption");
            this.checkEditSampleID.Tag = this.textEditSampleID;
            this.checkEditSampleID.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
            // 
            // textEditSampleID
            // 
            resources.ApplyResources(this.textEditSampleID, "textEditSampleID");
            this.textEditSampleID.Name = "textEditSampleID";
            this.textEditSampleID.Properties.AccessibleDescription = resources.GetString("textEditSampleID.Properties.AccessibleDescription");
            this.textEditSampleID.Properties.AccessibleName = resources.GetString("textEditSampleID.Properties.AccessibleName");
            this.textEditSampleID.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textEditSampleID.Properties.Appearance.Font")));
            this.textEditSampleID.Properties.Appearance.Options.UseFont = true;
            this.textEditSampleID.Tag = this.checkEditSampleID;
            // 
            // colorSelectionControl
            // 
            this.colorSelectionControl.A = 0D;
            resources.ApplyResources(this.colorSelectionControl, "colorSelectionControl");
            this.colorSelectionControl.B = 0D;
            this.colorSelectionControl.C = 0D;
            this.colorSelectionControl.Contrast = 0D;
            this.colorSelectionControl.DeltaContrast = 5D;
            this.colorSelectionControl.H = 0D;
            this.colorSelectionControl.L = 25.0000100536957D;
            this.colorSelectionControl.MaxDeltaE = 5D;
            this.colorSelectionControl.Name = "colorSelectionControl";
            this.colorSelectionControl.UseContrast = true;
            // 
            // groupControlCustomProperties
            // 
            resources.ApplyResources(this.groupControlCustomProperties, "groupControlCustomProperties");
            this.groupControlCustomProperties.Controls.Add(this.customPropsStandard);
            this.groupControlCustomProperties.Name = "groupControlCustomProperties";
            // 
            // customPropsStandard
            // 
            resources.ApplyResources(this.customPropsStandard, "customPropsStandard");
            this.customPropsStandard.Name = "customPropsStandard";
            // 
            // colibriGroupControlStatus
            // 
            resources.ApplyResources(this.colibriGroupControlStatus, "colibriGroupControlStatus");
            this.colibriGroupControlStatus.Controls.Add(this.panelControlHistorized);
            this.colibriGroupControlStatus.Controls.Add(this.checkEditHistorized);
            this.colibriGroupControlStatus.Controls.Add(this.panelControlArchived);
            this.colibriGroupControlStatus.Controls.Add(this.checkEditArchived);
            this.colibriGroupControlStatus.Controls.Add(this.panelControlExpired);
            this.colibriGroupControlStatus.Controls.Add(this.checkEditExpired);
            this.colibriGroupControlStatus.Controls.Add(this.panelControlDevelopment);
            this.colibriGroupControlStatus.Controls.Add(this.checkEditDevelopment);
            this.colibriGroupControlStatus.Controls.Add(this.panelControlApproved);
            this.colibriGroupControlStatus.Controls.Add(this.checkEditApproved);
            this.colibriGroupControlStatus.Controls.Add(this.panelControlUndefined);
            this.colibriGroupControlStatus.Controls.Add(this.checkEditUndefined);
            this.colibriGroupControlStatus.Name = "colibriGroupControlStatus";
            // 
            // panelControlHistorized
            // 
            this.panelControlHistorized.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControlHistorized, "panelControlHistorized");
            this.panelControlHistorized.Name = "panelControlHistorized";
            // 
            // checkEditHistorized
            // 
            resources.ApplyResources(this.checkEditHistorized, "checkEditHistorized");
            this.checkEditHistorized.Name = "checkEditHistorized";
            this.checkEditHistorized.Properties.AccessibleDescription = resources.GetString("checkEditHistorized.Properties.AccessibleDescription");
            this.checkEditHistorized.Properties.AccessibleName = resources.GetString("checkEditHistorized.Properties.AccessibleName");
            this.checkEditHistorized.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditHistorized.Properties.Appearance.Font")));
            this.checkEditHistorized.Properties.Appearance.Options.UseFont = true;
            this.checkEditHistorized.Properties.Caption = resources.GetString("checkEditHistorized.Properties.Caption");
            // 
            // panelControlArchived
            // 
            this.panelControlArchived.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControlArchived, "panelControlArchived");
            this.panelControlArchived.Name = "panelControlArchived";
            // 
            // checkEditArchived
            // 
            resources.ApplyResources(this.checkEditArchived, "checkEditArchived");
            this.checkEditArchived.Name = "checkEditArchived";
            this.checkEditArchived.Properties.AccessibleDescription = resources.GetString("checkEditArchived.Properties.AccessibleDescription");
            this.checkEditArchived.Properties.AccessibleName = resources.GetString("checkEditArchived.Properties.AccessibleName");
            this.checkEditArchived.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditArchived.Properties.Appearance.Font")));
            this.checkEditArchived.Properties.Appearance.Options.UseFont = true;
            this.checkEditArchived.Properties.Caption = resources.GetString("checkEditArchived.Properties.Caption");
            // 
            // panelControlExpired
            // 
            this.panelControlExpired.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControlExpired, "panelControlExpired");
            this.panelControlExpired.Name = "panelControlExpired";
            // 
            // checkEditExpired
            // 
            resources.ApplyResources(this.checkEditExpired, "checkEditExpired");
            this.checkEditExpired.Name = "checkEditExpired";
            this.checkEditExpired.Properties.AccessibleDescription = resources.GetString("checkEditExpired.Properties.AccessibleDescription");
            this.checkEditExpired.Properties.AccessibleName = resources.GetString("checkEditExpired.Properties.AccessibleName");
            this.checkEditExpired.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditExpired.Properties.Appearance.Font")));
            this.checkEditExpired.Properties.Appearance.Options.UseFont = true;
            this.checkEditExpired.Properties.Caption = resources.GetString("checkEditExpired.Properties.Caption");
            // 
            // panelControlDevelopment
            // 
            this.panelControlDevelopment.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControlDevelopment, "panelControlDevelopment");
            this.panelControlDevelopment.Name = "panelControlDevelopment";
            // 
            // checkEditDevelopment
            // 
            resources.ApplyResources(this.checkEditDevelopment, "checkEditDevelopment");
            this.checkEditDevelopment.Name = "checkEditDevelopment";
            this.checkEditDevelopment.Properties.AccessibleDescription = resources.GetString("checkEditDevelopment.Properties.AccessibleDescription");
            this.checkEditDevelopment.Properties.AccessibleName = resources.GetString("checkEditDevelopment.Properties.AccessibleName");
            this.checkEditDevelopment.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditDevelopment.Properties.Appearance.Font")));
            this.checkEditDevelopment.Properties.Appearance.Options.UseFont = true;
            this.checkEditDevelopment.Properties.Caption = resources.GetString("checkEditDevelopment.Properties.Caption");
            // 
            // panelControlApproved
            // 
            this.panelControlApproved.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControlApproved, "panelControlApproved");
            this.panelControlApproved.Name = "panelControlApproved";
            // 
            // checkEditApproved
            // 
            resources.ApplyResources(this.checkEditApproved, "checkEditApproved");
            this.checkEditApproved.Name = "checkEditApproved";
            this.checkEditApproved.Properties.AccessibleDescription = resources.GetString("checkEditApproved.Properties.AccessibleDescription");
            this.checkEditApproved.Properties.AccessibleName = resources.GetString("checkEditApproved.Properties.AccessibleName");
            this.checkEditApproved.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditApproved.Properties.Appearance.Font")));
            this.checkEditApproved.Properties.Appearance.Options.UseFont = true;
            this.checkEditApproved.Properties.Caption = resources.GetString("checkEditApproved.Properties.Caption");
            // 
            // panelControlUndefined
            // 
            this.panelControlUndefined.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControlUndefined, "panelControlUndefined");
            this.panelControlUndefined.Name = "panelControlUndefined";
            // 
            // checkEditUndefined
            // 
            resources.ApplyResources(this.checkEditUndefined, "checkEditUndefined");
            this.checkEditUndefined.Name = "checkEditUndefined";
            this.checkEditUndefined.Properties.AccessibleDescription = resources.GetString("checkEditUndefined.Properties.AccessibleDescription");
            this.checkEditUndefined.Properties.AccessibleName = resources.GetString("checkEditUndefined.Properties.AccessibleName");
            this.checkEditUndefined.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditUndefined.Properties.Appearance.Font")));
            this.checkEditUndefined.Properties.Appearance.Options.UseFont = true;
            this.checkEditUndefined.Properties.Caption = resources.GetString("checkEditUndefined.Properties.Caption");
            // 
            // StandardSearchForm
            // 
            this.AcceptButton = this.buttonSearch;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.colibriGroupControlStatus);
            this.Controls.Add(this.groupControlCustomProperties);
            this.Controls.Add(this.groupBoxID);
            this.Controls.Add(this.buttonSearch);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.colorSelectionControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StandardSearchForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(StandardSearchForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxID)).EndInit();
            this.groupBoxID.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSampleName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSampleName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSampleID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSampleID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorSelectionControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCustomProperties)).EndInit();
            this.groupControlCustomProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlStatus)).EndInit();
            this.colibriGroupControlStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlHistorized)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHistorized.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlArchived)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditArchived.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlExpired)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpired.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlDevelopment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDevelopment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlApproved)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditApproved.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlUndefined)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUndefined.Properties)).EndInit();
            this.ResumeLayout(false);
        }

		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private DevExpress.XtraEditors.SimpleButton buttonSearch;
        private RecipeCalculation.ColorSelectionControl colorSelectionControl;
        private DevExpress.XtraEditors.GroupControl groupBoxID;
        private DevExpress.XtraEditors.CheckEdit checkEditSampleName;
        private DevExpress.XtraEditors.TextEdit textEditSampleName;
        private DevExpress.XtraEditors.CheckEdit checkEditSampleID;
        private DevExpress.XtraEditors.TextEdit textEditSampleID;
        private DevExpress.XtraEditors.GroupControl groupControlCustomProperties;
        private Selratia.Controls.UI.CustomPropertiesControl customPropsStandard;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlStatus;
        private DevExpress.XtraEditors.CheckEdit checkEditUndefined;
        private DevExpress.XtraEditors.PanelControl panelControlUndefined;
        private DevExpress.XtraEditors.PanelControl panelControlHistorized;
        private DevExpress.XtraEditors.CheckEdit checkEditHistorized;
        private DevExpress.XtraEditors.PanelControl panelControlArchived;
        private DevExpress.XtraEditors.CheckEdit checkEditArchived;
        private DevExpress.XtraEditors.PanelControl panelControlExpired;
        private DevExpress.XtraEditors.CheckEdit checkEditExpired;
        private DevExpress.XtraEditors.PanelControl panelControlDevelopment;
        private DevExpress.XtraEditors.CheckEdit checkEditDevelopment;
        private DevExpress.XtraEditors.PanelControl panelControlApproved;
        private DevExpress.XtraEditors.CheckEdit checkEditApproved;
    }
}
