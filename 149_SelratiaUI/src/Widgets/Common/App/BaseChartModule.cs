/*
 * Sets up the shared chart dependencies that chart widgets import. It imports the Bootstrap,
 * jQuery resize, flip-animation and mosaic modules and loads the common chart stylesheet. It also
 * builds one AngularJS module named baseChartApp that holds D3 and the chart scripts, then
 * registers it.
 */
namespace Selratia.Ui.Widgets.Common.App;

using ObriLin.Core;
using ObriLin.Core.Files;

/// <summary>
/// A module to import it in all widgets that display charts
/// </summary>
public class BaseChartModule : RamphastosModule
{
    protected override void Configure()
    {
        this.Import(new BootstrapModule());
        this.Import(new JqueryResizeModule());
        this.Import(new FlipAnimationModule());
        // add css style for base chart
        this.LoadCssFile("Colibri.Ui", "Widgets/Common/style/chart.css");

        // Every chart script below is attached to this single AngularJS module rather than being
        // loaded on its own.
        var baseChartModule = new AngularJsModule("baseChartApp");

        // add js files that are used for base chart
        baseChartModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Common/js/d3.js"));
        baseChartModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Common/js/chart.js"));
        baseChartModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Common/js/baseChart.js"));
        baseChartModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Common/js/grid.js"));
        baseChartModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Common/js/labeledAxes.js"));
        baseChartModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Common/js/legend.js"));
        baseChartModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Common/js/tooltip.js"));
        baseChartModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Common/js/lineChart.js"));
        baseChartModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Common/js/zoom.js"));
        baseChartModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Common/js/chartSettings.js"));

        this.AngularJsModules.Add(baseChartModule);
        // MosaicModule is imported last, after baseChartApp is registered, unlike the other
        // imports at the top of the method.
        this.Import(new MosaicModule());
    }
}
