/*
 * Registers colorPreview.js under the AngularJS module "ColorPreview". It also imports
 * ColorPreviewStyleModule, so that module is configured together with this one.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class ColorPreviewModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("ColorPreview");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/colorPreview.js"));
        AngularJsModules.Add(angularJsModule);
        Import(new ColorPreviewStyleModule());
    }
}
