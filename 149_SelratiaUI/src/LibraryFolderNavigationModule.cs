/*
 * Registers the library folder navigation controller as the AngularJS module
 * "libraryFolderNavigationModule". It adds no other scripts or stylesheets.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class LibraryFolderNavigationModule : RamphastosModule
{
    protected override void Configure()
    {
		AngularJsModule angularJsModule = new AngularJsModule("libraryFolderNavigationModule");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "Library/js/libraryFolderNavigationCtrl.js"));
		AngularJsModules.Add(angularJsModule);
    }
}
