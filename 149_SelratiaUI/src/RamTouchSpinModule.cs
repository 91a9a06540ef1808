/*
 * Registers ramTouchSpin.js as the AngularJS module "ram.touchspin" and loads its stylesheet. It
 * does not make the Bootstrap import that BootstrapTouchSpinModule makes.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class RamTouchSpinModule : RamphastosModule
{
    protected override void Configure()
    {
		AngularJsModule angularJsModule = new AngularJsModule("ram.touchspin");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/ramTouchSpin.js"));
		AngularJsModules.Add(angularJsModule);
		LoadCssFile("Colibri.Ui", "style/utilities/ramTouchSpin.css");
    }
}
