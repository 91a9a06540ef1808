using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

/// <summary>
/// The portlet script is registered under the module name "daltelixPortlet", which is the name
/// dependents must require.
/// </summary>
public class PortletModule : RamphastosModule
{
    protected override void Configure()
    {
        var angularJsModule = new AngularJsModule("daltelixPortlet");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "ColorQualityEditor/js/ng/portletApp/portletApp.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
