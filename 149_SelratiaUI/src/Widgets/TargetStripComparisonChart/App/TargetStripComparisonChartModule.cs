/*
 * Sets up everything the strip comparison chart needs on the client. It imports the chart, traffic
 * light, color preview and mosaic checkbox modules, loads the chart stylesheet, bundles the
 * directive and infinite scrolling scripts into one AngularJS module, and maps the chart view
 * model to its view.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

using Selratia.Ui.Widgets.Common.App;
using Selratia.Ui.Widgets.TargetStripComparisonChart.ViewModels;
using Selratia.Ui.Widgets.TargetStripComparisonChart.Views;
using Selratia.Ui.Widgets.TrafficLight.App;

namespace Selratia.Ui.Widgets.TargetStripComparisonChart.App
{
    public class TargetStripComparisonChartModule : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new BaseChartModule());
            Import(new TrafficLightModule());
            Import(new ColorPreviewModule());
            Import(new MosaicCheckboxModule());

            LoadCssFile("Colibri.Ui", "Widgets/TargetStripComparisonChart/style/targetStripComparisonChart.css");

            // The two scripts are grouped under this one module name, and it is then added to the
            // AngularJsModules collection.
            var module = new AngularJsModule("targetStripComparisonModule");
            module.AddFile(new JsFile("Colibri.Ui", $"Widgets/TargetStripComparisonChart/js/targetStripComparisonDirective.js"));
            module.AddFile(new JsFile("Colibri.Ui", $"Widgets/TargetStripComparisonChart/js/infiniteScrolling.js"));
            
            AngularJsModules.Add(module);

            DataTemplateManager.RegisterDataTemplate<TargetStripComparisonChartViewModel, TargetStripComparisonChartView>();
        }
    }
}
