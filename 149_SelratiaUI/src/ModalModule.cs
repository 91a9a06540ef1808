/*
 * Puts modal.js from js/utilities into an AngularJS module named "modalApp". It loads no
 * stylesheet.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class ModalModule : RamphastosModule
{
    protected override void Configure()
    {
		AngularJsModule angularJsModule = new AngularJsModule("modalApp");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/modal.js"));
		AngularJsModules.Add(angularJsModule);
    }
}
