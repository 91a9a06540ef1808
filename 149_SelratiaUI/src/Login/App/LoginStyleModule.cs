/*
 * Module whose configuration only loads the login stylesheet from Selratia.Ui.
 */
using ObriLin.Core;

namespace Selratia.Ui.Login.App;

internal class LoginStyleModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Selratia.Ui", @"Login/style/loginStyle.css");
    }
}
