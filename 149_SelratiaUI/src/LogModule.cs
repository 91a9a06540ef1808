/*
 * Registers "logApp", an AngularJS module with the ui-bootstrap templates script, the scrollglue
 * directive and the log controller from ImportExport/Parent. It does not import BootstrapUiModule.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class LogModule : RamphastosModule
{
	protected override void Configure()
	{
		AngularJsModule angularJsModule = new AngularJsModule("logApp");
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/bootstrap/ui-bootstrap-tpls.min.js"));
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularScrollGlue/scrollglue.js"));
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "ImportExport/Parent/js/logCtrl.js"));
		AngularJsModules.Add(angularJsModule);
	}
}
