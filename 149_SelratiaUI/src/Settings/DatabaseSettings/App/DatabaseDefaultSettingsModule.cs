/*
 * Registers the view and stylesheet for the database default settings page, and provides a small
 * factory that routes creation of DatabaseDefaultSettingsBaseViewModel through the injected
 * IObjectFactory instead of a direct constructor call.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using Selratia.Ui.Settings.DatabaseSettings.Views;

using ObriLin.Core;

namespace Selratia.Ui.Settings.DatabaseSettings.App;

public class DatabaseDefaultSettingsModule : RamphastosModule
{
    #region RamphastosModule overrides

    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<DatabaseDefaultSettingsBaseViewModel, DatabaseDefaultSettingsBaseView>();
        LoadCssFile("Colibri.Ui", "Settings/DatabaseSettings/css/databaseDefaultSettingsStyle.css");
    }

    #endregion
}

public class DatabaseDefaultSettingsBaseViewModelFactory
{
    private readonly IObjectFactory objectFactory;

    public DatabaseDefaultSettingsBaseViewModelFactory(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Returns whatever the object factory yields on each call; whether that instance is new or
    /// shared is decided by the factory.
    /// </summary>
    public DatabaseDefaultSettingsBaseViewModel Create()
    {
        return objectFactory.Create<DatabaseDefaultSettingsBaseViewModel>();
    }
}
