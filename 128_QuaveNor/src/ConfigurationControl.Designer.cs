namespace QuaveNor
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
            this.CM5Config = new DevExpress.XtraTab.XtraTabControl();
            this.Mode = new DevExpress.XtraTab.XtraTabPage();
            this.groupBoxAperture = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupAperture = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxSpecularComponent = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxLocalTrigger = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupLocalTrigger = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxMeasurementType = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupMeasurementType = new DevExpress.XtraEditors.RadioGroup();
            this.groupControlWaveLengths = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupWaveLengths = new DevExpress.XtraEditors.RadioGroup();
            this.Instrument = new DevExpress.XtraTab.XtraTabPage();
            this.groupBoxComPort = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.Calibration = new DevExpress.XtraTab.XtraTabPage();
            this.ExternalCalibrationTile = new DevExpress.XtraEditors.GroupControl();
            this.ExternalCalibrationTileMeasureBtn = new DevExpress.XtraEditors.SimpleButton();
            this.groupBoxCalibInterval = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.CM5Config)).BeginInit();
            this.CM5Config.SuspendLayout();
            this.Mode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).BeginInit();
            this.groupBoxAperture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).BeginInit();
            this.groupBoxSpecularComponent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxLocalTrigger)).BeginInit();
            this.groupBoxLocalTrigger.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupLocalTrigger.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxMeasurementType)).BeginInit();
            this.groupBoxMeasurementType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMeasurementType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlWaveLengths)).BeginInit();
            this.groupControlWaveLengths.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWaveLengths.Properties)).BeginInit();
            this.Instrument.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).BeginInit();
            this.groupBoxComPort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            this.Calibration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExternalCalibrationTile)).BeginInit();
            this.ExternalCalibrationTile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).BeginInit();
            this.groupBoxCalibInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // CM5Config
            // 
            resources.ApplyResources(this.CM5Config, "CM5Config");
            this.CM5Config.Name = "CM5Config";
            this.CM5Config.SelectedTabPage = this.Mode;
            this.CM5Config.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.Mode,
            this.Instrument,
            this.Calibration});
            // 
            // Mode
            // 
            this.Mode.Controls.Add(this.groupBoxAperture);
            this.Mode.Controls.Add(this.groupBoxSpecularComponent);
            this.Mode.Controls.Add(this.groupBoxLocalTrigger);
            this.Mode.Controls.Add(this.groupBoxMeasurementType);
            this.Mode.Controls.Add(this.groupControlWaveLengths);
            this.Mode.Name = "Mode";
            resources.ApplyResources(this.Mode, "Mode");
            // 
            // groupBoxAperture
            // 
            resources.ApplyResources(this.groupBoxAperture, "groupBoxAperture");
            this.groupBoxAperture.Controls.Add(this.radioGroupAperture);
            this.groupBoxAperture.Name = "groupBoxAperture";
            // 
            // radioGroupAperture
            // 
            resources.ApplyResources(this.radioGroupAperture, "radioGroupAperture");
            this.radioGroupAperture.Name = "radioGroupAperture";
            this.radioGroupAperture.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupAperture.Properties.Appearance.BackColor")));
            this.radioGroupAperture.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupAperture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupAperture.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupAperture.Properties.Items"))), resources.GetString("radioGroupAperture.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupAperture.Properties.Items2"))), resources.GetString("radioGroupAperture.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupAperture.Properties.Items4"))), resources.GetString("radioGroupAperture.Properties.Items5"))});
            this.radioGroupAperture.SelectedIndexChanged += new System.EventHandler(this.radioGroupAperture_SelectedIndexChanged);
            // 
            // groupBoxSpecularComponent
            // 
            resources.ApplyResources(this.groupBoxSpecularComponent, "groupBoxSpecularComponent");
            this.groupBoxSpecularComponent.Controls.Add(this.radioGroupSpecularComponent);
            this.groupBoxSpecularComponent.Name = "groupBoxSpecularComponent";
            // 
            // radioGroupSpecularComponent
            // 
            resources.ApplyResources(this.radioGroupSpecularComponent, "radioGroupSpecularComponent");
            this.radioGroupSpecularComponent.Name = "radioGroupSpecularComponent";
            this.radioGroupSpecularComponent.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupSpecularComponent.Properties.Appearance.BackColor")));
            this.radioGroupSpecularComponent.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupSpecularComponent.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupSpecularComponent.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupSpecularComponent.Properties.Items"))), resources.GetString("radioGroupSpecularComponent.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupSpecularComponent.Properties.Items2"))), resources.GetString("radioGroupSpecularComponent.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupSpecularComponent.Properties.Items4"))), resources.GetString("radioGroupSpecularComponent.Properties.Items5"))});
            this.radioGroupSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpecularComponent_SelectedIndexChanged);
            // 
            // groupBoxLocalTrigger
            // 
            this.groupBoxLocalTrigger.Controls.Add(this.radioGroupLocalTrigger);
            resources.ApplyResources(this.groupBoxLocalTrigger, "groupBoxLocalTrigger");
            this.groupBoxLocalTrigger.Name = "groupBoxLocalTrigger";
            // 
            // radioGroupLocalTrigger
            // 
            resources.ApplyResources(this.radioGroupLocalTrigger, "radioGroupLocalTrigger");
            this.radioGroupLocalTrigger.Name = "radioGroupLocalTrigger";
            this.radioGroupLocalTrigger.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupLocalTrigger.Properties.Appearance.BackColor")));
            this.radioGroupLocalTrigger.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupLocalTrigger.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupLocalTrigger.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupLocalTrigger.Properties.Items"))), resources.GetString("radioGroupLocalTrigger.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupLocalTrigger.Properties.Items2"))), resources.GetString("radioGroupLocalTrigger.Properties.Items3"))});
            this.radioGroupLocalTrigger.SelectedIndexChanged += new System.EventHandler(this.radioGroupLocalTrigger_SelectedIndexChanged);
            // 
            // groupBoxMeasurementType
            // 
            resources.ApplyResources(this.groupBoxMeasurementType, "groupBoxMeasurementType");
            this.groupBoxMeasurementType.Controls.Add(this.radioGroupMeasurementType);
            this.groupBoxMeasurementType.Name = "groupBoxMeasurementType";
            // 
            // radioGroupMeasurementType
            // 
            resources.ApplyResources(this.radioGroupMeasurementType, "radioGroupMeasurementType");
            this.radioGroupMeasurementType.Name = "radioGroupMeasurementType";
            this.radioGroupMeasurementType.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupMeasurementType.Properties.Appearance.BackColor")));
            this.radioGroupMeasurementType.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupMeasurementType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupMeasurementType.Properties.Columns = 2;
            this.radioGroupMeasurementType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupMeasurementType.Properties.Items"))), resources.GetString("radioGroupMeasurementType.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupMeasurementType.Properties.Items2"))), resources.GetString("radioGroupMeasurementType.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupMeasurementType.Properties.Items4"))), resources.GetString("radioGroupMeasurementType.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupMeasurementType.Properties.Items6"))), resources.GetString("radioGroupMeasurementType.Properties.Items7")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioGroupMeasurementType.Properties.Items8"))), resources.GetString("radioGroupMeasurementType.Properties.Items9"))});
            this.radioGroupMeasurementType.SelectedIndexChanged += new System.EventHandler(this.radioGroupMeasurementType_SelectedIndexChanged);
            // 
            // groupControlWaveLengths
            // 
            resources.ApplyResources(this.groupControlWaveLengths, "groupControlWaveLengths");
            this.groupControlWaveLengths.Controls.Add(this.radioGroupWaveLengths);
            this.groupControlWaveLengths.Name = "groupControlWaveLengths";
            // 
            // radioGroupWaveLengths
            // 
            resources.ApplyResources(this.radioGroupWaveLengths, "radioGroupWaveLengths");
            this.radioGroupWaveLengths.Name = "radioGroupWaveLengths";
            this.radioGroupWaveLengths.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupWaveLengths.Properties.Appearance.BackColor")));
            this.radioGroupWaveLengths.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupWaveLengths.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupWaveLengths.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupWaveLengths.Properties.Items"))), resources.GetString("radioGroupWaveLengths.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupWaveLengths.Properties.Items2"))), resources.GetString("radioGroupWaveLengths.Properties.Items3"))});
            this.radioGroupWaveLengths.SelectedIndexChanged += new System.EventHandler(this.radioGroupWaveLengths_SelectedIndexChanged);
            // 
            // Instrument
            // 
            this.Instrument.Controls.Add(this.groupBoxComPort);
            this.Instrument.Name = "Instrument";
            resources.ApplyResources(this.Instrument, "Instrument");
            // 
            // groupBoxComPort
            // 
            resources.ApplyResources(this.groupBoxComPort, "groupBoxComPort");
            this.groupBoxComPort.Controls.Add(this.comboBoxEditComPort);
            this.groupBoxComPort.Name = "groupBoxComPort";
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
            this.comboBoxEditComPort.Name = "comboBoxEditComPort";
            this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
            this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
            // 
            // Calibration
            // 
            this.Calibration.Controls.Add(this.ExternalCalibrationTile);
            this.Calibration.Controls.Add(this.groupBoxCalibInterval);
            this.Calibration.Name = "Calibration";
            resources.ApplyResources(this.Calibration, "Calibration");
            // 
            // ExternalCalibrationTile
            // 
            resources.ApplyResources(this.ExternalCalibrationTile, "ExternalCalibrationTile");
            this.ExternalCalibrationTile.Controls.Add(this.ExternalCalibrationTileMeasureBtn);
            this.ExternalCalibrationTile.Name = "ExternalCalibrationTile";
            // 
            // ExternalCalibrationTileMeasureBtn
            // 
            resources.ApplyResources(this.ExternalCalibrationTileMeasureBtn, "ExternalCalibrationTileMeasureBtn");
            this.ExternalCalibrationTileMeasureBtn.Name = "ExternalCalibrationTileMeasureBtn";
            this.ExternalCalibrationTileMeasureBtn.Click += new System.EventHandler(this.ExternalCalibrationTileMeasureBtn_Click);
            // 
            // groupBoxCalibInterval
            // 
            resources.ApplyResources(this.groupBoxCalibInterval, "groupBoxCalibInterval");
            this.groupBoxCalibInterval.Controls.Add(this.comboBoxCalibrationInterval);
            this.groupBoxCalibInterval.Controls.Add(this.labelCalibrationRequired);
            this.groupBoxCalibInterval.Controls.Add(this.labelControl2);
            this.groupBoxCalibInterval.Name = "groupBoxCalibInterval";
            // 
            // comboBoxCalibrationInterval
            // 
            resources.ApplyResources(this.comboBoxCalibrationInterval, "comboBoxCalibrationInterval");
            this.comboBoxCalibrationInterval.Name = "comboBoxCalibrationInterval";
            this.comboBoxCalibrationInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxCalibrationInterval.Properties.Buttons"))))});
            this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatString = "##0";
            this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.comboBoxCalibrationInterval.Properties.EditFormat.FormatString = "##0";
            this.comboBoxCalibrationInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.comboBoxCalibrationInterval.SelectedIndexChanged += new System.EventHandler(this.ComboBoxCalibrationInterval_SelectedIndexChanged);
            // 
            // labelCalibrationRequired
            // 
            this.labelCalibrationRequired.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelCalibrationRequired.Appearance.ForeColor")));
            this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
            this.labelCalibrationRequired.Name = "labelCalibrationRequired";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CM5Config);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.CM5Config)).EndInit();
            this.CM5Config.ResumeLayout(false);
            this.Mode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxAperture)).EndInit();
            this.groupBoxAperture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAperture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).EndInit();
            this.groupBoxSpecularComponent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxLocalTrigger)).EndInit();
            this.groupBoxLocalTrigger.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupLocalTrigger.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxMeasurementType)).EndInit();
            this.groupBoxMeasurementType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMeasurementType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlWaveLengths)).EndInit();
            this.groupControlWaveLengths.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWaveLengths.Properties)).EndInit();
            this.Instrument.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).EndInit();
            this.groupBoxComPort.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            this.Calibration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ExternalCalibrationTile)).EndInit();
            this.ExternalCalibrationTile.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).EndInit();
            this.groupBoxCalibInterval.ResumeLayout(false);
            this.groupBoxCalibInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl CM5Config;
        private DevExpress.XtraTab.XtraTabPage Mode;
        private DevExpress.XtraEditors.GroupControl groupBoxAperture;
        private DevExpress.XtraEditors.RadioGroup radioGroupAperture;
        private DevExpress.XtraEditors.GroupControl groupBoxSpecularComponent;
        private DevExpress.XtraEditors.RadioGroup radioGroupSpecularComponent;
        private DevExpress.XtraEditors.GroupControl groupBoxLocalTrigger;
        private DevExpress.XtraEditors.RadioGroup radioGroupLocalTrigger;
        private DevExpress.XtraEditors.GroupControl groupBoxMeasurementType;
        private DevExpress.XtraEditors.RadioGroup radioGroupMeasurementType;
        private DevExpress.XtraEditors.GroupControl groupControlWaveLengths;
        private DevExpress.XtraEditors.RadioGroup radioGroupWaveLengths;
        private DevExpress.XtraTab.XtraTabPage Calibration;
        private DevExpress.XtraTab.XtraTabPage Instrument;
        private DevExpress.XtraEditors.GroupControl groupBoxComPort;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private DevExpress.XtraEditors.GroupControl groupBoxCalibInterval;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
        private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.GroupControl ExternalCalibrationTile;
        private DevExpress.XtraEditors.SimpleButton ExternalCalibrationTileMeasureBtn;
    }
}
