/*
 * Declares a view type deriving from RamphastosView whose constructor does nothing.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.Carousel3D.Views
{
    public class Carousel3DView : RamphastosView
    {
        public Carousel3DView()
        {
        }
    }
}
