using System;
using Selratia.Client.UI.Winforms;

namespace Selratia.Database
{
    partial class ctrlGroupAdministration
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlGroupAdministration));
            void InitializeComponent1()
            {
                this.listBoxGroup = new DevExpress.XtraEditors.ListBoxControl();
                this.tabPageNewGroup = new DevExpress.XtraTab.XtraTabPage();
                this.btnSaveNewGroup = new DevExpress.XtraEditors.SimpleButton();
                this.lblUserId_New = new DevExpress.XtraEditors.LabelControl();
                this.textGroup_New = new DevExpress.XtraEditors.TextEdit();
                this.tabPageSetRole = new DevExpress.XtraTab.XtraTabPage();
                this.label3 = new DevExpress.XtraEditors.LabelControl();
                this.simpleButtonRemoveRole = new DevExpress.XtraEditors.SimpleButton();
                this.simpleButtonAddRole = new DevExpress.XtraEditors.SimpleButton();
                this.label1 = new DevExpress.XtraEditors.LabelControl();
                this.listBoxRoleAvailable = new DevExpress.XtraEditors.ListBoxControl();
                this.label2 = new DevExpress.XtraEditors.LabelControl();
                this.textEditGroup_SetRole = new DevExpress.XtraEditors.TextEdit();
                this.listBoxRoleAssigned = new DevExpress.XtraEditors.ListBoxControl();
                this.tabUserAdmin = new DevExpress.XtraTab.XtraTabControl();
                this.tabPageEditGroup = new DevExpress.XtraTab.XtraTabPage();
                this.label12 = new DevExpress.XtraEditors.LabelControl();
                this.comboBoxGroupType = new DevExpress.XtraEditors.ComboBoxEdit();
                this.labelGroupLabel = new DevExpress.XtraEditors.LabelControl();
                this.comboBoxGroupLabel = new DevExpress.XtraEditors.ComboBoxEdit();
                this.simpleButtonEditSave = new DevExpress.XtraEditors.SimpleButton();
                this.labelEditGroupName = new DevExpress.XtraEditors.LabelControl();
                this.textEditGroupName = new DevExpress.XtraEditors.TextEdit();
                this.tabPageDeleteGroup = new DevExpress.XtraTab.XtraTabPage();
                this.btnDeleteGroup = new DevExpress.XtraEditors.SimpleButton();
                this.lblUserId_Delete = new DevExpress.XtraEditors.LabelControl();
                this.textEditGroup_Delete = new DevExpress.XtraEditors.TextEdit();
                this.tabPageADSLink = new DevExpress.XtraTab.XtraTabPage();
                this.osProgressAds2 = new Selratia.Controls.InfiniteProgressbar.OSProgress();
                this.lblADSLoad2 = new DevExpress.XtraEditors.LabelControl();
                this.btnADSRemoveGroup = new DevExpress.XtraEditors.SimpleButton();
                this.textEditGroup_LinkName = new DevExpress.XtraEditors.TextEdit();
                this.label7 = new DevExpress.XtraEditors.LabelControl();
                this.btnADSAssignGroup = new DevExpress.XtraEditors.SimpleButton();
                this.listBoxADGroups = new DevExpress.XtraEditors.ListBoxControl();
                this.textEditGroup_Link = new DevExpress.XtraEditors.TextEdit();
                this.label11 = new DevExpress.XtraEditors.LabelControl();
                this.label10 = new DevExpress.XtraEditors.LabelControl();
                this.textEditGroup_ADS = new DevExpress.XtraEditors.TextEdit();
                this.tabPageADS = new DevExpress.XtraTab.XtraTabPage();
                this.labelDomainPrefix = new DevExpress.XtraEditors.LabelControl();
                this.checkEditTokenAuthenticationOnly = new DevExpress.XtraEditors.CheckEdit();
                this.textEditDomainPrefix = new DevExpress.XtraEditors.TextEdit();
                this.osProgressAds1 = new Selratia.Controls.InfiniteProgressbar.OSProgress();
                this.lblADSLoad1 = new DevExpress.XtraEditors.LabelControl();
                this.btnSetADSPattern = new DevExpress.XtraEditors.SimpleButton();
                this.label9 = new DevExpress.XtraEditors.LabelControl();
                this.textEditGroup_ADSRoot = new DevExpress.XtraEditors.TextEdit();
                this.listBoxADGroupsForPattern = new DevExpress.XtraEditors.ListBoxControl();
                this.label8 = new DevExpress.XtraEditors.LabelControl();
                this.textEditGroup_ADSGroupPattern = new DevExpress.XtraEditors.TextEdit();
                this.btnRemoveUserGroup = new DevExpress.XtraEditors.SimpleButton();
                this.btnAddUserGroup = new DevExpress.XtraEditors.SimpleButton();
                this.label6 = new DevExpress.XtraEditors.LabelControl();
                this.listBoxAllUserGroup = new DevExpress.XtraEditors.ListBoxControl();
                this.label5 = new DevExpress.XtraEditors.LabelControl();
                this.label4 = new DevExpress.XtraEditors.LabelControl();
                this.textEditUserId_UserGroup = new DevExpress.XtraEditors.TextEdit();
                this.btnSaveUserUserGroup = new DevExpress.XtraEditors.SimpleButton();
                this.listBoxUserGroupMember = new DevExpress.XtraEditors.ListBoxControl();
                ((System.ComponentModel.ISupportInitialize)this.listBoxGroup).BeginInit();
                this.tabPageNewGroup.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)this.textGroup_New.Properties).BeginInit();
                this.tabPageSetRole.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)this.listBoxRoleAvailable).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_SetRole.Properties).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.listBoxRoleAssigned).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.tabUserAdmin).BeginInit();
                this.tabUserAdmin.SuspendLayout();
                this.tabPageEditGroup.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)this.comboBoxGroupType.Properties).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.comboBoxGroupLabel.Properties).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroupName.Properties).BeginInit();
                this.tabPageDeleteGroup.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_Delete.Properties).BeginInit();
                this.tabPageADSLink.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_LinkName.Properties).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.listBoxADGroups).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_Link.Properties).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_ADS.Properties).BeginInit();
                this.tabPageADS.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)this.checkEditTokenAuthenticationOnly.Properties).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditDomainPrefix.Properties).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_ADSRoot.Properties).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.listBoxADGroupsForPattern).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_ADSGroupPattern.Properties).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.listBoxAllUserGroup).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditUserId_UserGroup.Properties).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.listBoxUserGroupMember).BeginInit();
                this.SuspendLayout();
                // 
                // listBoxGroup
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.listBoxGroup, "listBoxGroup");
                this.listBoxGroup.ItemHeight = 15;
                this.listBoxGroup.Name = "listBoxGroup";
                this.listBoxGroup.SelectedValueChanged += new System.EventHandler(this.listBoxUser_SelectedValueChanged);
                // 
                // tabPageNewGroup
                // 
                this.tabPageNewGroup.Controls.Add(this.btnSaveNewGroup);
                this.tabPageNewGroup.Controls.Add(this.lblUserId_New);
                this.tabPageNewGroup.Controls.Add(this.textGroup_New);
                this.tabPageNewGroup.Name = "tabPageNewGroup";
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabPageNewGroup, "tabPageNewGroup");
                // 
                // btnSaveNewGroup
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnSaveNewGroup, "btnSaveNewGroup");
                this.btnSaveNewGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.btnSaveNewGroup.Name = "btnSaveNewGroup";
                this.btnSaveNewGroup.Click += new System.EventHandler(this.btnSaveNewGroup_Click);
                // 
                // lblUserId_New
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.lblUserId_New, "lblUserId_New");
                this.lblUserId_New.Name = "lblUserId_New";
                // 
                // textGroup_New
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textGroup_New, "textGroup_New");
                this.textGroup_New.Name = "textGroup_New";
                // 
                // tabPageSetRole
                // 
                this.tabPageSetRole.Controls.Add(this.label3);
                this.tabPageSetRole.Controls.Add(this.simpleButtonRemoveRole);
                this.tabPageSetRole.Controls.Add(this.simpleButtonAddRole);
                this.tabPageSetRole.Controls.Add(this.label1);
                this.tabPageSetRole.Controls.Add(this.listBoxRoleAvailable);
                this.tabPageSetRole.Controls.Add(this.label2);
                this.tabPageSetRole.Controls.Add(this.textEditGroup_SetRole);
                this.tabPageSetRole.Controls.Add(this.listBoxRoleAssigned);
                this.tabPageSetRole.Name = "tabPageSetRole";
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabPageSetRole, "tabPageSetRole");
                // 
                // label3
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label3, "label3");
                this.label3.Name = "label3";
                // 
                // simpleButtonRemoveRole
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.simpleButtonRemoveRole, "simpleButtonRemoveRole");
                this.simpleButtonRemoveRole.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.simpleButtonRemoveRole.Name = "simpleButtonRemoveRole";
                this.simpleButtonRemoveRole.Click += new System.EventHandler(this.simpleButton1_Click);
                // 
                // simpleButtonAddRole
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.simpleButtonAddRole, "simpleButtonAddRole");
                this.simpleButtonAddRole.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.simpleButtonAddRole.Name = "simpleButtonAddRole";
                this.simpleButtonAddRole.Click += new System.EventHandler(this.simpleButton2_Click);
                // 
                // label1
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label1, "label1");
                this.label1.Name = "label1";
                // 
                // listBoxRoleAvailable
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.listBoxRoleAvailable, "listBoxRoleAvailable");
                this.listBoxRoleAvailable.ItemHeight = 15;
                this.listBoxRoleAvailable.Name = "listBoxRoleAvailable";
                this.listBoxRoleAvailable.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
                // 
                // label2
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label2, "label2");
                this.label2.Name = "label2";
                // 
                // textEditGroup_SetRole
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditGroup_SetRole, "textEditGroup_SetRole");
                this.textEditGroup_SetRole.Name = "textEditGroup_SetRole";
                this.textEditGroup_SetRole.Properties.AllowFocused = false;
                this.textEditGroup_SetRole.Properties.ReadOnly = true;
                // 
                // listBoxRoleAssigned
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.listBoxRoleAssigned, "listBoxRoleAssigned");
                this.listBoxRoleAssigned.ItemHeight = 15;
                this.listBoxRoleAssigned.Name = "listBoxRoleAssigned";
                this.listBoxRoleAssigned.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
                // 
                // tabUserAdmin
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabUserAdmin, "tabUserAdmin");
                this.tabUserAdmin.Name = "tabUserAdmin";
                this.tabUserAdmin.SelectedTabPage = this.tabPageNewGroup;
                this.tabUserAdmin.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageNewGroup,
            this.tabPageEditGroup,
            this.tabPageDeleteGroup,
            this.tabPageSetRole,
            this.tabPageADSLink,
            this.tabPageADS});
                // 
                // tabPageEditGroup
                // 
                this.tabPageEditGroup.Controls.Add(this.labelGroupLabel);
                this.tabPageEditGroup.Controls.Add(this.comboBoxGroupLabel);
                this.tabPageEditGroup.Controls.Add(this.label12);
                this.tabPageEditGroup.Controls.Add(this.comboBoxGroupType);
                this.tabPageEditGroup.Controls.Add(this.simpleButtonEditSave);
                this.tabPageEditGroup.Controls.Add(this.labelEditGroupName);
                this.tabPageEditGroup.Controls.Add(this.textEditGroupName);
                this.tabPageEditGroup.Name = "tabPageEditGroup";
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabPageEditGroup, "tabPageEditGroup");
                // 
                // label12
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label12, "label12");
                this.label12.Name = "label12";
                // 
                // comboBoxGroupType
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.comboBoxGroupType, "comboBoxGroupType");
                this.comboBoxGroupType.Name = "comboBoxGroupType";
                this.comboBoxGroupType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxGroupType.Properties.Buttons"))))});
                this.comboBoxGroupType.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxGroupType.Properties.Items"),
            resources.GetString("comboBoxGroupType.Properties.Items1")});
                // 
                // labelGroupLabel
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.labelGroupLabel, "labelGroupLabel");
                this.labelGroupLabel.Name = "labelGroupLabel";
                // 
                // comboBoxGroupLabel
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.comboBoxGroupLabel, "comboBoxGroupLabel");
                this.comboBoxGroupLabel.Name = "comboBoxGroupLabel";
                this.comboBoxGroupLabel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxGroupLabel.Properties.Buttons"))))});
                this.comboBoxGroupLabel.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                // 
                // simpleButtonEditSave
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.simpleButtonEditSave, "simpleButtonEditSave");
                this.simpleButtonEditSave.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.simpleButtonEditSave.Name = "simpleButtonEditSave";
                this.simpleButtonEditSave.Click += new System.EventHandler(this.simpleButtonEditSave_Click);
                // 
                // labelEditGroupName
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.labelEditGroupName, "labelEditGroupName");
                this.labelEditGroupName.Name = "labelEditGroupName";
                // 
                // textEditGroupName
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditGroupName, "textEditGroupName");
                this.textEditGroupName.Name = "textEditGroupName";
                // 
                // tabPageDeleteGroup
                // 
                this.tabPageDeleteGroup.Controls.Add(this.btnDeleteGroup);
                this.tabPageDeleteGroup.Controls.Add(this.lblUserId_Delete);
                this.tabPageDeleteGroup.Controls.Add(this.textEditGroup_Delete);
                this.tabPageDeleteGroup.Name = "tabPageDeleteGroup";
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabPageDeleteGroup, "tabPageDeleteGroup");
                // 
                // btnDeleteGroup
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnDeleteGroup, "btnDeleteGroup");
                this.btnDeleteGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.btnDeleteGroup.Name = "btnDeleteGroup";
                this.btnDeleteGroup.Click += new System.EventHandler(this.btnDeleteGroup_Click);
                // 
                // lblUserId_Delete
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.lblUserId_Delete, "lblUserId_Delete");
                this.lblUserId_Delete.Name = "lblUserId_Delete";
                // 
                // textEditGroup_Delete
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditGroup_Delete, "textEditGroup_Delete");
                this.textEditGroup_Delete.Name = "textEditGroup_Delete";
                this.textEditGroup_Delete.Properties.AllowFocused = false;
                this.textEditGroup_Delete.Properties.ReadOnly = true;
                // 
                // tabPageADSLink
                // 
                this.tabPageADSLink.Controls.Add(this.osProgressAds2);
                this.tabPageADSLink.Controls.Add(this.lblADSLoad2);
                this.tabPageADSLink.Controls.Add(this.btnADSRemoveGroup);
                this.tabPageADSLink.Controls.Add(this.textEditGroup_LinkName);
                this.tabPageADSLink.Controls.Add(this.label7);
                this.tabPageADSLink.Controls.Add(this.btnADSAssignGroup);
                this.tabPageADSLink.Controls.Add(this.listBoxADGroups);
                this.tabPageADSLink.Controls.Add(this.textEditGroup_Link);
                this.tabPageADSLink.Controls.Add(this.label11);
                this.tabPageADSLink.Controls.Add(this.label10);
                this.tabPageADSLink.Controls.Add(this.textEditGroup_ADS);
                this.tabPageADSLink.Name = "tabPageADSLink";
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabPageADSLink, "tabPageADSLink");
                // 
                // osProgressAds2
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.osProgressAds2, "osProgressAds2");
                this.osProgressAds2.AutoProgress = true;
                this.osProgressAds2.AutoProgressSpeed = 120;
                this.osProgressAds2.IndicatorColor = System.Drawing.SystemColors.GradientActiveCaption;
                this.osProgressAds2.Name = "osProgressAds2";
                this.osProgressAds2.Position = 107;
                this.osProgressAds2.ProgressStyle = Selratia.Controls.InfiniteProgressbar.OSProgress.OSProgressStyleConstants.osOffice2003;
                this.osProgressAds2.ShowBorder = false;
                // 
                // lblADSLoad2
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.lblADSLoad2, "lblADSLoad2");
                this.lblADSLoad2.Name = "lblADSLoad2";
                // 
                // btnADSRemoveGroup
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnADSRemoveGroup, "btnADSRemoveGroup");
                this.btnADSRemoveGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.btnADSRemoveGroup.Name = "btnADSRemoveGroup";
                this.btnADSRemoveGroup.Click += new System.EventHandler(this.btnADSRemoveGroup_Click);
                // 
                // textEditGroup_LinkName
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditGroup_LinkName, "textEditGroup_LinkName");
                this.textEditGroup_LinkName.Name = "textEditGroup_LinkName";
                // 
                // label7
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label7, "label7");
                this.label7.Name = "label7";
                // 
                // btnADSAssignGroup
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnADSAssignGroup, "btnADSAssignGroup");
                this.btnADSAssignGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.btnADSAssignGroup.Name = "btnADSAssignGroup";
                this.btnADSAssignGroup.Click += new System.EventHandler(this.btnADSAssignGroup_Click);
                // 
                // listBoxADGroups
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.listBoxADGroups, "listBoxADGroups");
                this.listBoxADGroups.ItemHeight = 15;
                this.listBoxADGroups.Name = "listBoxADGroups";
                // 
                // textEditGroup_Link
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditGroup_Link, "textEditGroup_Link");
                this.textEditGroup_Link.Name = "textEditGroup_Link";
                this.textEditGroup_Link.Properties.ReadOnly = true;
                // 
                // label11
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label11, "label11");
                this.label11.Name = "label11";
                // 
                // label10
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label10, "label10");
                this.label10.Name = "label10";
                // 
                // textEditGroup_ADS
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditGroup_ADS, "textEditGroup_ADS");
                this.textEditGroup_ADS.Name = "textEditGroup_ADS";
                this.textEditGroup_ADS.Properties.ReadOnly = true;
                // 
                // tabPageADS
                // 
                this.tabPageADS.Controls.Add(this.labelDomainPrefix);
                this.tabPageADS.Controls.Add(this.checkEditTokenAuthenticationOnly);
                this.tabPageADS.Controls.Add(this.textEditDomainPrefix);
                this.tabPageADS.Controls.Add(this.osProgressAds1);
                this.tabPageADS.Controls.Add(this.lblADSLoad1);
                this.tabPageADS.Controls.Add(this.btnSetADSPattern);
                this.tabPageADS.Controls.Add(this.label9);
                this.tabPageADS.Controls.Add(this.textEditGroup_ADSRoot);
                this.tabPageADS.Controls.Add(this.listBoxADGroupsForPattern);
                this.tabPageADS.Controls.Add(this.label8);
                this.tabPageADS.Controls.Add(this.textEditGroup_ADSGroupPattern);
                this.tabPageADS.Name = "tabPageADS";
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabPageADS, "tabPageADS");
                // 
                // labelDomainPrefix
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.labelDomainPrefix, "labelDomainPrefix");
                this.labelDomainPrefix.Name = "labelDomainPrefix";
                // 
                // checkEditTokenAuthenticationOnly
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.checkEditTokenAuthenticationOnly, "checkEditTokenAuthenticationOnly");
                this.checkEditTokenAuthenticationOnly.Name = "checkEditTokenAuthenticationOnly";
                this.checkEditTokenAuthenticationOnly.Properties.Caption = resources.GetString("checkEditTokenAuthenticationOnly.Properties.Caption");
                // 
                // textEditDomainPrefix
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditDomainPrefix, "textEditDomainPrefix");
                this.textEditDomainPrefix.Name = "textEditDomainPrefix";
                // 
                // osProgressAds1
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.osProgressAds1, "osProgressAds1");
                this.osProgressAds1.AutoProgress = true;
                this.osProgressAds1.AutoProgressSpeed = 120;
                this.osProgressAds1.IndicatorColor = System.Drawing.SystemColors.GradientActiveCaption;
                this.osProgressAds1.Name = "osProgressAds1";
                this.osProgressAds1.Position = 107;
                this.osProgressAds1.ProgressStyle = Selratia.Controls.InfiniteProgressbar.OSProgress.OSProgressStyleConstants.osOffice2003;
                this.osProgressAds1.ShowBorder = false;
                // 
                // lblADSLoad1
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.lblADSLoad1, "lblADSLoad1");
                this.lblADSLoad1.Name = "lblADSLoad1";
                // 
                // btnSetADSPattern
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnSetADSPattern, "btnSetADSPattern");
                this.btnSetADSPattern.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.btnSetADSPattern.Name = "btnSetADSPattern";
                this.btnSetADSPattern.Click += new System.EventHandler(this.btnSetADSPattern_Click);
                // 
                // label9
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label9, "label9");
                this.label9.Name = "label9";
                // 
                // textEditGroup_ADSRoot
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditGroup_ADSRoot, "textEditGroup_ADSRoot");
                this.textEditGroup_ADSRoot.Name = "textEditGroup_ADSRoot";
                // 
                // listBoxADGroupsForPattern
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.listBoxADGroupsForPattern, "listBoxADGroupsForPattern");
                this.listBoxADGroupsForPattern.ItemHeight = 15;
                this.listBoxADGroupsForPattern.Name = "listBoxADGroupsForPattern";
                this.listBoxADGroupsForPattern.SelectedValueChanged += new System.EventHandler(this.listBoxADGroupsForPattern_SelectedValueChanged);
                // 
                // label8
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label8, "label8");
                this.label8.Name = "label8";
                // 
                // textEditGroup_ADSGroupPattern
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditGroup_ADSGroupPattern, "textEditGroup_ADSGroupPattern");
                this.textEditGroup_ADSGroupPattern.Name = "textEditGroup_ADSGroupPattern";
                // 
                // btnRemoveUserGroup
                // 
                this.btnRemoveUserGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnRemoveUserGroup, "btnRemoveUserGroup");
                this.btnRemoveUserGroup.Name = "btnRemoveUserGroup";
                // 
                // btnAddUserGroup
                // 
                this.btnAddUserGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnAddUserGroup, "btnAddUserGroup");
                this.btnAddUserGroup.Name = "btnAddUserGroup";
                // 
                // label6
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label6, "label6");
                this.label6.Name = "label6";
                // 
                // listBoxAllUserGroup
                // 
                this.listBoxAllUserGroup.ItemHeight = 15;
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.listBoxAllUserGroup, "listBoxAllUserGroup");
                this.listBoxAllUserGroup.Name = "listBoxAllUserGroup";
                // 
                // label5
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label5, "label5");
                this.label5.Name = "label5";
                // 
                // label4
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label4, "label4");
                this.label4.Name = "label4";
                // 
                // textEditUserId_UserGroup
                // 
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditUserId_UserGroup, "textEditUserId_UserGroup");
                this.textEditUserId_UserGroup.Name = "textEditUserId_UserGroup";
                // 
                // btnSaveUserUserGroup
                // 
                this.btnSaveUserUserGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnSaveUserUserGroup, "btnSaveUserUserGroup");
                this.btnSaveUserUserGroup.Name = "btnSaveUserUserGroup";
                // 
                // listBoxUserGroupMember
                // 
                this.listBoxUserGroupMember.ItemHeight = 15;
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.listBoxUserGroupMember, "listBoxUserGroupMember");
                this.listBoxUserGroupMember.Name = "listBoxUserGroupMember";
                // 
                // ctrlGroupAdministration
                // 
                this.Controls.Add(this.listBoxGroup);
                this.Controls.Add(this.tabUserAdmin);
                this.Name = "ctrlGroupAdministration";
                LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this, "$this");
                ((System.ComponentModel.ISupportInitialize)this.listBoxGroup).EndInit();
                this.tabPageNewGroup.ResumeLayout(false);
                this.tabPageNewGroup.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)this.textGroup_New.Properties).EndInit();
                this.tabPageSetRole.ResumeLayout(false);
                this.tabPageSetRole.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)this.listBoxRoleAvailable).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_SetRole.Properties).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.listBoxRoleAssigned).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.tabUserAdmin).EndInit();
                this.tabUserAdmin.ResumeLayout(false);
                this.tabPageEditGroup.ResumeLayout(false);
                this.tabPageEditGroup.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)this.comboBoxGroupType.Properties).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.comboBoxGroupLabel.Properties).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroupName.Properties).EndInit();
                this.tabPageDeleteGroup.ResumeLayout(false);
                this.tabPageDeleteGroup.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_Delete.Properties).EndInit();
                this.tabPageADSLink.ResumeLayout(false);
                this.tabPageADSLink.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_LinkName.Properties).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.listBoxADGroups).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_Link.Properties).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_ADS.Properties).EndInit();
                this.tabPageADS.ResumeLayout(false);
                this.tabPageADS.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)this.checkEditTokenAuthenticationOnly.Properties).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditDomainPrefix.Properties).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_ADSRoot.Properties).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.listBoxADGroupsForPattern).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditGroup_ADSGroupPattern.Properties).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.listBoxAllUserGroup).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.textEditUserId_UserGroup.Properties).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.listBoxUserGroupMember).EndInit();
                this.ResumeLayout(false);
            }
            InitializeComponent1();
        }

        #endregion
        private DevExpress.XtraEditors.ListBoxControl listBoxGroup;
        private DevExpress.XtraEditors.LabelControl lblUserId_New;
        private DevExpress.XtraEditors.TextEdit textGroup_New;
        private DevExpress.XtraTab.XtraTabPage tabPageSetRole;
        private DevExpress.XtraTab.XtraTabControl tabUserAdmin;
        private DevExpress.XtraEditors.LabelControl lblUserId_Delete;
        private DevExpress.XtraEditors.TextEdit textEditGroup_Delete;
        private DevExpress.XtraTab.XtraTabPage tabPageNewGroup;
        private readonly System.ComponentModel.BackgroundWorker userWorker;
        private System.ComponentModel.BackgroundWorker adsGroupWorker;
        private DevExpress.XtraTab.XtraTabPage tabPageDeleteGroup;
        private DevExpress.XtraEditors.SimpleButton btnSaveNewGroup;
        private DevExpress.XtraEditors.SimpleButton btnRemoveUserGroup;
        private DevExpress.XtraEditors.SimpleButton btnAddUserGroup;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.ListBoxControl listBoxAllUserGroup;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.TextEdit textEditUserId_UserGroup;
        private DevExpress.XtraEditors.SimpleButton btnSaveUserUserGroup;
        private DevExpress.XtraEditors.ListBoxControl listBoxUserGroupMember;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRemoveRole;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAddRole;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.ListBoxControl listBoxRoleAvailable;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.TextEdit textEditGroup_SetRole;
        private DevExpress.XtraEditors.ListBoxControl listBoxRoleAssigned;
        private DevExpress.XtraTab.XtraTabPage tabPageADS;
        private DevExpress.XtraEditors.TextEdit textEditGroup_ADSGroupPattern;
        private DevExpress.XtraEditors.LabelControl label8;
        private DevExpress.XtraTab.XtraTabPage tabPageADSLink;
        private DevExpress.XtraEditors.TextEdit textEditGroup_LinkName;
        private DevExpress.XtraEditors.LabelControl label7;
        private DevExpress.XtraEditors.SimpleButton btnADSAssignGroup;
        private DevExpress.XtraEditors.ListBoxControl listBoxADGroups;
        private DevExpress.XtraEditors.TextEdit textEditGroup_Link;
        private DevExpress.XtraEditors.LabelControl label11;
        private DevExpress.XtraEditors.LabelControl label10;
        private DevExpress.XtraEditors.TextEdit textEditGroup_ADS;
        private DevExpress.XtraEditors.LabelControl label9;
        private DevExpress.XtraEditors.TextEdit textEditGroup_ADSRoot;
        private DevExpress.XtraEditors.ListBoxControl listBoxADGroupsForPattern;
        private DevExpress.XtraEditors.SimpleButton btnADSRemoveGroup;
        private DevExpress.XtraEditors.SimpleButton btnSetADSPattern;
        private DevExpress.XtraEditors.LabelControl lblADSLoad1;
        private DevExpress.XtraEditors.LabelControl lblADSLoad2;
        private DevExpress.XtraTab.XtraTabPage tabPageEditGroup;
        private DevExpress.XtraEditors.SimpleButton simpleButtonEditSave;
        private DevExpress.XtraEditors.LabelControl labelEditGroupName;
        private DevExpress.XtraEditors.TextEdit textEditGroupName;
        private DevExpress.XtraEditors.LabelControl label12;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxGroupType;
        private DevExpress.XtraEditors.LabelControl labelGroupLabel;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxGroupLabel;
        private DevExpress.XtraEditors.SimpleButton btnDeleteGroup;

        private Selratia.Controls.InfiniteProgressbar.OSProgress osProgressAds1;
        private Selratia.Controls.InfiniteProgressbar.OSProgress osProgressAds2;
        private DevExpress.XtraEditors.TextEdit textEditDomainPrefix;
        private DevExpress.XtraEditors.LabelControl labelDomainPrefix;
        private DevExpress.XtraEditors.CheckEdit checkEditTokenAuthenticationOnly;
    }
}
