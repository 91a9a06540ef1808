/*
 * Adds an AngularJS module "editableMenuModule" that holds no files. It then imports
 * ScrollingTabStyleModule and loads editableMenu.css.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class EditableMenuModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("editableMenuModule");
        AngularJsModules.Add(angularJsModule);
        Import(new ScrollingTabStyleModule());
        LoadCssFile("Colibri.Ui", "EditableMenu/style/editableMenu.css");
    }
}
