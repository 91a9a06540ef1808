/*
 * Edits row 0 of a FennoVanConfigDS through DevExpress editors. On Load, the row's wavelength
 * count, calibration interval, scan mode and measurement illuminant are copied into the editors,
 * and each editor's change handler writes its value straight back into that row. The calibration
 * group shows the last calibration time and shows a warning label once that time plus the interval
 * in hours has passed. Row 0 must exist before the control loads.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace FennoVan
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        private readonly FennoVanConfigDS configuration;

        private IContainer components;
        private GroupControl groupControlWaveLengths;
        private RadioGroup radioGroupWaveLengths;
        private GroupControl groupControlCalibration;
        private LabelControl labelLastCalibration;
        private LabelControl labelControl1;
        private ComboBoxEdit comboBoxCalibrationInterval;
        private LabelControl labelControl2;
        private LabelControl labelCalibrationNeeded;
        private GroupControl groupControlScanningMode;
        private RadioGroup radioGroupScanMode;
        private GroupControl colibriGroupControl1;
        private RadioGroup radioGroupMeasIlluminant;

        public ConfigurationControl()
        {
            InitializeComponent();
        }

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();

            // The as cast yields null for any DataSet that is not a FennoVanConfigDS, and
            // ConfigurationDS then returns null as well.
            this.configuration = configuration as FennoVanConfigDS;
        }

        public override DataSet ConfigurationDS
        {
            get
            {
                return configuration;
            }
        }

        /// <summary>
        /// The change handlers are attached in InitializeComponent, so setting each EditValue here
        /// can fire them and write the same values back into the row.
        /// </summary>
        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            FennoVanConfigDS.ConfigurationRow configRow = configuration.Configuration[0];

            radioGroupWaveLengths.EditValue = configRow.NumberOfWaveLengths;

            // The combo items are strings, so the interval is formatted with the invariant culture
            // to match an item and to parse back in comboBoxCalibrationInterval_EditValueChanged.
            comboBoxCalibrationInterval.EditValue =
                configRow.CalibrationInterval.ToString(System.Globalization.CultureInfo.InvariantCulture);

            radioGroupScanMode.EditValue = configRow.ScanningMode;

            radioGroupMeasIlluminant.EditValue = configRow.MeasurementIlluminant;

            UpdateGuiCalibrationRequired();
        }

        /// <summary>
        /// The stored date is treated as UTC, both for display and for the comparison with
        /// DateTime.UtcNow. For example, a calibration at 08:00 UTC with an interval of 24 makes
        /// the warning visible after 08:00 UTC the next day.
        /// </summary>
        private void UpdateGuiCalibrationRequired()
        {
            FennoVanConfigDS.ConfigurationRow configRow = configuration.Configuration[0];
            // Show calibration date and time in local timezone
            DateTime localCalibrationDate = configRow.LastCalibrationDate.ToLocalTime();
            labelLastCalibration.Text = localCalibrationDate.ToString("g");   // shows date and time in local time

            // Calibration must be done regulary for good results. 

            // Calculate how long we are allowed to measure without calibration.
            double calibrationInterval = configRow.CalibrationInterval;

            // Check if lastcalibrationdate is too old.
            labelCalibrationNeeded.Visible = configRow.LastCalibrationDate.AddHours(calibrationInterval) < DateTime.UtcNow;
        }

        /// <summary>
        /// This re-evaluates the calibration warning after a connection check.
        /// </summary>
        internal void PostCheckConnection(bool success)
        {
            UpdateGuiCalibrationRequired();
        }

        private void radioGroupWaveLengths_SelectedIndexChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].NumberOfWaveLengths = Convert.ToInt32(radioGroupWaveLengths.EditValue);
        }

        private void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
        {
            // The text editor is disabled, so the value comes from one of the resource-loaded item
            // strings, and each of those must parse as an int.
            configuration.Configuration[0].CalibrationInterval = int.Parse(comboBoxCalibrationInterval.EditValue.ToString());
        }

        private void radioGroupScanMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The scan mode items' values must be boxed bools; any other type throws
            // InvalidCastException here.
            configuration.Configuration[0].ScanningMode = (bool)radioGroupScanMode.EditValue;
        }

        private void radioGroupMeasIlluminant_SelectedIndexChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].MeasurementIlluminant = Convert.ToInt32(radioGroupMeasIlluminant.EditValue);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            LabelControl labelControl3;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationControl));
            groupControlWaveLengths = new GroupControl();
            radioGroupWaveLengths = new RadioGroup();
            groupControlCalibration = new GroupControl();
            labelCalibrationNeeded = new LabelControl();
            comboBoxCalibrationInterval = new ComboBoxEdit();
            labelControl2 = new LabelControl();
            labelLastCalibration = new LabelControl();
            labelControl1 = new LabelControl();
            groupControlScanningMode = new GroupControl();
            radioGroupScanMode = new RadioGroup();
            colibriGroupControl1 = new GroupControl();
            radioGroupMeasIlluminant = new RadioGroup();
            labelControl3 = new LabelControl();
            ((ISupportInitialize)groupControlWaveLengths).BeginInit();
            groupControlWaveLengths.SuspendLayout();
            ((ISupportInitialize)radioGroupWaveLengths.Properties).BeginInit();
            ((ISupportInitialize)groupControlCalibration).BeginInit();
            groupControlCalibration.SuspendLayout();
            ((ISupportInitialize)comboBoxCalibrationInterval.Properties).BeginInit();
            ((ISupportInitialize)groupControlScanningMode).BeginInit();
            groupControlScanningMode.SuspendLayout();
            ((ISupportInitialize)radioGroupScanMode.Properties).BeginInit();
            ((ISupportInitialize)colibriGroupControl1).BeginInit();
            colibriGroupControl1.SuspendLayout();
            ((ISupportInitialize)radioGroupMeasIlluminant.Properties).BeginInit();
            SuspendLayout();
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // groupControlWaveLengths
            // 
            resources.ApplyResources(groupControlWaveLengths, "groupControlWaveLengths");
            groupControlWaveLengths.Controls.Add(radioGroupWaveLengths);
            groupControlWaveLengths.Name = "groupControlWaveLengths";
            // 
            // radioGroupWaveLengths
            // 
            resources.ApplyResources(radioGroupWaveLengths, "radioGroupWaveLengths");
            radioGroupWaveLengths.Name = "radioGroupWaveLengths";
            radioGroupWaveLengths.Properties.Appearance.BackColor = (Color)resources.GetObject("radioGroupWaveLengths.Properties.Appearance.BackColor");
            radioGroupWaveLengths.Properties.Appearance.Options.UseBackColor = true;
            radioGroupWaveLengths.Properties.BorderStyle = BorderStyles.NoBorder;
            radioGroupWaveLengths.Properties.Columns = 2;
            radioGroupWaveLengths.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(resources.GetObject("radioGroupWaveLengths.Properties.Items"), resources.GetString("radioGroupWaveLengths.Properties.Items1")),
                new RadioGroupItem(resources.GetObject("radioGroupWaveLengths.Properties.Items2"), resources.GetString("radioGroupWaveLengths.Properties.Items3"))
            });
            radioGroupWaveLengths.SelectedIndexChanged += new EventHandler(radioGroupWaveLengths_SelectedIndexChanged);
            // 
            // groupControlCalibration
            // 
            resources.ApplyResources(groupControlCalibration, "groupControlCalibration");
            groupControlCalibration.Controls.Add(labelCalibrationNeeded);
            groupControlCalibration.Controls.Add(labelControl3);
            groupControlCalibration.Controls.Add(comboBoxCalibrationInterval);
            groupControlCalibration.Controls.Add(labelControl2);
            groupControlCalibration.Controls.Add(labelLastCalibration);
            groupControlCalibration.Controls.Add(labelControl1);
            groupControlCalibration.Name = "groupControlCalibration";
            // 
            // labelCalibrationNeeded
            // 
            labelCalibrationNeeded.Appearance.Font = (Font)resources.GetObject("labelCalibrationNeeded.Appearance.Font");
            labelCalibrationNeeded.Appearance.ForeColor = (Color)resources.GetObject("labelCalibrationNeeded.Appearance.ForeColor");
            resources.ApplyResources(labelCalibrationNeeded, "labelCalibrationNeeded");
            labelCalibrationNeeded.Name = "labelCalibrationNeeded";
            // 
            // comboBoxCalibrationInterval
            // 
            resources.ApplyResources(comboBoxCalibrationInterval, "comboBoxCalibrationInterval");
            comboBoxCalibrationInterval.Name = "comboBoxCalibrationInterval";
            comboBoxCalibrationInterval.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton((ButtonPredefines)resources.GetObject("comboBoxCalibrationInterval.Properties.Buttons"))
            });
            comboBoxCalibrationInterval.Properties.DisplayFormat.FormatString = "##0";
            comboBoxCalibrationInterval.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            comboBoxCalibrationInterval.Properties.EditFormat.FormatString = "##0";
            comboBoxCalibrationInterval.Properties.EditFormat.FormatType = FormatType.Numeric;
            comboBoxCalibrationInterval.Properties.Items.AddRange(new object[]
            {
                resources.GetString("comboBoxCalibrationInterval.Properties.Items"),
                resources.GetString("comboBoxCalibrationInterval.Properties.Items1"),
                resources.GetString("comboBoxCalibrationInterval.Properties.Items2"),
                resources.GetString("comboBoxCalibrationInterval.Properties.Items3")
            });
            comboBoxCalibrationInterval.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            comboBoxCalibrationInterval.EditValueChanged += new EventHandler(comboBoxCalibrationInterval_EditValueChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // labelLastCalibration
            // 
            resources.ApplyResources(labelLastCalibration, "labelLastCalibration");
            labelLastCalibration.Name = "labelLastCalibration";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // groupControlScanningMode
            // 
            resources.ApplyResources(groupControlScanningMode, "groupControlScanningMode");
            groupControlScanningMode.Controls.Add(radioGroupScanMode);
            groupControlScanningMode.Name = "groupControlScanningMode";
            // 
            // radioGroupScanMode
            // 
            resources.ApplyResources(radioGroupScanMode, "radioGroupScanMode");
            radioGroupScanMode.Name = "radioGroupScanMode";
            radioGroupScanMode.Properties.Appearance.BackColor = (Color)resources.GetObject("radioGroupScanMode.Properties.Appearance.BackColor");
            radioGroupScanMode.Properties.Appearance.Options.UseBackColor = true;
            radioGroupScanMode.Properties.BorderStyle = BorderStyles.NoBorder;
            radioGroupScanMode.Properties.Columns = 2;
            radioGroupScanMode.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(resources.GetObject("radioGroupScanMode.Properties.Items"), resources.GetString("radioGroupScanMode.Properties.Items1")),
                new RadioGroupItem(resources.GetObject("radioGroupScanMode.Properties.Items2"), resources.GetString("radioGroupScanMode.Properties.Items3"))
            });
            radioGroupScanMode.SelectedIndexChanged += new EventHandler(radioGroupScanMode_SelectedIndexChanged);
            // 
            // colibriGroupControl1
            // 
            resources.ApplyResources(colibriGroupControl1, "colibriGroupControl1");
            colibriGroupControl1.Controls.Add(radioGroupMeasIlluminant);
            colibriGroupControl1.Name = "colibriGroupControl1";
            // 
            // radioGroupMeasIlluminant
            // 
            resources.ApplyResources(radioGroupMeasIlluminant, "radioGroupMeasIlluminant");
            radioGroupMeasIlluminant.Name = "radioGroupMeasIlluminant";
            radioGroupMeasIlluminant.Properties.Appearance.BackColor = (Color)resources.GetObject("radioGroupMeasIlluminant.Properties.Appearance.BackColor");
            radioGroupMeasIlluminant.Properties.Appearance.Options.UseBackColor = true;
            radioGroupMeasIlluminant.Properties.BorderStyle = BorderStyles.NoBorder;
            radioGroupMeasIlluminant.Properties.Columns = 2;
            radioGroupMeasIlluminant.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(resources.GetObject("radioGroupMeasIlluminant.Properties.Items"), resources.GetString("radioGroupMeasIlluminant.Properties.Items1")),
                new RadioGroupItem(resources.GetObject("radioGroupMeasIlluminant.Properties.Items2"), resources.GetString("radioGroupMeasIlluminant.Properties.Items3")),
                new RadioGroupItem(resources.GetObject("radioGroupMeasIlluminant.Properties.Items4"), resources.GetString("radioGroupMeasIlluminant.Properties.Items5")),
                new RadioGroupItem(resources.GetObject("radioGroupMeasIlluminant.Properties.Items6"), resources.GetString("radioGroupMeasIlluminant.Properties.Items7")),
                new RadioGroupItem(resources.GetObject("radioGroupMeasIlluminant.Properties.Items8"), resources.GetString("radioGroupMeasIlluminant.Properties.Items9"))
            });
            radioGroupMeasIlluminant.SelectedIndexChanged += new EventHandler(radioGroupMeasIlluminant_SelectedIndexChanged);
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(colibriGroupControl1);
            Controls.Add(groupControlCalibration);
            Controls.Add(groupControlWaveLengths);
            Controls.Add(groupControlScanningMode);
            Name = "ConfigurationControl";
            Load += new EventHandler(ConfigurationControl_Load);
            ((ISupportInitialize)groupControlWaveLengths).EndInit();
            groupControlWaveLengths.ResumeLayout(false);
            ((ISupportInitialize)radioGroupWaveLengths.Properties).EndInit();
            ((ISupportInitialize)groupControlCalibration).EndInit();
            groupControlCalibration.ResumeLayout(false);
            groupControlCalibration.PerformLayout();
            ((ISupportInitialize)comboBoxCalibrationInterval.Properties).EndInit();
            ((ISupportInitialize)groupControlScanningMode).EndInit();
            groupControlScanningMode.ResumeLayout(false);
            ((ISupportInitialize)radioGroupScanMode.Properties).EndInit();
            ((ISupportInitialize)colibriGroupControl1).EndInit();
            colibriGroupControl1.ResumeLayout(false);
            ((ISupportInitialize)radioGroupMeasIlluminant.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
