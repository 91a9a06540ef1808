/*
 * View model with no content: its view renders a single empty div.
 */
using ObriLin.Core.Node;
using ObriLin.Core.Views;

namespace ObriLin.Core.ViewModels
{
    public class EmptyViewModel : RamphastosViewModel
    {
        public EmptyViewModel()
        {
            View = new EmptyView();
        }
    }
}
