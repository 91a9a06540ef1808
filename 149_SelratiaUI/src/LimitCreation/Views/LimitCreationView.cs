/*
 * Declares an empty view type that derives from RamphastosView and adds nothing.
 */
using ObriLin.Core;

namespace Selratia.Ui.LimitCreation.Views
{
    public class LimitCreationView : RamphastosView
    {
    }
}
