/*
 * An empty login animation view model; its constructor only enables property-change watching.
 */
using ObriLin.Core;

namespace Selratia.Ui.Login.ViewModels
{
	public class LoginAnimationViewModel : RamphastosViewModel
	{
		public LoginAnimationViewModel()
		{
			WatchPropertyChanges = true;
		}
	}
}
