using Selratia.Ui.Widgets.JobLimits.ViewModels;
using Selratia.Ui.Widgets.JobLimits.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.JobLimits.App;

/// <summary>
/// Loads the job limit stylesheet and maps JobLimitViewModel to JobLimitView.
/// </summary>
public class JobLimitModule : RamphastosModule
{
    protected override void Configure()
    {
        // Style sheet path is relative to the Selratia.Ui assembly.
        LoadCssFile("Selratia.Ui", "Widgets/JobLimits/style/jobLimit.css");
        DataTemplateManager.RegisterDataTemplate<JobLimitViewModel, JobLimitView>();
    }
}
