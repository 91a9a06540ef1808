/*
 * Sets up the target-or-substrate averaging widget. It imports the measurement averaging module
 * that its view model builds on, loads the widget stylesheet and registers the view that renders
 * TargetOrSubstrateAveragingViewModel.
 */
using Selratia.Ui.Widgets.MeasurementsAveraging.App;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.TargetOrSubstrateAveraging.App;

public class TargetOrSubstrateAveragingModule : RamphastosModule
{
    protected override void Configure()
    {
        Import(new MeasurementsAveragingModule());

        LoadCssFile("Colibri.Ui",
                "Widgets/TargetOrSubstrateAveraging/style/targetOrSubstrateAveraging.css");

        DataTemplateManager.RegisterDataTemplate<
                TargetOrSubstrateAveragingViewModel,
                Views.TargetOrSubstrateAveragingView>();
    }
}
