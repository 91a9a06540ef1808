/*
 * Declares an empty view class that takes all of its behaviour from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.EvaluationConditionSelection.Views
{
	public class EvaluationConditionSelectionView : RamphastosView
	{
	}
}
