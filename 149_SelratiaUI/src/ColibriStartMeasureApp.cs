/*
 * Registers the "colibriStartMeasureApp" AngularJS module with two scripts from the
 * colibriStartMeasureApp folder: the start-measure app and the connect-measure app. It loads no
 * stylesheet.
 */
using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Exceptions;

namespace Selratia.Ui;

public class ColibriStartMeasureApp : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("colibriStartMeasureApp");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/colibriStartMeasureApp/colibriStartMeasureApp.js"));
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/colibriStartMeasureApp/colibriConnectMeasureApp.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
