using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CE2180;
using DevExpress.XtraEditors;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace SpectroEye
{
    /// <summary>
    /// Settings panel of the SpectroEye driver, which the configuration form asks for: the COM port
    /// of the driver's one configuration row, edited in place as the CE2180 panel does. The CE2180
    /// panel's specular choice does not apply to a 45/0 instrument, so it is not shown.
    /// </summary>
    public class ConfigurationControl : ConfigurationControlBase
    {
        private readonly CE2180ConfigDS configuration;
        private readonly ComboBoxEdit comboBoxEditComPort = new() { Location = new Point(12, 30), Width = 120 };

        public ConfigurationControl(DataSet configuration)
        {
            this.configuration = configuration as CE2180ConfigDS;

            var group = new GroupControl { Text = "COM Port", Dock = DockStyle.Top, Height = 65 };
            group.Controls.Add(comboBoxEditComPort);
            Controls.Add(group);
            Name = "ConfigurationControl";

            Load += ConfigurationControl_Load;
        }

        public override DataSet ConfigurationDS => configuration;

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            comboBoxEditComPort.Properties.Items.Clear();
            comboBoxEditComPort.Properties.Items.AddRange(ComPortService.GetComPortsAsStrings());
            // A saved port that is not in the current list is still shown as the edit value.
            comboBoxEditComPort.EditValue = configuration.Configuration[0].ComPort;
            comboBoxEditComPort.SelectedIndexChanged += comboBoxEditComPort_SelectedIndexChanged;
        }

        private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
        }
    }
}
