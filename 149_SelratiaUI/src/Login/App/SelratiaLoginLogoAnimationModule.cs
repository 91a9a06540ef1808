/*
 * Registers the login logo animation: Configure adds an AngularJS module holding its script and
 * adds its HTML template as an extra resource.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Login.App;

internal class SelratiaLoginLogoAnimationModule : RamphastosModule
{
    protected override void Configure()
    {
        AngularJsModules.Add(GetSelratiaLoginLogoAnimationAngularJsModule());
        AddAdditionalResource(SelratiaLoginLogoAnimationTemplate);
    }

    private static AngularJsModule GetSelratiaLoginLogoAnimationAngularJsModule()
    {
        var selratiaLoginLogoAnimation = new AngularJsModule("SelratiaLoginLogoAnimation");
        selratiaLoginLogoAnimation.AddFile(new JsFile("Selratia.Ui", @"Login/js/selratiaLoginLogoAnimation.js"));
        return selratiaLoginLogoAnimation;
    }

    /// <summary>
    /// Because the field is static, one template instance is shared by every instance of this
    /// module, and internal lets other classes in the assembly read it.
    /// </summary>
    internal static HtmlTemplate SelratiaLoginLogoAnimationTemplate =
        new HtmlTemplate("Selratia.Ui", @"Login/templates/selratiaLoginLogoAnimation.html");
}
