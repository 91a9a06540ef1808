using System;
using System.Data;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace TordeNo {
    /// <summary>
    /// The driver's settings panel: the COM port the instrument is opened on. The other columns of
    /// the configuration (serial number, calibration date, tile and wavelength data) are read from
    /// the instrument, not edited here. Edits row 0 of the driver's own configuration object, so
    /// a change takes effect without a separate save step.
    /// </summary>
    public class ConfigurationControl : ConfigurationControlBase {
        private readonly TeleflashConfigDS configuration;
        private GroupControl groupBoxCom;
        private ComboBoxEdit comboBoxEditComPort;

        public ConfigurationControl(DataSet configuration) {
            InitializeComponent();
            this.configuration = configuration as TeleflashConfigDS;
        }

        public override DataSet ConfigurationDS => configuration;

        private void InitializeComponent() {
            groupBoxCom = new GroupControl();
            comboBoxEditComPort = new ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)groupBoxCom).BeginInit();
            groupBoxCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboBoxEditComPort.Properties).BeginInit();
            SuspendLayout();
            // 
            // groupBoxCom
            // 
            groupBoxCom.Controls.Add(comboBoxEditComPort);
            groupBoxCom.Name = "groupBoxCom";
            // 
            // comboBoxEditComPort
            // 
            comboBoxEditComPort.Name = "comboBoxEditComPort";
            comboBoxEditComPort.Properties.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
            comboBoxEditComPort.SelectedIndexChanged += comboBoxEditComPort_SelectedIndexChanged;
            // 
            // ConfigurationControl
            // 
            Controls.Add(groupBoxCom);
            Name = "ConfigurationControl";
            Load += ConfigurationControl_Load;
            ((System.ComponentModel.ISupportInitialize)groupBoxCom).EndInit();
            groupBoxCom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)comboBoxEditComPort.Properties).EndInit();
            ResumeLayout(false);
        }

        private void ConfigurationControl_Load(object sender, EventArgs e) {
            string[] comPorts = ComPortService.GetComPortsAsStrings(false);
            comboBoxEditComPort.Properties.Items.Clear();
            comboBoxEditComPort.Properties.Items.AddRange(comPorts.ToArray<object>());
            // A saved port that is not in the current list is still shown as the edit value.
            comboBoxEditComPort.EditValue = configuration.Configuration[0].COMPort;
        }

        private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e) {
            configuration.Configuration[0].COMPort = (string)comboBoxEditComPort.EditValue;
        }
    }
}
