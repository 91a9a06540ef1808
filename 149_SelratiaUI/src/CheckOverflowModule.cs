using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class CheckOverflowModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("checkOverflowApp");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/checkOverflow.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
