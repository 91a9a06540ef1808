using ObriLin.Core;
using Selratia.Ui.DataAnalytics.ViewModels;
using Selratia.Ui.DataAnalytics.Views;

namespace Selratia.Ui.DataAnalytics.App;

/// <summary>
/// Registers the view of the embedded analytics report. The dashboard's view is registered by the
/// main module.
/// </summary>
public class DataAnalyticsModule : RamphastosModule
{
    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<ReportViewModel, ReportView>();
    }
}
