/*
 * Pairs ProductionRecipeSettingsViewModel with ProductionRecipeSettingsView and loads the
 * production recipe settings stylesheet from the DatabaseSettings css folder.
 */
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using Selratia.Ui.Settings.DatabaseSettings.Views;

using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.App;

public class ProductionRecipeSettingsModule : RamphastosModule
{
    #region RamphastosModule overrides

    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<ProductionRecipeSettingsViewModel, ProductionRecipeSettingsView>();
        LoadCssFile("Colibri.Ui", "Settings/DatabaseSettings/css/productionRecipeSettingsStyle.css");
    }

    #endregion RamphastosModule overrides
}
