/*
 * Registers the limit-details widget with the UI framework. Configure loads the widget's
 * stylesheet and maps each of the three limit-detail view models to the view that renders it.
 */
using Selratia.Ui.Widgets.LimitDetails.ViewModels;
using Selratia.Ui.Widgets.LimitDetails.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.LimitDetails.App;

public class LimitDetailsModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Selratia.Ui", "Widgets/LimitDetails/Style/limitDetails.css");
        DataTemplateManager.RegisterDataTemplate<LimitsDetailsViewModel, LimitsDetailsView>();
        DataTemplateManager.RegisterDataTemplate<TargetLimitDetailViewModel, TargetLimitDetailView>();
        DataTemplateManager.RegisterDataTemplate<GroupLimitDetailViewModel, GroupLimitDetailView>();
    }
}
