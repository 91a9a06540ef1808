/*
 * Delegate types for view model changes and for changed configuration names.
 */
namespace ObriLin.Core
{
    public delegate void ViewModelChanged(IRamphastosController sender, RamphastosViewModel viewModel);
    public delegate void ConfigChangedHandler(string configName);
}
