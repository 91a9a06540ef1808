/*
 * Configures the template chart module. It imports the base chart and mosaic checkbox modules and
 * loads one stylesheet. It registers an AngularJS module that carries one directive script, and
 * maps TemplateChartViewModel to TemplateChartView so that view renders that view model.
 */
using Selratia.Ui.Widgets.Common.App;
using Selratia.Ui.Widgets.TemplateChart.ViewModels;
using Selratia.Ui.Widgets.TemplateChart.Views;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Widgets.TemplateChart.App;

public class TemplateChartModule : RamphastosModule
{
    protected override void Configure()
    {
        Import(new BaseChartModule());
        Import(new MosaicCheckboxModule());

        LoadCssFile("Colibri.Ui", "Widgets/EmptyChart/style/emptyChart.css");

        var angularJsModule = new AngularJsModule("emptyChartApp");
        angularJsModule.AddFile(
            new JsFile("Colibri.Ui", "Widgets/EmptyChart/js/emptyChartDirective.js"));

        AngularJsModules.Add(angularJsModule);

        DataTemplateManager.RegisterDataTemplate<TemplateChartViewModel, TemplateChartView>();
    }
}
