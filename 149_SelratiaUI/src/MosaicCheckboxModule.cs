/*
 * Registers mosaicCheckbox.js as the AngularJS module "MosaicCheckbox". It follows the same
 * single-script layout as the radio, widget and main layout mosaic modules.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class MosaicCheckboxModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("MosaicCheckbox");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/mosaicCheckbox.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
