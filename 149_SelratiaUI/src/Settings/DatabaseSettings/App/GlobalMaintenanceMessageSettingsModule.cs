/*
 * Pairs GlobalMaintenanceMessageSettingsViewModel with its view and loads the global maintenance
 * message stylesheet; the module configures nothing else.
 */
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using Selratia.Ui.Settings.DatabaseSettings.Views;

using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.App;

public class GlobalMaintenanceMessageSettingsModule : RamphastosModule
{
    #region RamphastosModule overrides

    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<GlobalMaintenanceMessageSettingsViewModel, GlobalMaintenanceMessageSettingsView>();
        LoadCssFile("Colibri.Ui", "Settings/DatabaseSettings/css/globalMaintenanceMessageSettings.css");
    }

    #endregion RamphastosModule overrides
}
