/*
 * Configures the error screens. It imports the mosaic, mosaic widget and application insights
 * modules, loads the error stylesheet, and maps ErrorBaseViewModel and ErrorBoxViewModel to their
 * views. The configuration manager passed to the constructor is kept only so it can be handed to
 * the application insights module.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Error.ViewModels;
using Selratia.Ui.Error.Views;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Error.App;

public class ErrorModule : RamphastosModule
{
    private readonly IConfigurationManager configurationManager;

    public ErrorModule(IConfigurationManager configurationManager)
    {
        this.configurationManager = configurationManager;
    }

    protected override void Configure()
    {
        Import(new MosaicModule());
        Import(new MosaicWidgetModule());
        Import(new ApplicationInsightsModule(configurationManager));

        LoadCssFile(new CssFile("Colibri.Ui", "Error/style/error.css"));

        DataTemplateManager.RegisterDataTemplate<ErrorBaseViewModel, ErrorBaseView>();
        DataTemplateManager.RegisterDataTemplate<ErrorBoxViewModel, ErrorBoxView>();
    }
}
