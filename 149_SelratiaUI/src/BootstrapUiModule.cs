/*
 * Puts the ui-bootstrap templates script into an AngularJS module named "ui.bootstrap".
 * LogModule's "logApp" holds the same script file.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class BootstrapUiModule : RamphastosModule
{
    protected override void Configure()
    {
		AngularJsModule angularJsModule = new("ui.bootstrap");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/bootstrap/ui-bootstrap-tpls.min.js"));
		AngularJsModules.Add(angularJsModule);
    }
}
