/*
 * Configure does two things. It loads the widget's stylesheet from the Colibri.Ui resource path.
 * It then registers EvaluationConditionSelectionView as the data template for
 * EvaluationConditionSelectionViewModel with the DataTemplateManager.
 */
using Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.EvaluationConditionSelection.App;
public class EvaluationConditionSelectionModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "Widgets/EvaluationConditionSelection/Style/evaluationConditionSelection.css");
        DataTemplateManager.RegisterDataTemplate<EvaluationConditionSelectionViewModel, EvaluationConditionSelectionView>();
    }
}
