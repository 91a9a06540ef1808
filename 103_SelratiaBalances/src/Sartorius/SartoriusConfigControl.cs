using DevExpress.XtraEditors;
using Selratia.Balances.Sartorius;
using System;
using System.IO.Ports;
using System.Linq;

namespace Selratia.Balances.Sartorius;

public partial class SartoriusConfigControl : XtraUserControl
{
    #region construct

    public SartoriusConfigControl()
    {
        InitializeComponent();

        Configuration = SartoriusConfigDS.GetLocalSartoriusConfigDS();
    }

    private SartoriusConfigDS Configuration { get; set; }

    private bool configChanged;
    private const string NonePort = "---";

    private void SartoriusConfigControl_Load(object sender, EventArgs e)
    {
        comboBoxEditComPort.Properties.Items.Clear();
        var portNames = SerialPort.GetPortNames()
            .OrderBy(s => s)
            .ToArray();
        // Index 0 holds the no-port entry, so the list matches the combo box item order.
        var orderedComPorts = new string[portNames.Length + 1];
        orderedComPorts[0] = NonePort;
        comboBoxEditComPort.Properties.Items.Add(NonePort);
        for (int i = 0; i < portNames.Length; i++)
        {
            orderedComPorts[i + 1] = portNames[i];
            comboBoxEditComPort.Properties.Items.Add(portNames[i]);
        }

        var conf = Configuration.Configuration[0];

        var n = Array.IndexOf(orderedComPorts, conf.ComPortVal);

        // A saved port that is no longer present is replaced by the first port in the combo only;
        // configChanged stays false.
        if (portNames.Length == 0 || n != -1)
        {
            // keine ports vorhanden oder der configured port ist vorhanden: setze den port in die combo.
            comboBoxEditComPort.EditValue = conf.ComPortVal;
        }
        else
        {
            comboBoxEditComPort.EditValue = portNames[0];
            // um den absurden effekt zu vermeiden, dass nach reload die config porn immer genau eine position nach vorne rutscht, vermeiden wir configChanged = true;
        }
    }

    private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
    {
        var temp = (string)comboBoxEditComPort.EditValue;
        // A null selection is stored as "---", which disables the reader on the next load.
        if (temp == null || NonePort.Equals(temp))
        {
            Configuration.Configuration[0].ComPort = NonePort;
        }
        else
        {
            Configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
        }

        configChanged = true;
    }

    #endregion construct

    public void SaveConfig()
    {
        SartoriusConfigDS.SaveConfig(Configuration);
        // Shutdown runs only when the selection changed, so the reader restarts only then.
        if (configChanged)
        {
            // damit wird das reload der settings getriggert, wenn (und nur wenn) der setting geaendert wurde.
            BalanceReaderBase.Instance.Shutdown();
        }
    }
}
