/*
 * Loads the main application stylesheet, Main/style/mainStyle.css, and nothing else.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class MainStyleModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "Main/style/mainStyle.css");
    }
}
