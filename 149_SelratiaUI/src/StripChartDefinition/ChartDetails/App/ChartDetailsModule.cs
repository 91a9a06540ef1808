/*
 * Sets up the chart-details screen. It loads the sortable-list stylesheet and the module's own
 * stylesheet, then builds an AngularJS module named chartDetailsApp from the sortable script and
 * the app script, and adds it to AngularJsModules. Finally it maps ChartDetailsViewModel to
 * ChartDetailsView as a data template.
 */
using Selratia.Ui.StripChartDefinition.ChartDetails.ViewModels;
using Selratia.Ui.StripChartDefinition.ChartDetails.Views;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.StripChartDefinition.ChartDetails.App;

public class ChartDetailsModule
    : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "js/ng-sortable/ng-sortable.min.css");
        LoadCssFile("Colibri.Ui", "StripChartDefinition/ChartDetails/Style/chartDetails.css");

        AngularJsModule angularModule = new("chartDetailsApp");
        angularModule.AddFile(new JsFile("Colibri.Ui", "js/ng-sortable/ng-sortable.min.js"));
        angularModule.AddFile(new JsFile("Colibri.Ui", "StripChartDefinition/ChartDetails/js/chartDetailsApp.js"));

        AngularJsModules.Add(angularModule);

        DataTemplateManager.RegisterDataTemplate<ChartDetailsViewModel, ChartDetailsView>();
    }
}
