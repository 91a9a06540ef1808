/*
 * Loads only the toastr stylesheet from Main/style and adds no script files.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class AngularToastrModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "Main/style/angular-toastr.css");
    }
}
