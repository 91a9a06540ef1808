/*
 * Sets up the trend chart widget. It first imports the shared chart and mosaic checkbox modules,
 * then loads the stylesheet and an AngularJS module with the directive script. Both the numeric
 * and the non-numeric trend chart view models are mapped to the same TrendChartView.
 */
using ObriLin.Core;
using ObriLin.Core.Files;
using Selratia.Ui.Widgets.Common.App;
using Selratia.Ui.Widgets.TrendChart.ViewModels;
using Selratia.Ui.Widgets.TrendChart.Views;

namespace Selratia.Ui.Widgets.TrendChart.App
{
    public class TrendChartModule : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new BaseChartModule());
            Import(new MosaicCheckboxModule());
            
            this.LoadCssFile("Selratia.Ui", "Widgets/TrendChart/style/trendChart.css");
            
            AngularJsModule angularModule = new AngularJsModule("trendChartApp");
            angularModule.AddFile(new JsFile("Selratia.Ui", "Widgets/TrendChart/js/trendChartDirective.js"));
            AngularJsModules.Add(angularModule);
            
            DataTemplateManager.RegisterDataTemplate<NumericTrendChartViewModel, TrendChartView>();
            DataTemplateManager.RegisterDataTemplate<NonNumericTrendChartViewModel, TrendChartView>();
        }
    }
}
