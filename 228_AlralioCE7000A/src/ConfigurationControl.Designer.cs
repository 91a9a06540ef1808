namespace AlralioCE7000A
{
  using DevExpress.XtraEditors;

  partial class ConfigurationControl
  {
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
      this.groupBoxCom = new DevExpress.XtraEditors.GroupControl();
      this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
      this.groupBoxSpecularComponent = new DevExpress.XtraEditors.GroupControl();
      this.radioGroupSpecularComponent = new DevExpress.XtraEditors.RadioGroup();
      this.groupBoxMode = new DevExpress.XtraEditors.GroupControl();
      this.radioGroupMode = new DevExpress.XtraEditors.RadioGroup();
      this.groupBoxUVCutOff = new DevExpress.XtraEditors.GroupControl();
      this.radioGroupUVCutoff = new DevExpress.XtraEditors.RadioGroup();
      this.groupBoxWavelengths = new DevExpress.XtraEditors.GroupControl();
      this.radioGroupWavelengths = new DevExpress.XtraEditors.RadioGroup();
      this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
      this.groupBoxCalibInterval = new DevExpress.XtraEditors.GroupControl();
      this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.checkSetUvFilterPositionOnEveryMeasurement = new DevExpress.XtraEditors.CheckEdit();
      this.buttonSetConfiguration = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).BeginInit();
      this.groupBoxCom.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).BeginInit();
      this.groupBoxSpecularComponent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxMode)).BeginInit();
      this.groupBoxMode.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupMode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxUVCutOff)).BeginInit();
      this.groupBoxUVCutOff.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupUVCutoff.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxWavelengths)).BeginInit();
      this.groupBoxWavelengths.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).BeginInit();
      this.groupBoxCalibInterval.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkSetUvFilterPositionOnEveryMeasurement.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBoxCom
      // 
      this.groupBoxCom.Controls.Add(this.comboBoxEditComPort);
      resources.ApplyResources(this.groupBoxCom, "groupBoxCom");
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
      this.radioGroupSpecularComponent.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this.radioGroupSpecularComponent.Properties.Appearance.Options.UseBackColor = true;
      this.radioGroupSpecularComponent.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.radioGroupSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.radioGroupSpecularComponent_SelectedIndexChanged);
      // 
      // groupBoxMode
      // 
      resources.ApplyResources(this.groupBoxMode, "groupBoxMode");
      this.groupBoxMode.Controls.Add(this.radioGroupMode);
      this.groupBoxMode.Name = "groupBoxMode";
      // 
      // radioGroupMode
      // 
      resources.ApplyResources(this.radioGroupMode, "radioGroupMode");
      this.radioGroupMode.Name = "radioGroupMode";
      this.radioGroupMode.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this.radioGroupMode.Properties.Appearance.Options.UseBackColor = true;
      this.radioGroupMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.radioGroupMode.Properties.Columns = 3;
      this.radioGroupMode.SelectedIndexChanged += new System.EventHandler(this.radioGroupMode_SelectedIndexChanged);
      // 
      // groupBoxUVCutOff
      // 
      this.groupBoxUVCutOff.AccessibleRole = System.Windows.Forms.AccessibleRole.Default;
      resources.ApplyResources(this.groupBoxUVCutOff, "groupBoxUVCutOff");
      this.groupBoxUVCutOff.Controls.Add(this.radioGroupUVCutoff);
      this.groupBoxUVCutOff.Name = "groupBoxUVCutOff";
      // 
      // radioGroupUVCutoff
      // 
      resources.ApplyResources(this.radioGroupUVCutoff, "radioGroupUVCutoff");
      this.radioGroupUVCutoff.Name = "radioGroupUVCutoff";
      this.radioGroupUVCutoff.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this.radioGroupUVCutoff.Properties.Appearance.Options.UseBackColor = true;
      this.radioGroupUVCutoff.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.radioGroupUVCutoff.SelectedIndexChanged += new System.EventHandler(this.radioGroupUVCutoff_SelectedIndexChanged);
      // 
      // groupBoxWavelengths
      // 
      resources.ApplyResources(this.groupBoxWavelengths, "groupBoxWavelengths");
      this.groupBoxWavelengths.Controls.Add(this.radioGroupWavelengths);
      this.groupBoxWavelengths.Name = "groupBoxWavelengths";
      // 
      // radioGroupWavelengths
      // 
      resources.ApplyResources(this.radioGroupWavelengths, "radioGroupWavelengths");
      this.radioGroupWavelengths.Name = "radioGroupWavelengths";
      this.radioGroupWavelengths.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this.radioGroupWavelengths.Properties.Appearance.Options.UseBackColor = true;
      this.radioGroupWavelengths.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.radioGroupWavelengths.SelectedIndexChanged += new System.EventHandler(this.radioGroupWavelengths_SelectedIndexChanged);
      // 
      // labelCalibrationRequired
      // 
      this.labelCalibrationRequired.Appearance.ForeColor = System.Drawing.Color.Red;
      this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
      resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
      this.labelCalibrationRequired.Name = "labelCalibrationRequired";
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
      this.comboBoxCalibrationInterval.SelectedIndexChanged += new System.EventHandler(this.comboBoxCalibrationInterval_SelectedIndexChanged);
      this.comboBoxCalibrationInterval.EditValueChanged += new System.EventHandler(this.comboBoxCalibrationInterval_EditValueChanged);
      // 
      // labelControl2
      // 
      resources.ApplyResources(this.labelControl2, "labelControl2");
      this.labelControl2.Name = "labelControl2";
      // 
      // checkSetUvFilterPositionOnEveryMeasurement
      // 
      resources.ApplyResources(this.checkSetUvFilterPositionOnEveryMeasurement, "checkSetUvFilterPositionOnEveryMeasurement");
      this.checkSetUvFilterPositionOnEveryMeasurement.Name = "checkSetUvFilterPositionOnEveryMeasurement";
      this.checkSetUvFilterPositionOnEveryMeasurement.Properties.Caption = resources.GetString("checkSetUvFilterPositionOnEveryMeasurement.Properties.Caption");
      this.checkSetUvFilterPositionOnEveryMeasurement.CheckedChanged += new System.EventHandler(this.CheckSetUvFilterPositionOnEveryMeasurement_CheckedChanged);
      // 
      // buttonSetConfiguration
      // 
      resources.ApplyResources(this.buttonSetConfiguration, "buttonSetConfiguration");
      this.buttonSetConfiguration.Name = "buttonSetConfiguration";
      this.buttonSetConfiguration.Click += new System.EventHandler(this.ButtonSetConfiguration_Click);
      // 
      // ConfigurationControl
      // 
      this.Controls.Add(this.buttonSetConfiguration);
      this.Controls.Add(this.checkSetUvFilterPositionOnEveryMeasurement);
      this.Controls.Add(this.groupBoxCalibInterval);
      this.Controls.Add(this.groupBoxWavelengths);
      this.Controls.Add(this.groupBoxUVCutOff);
      this.Controls.Add(this.groupBoxMode);
      this.Controls.Add(this.groupBoxCom);
      this.Controls.Add(this.groupBoxSpecularComponent);
      this.Name = "ConfigurationControl";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.ConfigurationControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).EndInit();
      this.groupBoxCom.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxSpecularComponent)).EndInit();
      this.groupBoxSpecularComponent.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupSpecularComponent.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxMode)).EndInit();
      this.groupBoxMode.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupMode.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxUVCutOff)).EndInit();
      this.groupBoxUVCutOff.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupUVCutoff.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxWavelengths)).EndInit();
      this.groupBoxWavelengths.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).EndInit();
      this.groupBoxCalibInterval.ResumeLayout(false);
      this.groupBoxCalibInterval.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkSetUvFilterPositionOnEveryMeasurement.Properties)).EndInit();
      this.ResumeLayout(false);
    }

    private DevExpress.XtraEditors.SimpleButton buttonSetConfiguration;
    private CheckEdit checkSetUvFilterPositionOnEveryMeasurement;
    private ComboBoxEdit comboBoxCalibrationInterval;
    private ComboBoxEdit comboBoxEditComPort;
    private DevExpress.XtraEditors.GroupControl groupBoxCalibInterval;
    private DevExpress.XtraEditors.GroupControl groupBoxCom;
    private DevExpress.XtraEditors.GroupControl groupBoxMode;
    private DevExpress.XtraEditors.GroupControl groupBoxSpecularComponent;
    private DevExpress.XtraEditors.GroupControl groupBoxUVCutOff;
    private DevExpress.XtraEditors.GroupControl groupBoxWavelengths;
    private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.RadioGroup radioGroupMode;
    private DevExpress.XtraEditors.RadioGroup radioGroupSpecularComponent;
    private DevExpress.XtraEditors.RadioGroup radioGroupUVCutoff;
    private DevExpress.XtraEditors.RadioGroup radioGroupWavelengths;
  }
}
