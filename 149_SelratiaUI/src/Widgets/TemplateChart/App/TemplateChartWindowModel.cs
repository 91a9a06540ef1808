/*
 * Builds the template chart window. Initialize creates a TemplateChartViewModel through the
 * injected object factory, gives it a fresh TemplateChartSettings, makes it the root view model
 * and sets the title "EmptyChart".
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Widgets.TemplateChart.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.TemplateChart.App;

public class TemplateChartWindowModel : RamphastosWindowModel
{
    private readonly IObjectFactory objectFactory;

    public TemplateChartWindowModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    protected override void Initialize()
    {
        var settings = new TemplateChartSettings();

        var viewModel = objectFactory.Create<TemplateChartViewModel>();
        viewModel.TemplateChartSettings = settings;
        RootViewModel = viewModel;
        WindowTitle = "EmptyChart";
    }
}
