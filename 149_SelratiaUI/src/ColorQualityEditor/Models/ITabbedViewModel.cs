/*
 * Two contracts: a tab's name and icon, and a settable current tab view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.Models
{
    public interface ITabViewModel
    {
        string TabName { get; }
        string TabIcon { get; }
    }

    public interface ITabbedViewModel
    {
        RamphastosViewModel CurrentTabViewModel { get; set; }
    }
}
