/*
 * Loads two gridster stylesheets, the library's own and the one from the Gridster folder. It
 * registers a "gridsterModule" AngularJS module holding angular-sanitize, the angular-gridster2
 * script and the gridster controller. UiSelectModule also bundles angular-sanitize.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class GridsterModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "style/angularGridster2/gridster.css");
        LoadCssFile("Colibri.Ui", "Gridster/style/gridster.css");
		var angularJsModule = new AngularJsModule("gridsterModule");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularSanitize/angular-sanitize.min.js"));
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularGridster2/gridster.js"));
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "Gridster/js/gridsterController.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
