/*
 * Loads progressBar.css and then registers a "progressBarModule" AngularJS module holding the
 * progress bar controller. Both files come from the ProgressBar folder.
 */
using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Exceptions;

namespace Selratia.Ui;

public class ProgressBarModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "ProgressBar/style/progressBar.css");
        var angularJsModule = new AngularJsModule("progressBarModule");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "ProgressBar/js/progressBarController.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
