/*
 * Registers timePicker.js as the AngularJS module "TimePicker", with the same layout as
 * DatePickerModule.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class TimePickerModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("TimePicker");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/timePicker.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
