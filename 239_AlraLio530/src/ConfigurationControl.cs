/*
 * Binds a serial port choice and a trigger mode to the first Configuration row of a typed DataSet.
 * On load it fills the port list and a two-item trigger group, then shows the row's stored values.
 * Each selection change writes the new value straight back to that row, and ConfigurationDS
 * returns the same DataSet object.
 */
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors.Controls;
using System;
using System.Data;
using System.Linq;
using System.Resources;

namespace AlraLio530
{
    public partial class ConfigurationControl : ConfigurationControlBase 
    {
        /// <summary>
        /// Null when the DataSet given to the constructor is of another type, because of the as
        /// cast.
        /// </summary>
        private readonly AlraLio530ConfigDS configuration;
        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();
            // The configuration passed in must be an AlraLio530ConfigDS with at least one
            // Configuration row, because every handler reads and writes row 0.
            this.configuration = configuration as AlraLio530ConfigDS;
        }
          
        public override DataSet ConfigurationDS
        {
            get { return configuration; }
        }

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            string[] comports = ComPortService.GetComPortsAsStrings(false);
            // Clearing first keeps a repeated Load from listing the same port names twice.
            comboBoxEditComPort.Properties.Items.Clear();
            comboBoxEditComPort.Properties.Items.AddRange(comports.ToArray());

            // Item values are booleans, false for remote and true for local, which match the row's
            // LocalTrigger.
            radioGroupTrigger.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(false, TextRes.RADIOBUTTON_REMOTE),
                new RadioGroupItem(true,  TextRes.RADIOBUTTON_LOCAL),
            });

            comboBoxEditComPort.EditValue = configuration.Configuration[0].ComPort;
            radioGroupTrigger.EditValue = configuration.Configuration[0].LocalTrigger;
        }

        private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
        }

        private void radioGroupTrigger_SelectedIndexChanged(object sender, EventArgs e)
        {
            // EditValue holds the selected item's boolean value, so the cast yields false for
            // remote and true for local.
            configuration.Configuration[0].LocalTrigger = (bool) radioGroupTrigger.EditValue;
        }
    }
}
