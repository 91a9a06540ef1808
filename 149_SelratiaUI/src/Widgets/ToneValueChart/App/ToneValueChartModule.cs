/*
 * Registers the tone value chart widget with the host. It imports the base chart and mosaic
 * checkbox modules and loads the chart stylesheet. It adds the chart directive script under an
 * AngularJS module. It maps the tone value, tone spread and spot colour tone value view models to
 * their views.
 */
using Selratia.Ui.Widgets.Common.App;
using Selratia.Ui.Widgets.ToneValueChart.ViewModels;
using Selratia.Ui.Widgets.ToneValueChart.Views;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Widgets.ToneValueChart.App
{
    public class ToneValueChartModule : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new BaseChartModule());
            Import(new MosaicCheckboxModule());

            LoadCssFile("Selratia.Ui", "Widgets/ToneValueChart/style/toneValueChart.css");

            var angularLoadersModule = new AngularJsModule("tviChartApp");
            angularLoadersModule.AddFile(new JsFile("Selratia.Ui", "Widgets/ToneValueChart/js/toneValueChartDirective.js"));
            AngularJsModules.Add(angularLoadersModule);

            DataTemplateManager.RegisterDataTemplate<ToneValueChartViewModel, ToneValueChartView>();
            DataTemplateManager.RegisterDataTemplate<ToneSpreadChartViewModel, ToneSpreadChartView>();
            DataTemplateManager.RegisterDataTemplate<SpotColorToneValueChartViewModel, SpotColorToneValueChartView>();
        }
    }
}
