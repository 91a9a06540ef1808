/*
 * Builds the error window. The factory's static constructor registers ErrorModule for
 * ErrorWindowModel, and CreateWindowModel then resolves the window model through the object
 * factory, which supplies the base view model. Initialize sets the localized error title and makes
 * that base view model the window's root before the base initialization runs.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Error.ViewModels;
using Selratia.Ui.Error.Views;
using Selratia.Localization.Abstractions;
using ObriLin.Core;

namespace Selratia.Ui.Error.App;

public class ErrorWindowModel : RamphastosWindowModel
{
    private ErrorBaseViewModel baseViewModel = null!;

    public ErrorWindowModel(ErrorBaseViewModel errorBaseViewModel)
    {
        BaseViewModel = errorBaseViewModel;
    }

    protected override void Initialize()
    {
        WindowTitle = LiteralsResx.ERROR;
        RootViewModel = BaseViewModel;

        base.Initialize();
    }

    public ErrorBaseViewModel BaseViewModel
    {
        get => baseViewModel;
        set => SetValue(ref baseViewModel, value);
    }
}

public class ErrorWindowModelFactory
{
    private readonly IObjectFactory objectFactory;

    static ErrorWindowModelFactory()
    {
        // A static constructor runs once, before the first instance is made or a static member is
        // used, so the module is registered before any CreateWindowModel call.
        RamphastosModuleStorage.RegisterModule<ErrorWindowModel>(new ErrorModule(ServiceLocator.ObjectFactory.Create<IConfigurationManager>()));
    }

    public ErrorWindowModelFactory(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    public ErrorWindowModel CreateWindowModel()
    {
        return objectFactory.Create<ErrorWindowModel>();
    }
}
