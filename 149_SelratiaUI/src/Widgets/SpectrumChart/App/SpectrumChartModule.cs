/*
 * Configures the spectrum chart widget. It imports the base chart and mosaic checkbox modules,
 * loads its stylesheet, registers an AngularJS module carrying the chart directive script, and
 * binds SpectrumChartViewModel to SpectrumChartView.
 */
using Selratia.Ui.Widgets.Common.App;
using Selratia.Ui.Widgets.SpectrumChart.ViewModels;
using Selratia.Ui.Widgets.SpectrumChart.Views;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Widgets.SpectrumChart.App
{
    public class SpectrumChartModule : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new BaseChartModule());
            Import(new MosaicCheckboxModule());

            LoadCssFile("Colibri.Ui", "Widgets/SpectrumChart/style/spectrumChart.css");
            // The script file is attached to the module before the module is added to
            // AngularJsModules.
            var module = new AngularJsModule("spectrumChartApp");
            module.AddFile(new JsFile("Colibri.Ui", "Widgets/SpectrumChart/js/spectrumChartDirective.js"));

            AngularJsModules.Add(module);

            DataTemplateManager.RegisterDataTemplate<SpectrumChartViewModel, SpectrumChartView>();
        }
    }
}
