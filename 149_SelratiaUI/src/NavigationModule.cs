/*
 * Registers a "navigationApp" AngularJS module with four scripts: the ui-tree library, the context
 * menu, the navigation controller and the longclick plugin. It also registers a data template that
 * maps FolderNavigationViewModel to FolderNavigationView.
 */
using ObriLin.Core;
using ObriLin.Core.Files;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Library.Views;

namespace Selratia.Ui;

public class NavigationModule : RamphastosModule
{
    protected override void Configure()
    {
		AngularJsModule angularJsModule = new AngularJsModule("navigationApp");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularUiTree/angular-ui-tree.min.js"));
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "ContextMenu/contextMenu.js"));
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "Library/js/navigationCtrl.js"));
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/jQuery/jquery.longclick-min.js"));
		AngularJsModules.Add(angularJsModule);
        // The two using directives for the Library view models and views are there for this
        // registration.
        DataTemplateManager.RegisterDataTemplate<FolderNavigationViewModel, FolderNavigationView>();
    }
}
