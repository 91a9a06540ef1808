/*
 * Registers "genericTreeApp", an AngularJS module with the angular-ui-tree library and the generic
 * tree controller from ImportExport/Parent. NavigationModule lists the same tree library in its
 * own module.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class GenericTreeModule : RamphastosModule
{
    protected override void Configure()
    {
		AngularJsModule angularJsModule = new AngularJsModule("genericTreeApp");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularUiTree/angular-ui-tree.min.js"));
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "ImportExport/Parent/js/genericTreeCtrl.js"));
		AngularJsModules.Add(angularJsModule);
    }
}
