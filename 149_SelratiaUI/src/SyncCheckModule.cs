/*
 * Registers syncCheck.js from js/utilities as the AngularJS module "SyncCheck". It loads no
 * stylesheet.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class SyncCheckModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("SyncCheck");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/syncCheck.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
