/*
 * Registers mosaicMainLayout.js under the AngularJS module name "MosaicMainLayoutModule". Unlike
 * the other mosaic modules, this module name matches the class name.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class MosaicMainLayoutModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("MosaicMainLayoutModule");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/mosaicMainLayout.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
