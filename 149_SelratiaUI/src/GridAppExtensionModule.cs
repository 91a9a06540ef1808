/*
 * Adds a "gridAppExtension" AngularJS module with the context-menu script and the jQuery longclick
 * plugin. NavigationModule also puts these same two files into its module.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class GridAppExtensionModule : RamphastosModule
{
    protected override void Configure()
    {
		AngularJsModule angularJsModule = new AngularJsModule("gridAppExtension");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "ContextMenu/contextMenu.js"));
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/jQuery/jquery.longclick-min.js"));
		AngularJsModules.Add(angularJsModule);
    }
}
