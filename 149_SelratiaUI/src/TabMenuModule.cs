/*
 * Registers the tab menu controller as "tabMenuModule", imports ScrollingTabStyleModule, whose
 * Configure is empty, and loads the tab menu stylesheet. EditableMenuModule follows the same
 * steps.
 */
using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Exceptions;

namespace Selratia.Ui;

public class TabMenuModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("tabMenuModule");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "TabMenu/js/tabMenuController.js"));
        AngularJsModules.Add(angularJsModule);
        Import(new ScrollingTabStyleModule());
        LoadCssFile("Colibri.Ui", "TabMenu/style/tabMenuStyle.css");
    }
}
