/*
 * Code-behind with no members; EvaluationModule pairs it with EvaluationTemplateManagerViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.Evaluation.Views;

public class EvaluationTemplateManagerView : RamphastosView
{
    
}
