using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace SelreRelMiniScanEZ4000L
{
    /// <summary>
    /// Settings panel of the MiniScan EZ 4000L driver, which the driver base asks for: it edits the
    /// driver's one configuration row (calibration interval in hours) and shows the last
    /// calibration and whether a new one is due, as the 4000S panel does.
    /// </summary>
    public class ConfigurationControl : ConfigurationControlBase
    {
        private readonly SelreRelMiniScanEz4000LConfigDs configuration;
        private readonly LabelControl labelLastCalibration = new() { Location = new Point(150, 30), AutoSize = true };
        private readonly SpinEdit spinEditCalibrationInterval = new() { Location = new Point(150, 55), Width = 80 };
        private readonly LabelControl labelCalibrationNeeded = new()
        {
            Location = new Point(12, 85),
            AutoSize = true,
            ForeColor = Color.Red,
            Font = new Font("Tahoma", 8.25f, FontStyle.Bold),
            Text = "Calibration needed",
            Visible = false
        };

        public ConfigurationControl(DataSet configuration)
        {
            // The driver hands its shared configuration, so edits here land in what it reads.
            this.configuration = configuration as SelreRelMiniScanEz4000LConfigDs;

            var group = new GroupControl { Text = "Calibration", Dock = DockStyle.Top, Height = 115 };
            group.Controls.Add(new LabelControl { Text = "Last calibration:", Location = new Point(12, 30), AutoSize = true });
            group.Controls.Add(labelLastCalibration);
            group.Controls.Add(new LabelControl { Text = "Calibration interval (h):", Location = new Point(12, 58), AutoSize = true });
            group.Controls.Add(spinEditCalibrationInterval);
            group.Controls.Add(labelCalibrationNeeded);
            Controls.Add(group);
            Name = "ConfigurationControl";

            Load += ConfigurationControl_Load;
        }

        public override DataSet ConfigurationDS => configuration;

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            // Row 0 exists: the driver's configuration adds a default row when the table is empty.
            var row = configuration.Configuration[0];
            if (row.IsCalibrationIntervalNull())
            {
                row.CalibrationInterval = 24; // set to default
            }
            spinEditCalibrationInterval.EditValue = (decimal)row.CalibrationInterval;
            spinEditCalibrationInterval.EditValueChanged += spinEditCalibrationInterval_EditValueChanged;
            UpdateGuiCalibrationRequired();
        }

        private void UpdateGuiCalibrationRequired()
        {
            var row = configuration.Configuration[0];

            if (row.IsLastCalibrationDateInUtcNull())
            {
                // A device never calibrated reads as calibrated at DateTime.MinValue, so it is due.
                row.LastCalibrationDateInUtc = DateTime.MinValue;
            }

            labelLastCalibration.Text = row.LastCalibrationDateInUtc.ToLocalTime().ToString("g");

            // Due when the last calibration plus the interval in hours lies before now (both UTC).
            labelCalibrationNeeded.Visible =
                row.LastCalibrationDateInUtc.AddHours(row.CalibrationInterval) < DateTime.UtcNow;
        }

        private void spinEditCalibrationInterval_EditValueChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].CalibrationInterval = Convert.ToInt32(spinEditCalibrationInterval.EditValue);
            UpdateGuiCalibrationRequired();
        }
    }
}
