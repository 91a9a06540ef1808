namespace VeldeVan
{
    partial class ConfigurationControl
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.radioGroupWavelengths = new DevExpress.XtraEditors.RadioGroup();
            this.groupControlWavelengths = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupTrigger = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxRemote = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupMode = new DevExpress.XtraEditors.RadioGroup();
            this.groupMeasCondition = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupMeasCondition = new DevExpress.XtraEditors.RadioGroup();
            this.groupWlanUsb = new DevExpress.XtraEditors.GroupControl();
            this.buttonWlanSetup = new DevExpress.XtraEditors.SimpleButton();
            this.radioGroupWlanUsb = new DevExpress.XtraEditors.RadioGroup();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.groupWlanConnection = new DevExpress.XtraEditors.GroupControl();
            this.labelWiFiIp = new DevExpress.XtraEditors.LabelControl();
            this.labelConnState = new DevExpress.XtraEditors.LabelControl();
            this.checkEditAutoSearch = new DevExpress.XtraEditors.CheckEdit();
            this.labelIpAdress = new DevExpress.XtraEditors.LabelControl();
            this.labelConnectionState = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlWavelengths)).BeginInit();
            this.groupControlWavelengths.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupTrigger.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxRemote)).BeginInit();
            this.groupBoxRemote.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupMeasCondition)).BeginInit();
            this.groupMeasCondition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMeasCondition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupWlanUsb)).BeginInit();
            this.groupWlanUsb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWlanUsb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupWlanConnection)).BeginInit();
            this.groupWlanConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoSearch.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // radioGroupWavelengths
            // 
            resources.ApplyResources(this.radioGroupWavelengths, "radioGroupWavelengths");
            this.radioGroupWavelengths.Name = "radioGroupWavelengths";
            // 
            // 
            // 
            this.radioGroupWavelengths.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupWavelengths.Properties.Appearance.BackColor")));
            this.radioGroupWavelengths.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupWavelengths.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupWavelengths.SelectedIndexChanged += new System.EventHandler(this.RadioGroupWavelengthsSelectedIndexChanged);
            // 
            // groupControlWavelengths
            // 
            resources.ApplyResources(this.groupControlWavelengths, "groupControlWavelengths");
            this.groupControlWavelengths.Controls.Add(this.radioGroupWavelengths);
            this.groupControlWavelengths.Name = "groupControlWavelengths";
            // 
            // radioGroupTrigger
            // 
            resources.ApplyResources(this.radioGroupTrigger, "radioGroupTrigger");
            this.radioGroupTrigger.Name = "radioGroupTrigger";
            // 
            // 
            // 
            this.radioGroupTrigger.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupTrigger.Properties.Appearance.BackColor")));
            this.radioGroupTrigger.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupTrigger.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupTrigger.SelectedIndexChanged += new System.EventHandler(this.RadioGroupTriggerSelectedIndexChanged);
            // 
            // groupBoxRemote
            // 
            resources.ApplyResources(this.groupBoxRemote, "groupBoxRemote");
            this.groupBoxRemote.Controls.Add(this.radioGroupMode);
            this.groupBoxRemote.Controls.Add(this.radioGroupTrigger);
            this.groupBoxRemote.Name = "groupBoxRemote";
            // 
            // radioGroupMode
            // 
            resources.ApplyResources(this.radioGroupMode, "radioGroupMode");
            this.radioGroupMode.Name = "radioGroupMode";
            // 
            // 
            // 
            this.radioGroupMode.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupMode.Properties.Appearance.BackColor")));
            this.radioGroupMode.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupMode.SelectedIndexChanged += new System.EventHandler(this.radioGroupMode_SelectedIndexChanged);
            // 
            // groupMeasCondition
            // 
            resources.ApplyResources(this.groupMeasCondition, "groupMeasCondition");
            this.groupMeasCondition.Controls.Add(this.radioGroupMeasCondition);
            this.groupMeasCondition.Name = "groupMeasCondition";
            // 
            // radioGroupMeasCondition
            // 
            resources.ApplyResources(this.radioGroupMeasCondition, "radioGroupMeasCondition");
            this.radioGroupMeasCondition.Name = "radioGroupMeasCondition";
            // 
            // 
            // 
            this.radioGroupMeasCondition.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupMeasCondition.Properties.Appearance.BackColor")));
            this.radioGroupMeasCondition.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupMeasCondition.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupMeasCondition.SelectedIndexChanged += new System.EventHandler(this.radioGroupMeasCondition_SelectedIndexChanged);
            // 
            // groupWlanUsb
            // 
            resources.ApplyResources(this.groupWlanUsb, "groupWlanUsb");
            this.groupWlanUsb.Controls.Add(this.buttonWlanSetup);
            this.groupWlanUsb.Controls.Add(this.radioGroupWlanUsb);
            this.groupWlanUsb.Name = "groupWlanUsb";
            // 
            // buttonWlanSetup
            // 
            resources.ApplyResources(this.buttonWlanSetup, "buttonWlanSetup");
            this.buttonWlanSetup.Name = "buttonWlanSetup";
            this.buttonWlanSetup.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // radioGroupWlanUsb
            // 
            resources.ApplyResources(this.radioGroupWlanUsb, "radioGroupWlanUsb");
            this.radioGroupWlanUsb.Name = "radioGroupWlanUsb";
            // 
            // 
            // 
            this.radioGroupWlanUsb.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupWlanUsb.Properties.Appearance.BackColor")));
            this.radioGroupWlanUsb.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupWlanUsb.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupWlanUsb.SelectedIndexChanged += new System.EventHandler(this.radioGroupWlanUsb_SelectedIndexChanged);
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("xtraTabControl1.Appearance.BackColor")));
            this.xtraTabControl1.Appearance.Options.UseBackColor = true;
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Appearance.PageClient.BackColor = ((System.Drawing.Color)(resources.GetObject("xtraTabPage1.Appearance.PageClient.BackColor")));
            this.xtraTabPage1.Appearance.PageClient.Options.UseBackColor = true;
            this.xtraTabPage1.Controls.Add(this.groupBoxRemote);
            this.xtraTabPage1.Controls.Add(this.groupMeasCondition);
            this.xtraTabPage1.Controls.Add(this.groupControlWavelengths);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Appearance.PageClient.BackColor = ((System.Drawing.Color)(resources.GetObject("xtraTabPage2.Appearance.PageClient.BackColor")));
            this.xtraTabPage2.Appearance.PageClient.Options.UseBackColor = true;
            this.xtraTabPage2.Controls.Add(this.groupWlanConnection);
            this.xtraTabPage2.Controls.Add(this.groupWlanUsb);
            this.xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            // 
            // groupWlanConnection
            // 
            resources.ApplyResources(this.groupWlanConnection, "groupWlanConnection");
            this.groupWlanConnection.Controls.Add(this.labelWiFiIp);
            this.groupWlanConnection.Controls.Add(this.labelConnState);
            this.groupWlanConnection.Controls.Add(this.checkEditAutoSearch);
            this.groupWlanConnection.Controls.Add(this.labelIpAdress);
            this.groupWlanConnection.Controls.Add(this.labelConnectionState);
            this.groupWlanConnection.Name = "groupWlanConnection";
            // 
            // labelWiFiIp
            // 
            resources.ApplyResources(this.labelWiFiIp, "labelWiFiIp");
            this.labelWiFiIp.Name = "labelWiFiIp";
            // 
            // labelConnState
            // 
            resources.ApplyResources(this.labelConnState, "labelConnState");
            this.labelConnState.Name = "labelConnState";
            // 
            // checkEditAutoSearch
            // 
            resources.ApplyResources(this.checkEditAutoSearch, "checkEditAutoSearch");
            this.checkEditAutoSearch.Name = "checkEditAutoSearch";
            // 
            // 
            // 
            this.checkEditAutoSearch.Properties.AppearanceReadOnly.ForeColor = ((System.Drawing.Color)(resources.GetObject("checkEditAutoSearch.Properties.AppearanceReadOnly.ForeColor")));
            this.checkEditAutoSearch.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.checkEditAutoSearch.Properties.Caption = resources.GetString("checkEditAutoSearch.Properties.Caption");
            this.checkEditAutoSearch.Properties.ReadOnly = true;
            // 
            // labelIpAdress
            // 
            this.labelIpAdress.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelIpAdress.Appearance.Font")));
            resources.ApplyResources(this.labelIpAdress, "labelIpAdress");
            this.labelIpAdress.Name = "labelIpAdress";
            // 
            // labelConnectionState
            // 
            this.labelConnectionState.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelConnectionState.Appearance.Font")));
            resources.ApplyResources(this.labelConnectionState, "labelConnectionState");
            this.labelConnectionState.Name = "labelConnectionState";
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControlLoad);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlWavelengths)).EndInit();
            this.groupControlWavelengths.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupTrigger.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxRemote)).EndInit();
            this.groupBoxRemote.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupMeasCondition)).EndInit();
            this.groupMeasCondition.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMeasCondition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupWlanUsb)).EndInit();
            this.groupWlanUsb.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWlanUsb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupWlanConnection)).EndInit();
            this.groupWlanConnection.ResumeLayout(false);
            this.groupWlanConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoSearch.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.RadioGroup radioGroupWavelengths;
        private DevExpress.XtraEditors.GroupControl groupControlWavelengths;
        private DevExpress.XtraEditors.RadioGroup radioGroupTrigger;
        private DevExpress.XtraEditors.GroupControl groupBoxRemote;
        private DevExpress.XtraEditors.GroupControl groupMeasCondition;
        private DevExpress.XtraEditors.RadioGroup radioGroupMeasCondition;
        private DevExpress.XtraEditors.GroupControl groupWlanUsb;
        private DevExpress.XtraEditors.RadioGroup radioGroupWlanUsb;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraEditors.SimpleButton buttonWlanSetup;
        private DevExpress.XtraEditors.GroupControl groupWlanConnection;
        private DevExpress.XtraEditors.LabelControl labelConnectionState;
        private DevExpress.XtraEditors.LabelControl labelConnState;
        private DevExpress.XtraEditors.CheckEdit checkEditAutoSearch;
        private DevExpress.XtraEditors.LabelControl labelIpAdress;
        private DevExpress.XtraEditors.LabelControl labelWiFiIp;
        private DevExpress.XtraEditors.RadioGroup radioGroupMode;
    }
}
