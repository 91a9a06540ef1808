using ObriLin.Core;

namespace Selratia.Ui.Widgets.ThicknessDefinitionSelection.Views;

public sealed partial class ThicknessDefinitionSelectionView : RamphastosView
{
}
