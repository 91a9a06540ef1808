namespace BrimeRa
{
    partial class ConfigurationControl
    {
        #region Component Designer generated code

        /// <summary>
        /// Designer generated code
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.groupBoxRemote = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupTrigger = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxCom = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
            this.radioGroupAperture = new DevExpress.XtraEditors.RadioGroup();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxRemote)).BeginInit();
            this.groupBoxRemote.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupTrigger.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).BeginInit();
            this.groupBoxCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRemote
            // 
            resources.ApplyResources(this.groupBoxRemote, "groupBoxRemote");
            this.groupBoxRemote.Controls.Add(this.radioGroupTrigger);
            this.groupBoxRemote.Name = "groupBoxRemote";
            // 
            // radioGroupTrigger
            // 
            resources.ApplyResources(this.radioGroupTrigger, "radioGroupTrigger");
            this.radioGroupTrigger.Name = "radioGroupTrigger";
            this.radioGroupTrigger.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupTrigger.SelectedIndexChanged += new System.EventHandler(this.radioGroupTrigger_SelectedIndexChanged);
            // 
            // groupBoxCom
            // 
            resources.ApplyResources(this.groupBoxCom, "groupBoxCom");
            this.groupBoxCom.Controls.Add(this.comboBoxEditComPort);
            this.groupBoxCom.Name = "groupBoxCom";
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
            this.comboBoxEditComPort.Name = "comboBoxEditComPort";
            this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
            this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
            // 
            // radioGroupSpecularComponent
            // 
            resources.ApplyResources(this.radioGroupSpecularComponent, "radioGroupSpecularComponent");
            this.radioGroupSpecularComponent.Name = "radioGroupSpecularComponent";
            this.radioGroupSpecularComponent.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpecularComponent_SelectedIndexChanged);
            // 
            // radioGroupAperture
            // 
            resources.ApplyResources(this.radioGroupAperture, "radioGroupAperture");
            this.radioGroupAperture.Name = "radioGroupAperture";
            this.radioGroupAperture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupAperture.SelectedIndexChanged += new System.EventHandler(this.radioGroupAperture_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.radioGroupAperture);
            this.groupBox1.Name = "groupBox1";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.radioGroupSpecularComponent);
            this.groupBox2.Name = "groupBox2";
            // 
            // ConfigurationControl
            // 
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxCom);
            this.Controls.Add(this.groupBoxRemote);
            this.Controls.Add(this.groupBox2);
            this.Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxRemote)).EndInit();
            this.groupBoxRemote.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupTrigger.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).EndInit();
            this.groupBoxCom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.GroupControl groupBoxRemote;
        private DevExpress.XtraEditors.GroupControl groupBoxCom;
        private DevExpress.XtraEditors.RadioGroup radioGroupSpecularComponent;
        private DevExpress.XtraEditors.RadioGroup radioGroupAperture;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.GroupControl groupBox2;
        private DevExpress.XtraEditors.RadioGroup radioGroupTrigger;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
    }
}
