/*
 * Declares an empty view class for the spectral data widget.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.SpectralData.Views
{
    public class SpectralDataWidgetView : RamphastosView
    {
        public SpectralDataWidgetView()
        {
        }
    }
}
