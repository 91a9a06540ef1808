/*
 * Declares a view type with no members; behavior comes from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.JobConditions.Views;

public class FilterJobConditionView : RamphastosView;
