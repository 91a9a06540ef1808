/*
 * Builds the thickness definition editor as a CefGlue WinForms form. The module is registered once
 * in the static constructor. Each form gets a new window model, which is wrapped in a
 * DefaultApplicationModel whose culture comes from the current user's claims.
 */
using System.Runtime.Versioning;
using System.Windows.Forms;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Forms.FormConfig;
using Selratia.Ui.ThicknessDefinitionEditor.App;
using ObriLin.Core;
using ObriLin.Core.ApplicationModel;

namespace Selratia.Ui.Forms.Factories;

[SupportedOSPlatform("Windows")]
public class ThicknessDefinitionEditorFormFactory : IThicknessDefinitionEditorFormFactory
{
    private readonly IObjectFactory objectFactory;

    static ThicknessDefinitionEditorFormFactory()
    {
        // This runs once, before the first factory instance is created, so the module is
        // registered before any form is built.
        RamphastosModuleStorage.RegisterModule<ThicknessDefinitionEditorWindowModel>(new ThicknessDefinitionEditorModule());
    }

    public ThicknessDefinitionEditorFormFactory(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    public Form CreateCefGlueForm()
    {
        ThicknessDefinitionEditorWindowModel windowModel = objectFactory.Create<ThicknessDefinitionEditorWindowModel>();

        var appModel = new DefaultApplicationModel(windowModel);

        var claimsPrincipalProvider = objectFactory.Create<IColibriClaimsPrincipalProvider>();
        // The culture is taken from the claims principal, or a default culture if none can be
        // read.
        var culture = claimsPrincipalProvider.ClaimsPrincipal.TryGetCultureOrDefault();
        appModel.Culture = culture;

        return CefGlueWinFormsFactory.CreateForm(windowModel);
    }
}
