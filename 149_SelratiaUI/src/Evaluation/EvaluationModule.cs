/*
 * Registers the evaluation data templates. The base, dashboard and jobs view models all render
 * through the same EvaluationView, and the template manager view model gets its own
 * EvaluationTemplateManagerView.
 */
using Selratia.Ui.Evaluation.ViewModels;
using Selratia.Ui.Evaluation.Views;
using Selratia.Ui.Interfaces;
using ObriLin.Core;

namespace Selratia.Ui.Evaluation;

public class EvaluationModule : RamphastosModule, IEvaluationModule
{
    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<EvaluationViewModel, EvaluationView>();
        DataTemplateManager.RegisterDataTemplate<EvaluationDashboardViewModel, EvaluationView>();
        DataTemplateManager.RegisterDataTemplate<EvaluationJobsViewModel, EvaluationView>();
        DataTemplateManager.RegisterDataTemplate<EvaluationTemplateManagerViewModel, EvaluationTemplateManagerView>();
    }
}
