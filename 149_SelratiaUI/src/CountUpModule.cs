/*
 * Puts the countUp library and its AngularJS wrapper into a module named "countUpModule". The
 * plain countUp script is listed ahead of angular-countUp.
 */
using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Exceptions;

namespace Selratia.Ui;

public class CountUpModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("countUpModule");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularCountUp/countUp.min.js"));
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularCountUp/angular-countUp.min.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
