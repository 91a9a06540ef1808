/*
 * Dialog hosting the Sartorius port control: OK saves its settings, which shuts the balance reader
 * down when the port changed, then closes; Cancel only closes.
 */
using System;
using Selratia.Balances.Sartorius;

namespace Selratia.Balances.UI;

public partial class BalanceConfigurationForm : Controls.UI.RootForm2
{
    #region constructor

    public BalanceConfigurationForm()
    {
        InitializeComponent();
    }

    #endregion constructor

    private void buttonOK_Click(object sender, EventArgs e)
    {
        balanceConfigControl.SaveConfig();
        Close();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        Close();
    }
}
