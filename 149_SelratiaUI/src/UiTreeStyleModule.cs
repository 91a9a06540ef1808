/*
 * Loads only the angular-ui-tree stylesheet. The tree script itself is added by GenericTreeModule
 * and NavigationModule.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class UiTreeStyleModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "style/angularUiTree/angular-ui-tree.min.css");
    }
}
