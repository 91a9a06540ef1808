namespace MinoltaCM3200d
{
    partial class ConfigurationControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.groupBoxSpecularComponent = new DevExpress.XtraEditors.GroupControl();
            this.labelMeasureArea = new DevExpress.XtraEditors.LabelControl();
            this.labelGeometry = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label3 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label2 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxInstrumentType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.radioButtonSPEX = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonSPIN = new DevExpress.XtraEditors.CheckEdit();
            this.groupBoxComPort = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupManualInstrumentIdentification = new DevExpress.XtraEditors.GroupControl();
            this.textBoxSerialNumber = new DevExpress.XtraEditors.TextEdit();
            this.labelSerialNumber = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).BeginInit();
            this.groupBoxSpecularComponent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxInstrumentType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonSPEX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonSPIN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).BeginInit();
            this.groupBoxComPort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupManualInstrumentIdentification)).BeginInit();
            this.groupManualInstrumentIdentification.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSerialNumber.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxSpecularComponent
            // 
            resources.ApplyResources(this.groupBoxSpecularComponent, "groupBoxSpecularComponent");
            this.groupBoxSpecularComponent.Controls.Add(this.labelMeasureArea);
            this.groupBoxSpecularComponent.Controls.Add(this.labelGeometry);
            this.groupBoxSpecularComponent.Controls.Add(label3);
            this.groupBoxSpecularComponent.Controls.Add(label2);
            this.groupBoxSpecularComponent.Controls.Add(this.label1);
            this.groupBoxSpecularComponent.Controls.Add(this.comboBoxInstrumentType);
            this.groupBoxSpecularComponent.Controls.Add(this.radioButtonSPEX);
            this.groupBoxSpecularComponent.Controls.Add(this.radioButtonSPIN);
            this.groupBoxSpecularComponent.Name = "groupBoxSpecularComponent";
            // 
            // labelMeasureArea
            // 
            resources.ApplyResources(this.labelMeasureArea, "labelMeasureArea");
            this.labelMeasureArea.Name = "labelMeasureArea";
            // 
            // labelGeometry
            // 
            resources.ApplyResources(this.labelGeometry, "labelGeometry");
            this.labelGeometry.Name = "labelGeometry";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxInstrumentType
            // 
            resources.ApplyResources(this.comboBoxInstrumentType, "comboBoxInstrumentType");
            this.comboBoxInstrumentType.Name = "comboBoxInstrumentType";
            this.comboBoxInstrumentType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxInstrumentType.Properties.Buttons"))))});
            this.comboBoxInstrumentType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // radioButtonSPEX
            // 
            resources.ApplyResources(this.radioButtonSPEX, "radioButtonSPEX");
            this.radioButtonSPEX.Name = "radioButtonSPEX";
            this.radioButtonSPEX.Properties.Caption = resources.GetString("radioButtonSPEX.Properties.Caption");
            this.radioButtonSPEX.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonSPEX.Properties.RadioGroupIndex = 1;
            this.radioButtonSPEX.TabStop = false;
            this.radioButtonSPEX.CheckedChanged += new System.EventHandler(this.radioButtonSPINSPEX_CheckedChanged);
            // 
            // radioButtonSPIN
            // 
            resources.ApplyResources(this.radioButtonSPIN, "radioButtonSPIN");
            this.radioButtonSPIN.Name = "radioButtonSPIN";
            this.radioButtonSPIN.Properties.Caption = resources.GetString("radioButtonSPIN.Properties.Caption");
            this.radioButtonSPIN.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioButtonSPIN.Properties.RadioGroupIndex = 1;
            this.radioButtonSPIN.CheckedChanged += new System.EventHandler(this.radioButtonSPINSPEX_CheckedChanged);
            // 
            // groupBoxComPort
            // 
            resources.ApplyResources(this.groupBoxComPort, "groupBoxComPort");
            this.groupBoxComPort.Controls.Add(this.comboBoxComPort);
            this.groupBoxComPort.Name = "groupBoxComPort";
            // 
            // comboBoxComPort
            // 
            resources.ApplyResources(this.comboBoxComPort, "comboBoxComPort");
            this.comboBoxComPort.Name = "comboBoxComPort";
            this.comboBoxComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxComPort.Properties.Buttons"))))});
            this.comboBoxComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxComPort_SelectedIndexChanged);
            // 
            // groupManualInstrumentIdentification
            // 
            resources.ApplyResources(this.groupManualInstrumentIdentification, "groupManualInstrumentIdentification");
            this.groupManualInstrumentIdentification.Controls.Add(this.textBoxSerialNumber);
            this.groupManualInstrumentIdentification.Controls.Add(this.labelSerialNumber);
            this.groupManualInstrumentIdentification.Name = "groupManualInstrumentIdentification";
            // 
            // textBoxSerialNumber
            // 
            resources.ApplyResources(this.textBoxSerialNumber, "textBoxSerialNumber");
            this.textBoxSerialNumber.Name = "textBoxSerialNumber";
            this.textBoxSerialNumber.TextChanged += new System.EventHandler(this.textBoxSerialNumber_TextChanged);
            // 
            // labelSerialNumber
            // 
            resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
            this.labelSerialNumber.Name = "labelSerialNumber";
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupManualInstrumentIdentification);
            this.Controls.Add(this.groupBoxComPort);
            this.Controls.Add(this.groupBoxSpecularComponent);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).EndInit();
            this.groupBoxSpecularComponent.ResumeLayout(false);
            this.groupBoxSpecularComponent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxInstrumentType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonSPEX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonSPIN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).EndInit();
            this.groupBoxComPort.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupManualInstrumentIdentification)).EndInit();
            this.groupManualInstrumentIdentification.ResumeLayout(false);
            this.groupManualInstrumentIdentification.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSerialNumber.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        private DevExpress.XtraEditors.GroupControl groupBoxSpecularComponent;
        private DevExpress.XtraEditors.CheckEdit radioButtonSPEX;
        private DevExpress.XtraEditors.CheckEdit radioButtonSPIN;
        private DevExpress.XtraEditors.GroupControl groupBoxComPort;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxComPort;
        private DevExpress.XtraEditors.GroupControl groupManualInstrumentIdentification;
        private DevExpress.XtraEditors.TextEdit textBoxSerialNumber;
        private DevExpress.XtraEditors.LabelControl labelSerialNumber;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxInstrumentType;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl labelMeasureArea;
        private DevExpress.XtraEditors.LabelControl labelGeometry;
    }
}
