/*
 * Binds the first row of a NixSpectro2Config data set to a settings panel for connection mode,
 * calibration interval, last calibration time, a calibration-required warning and measurement
 * condition. On Load each control is filled from the row. Change handlers then write user edits
 * straight back to that row. The row is the only shared state. Changing the interval re-evaluates
 * the warning. Outside callers can call UpdateGuiCalibrationRelatedInfo to refresh the date and
 * the warning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Extensions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace NixSpectro2
{
    public sealed class ConfigurationControl : ConfigurationControlBase
    {
        readonly NixSpectro2Config configuration;
        private LabelControl labelCalibrationRequired;
        private LabelControl labelControlCalibrationIntervalUnit;
        private ComboBoxEdit comboBoxCalibrationInterval;
        private ComboBoxEdit comboBoxMeasurementCondition;
        private GroupControl groupBoxComPort;
        private GroupControl groupBoxCalibInterval;
        private GroupControl colibriGroupControlMeasurementCondition;
        private LabelControl labelMeasurementCondition;
        private RadioGroup radioGroupUsbBluetooth;
        private LabelControl labelLastCalibrationDate;
        private TextEdit textEditLastCalibration;

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();
            // The argument must be a NixSpectro2Config, because the as cast gives null for any
            // other DataSet type.
            this.configuration = configuration as NixSpectro2Config;
        }

        public override DataSet ConfigurationDS => configuration;

        /// <summary>
        /// Every read and write goes to row 0, so the Configuration table needs at least one row
        /// before Load.
        /// </summary>
        private NixSpectro2Config.ConfigurationRow ConfigurationRow => configuration.Configuration[0];

        /// <summary>
        /// The handlers are subscribed in InitializeComponent, so the selections made here also
        /// fire them. With a null interval or condition, loading writes the default into the row.
        /// </summary>
        private void ConfigurationControlLoad()
        {           
            this.Enabled = true;

            InitializeConnectionMode();
            InitializeCalibrationInterval();
            InitializeLastCalibrationCalibrationTime();
            InitializeCalibrationRequired();
            InitializeMeasurementCondition();
        }

        private void ConfigurationControlLoad(object? sender, EventArgs e) 
            => ConfigurationControlLoad();

        private void InitializeConnectionMode() 
            => radioGroupUsbBluetooth.SelectedIndex = ConfigurationRow.UseBluetooth == true ? 1 : 0;

        private void InitializeCalibrationInterval()
        {
            List<int> compatibleintervallist = CalibrationInterval.CompatibleElements();

            if (ConfigurationRow.IsCalibrationIntervalNull() == false)
            {
                // for backward compatibility. not all intervals may be in the list
                if( compatibleintervallist.Contains(ConfigurationRow.CalibrationInterval) == false )
                {
                    // A stored 12 is appended here, and Sort then moves it among the other values
                    // by size, so the stored value can still be selected.
                    compatibleintervallist.Add(ConfigurationRow.CalibrationInterval);
                }
            }

            compatibleintervallist.Sort();

            comboBoxCalibrationInterval.Properties.Items.AddRange(compatibleintervallist);
            // Items must be added before this assignment, otherwise the selection has nothing to
            // match.
            comboBoxCalibrationInterval.SelectedItem = ConfigurationRow.IsCalibrationIntervalNull() ? CalibrationInterval.Default() : ConfigurationRow.CalibrationInterval;
        }

        private void InitializeMeasurementCondition()
        {
            // The Ids are boxed to object so they can be passed to the editor's AddRange.
            var scanModeList = ScanModeType.UserOptions.Select(i => (object)i.Id).ToArray();
            comboBoxMeasurementCondition.Properties.Items.AddRange(scanModeList);

            comboBoxMeasurementCondition.SelectedItem = ConfigurationRow.IsMeasurementConditionNull() ? ScanModeType.Default().Id : ConfigurationRow.MeasurementCondition;

            // With a single option the box is disabled, because there is nothing to choose.
            comboBoxMeasurementCondition.Enabled = comboBoxMeasurementCondition.Properties.Items.Count > 1;
        }

        /// <summary>
        /// Only the date and the warning are refreshed. The interval and condition lists are not
        /// rebuilt.
        /// </summary>
        public void UpdateGuiCalibrationRelatedInfo()
        {
            UpdateLastCalibrationCalibrationTime();
            UpdateCalibrationRequired();
        }

        private void UpdateLastCalibrationCalibrationTime()
        {
            InitializeLastCalibrationCalibrationTime();
        }

        private void InitializeLastCalibrationCalibrationTime()
        {
            bool haslastcalibrationvalue = ConfigurationRow.IsLastCalibrationTransNull() == false;

            // A null date and the MinValue sentinel both show UNKNOWN. Any other date is shown in
            // local time, in the current culture's format.
            textEditLastCalibration.Text = haslastcalibrationvalue && ConfigurationRow.LastCalibrationTrans != CalibrationDate.DefaultLastCalibrationDate() ? 
                                                                ConfigurationRow.LastCalibrationTrans
                                                                                .ToLocalTime()
                                                                                .ToString(CultureInfo.CurrentCulture) 
                                                           : SpectroLiteralsResx.UNKNOWN;
        }

        private void UpdateCalibrationRequired()
        {
            InitializeCalibrationRequired();
        }

        private void InitializeCalibrationRequired()
        {
            // NixSpectro2SpectroDriver decides from the whole row, so this must run after any
            // interval change.
            labelCalibrationRequired.Visible = NixSpectro2SpectroDriver.IsCalibrationRequired(ConfigurationRow);
        }
        
        private void SetCalibrationInterval()
        {
            // EditValue may hold the typed text or the selected int, and ToString covers both.
            string editValue = comboBoxCalibrationInterval.EditValue.ToString();

            // Blank or non-numeric text leaves the interval unchanged.
            if (int.TryParse(editValue, out int parsedInterval) == false)
                return;

            // Entered text such as -8 is stored as 8.
            int interval = Math.Abs(parsedInterval);

            // ignore value has not changed
            if (ConfigurationRow.IsCalibrationIntervalNull() == false && interval == ConfigurationRow.CalibrationInterval) 
            { 
                return; 
            }

            // The warning is refreshed after the write so it reflects the new interval.
            ConfigurationRow.CalibrationInterval = interval;

            UpdateCalibrationRequired();
        }

        // EVENTHANDLERS  

        private void OnComboBoxCalibrationIntervalSelectedIndexChanged(object sender, EventArgs e) 
            => SetCalibrationInterval();

        /// <summary>
        /// The selected Id is stored as its string form.
        /// </summary>
        private void OnComboBoxEditMeasurementConditionSelectedIndexChanged(object sender, EventArgs e) 
            => ConfigurationRow.MeasurementCondition = comboBoxMeasurementCondition.EditValue.ToString();

        private void RadioGroupUsbBluetoothChanged(object sender, EventArgs e) 
            => ConfigurationRow.UseBluetooth = (radioGroupUsbBluetooth.SelectedIndex == 1);

        /// <summary>
        /// Lays out the controls from resources and subscribes the change handlers and the Load
        /// handler. Both combo boxes show whole numbers with the ##0 format.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationControl));
            comboBoxCalibrationInterval = new ComboBoxEdit();
            labelControlCalibrationIntervalUnit = new LabelControl();
            labelCalibrationRequired = new LabelControl();
            comboBoxMeasurementCondition = new ComboBoxEdit();
            groupBoxComPort = new GroupControl();
            radioGroupUsbBluetooth = new RadioGroup();
            groupBoxCalibInterval = new GroupControl();
            textEditLastCalibration = new TextEdit();
            labelLastCalibrationDate = new LabelControl();
            colibriGroupControlMeasurementCondition = new GroupControl();
            labelMeasurementCondition = new LabelControl();
            ((ISupportInitialize)comboBoxCalibrationInterval.Properties).BeginInit();
            ((ISupportInitialize)comboBoxMeasurementCondition.Properties).BeginInit();
            ((ISupportInitialize)groupBoxComPort).BeginInit();
            groupBoxComPort.SuspendLayout();
            ((ISupportInitialize)radioGroupUsbBluetooth.Properties).BeginInit();
            ((ISupportInitialize)groupBoxCalibInterval).BeginInit();
            groupBoxCalibInterval.SuspendLayout();
            ((ISupportInitialize)textEditLastCalibration.Properties).BeginInit();
            ((ISupportInitialize)colibriGroupControlMeasurementCondition).BeginInit();
            colibriGroupControlMeasurementCondition.SuspendLayout();
            SuspendLayout();
            // 
            // comboBoxCalibrationInterval
            // 
            resources.ApplyResources(comboBoxCalibrationInterval, "comboBoxCalibrationInterval");
            comboBoxCalibrationInterval.Name = "comboBoxCalibrationInterval";
            comboBoxCalibrationInterval.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("comboBoxCalibrationInterval.Properties.Buttons"))});
            comboBoxCalibrationInterval.Properties.DisplayFormat.FormatString = "##0";
            comboBoxCalibrationInterval.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            comboBoxCalibrationInterval.Properties.EditFormat.FormatString = "##0";
            comboBoxCalibrationInterval.Properties.EditFormat.FormatType = FormatType.Numeric;
            comboBoxCalibrationInterval.SelectedIndexChanged += OnComboBoxCalibrationIntervalSelectedIndexChanged;
            // 
            // labelControlCalibrationIntervalUnit
            // 
            resources.ApplyResources(labelControlCalibrationIntervalUnit, "labelControlCalibrationIntervalUnit");
            labelControlCalibrationIntervalUnit.Name = "labelControlCalibrationIntervalUnit";
            // 
            // labelCalibrationRequired
            // 
            labelCalibrationRequired.Appearance.ForeColor = Color.Red;
            labelCalibrationRequired.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(labelCalibrationRequired, "labelCalibrationRequired");
            labelCalibrationRequired.Name = "labelCalibrationRequired";
            // 
            // comboBoxMeasurementCondition
            // 
            resources.ApplyResources(comboBoxMeasurementCondition, "comboBoxMeasurementCondition");
            comboBoxMeasurementCondition.Name = "comboBoxMeasurementCondition";
            comboBoxMeasurementCondition.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("comboBoxMeasurementCondition.Properties.Buttons"))});
            comboBoxMeasurementCondition.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            comboBoxMeasurementCondition.SelectedIndexChanged += OnComboBoxEditMeasurementConditionSelectedIndexChanged;
            // 
            // groupBoxComPort
            // 
            groupBoxComPort.Controls.Add(radioGroupUsbBluetooth);
            resources.ApplyResources(groupBoxComPort, "groupBoxComPort");
            groupBoxComPort.Name = "groupBoxComPort";
            // 
            // radioGroupUsbBluetooth
            // 
            resources.ApplyResources(radioGroupUsbBluetooth, "radioGroupUsbBluetooth");
            radioGroupUsbBluetooth.Name = "radioGroupUsbBluetooth";
            radioGroupUsbBluetooth.Properties.Columns = 1;
            radioGroupUsbBluetooth.Properties.Items.AddRange(new RadioGroupItem[] {
                new RadioGroupItem(resources.GetObject("radioGroupUsbBluetooth.Properties.Items"), resources.GetString("radioGroupUsbBluetooth.Properties.Items1"), (bool)resources.GetObject("radioGroupUsbBluetooth.Properties.Items2"), resources.GetObject("radioGroupUsbBluetooth.Properties.Items3"), resources.GetString("radioGroupUsbBluetooth.Properties.Items4")),
                new RadioGroupItem(resources.GetObject("radioGroupUsbBluetooth.Properties.Items5"), resources.GetString("radioGroupUsbBluetooth.Properties.Items6"), (bool)resources.GetObject("radioGroupUsbBluetooth.Properties.Items7"), resources.GetObject("radioGroupUsbBluetooth.Properties.Items8"), resources.GetString("radioGroupUsbBluetooth.Properties.Items9"))});
            radioGroupUsbBluetooth.SelectedIndexChanged += RadioGroupUsbBluetoothChanged;
            // 
            // groupBoxCalibInterval
            // 
            resources.ApplyResources(groupBoxCalibInterval, "groupBoxCalibInterval");
            groupBoxCalibInterval.Controls.Add(textEditLastCalibration);
            groupBoxCalibInterval.Controls.Add(labelLastCalibrationDate);
            groupBoxCalibInterval.Controls.Add(comboBoxCalibrationInterval);
            groupBoxCalibInterval.Controls.Add(labelControlCalibrationIntervalUnit);
            groupBoxCalibInterval.Controls.Add(labelCalibrationRequired);
            groupBoxCalibInterval.Name = "groupBoxCalibInterval";
            // 
            // textEditLastCalibration
            // 
            resources.ApplyResources(textEditLastCalibration, "textEditLastCalibration");
            textEditLastCalibration.Name = "textEditLastCalibration";
            textEditLastCalibration.Properties.ReadOnly = true;
            // 
            // labelLastCalibrationDate
            // 
            resources.ApplyResources(labelLastCalibrationDate, "labelLastCalibrationDate");
            labelLastCalibrationDate.Name = "labelLastCalibrationDate";
            // 
            // colibriGroupControlMeasurementCondition
            // 
            resources.ApplyResources(colibriGroupControlMeasurementCondition, "colibriGroupControlMeasurementCondition");
            colibriGroupControlMeasurementCondition.Controls.Add(comboBoxMeasurementCondition);
            colibriGroupControlMeasurementCondition.Controls.Add(labelMeasurementCondition);
            colibriGroupControlMeasurementCondition.Name = "colibriGroupControlMeasurementCondition";
            // 
            // labelMeasurementCondition
            // 
            resources.ApplyResources(labelMeasurementCondition, "labelMeasurementCondition");
            labelMeasurementCondition.Name = "labelMeasurementCondition";
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(colibriGroupControlMeasurementCondition);
            Controls.Add(groupBoxCalibInterval);
            Controls.Add(groupBoxComPort);
            Name = "ConfigurationControl";
            Load += ConfigurationControlLoad;
            ((ISupportInitialize)comboBoxCalibrationInterval.Properties).EndInit();
            ((ISupportInitialize)comboBoxMeasurementCondition.Properties).EndInit();
            ((ISupportInitialize)groupBoxComPort).EndInit();
            groupBoxComPort.ResumeLayout(false);
            ((ISupportInitialize)radioGroupUsbBluetooth.Properties).EndInit();
            ((ISupportInitialize)groupBoxCalibInterval).EndInit();
            groupBoxCalibInterval.ResumeLayout(false);
            groupBoxCalibInterval.PerformLayout();
            ((ISupportInitialize)textEditLastCalibration.Properties).EndInit();
            ((ISupportInitialize)colibriGroupControlMeasurementCondition).EndInit();
            colibriGroupControlMeasurementCondition.ResumeLayout(false);
            colibriGroupControlMeasurementCondition.PerformLayout();
            ResumeLayout(false);
        }
    }
}
