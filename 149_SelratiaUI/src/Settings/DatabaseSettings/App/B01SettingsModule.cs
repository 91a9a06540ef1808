/*
 * Pairs B01SettingsViewModel with B01SettingsView for rendering and loads that page's stylesheet,
 * passing Colibri.Ui together with the CSS path.
 */
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using Selratia.Ui.Settings.DatabaseSettings.Views;

using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.App;

public class B01SettingsModule : RamphastosModule
{
    #region RamphastosModule overrides

    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<B01SettingsViewModel, B01SettingsView>();
        LoadCssFile("Colibri.Ui", "Settings/DatabaseSettings/css/b01SettingsStyle.css");
    }

    #endregion RamphastosModule overrides
}
