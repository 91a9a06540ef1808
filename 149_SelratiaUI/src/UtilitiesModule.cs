/*
 * Groups two helper scripts, rangeEdit.js and customPropertyEnumeration.js, into one AngularJS
 * module named "utilities". Nothing else is loaded.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class UtilitiesModule : RamphastosModule
{
    protected override void Configure()
    {
        AngularJsModule angularJsModule = new AngularJsModule("utilities");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/rangeEdit.js"));
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/customPropertyEnumeration.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
