/*
 * Navigation controller whose ToConfiguration opens the balance configuration form through the
 * navigator, by its view name.
 */
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators;

namespace Selratia.Balances.UI;

public class BalanceController : ControllerBase
{
    public BalanceController(Navigator nav) : base(nav) { }

    public void ToConfiguration()
    {
        Navigate("BalanceConfigurationForm");
    }
}
