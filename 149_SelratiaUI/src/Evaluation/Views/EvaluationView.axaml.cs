/*
 * Code-behind with no members, shared by the base, dashboard and jobs evaluation view models.
 */
using ObriLin.Core;

namespace Selratia.Ui.Evaluation.Views;

public class EvaluationView : RamphastosView
{
}
