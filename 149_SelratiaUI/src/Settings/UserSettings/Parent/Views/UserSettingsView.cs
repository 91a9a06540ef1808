/*
 * Empty view class paired with the user settings view model.
 */
namespace Selratia.Ui.Settings.UserSettings.Parent.Views
{
    public class UserSettingsView : ObriLin.Core.RamphastosView
    {

    }
}
