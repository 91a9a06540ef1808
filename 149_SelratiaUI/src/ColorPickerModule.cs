/*
 * Registers an AngularJS module named "ColorPicker" that holds the minified colour-picker
 * directive script. The matching stylesheet is loaded after the module is added.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class ColorPickerModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("ColorPicker");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angular-colorpicker-directive/color-picker.min.js"));
        AngularJsModules.Add(angularJsModule);
		LoadCssFile("Colibri.Ui", "style/angular-colorpicker-directive/color-picker.min.css");
    }
}
