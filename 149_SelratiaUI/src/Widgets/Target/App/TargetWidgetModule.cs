/*
 * Registers the target widget's stylesheet and its two view-model/view pairings, and imports the
 * strip comparison chart module that the target widget builds on.
 */
using ObriLin.Core;

using Selratia.Ui.Widgets.Target.ViewModels;
using Selratia.Ui.Widgets.Target.Views;
using Selratia.Ui.Widgets.TargetStripComparisonChart.App;

namespace Selratia.Ui.Widgets.Target.App;

class TargetWidgetModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "Widgets/Target/style/targetWidget.css");

        // The target view model holds a strip comparison chart view model, so that chart's module
        // is imported here so its templates, scripts and styles are registered too.
        Import(new TargetStripComparisonChartModule());

        DataTemplateManager.RegisterDataTemplate<TargetWidgetViewModel, TargetWidgetView>();
        DataTemplateManager.RegisterDataTemplate<SingleTargetWidgetViewModel, SingleTargetWidgetView>();
    }
}
