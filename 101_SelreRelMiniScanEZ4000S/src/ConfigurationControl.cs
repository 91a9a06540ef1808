/*
 * A WinForms settings panel for a spectrometer driver that reads and writes the calibration
 * interval in the first row of a typed DataSet's Configuration table. It also shows the last
 * calibration time and flags when calibration is overdue. Load fills the interval combo box and
 * refreshes the calibration display, and PostCheckConnection refreshes that display again. The two
 * delete buttons find the driver through the hosting form and report the driver's result in a
 * message box.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Legacy.Abstractions;

namespace SelreRelMiniScanEZ4000S
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Every read and write goes through row 0 of its Configuration table, so the table must
        /// hold at least one row.
        /// </summary>
        private readonly SelreRelMiniScanEz4000SConfigDs configuration;
        /// <summary>
        /// The parameterless constructor leaves this unset.
        /// </summary>
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

        // designer ctor
        public ConfigurationControl()
        {
            InitializeComponent();
        }

        public ConfigurationControl(DataSet configuration, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
        {
            spectroMessageBoxHelper = aSpectroMessageBoxHelper;
            InitializeComponent();
            // If the dataset is not a SelreRelMiniScanEz4000SConfigDs, configuration becomes null
            // and later row access throws.
            this.configuration = configuration as SelreRelMiniScanEz4000SConfigDs;
        }

        /// <summary>
        /// Returns the same instance the control edits, so the host sees the combo box changes and
        /// the defaults filled in by UpdateGuiCalibrationRequired.
        /// </summary>
        public override DataSet ConfigurationDS
        {
            get
            {
                return configuration;
            }
        }

        /// <summary>
        /// Looks the driver up again on every call through the containing form, and returns null if
        /// there is no such form or the driver has a different type.
        /// </summary>
        private SelreRelMiniScanEz4000SSpectroDriver GetDriver()
        {
            if (FindForm() is IHasSpectroDriverForm hasSpectroDriver)
            {
                return hasSpectroDriver.Driver as SelreRelMiniScanEz4000SSpectroDriver;
            }
            return null;
        }

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            var row = this.configuration.Configuration[0];
            // Formats with the invariant culture, and the EditValueChanged handler parses the
            // value back with int.Parse.
            comboBoxCalibrationInterval.EditValue = row.CalibrationInterval.ToString(CultureInfo.InvariantCulture);
            UpdateGuiCalibrationRequired();
        }

        /// <summary>
        /// Writes defaults into the row when values are null, so the dataset changes. A missing
        /// date becomes DateTime.MinValue and a missing interval becomes 24 hours.
        /// </summary>
        private void UpdateGuiCalibrationRequired()
        {
            var row = this.configuration.Configuration[0];

            if (row.IsLastCalibrationDateInUtcNull())
            {
                row.LastCalibrationDateInUtc = DateTime.MinValue;
            }

            // The "g" format uses the current culture's short date and time pattern.
            var localDateTime = row.LastCalibrationDateInUtc.ToLocalTime();
            labelLastCalibration.Text = localDateTime.ToString("g");

            if (row.IsCalibrationIntervalNull())
            {
                row.CalibrationInterval = 24; // set to default
            }

            var calibrationInterval = (double)row.CalibrationInterval;

            // Both sides of the comparison are in UTC. For example, a calibration at 08:00 UTC
            // with a 24 hour interval shows the label after 08:00 UTC on the next day, and a
            // MinValue date always shows it.
            labelCalibrationNeeded.Visible = row.LastCalibrationDateInUtc.AddHours(calibrationInterval) < DateTime.UtcNow;
        }

        internal void PostCheckConnection(bool success)
        {
            // The success flag is ignored, and the display is recomputed in either case.
            UpdateGuiCalibrationRequired();
        }

        private void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
        {
            // The text editor is disabled, so the value comes from the item list or from Load, and
            // a non-integer value would make int.Parse throw.
            configuration.Configuration[0].CalibrationInterval = int.Parse(comboBoxCalibrationInterval.EditValue.ToString());
        }

        private void buttonDeleteStandards_Click(object sender, EventArgs e)
        {
            var driver = GetDriver();
            // A missing driver and a false return both lead to the failure message.
            if (driver != null && driver.DeleteStandards())
            {
                spectroMessageBoxHelper.InformationWithCaption(
                    TextRes.DeleteStandardsComplete,
                    SpectroLiteralsResx.Information);
            }
            else
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.DeleteStandardsFailed, SpectroLiteralsResx.ERROR);
            }
        }

        private void simpleButtonDeleteSamples_Click(object sender, EventArgs e)
        {
            var driver = GetDriver();
            // Follows the same pattern as deleting standards, but calls DeleteSamples.
            if (driver != null && driver.DeleteSamples())
            {
                spectroMessageBoxHelper.InformationWithCaption(
                    TextRes.DeleteSamplesComplete,
                    SpectroLiteralsResx.Information);
            }
            else
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.DeleteSamplesFailed, SpectroLiteralsResx.ERROR);
            }
        }

        #region Designer code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.groupControlCalibration = new DevExpress.XtraEditors.GroupControl();
            this.labelCalibrationNeeded = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelLastCalibration = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.buttonDeleteStandards = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonDeleteSamples = new DevExpress.XtraEditors.SimpleButton();
            var labelControl3 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCalibration)).BeginInit();
            this.groupControlCalibration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // groupControlCalibration
            // 
            resources.ApplyResources(this.groupControlCalibration, "groupControlCalibration");
            this.groupControlCalibration.Controls.Add(this.labelCalibrationNeeded);
            this.groupControlCalibration.Controls.Add(labelControl3);
            this.groupControlCalibration.Controls.Add(this.comboBoxCalibrationInterval);
            this.groupControlCalibration.Controls.Add(this.labelControl2);
            this.groupControlCalibration.Controls.Add(this.labelLastCalibration);
            this.groupControlCalibration.Controls.Add(this.labelControl1);
            this.groupControlCalibration.Name = "groupControlCalibration";
            // 
            // labelCalibrationNeeded
            // 
            this.labelCalibrationNeeded.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelCalibrationNeeded.Appearance.Font");
            this.labelCalibrationNeeded.Appearance.ForeColor = (System.Drawing.Color)resources.GetObject("labelCalibrationNeeded.Appearance.ForeColor");
            resources.ApplyResources(this.labelCalibrationNeeded, "labelCalibrationNeeded");
            this.labelCalibrationNeeded.Name = "labelCalibrationNeeded";
            // 
            // comboBoxCalibrationInterval
            // 
            resources.ApplyResources(this.comboBoxCalibrationInterval, "comboBoxCalibrationInterval");
            this.comboBoxCalibrationInterval.Name = "comboBoxCalibrationInterval";
            this.comboBoxCalibrationInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxCalibrationInterval.Properties.Buttons"))});
            this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatString = "##0";
            this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.comboBoxCalibrationInterval.Properties.EditFormat.FormatString = "##0";
            this.comboBoxCalibrationInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.comboBoxCalibrationInterval.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxCalibrationInterval.Properties.Items"),
            resources.GetString("comboBoxCalibrationInterval.Properties.Items1"),
            resources.GetString("comboBoxCalibrationInterval.Properties.Items2"),
            resources.GetString("comboBoxCalibrationInterval.Properties.Items3")});
            this.comboBoxCalibrationInterval.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxCalibrationInterval.EditValueChanged += new EventHandler(comboBoxCalibrationInterval_EditValueChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelLastCalibration
            // 
            resources.ApplyResources(this.labelLastCalibration, "labelLastCalibration");
            this.labelLastCalibration.Name = "labelLastCalibration";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // buttonDeleteStandards
            // 
            resources.ApplyResources(this.buttonDeleteStandards, "buttonDeleteStandards");
            this.buttonDeleteStandards.Name = "buttonDeleteStandards";
            this.buttonDeleteStandards.Click += new EventHandler(buttonDeleteStandards_Click);
            // 
            // simpleButtonDeleteSamples
            // 
            resources.ApplyResources(this.simpleButtonDeleteSamples, "simpleButtonDeleteSamples");
            this.simpleButtonDeleteSamples.Name = "simpleButtonDeleteSamples";
            this.simpleButtonDeleteSamples.Click += new EventHandler(simpleButtonDeleteSamples_Click);
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.simpleButtonDeleteSamples);
            this.Controls.Add(this.buttonDeleteStandards);
            this.Controls.Add(this.groupControlCalibration);
            this.Name = "ConfigurationControl";
            this.Load += new EventHandler(ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCalibration)).EndInit();
            this.groupControlCalibration.ResumeLayout(false);
            this.groupControlCalibration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Private fields

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl groupControlCalibration;
        private DevExpress.XtraEditors.LabelControl labelLastCalibration;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        /// <summary>
        /// UpdateGuiCalibrationRequired toggles only this label's visibility.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl labelCalibrationNeeded;
        private DevExpress.XtraEditors.SimpleButton buttonDeleteStandards;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDeleteSamples;
        #endregion
        #endregion Designer code
    }
}
