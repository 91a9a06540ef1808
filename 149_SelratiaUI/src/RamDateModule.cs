/*
 * Registers ramDateModule.js from js/utilities as the AngularJS module "ramDateModule". It loads
 * no stylesheet.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class RamDateModule : RamphastosModule
{
    protected override void Configure()
    {
        AngularJsModule angularJsModule = new AngularJsModule("ramDateModule");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/ramDateModule.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
