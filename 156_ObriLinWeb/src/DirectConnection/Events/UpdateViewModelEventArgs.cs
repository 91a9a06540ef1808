/*
 * Event data carrying one view model, set by the constructor and not settable from outside.
 */
namespace ObriLin.Web.DirectConnection.Events
{
    public class UpdateViewModelEventArgs : EventArgs
    {
        public ObriLin.Core.RamphastosViewModel ViewModel { get; private set; }

        public UpdateViewModelEventArgs(ObriLin.Core.RamphastosViewModel viewModel)
        {
            ViewModel = viewModel;
        }
    }
}
