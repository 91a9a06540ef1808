/*
 * Reads the instrumentation key through the injected IConfigurationManager and writes it into a
 * header script as the variable caiInstrumentationKey. It then registers an "appInsightsApp"
 * AngularJS module with the client library and its app script.
 */
using ObriLin.Core;
using ObriLin.Core.Files;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Ui;

public class ApplicationInsightsModule : RamphastosModule
{
    private readonly IConfigurationManager configurationManager;

    public ApplicationInsightsModule(IConfigurationManager configurationManager)
    {
        this.configurationManager = configurationManager;
    }

    protected override void Configure()
    {
        AngularJsModule appInsightsModule = new AngularJsModule("appInsightsApp");

        string key = configurationManager.GetSetting("APPINSIGHTS_INSTRUMENTATIONKEY");
        AddHeaderScriptTag("var caiInstrumentationKey = '" + key + "'");

        appInsightsModule.AddFile(new JsFile("Colibri.Ui", "js/angular-applicationinsights/angular-applicationinsights.min.js"));
        appInsightsModule.AddFile(new JsFile("Colibri.Ui", "js/angular-applicationinsights/appInsightsApp.js"));
        // This module is registered through the static AddStaticNgModule, while the other modules
        // use AngularJsModules.Add.
        AngularJsModule.AddStaticNgModule(appInsightsModule);
    }
}
