namespace Selratia.Dispenser.Driver
{
    partial class ConfigurationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditPercentOff = new DevExpress.XtraEditors.SpinEdit();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditParity = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEditStop = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonCheck = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEditBaudRate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEditBits = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEditHandShake = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditReadTimeout = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditWriteTimeout = new DevExpress.XtraEditors.SpinEdit();
            this.radioGroupConnection = new DevExpress.XtraEditors.RadioGroup();
            this.panelControlCom = new DevExpress.XtraEditors.PanelControl();
            this.panelControlEthernet = new DevExpress.XtraEditors.PanelControl();
            this.textEditHost = new DevExpress.XtraEditors.TextEdit();
            this.labelControlHost = new DevExpress.XtraEditors.LabelControl();
            this.spinEditPort = new DevExpress.XtraEditors.SpinEdit();
            this.labelControlPort = new DevExpress.XtraEditors.LabelControl();
            this.groupControlConnectionSettings = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupTareMode = new DevExpress.XtraEditors.RadioGroup();
            this.groupControlTareMode = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPercentOff.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditParity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditStop.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditBaudRate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditBits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditHandShake.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditReadTimeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWriteTimeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupConnection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCom)).BeginInit();
            this.panelControlCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlEthernet)).BeginInit();
            this.panelControlEthernet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditHost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlConnectionSettings)).BeginInit();
            this.groupControlConnectionSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupTareMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTareMode)).BeginInit();
            this.groupControlTareMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // simpleButtonOk
            // 
            resources.ApplyResources(this.simpleButtonOk, "simpleButtonOk");
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // spinEditPercentOff
            // 
            resources.ApplyResources(this.spinEditPercentOff, "spinEditPercentOff");
            this.spinEditPercentOff.Name = "spinEditPercentOff";
            this.spinEditPercentOff.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditPercentOff.Properties.Buttons"))))});
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
            this.comboBoxEditComPort.Name = "comboBoxEditComPort";
            this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
            this.comboBoxEditComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // comboBoxEditParity
            // 
            resources.ApplyResources(this.comboBoxEditParity, "comboBoxEditParity");
            this.comboBoxEditParity.Name = "comboBoxEditParity";
            this.comboBoxEditParity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditParity.Properties.Buttons"))))});
            this.comboBoxEditParity.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditParity.Properties.Items"),
            resources.GetString("comboBoxEditParity.Properties.Items1"),
            resources.GetString("comboBoxEditParity.Properties.Items2")});
            this.comboBoxEditParity.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // comboBoxEditStop
            // 
            resources.ApplyResources(this.comboBoxEditStop, "comboBoxEditStop");
            this.comboBoxEditStop.Name = "comboBoxEditStop";
            this.comboBoxEditStop.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditStop.Properties.Buttons"))))});
            this.comboBoxEditStop.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditStop.Properties.Items"),
            resources.GetString("comboBoxEditStop.Properties.Items1")});
            this.comboBoxEditStop.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // simpleButtonCheck
            // 
            resources.ApplyResources(this.simpleButtonCheck, "simpleButtonCheck");
            this.simpleButtonCheck.Name = "simpleButtonCheck";
            this.simpleButtonCheck.Click += new System.EventHandler(this.simpleButtonCheck_Click);
            // 
            // comboBoxEditBaudRate
            // 
            resources.ApplyResources(this.comboBoxEditBaudRate, "comboBoxEditBaudRate");
            this.comboBoxEditBaudRate.Name = "comboBoxEditBaudRate";
            this.comboBoxEditBaudRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditBaudRate.Properties.Buttons"))))});
            this.comboBoxEditBaudRate.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditBaudRate.Properties.Items"),
            resources.GetString("comboBoxEditBaudRate.Properties.Items1"),
            resources.GetString("comboBoxEditBaudRate.Properties.Items2"),
            resources.GetString("comboBoxEditBaudRate.Properties.Items3"),
            resources.GetString("comboBoxEditBaudRate.Properties.Items4")});
            this.comboBoxEditBaudRate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // comboBoxEditBits
            // 
            resources.ApplyResources(this.comboBoxEditBits, "comboBoxEditBits");
            this.comboBoxEditBits.Name = "comboBoxEditBits";
            this.comboBoxEditBits.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditBits.Properties.Buttons"))))});
            this.comboBoxEditBits.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditBits.Properties.Items"),
            resources.GetString("comboBoxEditBits.Properties.Items1")});
            this.comboBoxEditBits.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // comboBoxEditHandShake
            // 
            resources.ApplyResources(this.comboBoxEditHandShake, "comboBoxEditHandShake");
            this.comboBoxEditHandShake.Name = "comboBoxEditHandShake";
            this.comboBoxEditHandShake.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditHandShake.Properties.Buttons"))))});
            this.comboBoxEditHandShake.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditHandShake.Properties.Items"),
            resources.GetString("comboBoxEditHandShake.Properties.Items1"),
            resources.GetString("comboBoxEditHandShake.Properties.Items2")});
            this.comboBoxEditHandShake.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // spinEditReadTimeout
            // 
            resources.ApplyResources(this.spinEditReadTimeout, "spinEditReadTimeout");
            this.spinEditReadTimeout.Name = "spinEditReadTimeout";
            this.spinEditReadTimeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditReadTimeout.Properties.Buttons"))))});
            this.spinEditReadTimeout.Properties.DisplayFormat.FormatString = "N0";
            this.spinEditReadTimeout.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditReadTimeout.Properties.EditFormat.FormatString = "N0";
            this.spinEditReadTimeout.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // spinEditWriteTimeout
            // 
            resources.ApplyResources(this.spinEditWriteTimeout, "spinEditWriteTimeout");
            this.spinEditWriteTimeout.Name = "spinEditWriteTimeout";
            this.spinEditWriteTimeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditWriteTimeout.Properties.Buttons"))))});
            this.spinEditWriteTimeout.Properties.DisplayFormat.FormatString = "N0";
            this.spinEditWriteTimeout.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditWriteTimeout.Properties.EditFormat.FormatString = "N0";
            this.spinEditWriteTimeout.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // radioGroupConnection
            // 
            resources.ApplyResources(this.radioGroupConnection, "radioGroupConnection");
            this.radioGroupConnection.Name = "radioGroupConnection";
            this.radioGroupConnection.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupConnection.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupConnection.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupConnection.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupConnection.Properties.Items"), resources.GetString("radioGroupConnection.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupConnection.Properties.Items2"), resources.GetString("radioGroupConnection.Properties.Items3"))});
            this.radioGroupConnection.SelectedIndexChanged += new System.EventHandler(this.radioGroupConnection_SelectedIndexChanged);
            // 
            // panelControlCom
            // 
            resources.ApplyResources(this.panelControlCom, "panelControlCom");
            this.panelControlCom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlCom.Controls.Add(this.comboBoxEditComPort);
            this.panelControlCom.Controls.Add(this.labelControl2);
            this.panelControlCom.Controls.Add(this.labelControl3);
            this.panelControlCom.Controls.Add(this.comboBoxEditParity);
            this.panelControlCom.Controls.Add(this.comboBoxEditStop);
            this.panelControlCom.Controls.Add(this.labelControl4);
            this.panelControlCom.Controls.Add(this.labelControl7);
            this.panelControlCom.Controls.Add(this.labelControl5);
            this.panelControlCom.Controls.Add(this.comboBoxEditHandShake);
            this.panelControlCom.Controls.Add(this.labelControl6);
            this.panelControlCom.Controls.Add(this.comboBoxEditBits);
            this.panelControlCom.Controls.Add(this.comboBoxEditBaudRate);
            this.panelControlCom.Name = "panelControlCom";
            // 
            // panelControlEthernet
            // 
            resources.ApplyResources(this.panelControlEthernet, "panelControlEthernet");
            this.panelControlEthernet.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlEthernet.Controls.Add(this.textEditHost);
            this.panelControlEthernet.Controls.Add(this.labelControlHost);
            this.panelControlEthernet.Controls.Add(this.spinEditPort);
            this.panelControlEthernet.Controls.Add(this.labelControlPort);
            this.panelControlEthernet.Name = "panelControlEthernet";
            // 
            // textEditHost
            // 
            resources.ApplyResources(this.textEditHost, "textEditHost");
            this.textEditHost.Name = "textEditHost";
            this.textEditHost.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditHost.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            // 
            // labelControlHost
            // 
            resources.ApplyResources(this.labelControlHost, "labelControlHost");
            this.labelControlHost.Name = "labelControlHost";
            // 
            // spinEditPort
            // 
            resources.ApplyResources(this.spinEditPort, "spinEditPort");
            this.spinEditPort.Name = "spinEditPort";
            this.spinEditPort.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.spinEditPort.Properties.BeepOnError = ((bool)(resources.GetObject("spinEditPort.Properties.BeepOnError")));
            this.spinEditPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditPort.Properties.Buttons"))))});
            this.spinEditPort.Properties.DisplayFormat.FormatString = "d0";
            this.spinEditPort.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditPort.Properties.EditFormat.FormatString = "d0";
            this.spinEditPort.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditPort.Properties.IsFloatValue = false;
            this.spinEditPort.Properties.MaskSettings.Set("mask", "N00");
            this.spinEditPort.Properties.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditPort.Properties.UseMaskAsDisplayFormat")));
            // 
            // labelControlPort
            // 
            resources.ApplyResources(this.labelControlPort, "labelControlPort");
            this.labelControlPort.Name = "labelControlPort";
            // 
            // groupControlConnectionSettings
            // 
            resources.ApplyResources(this.groupControlConnectionSettings, "groupControlConnectionSettings");
            this.groupControlConnectionSettings.Controls.Add(this.radioGroupConnection);
            this.groupControlConnectionSettings.Controls.Add(this.panelControlCom);
            this.groupControlConnectionSettings.Controls.Add(this.panelControlEthernet);
            this.groupControlConnectionSettings.Name = "groupControlConnectionSettings";
            // 
            // radioGroupTareMode
            // 
            resources.ApplyResources(this.radioGroupTareMode, "radioGroupTareMode");
            this.radioGroupTareMode.Name = "radioGroupTareMode";
            this.radioGroupTareMode.Properties.AccessibleDescription = resources.GetString("radioGroup1.Properties.AccessibleDescription");
            this.radioGroupTareMode.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupTareMode.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupTareMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupTareMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroup1.Properties.Items"), resources.GetString("radioGroup1.Properties.Items1"), ((bool)(resources.GetObject("radioGroup1.Properties.Items2"))), resources.GetObject("radioGroup1.Properties.Items3"), resources.GetString("radioGroup1.Properties.Items4")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroup1.Properties.Items5"), resources.GetString("radioGroup1.Properties.Items6"))});
            this.groupControlTareMode.Controls.Add(this.radioGroupTareMode);
            // 
            // groupControlTareMode
            // 
            resources.ApplyResources(this.groupControlTareMode, "groupControlTareMode");
            this.groupControlTareMode.Name = "groupControlTareMode";
            // 
            // ConfigurationForm
            // 
            this.AcceptButton = this.simpleButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.Controls.Add(this.groupControlTareMode);
            this.Controls.Add(this.groupControlConnectionSettings);
            this.Controls.Add(this.spinEditWriteTimeout);
            this.Controls.Add(this.spinEditReadTimeout);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.simpleButtonCheck);
            this.Controls.Add(this.spinEditPercentOff);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ConfigurationForm.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationForm";
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPercentOff.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditParity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditStop.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditBaudRate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditBits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditHandShake.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditReadTimeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWriteTimeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupConnection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCom)).EndInit();
            this.panelControlCom.ResumeLayout(false);
            this.panelControlCom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlEthernet)).EndInit();
            this.panelControlEthernet.ResumeLayout(false);
            this.panelControlEthernet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditHost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlConnectionSettings)).EndInit();
            this.groupControlConnectionSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupTareMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTareMode)).EndInit();
            this.groupControlTareMode.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEditPercentOff;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditParity;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditStop;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCheck;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditBaudRate;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditBits;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditHandShake;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.SpinEdit spinEditReadTimeout;
        private DevExpress.XtraEditors.SpinEdit spinEditWriteTimeout;
        private DevExpress.XtraEditors.RadioGroup radioGroupConnection;
        private DevExpress.XtraEditors.PanelControl panelControlCom;
        private DevExpress.XtraEditors.PanelControl panelControlEthernet;
        private DevExpress.XtraEditors.TextEdit textEditHost;
        private DevExpress.XtraEditors.LabelControl labelControlHost;
        private DevExpress.XtraEditors.SpinEdit spinEditPort;
        private DevExpress.XtraEditors.LabelControl labelControlPort;
        private DevExpress.XtraEditors.GroupControl groupControlConnectionSettings;
        private DevExpress.XtraEditors.RadioGroup radioGroupTareMode;
        private DevExpress.XtraEditors.GroupControl groupControlTareMode;
    }
}
