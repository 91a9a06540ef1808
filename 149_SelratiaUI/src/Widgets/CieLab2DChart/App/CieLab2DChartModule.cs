/*
 * Sets up the CIE Lab 2D chart widget by importing the shared base chart module and loading its
 * stylesheet. It registers an AngularJS module "cieLab2dChartApp" holding an outer and an inner
 * chart directive script, and maps five view models to the one CieLab2DChartBaseView.
 */
using Selratia.Ui.Widgets.CieLab2DChart.ViewModels;
using Selratia.Ui.Widgets.CieLab2DChart.Views;
using Selratia.Ui.Widgets.Common.App;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Widgets.CieLab2DChart.App
{
    public class CieLab2DChartModule : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new BaseChartModule());
            
            LoadCssFile("Colibri.Ui", "Widgets/CieLab2DChart/style/cieLab2DChart.css");

            AngularJsModule ngModule = new AngularJsModule("cieLab2dChartApp");
            ngModule.AddFile(new JsFile("Colibri.Ui", "Widgets/CieLab2DChart/js/cieLab2DChartDirective.js"));
            ngModule.AddFile(new JsFile("Colibri.Ui", "Widgets/CieLab2DChart/js/cieLab2DInnerChartDirective.js"));
            AngularJsModules.Add(ngModule);

            // The general view model and the four process-colour view models all render through
            // this one view, so each must expose the properties that the view binds to.
            DataTemplateManager.RegisterDataTemplate<CieLab2DChartViewModel, CieLab2DChartBaseView>();
            DataTemplateManager.RegisterDataTemplate<CieLab2DCyanChartViewModel, CieLab2DChartBaseView>();
            DataTemplateManager.RegisterDataTemplate<CieLab2DMagentaChartViewModel, CieLab2DChartBaseView>();
            DataTemplateManager.RegisterDataTemplate<CieLab2DYellowChartViewModel, CieLab2DChartBaseView>();
            DataTemplateManager.RegisterDataTemplate<CieLab2DBlackChartViewModel, CieLab2DChartBaseView>();
        }
    }
}
