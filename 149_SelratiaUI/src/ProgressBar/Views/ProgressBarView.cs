/*
 * Declares a view type deriving from RamphastosView that adds no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.ProgressBar.Views
{
    public class ProgressBarView: RamphastosView
    {
        public ProgressBarView()
        {

        }
    }
}
