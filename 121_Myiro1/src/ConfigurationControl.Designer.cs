using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
namespace Myiro1
{
    public partial class ConfigurationControl
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlCalibrationIntervalUnit = new DevExpress.XtraEditors.LabelControl();
            this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxMeasurementCondition = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelMeasurementType = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxMeasurementType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupBoxComPort = new DevExpress.XtraEditors.GroupControl();
            this.groupBoxCalibInterval = new DevExpress.XtraEditors.GroupControl();
            this.colibriGroupControlMeasurementCondition = new DevExpress.XtraEditors.GroupControl();
            this.labelMeasurementCondition = new DevExpress.XtraEditors.LabelControl();
            this.deviceGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.soundDeviceCheckBox = new System.Windows.Forms.CheckBox();
            this.labelSoundDevice = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementCondition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).BeginInit();
            this.groupBoxComPort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).BeginInit();
            this.groupBoxCalibInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlMeasurementCondition)).BeginInit();
            this.colibriGroupControlMeasurementCondition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceGroupControl)).BeginInit();
            this.deviceGroupControl.SuspendLayout();
            this.SuspendLayout();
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
            this.comboBoxCalibrationInterval.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxCalibrationIntervalSelectedIndexChanged);
            this.comboBoxCalibrationInterval.SelectedValueChanged += new System.EventHandler(this.OnComboBoxCalibrationIntervalEditValueChanged);
            // 
            // labelControlCalibrationIntervalUnit
            // 
            resources.ApplyResources(this.labelControlCalibrationIntervalUnit, "labelControlCalibrationIntervalUnit");
            this.labelControlCalibrationIntervalUnit.Name = "labelControlCalibrationIntervalUnit";
            // 
            // labelCalibrationRequired
            // 
            this.labelCalibrationRequired.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
            this.labelCalibrationRequired.Name = "labelCalibrationRequired";
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
            this.comboBoxEditComPort.Name = "comboBoxEditComPort";
            this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
            this.comboBoxEditComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxEditComPortSelectedIndexChanged);
            // 
            // comboBoxMeasurementCondition
            // 
            resources.ApplyResources(this.comboBoxMeasurementCondition, "comboBoxMeasurementCondition");
            this.comboBoxMeasurementCondition.Name = "comboBoxMeasurementCondition";
            this.comboBoxMeasurementCondition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxMeasurementCondition.Properties.Buttons"))))});
            this.comboBoxMeasurementCondition.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxMeasurementCondition.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxEditMeasurementConditionSelectedIndexChanged);
            // 
            // labelMeasurementType
            // 
            resources.ApplyResources(this.labelMeasurementType, "labelMeasurementType");
            this.labelMeasurementType.Name = "labelMeasurementType";
            // 
            // comboBoxMeasurementType
            // 
            resources.ApplyResources(this.comboBoxMeasurementType, "comboBoxMeasurementType");
            this.comboBoxMeasurementType.Name = "comboBoxMeasurementType";
            this.comboBoxMeasurementType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxMeasurementType.Properties.Buttons"))))});
            this.comboBoxMeasurementType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxMeasurementType.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxMeasurementTypeSelectedIndexChanged);
            // 
            // groupBoxComPort
            // 
            this.groupBoxComPort.Controls.Add(this.comboBoxEditComPort);
            resources.ApplyResources(this.groupBoxComPort, "groupBoxComPort");
            this.groupBoxComPort.Name = "groupBoxComPort";
            // 
            // groupBoxCalibInterval
            // 
            resources.ApplyResources(this.groupBoxCalibInterval, "groupBoxCalibInterval");
            this.groupBoxCalibInterval.Controls.Add(this.comboBoxCalibrationInterval);
            this.groupBoxCalibInterval.Controls.Add(this.labelControlCalibrationIntervalUnit);
            this.groupBoxCalibInterval.Controls.Add(this.labelCalibrationRequired);
            this.groupBoxCalibInterval.Name = "groupBoxCalibInterval";
            // 
            // colibriGroupControlMeasurementCondition
            // 
            resources.ApplyResources(this.colibriGroupControlMeasurementCondition, "colibriGroupControlMeasurementCondition");
            this.colibriGroupControlMeasurementCondition.Controls.Add(this.comboBoxMeasurementCondition);
            this.colibriGroupControlMeasurementCondition.Controls.Add(this.labelMeasurementCondition);
            this.colibriGroupControlMeasurementCondition.Controls.Add(this.labelMeasurementType);
            this.colibriGroupControlMeasurementCondition.Controls.Add(this.comboBoxMeasurementType);
            this.colibriGroupControlMeasurementCondition.Name = "colibriGroupControlMeasurementCondition";
            // 
            // labelMeasurementCondition
            // 
            resources.ApplyResources(this.labelMeasurementCondition, "labelMeasurementCondition");
            this.labelMeasurementCondition.Name = "labelMeasurementCondition";
            // 
            // deviceGroupControl
            // 
            resources.ApplyResources(this.deviceGroupControl, "deviceGroupControl");
            this.deviceGroupControl.Controls.Add(this.soundDeviceCheckBox);
            this.deviceGroupControl.Controls.Add(this.labelSoundDevice);
            this.deviceGroupControl.Name = "deviceGroupControl";
            // 
            // soundDeviceCheckBox
            // 
            resources.ApplyResources(this.soundDeviceCheckBox, "soundDeviceCheckBox");
            this.soundDeviceCheckBox.Name = "soundDeviceCheckBox";
            this.soundDeviceCheckBox.UseVisualStyleBackColor = true;
            this.soundDeviceCheckBox.CheckedChanged += new System.EventHandler(this.OnSoundDeviceCheckBoxCheckedChanged);
            // 
            // labelSoundDevice
            // 
            resources.ApplyResources(this.labelSoundDevice, "labelSoundDevice");
            this.labelSoundDevice.Name = "labelSoundDevice";
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.deviceGroupControl);
            this.Controls.Add(this.colibriGroupControlMeasurementCondition);
            this.Controls.Add(this.groupBoxCalibInterval);
            this.Controls.Add(this.groupBoxComPort);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControlLoad);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementCondition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxComPort)).EndInit();
            this.groupBoxComPort.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalibInterval)).EndInit();
            this.groupBoxCalibInterval.ResumeLayout(false);
            this.groupBoxCalibInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlMeasurementCondition)).EndInit();
            this.colibriGroupControlMeasurementCondition.ResumeLayout(false);
            this.colibriGroupControlMeasurementCondition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceGroupControl)).EndInit();
            this.deviceGroupControl.ResumeLayout(false);
            this.deviceGroupControl.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
