/*
 * Links the settings panel's controls to the first row of an AlraLioMA68ConfigDS. On load it fills
 * the port list from ComPortService and copies the row's values into the controls. Each change
 * handler then writes one value back to that row, which ConfigurationDS returns.
 */
using System;
using System.Data;
using System.Linq;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace AlraLioMA68
{
    public partial class ConfigurationControl : ConfigurationControlBase
    {
        private readonly AlraLioMA68ConfigDS configuration;

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();

            // If the DataSet is some other type, 'as' gives null, and then Load and every handler
            // throw when they dereference it.
            this.configuration = configuration as AlraLioMA68ConfigDS;
        }

        public override DataSet ConfigurationDS => this.configuration;

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            var ports = ComPortService.GetComPortsAsStrings(false);
            comboComPort.Properties.Items.Clear();
            comboComPort.Properties.Items.AddRange(ports.ToArray());

            // Needs an AlraLioMA68ConfigDS with at least one Configuration row; only row 0 is read
            // or written.
            AlraLioMA68ConfigDS.ConfigurationRow row = this.configuration.Configuration[0];
            comboComPort.Text = row.COMPort;
            radioTriggerLocal.Checked = row.LocalTrigger;
            radioTriggerRemote.Checked = !row.LocalTrigger;
            radioButtonMultiAngle.Checked = row.MultiAngleMeasurement;
            radioButtonSingleAngle.Checked = !radioButtonMultiAngle.Checked;
            // A baud rate other than 9600 or 19200, such as 38400, leaves both buttons unchecked.
            radioButton9600bps.Checked = row.BaudRate == 9600;
            radioButton19200bps.Checked = row.BaudRate == 19200;
        }

        /// <summary>
        /// Only the local button is wired, so checking remote unchecks local, and that stores
        /// false.
        /// </summary>
        private void radioTriggerLocal_CheckedChanged_1(object sender, EventArgs e)
        {
            this.configuration.Configuration[0].LocalTrigger = radioTriggerLocal.Checked;
        }

        private void comboComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.configuration.Configuration[0].COMPort = comboComPort.Text;
        }

        private void radioButtonMultiAngle_CheckedChanged(object sender, EventArgs e)
        {
            this.configuration.Configuration[0].MultiAngleMeasurement = radioButtonMultiAngle.Checked;
            // Single-angle has no handler, so its state reaches the row only through this one.
            radioButtonSingleAngle.Checked = !radioButtonMultiAngle.Checked;
        }

        private void radioButtonXXXbps_CheckedChanged(object sender, EventArgs e)
        {
            // Both baud buttons share this handler, and any state in which 9600 is unchecked
            // stores 19200.
            this.configuration.Configuration[0].BaudRate = radioButton9600bps.Checked ? 9600 : 19200;
        }
    }
}
