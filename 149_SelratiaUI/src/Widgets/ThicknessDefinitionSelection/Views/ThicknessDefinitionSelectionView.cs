using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Widgets.ThicknessDefinitionSelection.Views
{
    /// <summary>
    /// Has no members; all behaviour comes from RamphastosView.
    /// </summary>
    public partial class ThicknessDefinitionSelectionView : RamphastosView
    {
    }
}
