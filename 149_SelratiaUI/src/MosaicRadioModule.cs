/*
 * Registers mosaicRadio.js as the AngularJS module "MosaicRadio", with no stylesheet or imported
 * modules.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class MosaicRadioModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("MosaicRadio");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/mosaicRadio.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
