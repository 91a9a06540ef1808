/*
 * Empty view class paired with the UI settings view model.
 */
namespace Selratia.Ui.Settings.UserSettings.UiSettings.Views
{
    public class UiSettingsView : ObriLin.Core.RamphastosView
    {

    }
}
