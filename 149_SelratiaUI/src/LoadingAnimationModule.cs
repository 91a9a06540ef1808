/*
 * Registers an AngularJS module, loadingAnimationApp, that loads the loading animation script, and
 * adds it to this module's AngularJsModules list during Configure.
 */
#region

using ObriLin.Core;
using ObriLin.Core.Files;

#endregion

namespace Selratia.Ui;

public class LoadingAnimationModule : RamphastosModule
{
    protected override void Configure()
    {
        var appModule = new AngularJsModule("loadingAnimationApp");
        
        appModule.AddFile(new JsFile("Colibri.Ui", $"js/utilities/loadingAnimation.js"));
        
        AngularJsModules.Add(appModule);
    }
}
