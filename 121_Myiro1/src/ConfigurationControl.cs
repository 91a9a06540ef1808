/*
 * Lets the user edit the first Configuration row of a Myiro1Config dataset through a settings
 * panel. On Load, each section fills its editor from that row and falls back to a default where a
 * column is null. The change handlers write the chosen value straight back into the same row. Port
 * choices come from FdxSdk, with the default entry put first, and interval choices are the presets
 * plus any stored custom value. Interval edits pass through SetCalibrationInterval, which
 * refreshes the red calibration-required label after a real change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
#pragma warning disable 1591
namespace Myiro1
{
    public partial class ConfigurationControl : Selratia.Spectrometer.Windows.OnTheWayOut.UI.ConfigurationControlBase
    {
        private readonly Myiro1Config configuration;
        private LabelControl labelCalibrationRequired;
        private LabelControl labelControlCalibrationIntervalUnit;
        private ComboBoxEdit comboBoxCalibrationInterval;
        private ComboBoxEdit comboBoxEditComPort;
        private ComboBoxEdit comboBoxMeasurementCondition;
        private LabelControl labelMeasurementType;
        private ComboBoxEdit comboBoxMeasurementType;
        private GroupControl groupBoxComPort;
        private GroupControl groupBoxCalibInterval;
        private GroupControl colibriGroupControlMeasurementCondition;
        private LabelControl labelMeasurementCondition;
        private GroupControl deviceGroupControl;
        private LabelControl labelSoundDevice;
        private CheckBox soundDeviceCheckBox;

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();

            // Callers must pass a Myiro1Config, because any other DataSet leaves this field null
            // and ConfigurationRow then throws on first use.
            this.configuration = configuration as Myiro1Config;
        }

        public override DataSet ConfigurationDS => configuration;

        /// <summary>
        /// Reads index 0 again on every access, so the Configuration table must hold a row before
        /// Load.
        /// </summary>
        private Myiro1Config.ConfigurationRow ConfigurationRow => configuration.Configuration[0];

        private void ConfigurationControlLoad(object sender, EventArgs e)
        {
            Enabled = true;
            InitializeComPort();
            InitializeCalibrationInterval();
            InitializeMeasurementCondition();
            InitializeMeasurementType();
            InitializeDeviceSection();
        }

        private void InitializeComPort()
        {
            comboBoxEditComPort.Properties.Items.Clear();
            // If the port query fails, the list ends up holding only the default entry.
            if (FdxSdk.GetDevicePortNameList(out var portList))
            {
                foreach (var portName in portList)
                {
                    comboBoxEditComPort.Properties.Items.Add(portName);
                }
            }

            // Inserting the default at index 0 after the scan puts it at the head of the list
            // whether or not ports were found.
            comboBoxEditComPort.Properties.Items.Insert(0, ComPort.Default());
            comboBoxEditComPort.EditValue = ConfigurationRow.IsComPortNull() ? ComPort.Default() : ConfigurationRow.ComPort;
        }

        private void InitializeCalibrationInterval()
        {
            var intervals = CalibrationIntervalM1.CompatibleElements();
            
            //Add custom interval from storage
            if (!ConfigurationRow.IsCalibrationIntervalNull() && !intervals.Contains(ConfigurationRow.CalibrationInterval))
            {
                intervals.Add(ConfigurationRow.CalibrationInterval);
            }
            intervals.Sort();
            comboBoxCalibrationInterval.Properties.Items.AddRange(intervals);
            // A null column selects 4, the default preset.
            comboBoxCalibrationInterval.SelectedItem = ConfigurationRow.IsCalibrationIntervalNull() ?
                CalibrationIntervalM1.Default() : ConfigurationRow.CalibrationInterval;
            UpdateGuiCalibrationRequired();
        }

        private void InitializeMeasurementType()
        {
            comboBoxMeasurementType.Properties.Items.AddRange(MeasurementType.CompatibleElements());
            comboBoxMeasurementType.SelectedItem = ConfigurationRow.IsMeasurementTypeNull() ?
                MeasurementType.Default() : MeasurementType.FromIdOrDefault(ConfigurationRow.MeasurementType);
            // When there is only one choice, the editor is disabled because there is nothing to
            // pick.
            comboBoxMeasurementType.Enabled = comboBoxMeasurementType.Properties.Items.Count > 1;
        }

        private void InitializeDeviceSection()
        {
            this.soundDeviceCheckBox.Checked = ConfigurationRow.SoundSetting;
        }

        private void InitializeMeasurementCondition()
        {
            comboBoxMeasurementCondition.Properties.Items.AddRange(MeasurementCondition.CompatibleElements());
            comboBoxMeasurementCondition.SelectedItem =
                ConfigurationRow.IsMeasurementConditionNull() ? MeasurementCondition.Default() : MeasurementCondition.FromIdOrDefault(ConfigurationRow.MeasurementCondition);
            comboBoxMeasurementCondition.Enabled = comboBoxMeasurementCondition.Properties.Items.Count > 1;
        }

        public void UpdateGuiCalibrationRequired()
        {
            labelCalibrationRequired.Visible = Myiro1SpectroDriver.IsCalibrationRequired(ConfigurationRow);
        }

        private void SetCalibrationInterval()
        {
            // Both the index event and the value event call this method, so one selection can run
            // it twice. The equality check below turns the second run into a no-op.
            var calibrationIntervalStr = comboBoxCalibrationInterval.EditValue?.ToString();
            if (string.IsNullOrEmpty(calibrationIntervalStr))
            {
                return;
            }

            // Text that is not a number, such as "abc", is ignored and leaves the row unchanged.
            if (!int.TryParse(calibrationIntervalStr, out var parsedInterval))
            {
                return;
            }

            // A typed "-6" is stored as 6.
            var calibrationInterval = Math.Abs(parsedInterval);
            // Unchanged values return early, which skips both the row write and the label refresh.
            if (!ConfigurationRow.IsCalibrationIntervalNull()
               && calibrationInterval == ConfigurationRow.CalibrationInterval)
            {
                return;
            }
            ConfigurationRow.CalibrationInterval = calibrationInterval;

            // Refreshes the label from the row that was just updated.
            UpdateGuiCalibrationRequired();
        }

        private void OnComboBoxEditComPortSelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking the default stores the literal "Auto" text, not an empty value.
            ConfigurationRow.ComPort = comboBoxEditComPort.EditValue.ToString();
        }

        private void OnComboBoxCalibrationIntervalSelectedIndexChanged(object sender, EventArgs e)
        {
            SetCalibrationInterval();
        }

        private void OnComboBoxCalibrationIntervalEditValueChanged(object sender, EventArgs e)
        {
            SetCalibrationInterval();
        }


        private void OnComboBoxEditMeasurementConditionSelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast depends on the items being the MeasurementCondition objects added at load.
            // The row keeps only their Id.
            ConfigurationRow.MeasurementCondition = ((MeasurementCondition) comboBoxMeasurementCondition.EditValue).Id;
        }

        private void OnComboBoxMeasurementTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            // The row keeps only the Id of the selected MeasurementType object.
            ConfigurationRow.MeasurementType = ((MeasurementType)comboBoxMeasurementType.EditValue).Id;
        }

        private void OnSoundDeviceCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // Each toggle is written to the row immediately.
            ConfigurationRow.SoundSetting = this.soundDeviceCheckBox.Checked;
        }
    }
}
#pragma warning restore 1591
