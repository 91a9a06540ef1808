/*
 * Edits a MettlerToledoIcs425DispenserConfiguration in a dialog. The constructor copies each
 * setting from the given configuration into its control through the Init methods, and
 * UpdateConfiguration copies the controls back through the matching Update methods. OK writes the
 * controls into the same object passed to the constructor, so the caller sees the changes there;
 * Cancel closes without writing anything. Check fills a fresh configuration from the controls,
 * asks MettlerBalanceFactory for a balance and reports its Status, leaving the caller's object
 * untouched. Connection type and tare mode are stored as radio indexes, so the order of the radio
 * items must match the enum values.
 */
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace Selratia.Dispenser.Driver
{
    public partial class ConfigurationForm : Controls.UI.RootForm2
    {
        /// <summary>
        /// The caller owns this object; the Init methods read it, and only the OK handler writes
        /// into it.
        /// </summary>
        private readonly MettlerToledoIcs425DispenserConfiguration configuration;

        public ConfigurationForm(MettlerToledoIcs425DispenserConfiguration configuration)
        {
            this.configuration = configuration;

            // InitializeComponent must run before the Init calls, because they fill controls that
            // it creates.
            InitializeComponent();

            InitComPortSelection();
            InitPercent();
            InitBaudRate();
            InitHandShake();
            InitBits();
            InitParity();
            InitStopBits();
            InitReadTimeout();
            InitWriteTimeout();
            InitConnectionConfiguration();
            InitTareMode();
        }

        private void InitStopBits()
        {
            // Clearing removes the resource-string items set by the designer, so the list holds
            // StopBits values that UpdateStopBitsConfiguration can unbox directly.
            comboBoxEditStop.Properties.Items.Clear();
            comboBoxEditStop.Properties.Items.AddRange(
                new object[]
                {
                    StopBits.One,
                    StopBits.Two
                });
            // IndexOf matches boxed enum values by value; a stored value that is not in the list
            // gives -1, which leaves nothing selected.
            int index = comboBoxEditStop.Properties.Items.IndexOf(configuration.StopBits);
            comboBoxEditStop.SelectedIndex = index;
        }

        private void UpdateStopBitsConfiguration(MettlerToledoIcs425DispenserConfiguration config)
        {
            // When nothing is selected, the config keeps its previous value instead of casting
            // null.
            if (comboBoxEditStop.SelectedItem != null)
            {
                config.StopBits = (StopBits)comboBoxEditStop.SelectedItem;
            }
        }

        private void InitParity()
        {
            comboBoxEditParity.Properties.Items.Clear();
            comboBoxEditParity.Properties.Items.AddRange(
                new object[]
                {
                    Parity.None,
                    Parity.Even,
                    Parity.Odd
                });
            int index = comboBoxEditParity.Properties.Items.IndexOf(configuration.ParityBit);
            comboBoxEditParity.SelectedIndex = index;
        }

        private void UpdateParityConfiguration(MettlerToledoIcs425DispenserConfiguration config)
        {
            if (comboBoxEditParity.SelectedItem != null)
            {
                config.ParityBit = (Parity)comboBoxEditParity.SelectedItem;
            }
        }

        private void InitBits()
        {
            comboBoxEditBits.Properties.Items.Clear();
            // The (int) unboxing in UpdateBitsConfiguration requires SelectableBits to hold boxed
            // ints; the same holds for SelectableBaudRates.
            comboBoxEditBits.Properties.Items.AddRange(MettlerToledoIcs425DispenserConfiguration.SelectableBits);
            int index = comboBoxEditBits.Properties.Items.IndexOf(configuration.Bits);
            comboBoxEditBits.SelectedIndex = index;
        }

        private void UpdateBitsConfiguration(MettlerToledoIcs425DispenserConfiguration config)
        {
            if (comboBoxEditBits.SelectedItem != null)
            {
                config.Bits = (int)comboBoxEditBits.SelectedItem;
            }
        }

        private void InitBaudRate()
        {
            comboBoxEditBaudRate.Properties.Items.Clear();
            comboBoxEditBaudRate.Properties.Items.AddRange(MettlerToledoIcs425DispenserConfiguration.SelectableBaudRates);
            int index = comboBoxEditBaudRate.Properties.Items.IndexOf(configuration.BaudRate);
            comboBoxEditBaudRate.SelectedIndex = index;
        }

        private void UpdateBaudRateConfiguration(MettlerToledoIcs425DispenserConfiguration config)
        {
            if (comboBoxEditBaudRate.SelectedItem != null)
            {
                config.BaudRate = (int)comboBoxEditBaudRate.SelectedItem;
            }
        }

        private void InitPercent()
        {
            // The double to decimal cast throws OverflowException for NaN, infinity or values
            // beyond decimal's range.
            spinEditPercentOff.Value = (decimal)configuration.Percent;
        }

        private void UpdatePercentConfiguration(MettlerToledoIcs425DispenserConfiguration config)
        {
            config.Percent = (double)spinEditPercentOff.Value;
        }

        private void InitComPortSelection()
        {
            comboBoxEditComPort.Properties.Items.Clear();
            // Only ports present on this machine are offered; if the saved ComPort is not among
            // them, nothing is selected and UpdateComPortConfiguration keeps the old name.
            string[] ports = SerialPort.GetPortNames();

            foreach (var port in ports)
            {
                comboBoxEditComPort.Properties.Items.Add(port);
            }

            if (comboBoxEditComPort.Properties.Items.Contains(configuration.ComPort))
            {
                int index = comboBoxEditComPort.Properties.Items.IndexOf(configuration.ComPort);
                comboBoxEditComPort.SelectedIndex = index;
            }
        }

        private void UpdateComPortConfiguration(MettlerToledoIcs425DispenserConfiguration config)
        {
            if (comboBoxEditComPort.SelectedItem != null)
            {
                config.ComPort = comboBoxEditComPort.SelectedItem
                                                    .ToString();
            }
        }

        private void InitHandShake()
        {
            comboBoxEditHandShake.Properties.Items.Clear();
            comboBoxEditHandShake.Properties.Items.AddRange(
                new object[]
                {
                    Handshake.None,
                    Handshake.RequestToSend,
                    Handshake.XOnXOff
                });
            int index = comboBoxEditHandShake.Properties.Items.IndexOf(configuration.HandShake);
            comboBoxEditHandShake.SelectedIndex = index;
        }

        private void UpdateHandShakeConfiguration(MettlerToledoIcs425DispenserConfiguration config)
        {
            if (comboBoxEditHandShake.SelectedItem != null)
            {
                config.HandShake = (Handshake)comboBoxEditHandShake.SelectedItem;
            }
        }

        private void InitReadTimeout()
        {
            spinEditReadTimeout.Value = (decimal)configuration.ReadTimeout;
        }

        private void UpdateReadTimeout(MettlerToledoIcs425DispenserConfiguration config)
        {
            // The cast truncates any fraction; for example, 1500.7 becomes 1500.
            config.ReadTimeout = (int)spinEditReadTimeout.Value;
        }

        private void InitWriteTimeout()
        {
            spinEditWriteTimeout.Value = (decimal)configuration.WriteTimeout;
        }

        private void UpdateWriteTimeout(MettlerToledoIcs425DispenserConfiguration config)
        {
            config.WriteTimeout = (int)spinEditWriteTimeout.Value;
        }

        /// <summary>
        /// The combo-box updates skip empty selections, while percent, timeouts, connection and
        /// tare mode always overwrite their fields.
        /// </summary>
        private void UpdateConfiguration(MettlerToledoIcs425DispenserConfiguration config)
        {
            UpdateComPortConfiguration(config);
            UpdateHandShakeConfiguration(config);
            UpdatePercentConfiguration(config);
            UpdateBaudRateConfiguration(config);
            UpdateBitsConfiguration(config);
            UpdateParityConfiguration(config);
            UpdateStopBitsConfiguration(config);
            UpdateReadTimeout(config);
            UpdateWriteTimeout(config);
            UpdateConnectionConfiguration(config);
            UpdateTareMode(config);
        }

        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            // The result is set before the write-back, and Close then ends the dialog with OK.
            DialogResult = DialogResult.OK;
            UpdateConfiguration(configuration);
            Close();
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void simpleButtonCheck_Click(object sender, EventArgs e)
        {
            // A fresh object keeps a connection test from changing the caller's configuration; any
            // field whose combo box has no selection keeps this object's defaults.
            var config = new MettlerToledoIcs425DispenserConfiguration();
            UpdateConfiguration(config);

            var balance = MettlerBalanceFactory.GetBalance(config);
            // Status returns whether the balance answered, plus a device description that is
            // appended to the success message.
            var (connected, device) = balance.Status();

            if (connected)
            {
                MessageBoxHelper.Instance.Information(TextRes.ConnectionOk + Environment.NewLine + device);
            }
            else
            {
                MessageBoxHelper.Instance.Error(TextRes.ConnectionFailed);
            }
        }

        private void radioGroupConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            var connection = sender as RadioGroup;
            // Index 0 shows the Ethernet panel and hides the COM panel; any other index does the
            // reverse, so only one panel is visible at a time.
            if (connection.SelectedIndex == 0)
            {
                panelControlCom.Visible = false;
                panelControlEthernet.Visible = true;
            }
            else
            {
                panelControlCom.Visible = true;
                panelControlEthernet.Visible = false;
            }
        }

        private void UpdateConnectionConfiguration(MettlerToledoIcs425DispenserConfiguration config)
        {
            // Enum.ToObject does not check the value, so the radio index maps straight to the
            // numeric ConnectionType value, and -1 with no selection would pass through as an
            // undefined value.
            config.ConnectionType = (ConnectionType)Enum.ToObject(typeof(ConnectionType), radioGroupConnection.SelectedIndex);
            config.Host = textEditHost.Text;
            // Decimal.ToInt32 truncates toward zero and throws OverflowException outside the int
            // range; host and port are written even when COM is selected.
            config.Port = Decimal.ToInt32(spinEditPort.Value);
        }

        private void InitConnectionConfiguration()
        {
            textEditHost.Text = configuration.Host;
            spinEditPort.Value = configuration.Port;
            // This is set last because changing SelectedIndex raises SelectedIndexChanged, which
            // shows the matching panel.
            radioGroupConnection.SelectedIndex = (int)configuration.ConnectionType;
        }

        private void UpdateTareMode(MettlerToledoIcs425DispenserConfiguration config)
        {
            // This uses the same index-to-enum mapping as the connection type, so the tare radio
            // items must follow TareMode's numeric order.
            config.TareMode = (TareMode)Enum.ToObject(typeof(TareMode), radioGroupTareMode.SelectedIndex);
        }

        private void InitTareMode()
        {
            radioGroupTareMode.SelectedIndex = (int)configuration.TareMode;
        }
    }
}
