/*
 * Prepares the connection settings page: it imports the Bootstrap, Mosaic radio, Mosaic widget and
 * touch-spin modules, then loads the page stylesheet and pairs ConnectionSettingsViewModel with
 * ConnectionSettingsView.
 */
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using Selratia.Ui.Settings.DatabaseSettings.Views;

using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.App;

public class ConnectionSettingsModule : RamphastosModule
{

    protected override void Configure()
    {
        Import(new BootstrapModule());
        Import(new MosaicRadioModule());
        Import(new MosaicWidgetModule());
        Import(new RamTouchSpinModule());
        LoadCssFile("Colibri.Ui", "Settings/DatabaseSettings/css/connectionSettings.css");

        DataTemplateManager.RegisterDataTemplate<ConnectionSettingsViewModel, ConnectionSettingsView>();
    }
}
