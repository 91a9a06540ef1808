/*
 * Configures the 3D CIE Lab chart widget. It first imports the shared chart module, then loads the
 * widget stylesheet. It builds an AngularJS module named "cieLab3dChartApp" from two script files,
 * added in a fixed order, and registers that module. Finally it maps each of the five 3D chart
 * view-model types to one shared view.
 */
using ObriLin.Core;
using ObriLin.Core.Files;
using Selratia.Ui.Widgets.Common.App;
using Selratia.Ui.Widgets.CieLab3DChart.ViewModels;
using Selratia.Ui.Widgets.CieLab3DChart.Views;

namespace Selratia.Ui.Widgets.CieLab3DChart.App
{
    public class CieLab3DChartModule : RamphastosModule
    {
        protected override void Configure()
        {
            // Shared chart setup is imported before anything specific to this widget is
            // registered.
            Import(new BaseChartModule());
            LoadCssFile("Colibri.Ui", "Widgets/CieLab3DChart/style/cieLab3DChart.css");

            var widgetModule = new AngularJsModule("cieLab3dChartApp");
            // three.min.js is added before cieLab3DChart.js, so the Three.js library comes first
            // in the module's file list.
            widgetModule.AddFile(new JsFile("Colibri.Ui", "Widgets/CieLab3DChart/js/three.min.js"));
            widgetModule.AddFile(new JsFile("Colibri.Ui", "Widgets/CieLab3DChart/js/cieLab3DChart.js"));
            AngularJsModules.Add(widgetModule);

            // The general chart and the four process-color charts all render through the same
            // CieLab3DChartBaseView; only the view model differs.
            DataTemplateManager.RegisterDataTemplate<CieLab3DChartViewModel, CieLab3DChartBaseView>();
            DataTemplateManager.RegisterDataTemplate<CieLab3DCyanChartViewModel, CieLab3DChartBaseView>();
            DataTemplateManager.RegisterDataTemplate<CieLab3DMagentaChartViewModel, CieLab3DChartBaseView>();
            DataTemplateManager.RegisterDataTemplate<CieLab3DYellowChartViewModel, CieLab3DChartBaseView>();
            DataTemplateManager.RegisterDataTemplate<CieLab3DBlackChartViewModel, CieLab3DChartBaseView>();
        }
    }
}
