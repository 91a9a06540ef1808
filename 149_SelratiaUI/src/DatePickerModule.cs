/*
 * Registers datePicker.js under an AngularJS module named "DatePicker". Unlike
 * DateTimePickerModule, it uses no Bootstrap files.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class DatePickerModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("DatePicker");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/datePicker.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
