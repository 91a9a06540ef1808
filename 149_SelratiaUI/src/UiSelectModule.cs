/*
 * Registers the ui-select library as the AngularJS module "ui.select", with angular-sanitize
 * listed before select.min.js. It then loads two stylesheets from the same uiSelect folder: the
 * default sheet and the selectize theme.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class UiSelectModule : RamphastosModule
{
    protected override void Configure()
    {
		AngularJsModule angularJsModule = new AngularJsModule("ui.select");
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularSanitize/angular-sanitize.min.js"));
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/uiSelect/select.min.js"));
		AngularJsModules.Add(angularJsModule);
		LoadCssFile("Colibri.Ui", "js/uiSelect/select.min.css");
		LoadCssFile("Colibri.Ui", "js/uiSelect/selectize.default.css");
    }
}
