using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Exceptions;

namespace Selratia.Ui;

/// <summary>
/// To-do list. It imports CheckOverflowModule so that the overflow script is present before its own
/// script.
/// </summary>
public class ToDoListModule : RamphastosModule
{
    protected override void Configure()
    {
        Import(new CheckOverflowModule());
        LoadCssFile("Colibri.Ui", "ToDoList/style/toDoList.css");
        var angularJsModule = new AngularJsModule("toDoListModule");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "ToDoList/js/toDoListModule.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
