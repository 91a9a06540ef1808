/*
 * Registers mosaicWidget.js from js/utilities as the AngularJS module "MosaicWidget" and loads
 * nothing else.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class MosaicWidgetModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("MosaicWidget");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/mosaicWidget.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
