/*
 * Pairs CxF3SettingsBaseViewModel with CxF3SettingsBaseView and loads the cxf settings stylesheet
 * from the DatabaseSettings css folder.
 */
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using Selratia.Ui.Settings.DatabaseSettings.Views;

using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.App;

public class CxF3SettingsModule : RamphastosModule
{
    #region RamphastosModule overrides

    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<CxF3SettingsBaseViewModel, CxF3SettingsBaseView>();
        LoadCssFile("Colibri.Ui", "Settings/DatabaseSettings/css/cxfSettingsStyle.css");
    }

    #endregion RamphastosModule overrides
}
