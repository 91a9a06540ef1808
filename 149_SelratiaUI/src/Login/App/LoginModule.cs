/*
 * Sets up everything the login UI needs when the module is configured. It imports a set of feature
 * modules, including a MainModule taken from the injected factory. It maps view-model types to
 * views through DataTemplateManager. It also registers the AngularJS modules and script files that
 * the login and connection-editing pages load. The factory given to the constructor is kept so
 * that Configure can create the main module and the bindings parameters at configure time.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Error.ViewModels;
using Selratia.Ui.Error.Views;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login.Models;
using Selratia.Ui.Login.ViewModels;
using Selratia.Ui.Login.Views;
using Selratia.Ui.Main;
using Selratia.Ui.Settings.DatabaseSettings.App;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Login.App;

public class LoginModule : RamphastosModule, ILoginModule
{
    private readonly IObjectFactory objectFactory;

    public LoginModule(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    protected override void Configure()
    {
        Import(new GridModule());
        Import(new BootstrapModule());
        Import(new FlipAnimationModule());
        Import(new MosaicModule());

        Import(new LoginStyleModule());
        Import(new GridAppExtensionModule());
        Import(new ModalModule());
        Import(new UiSelectModule());
        Import(new SelratiaLoginLogoAnimationModule());

        Import(new ConnectionSettingsModule());
        // Unlike the other imports, this module comes from the factory held since construction
        // rather than from direct construction.
        Import(objectFactory.Create<MainModule>());


        DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<DatabaseConnectionUiModel>, GridView>();
        DataTemplateManager.RegisterDataTemplate<EditConnectionViewModel, EditConnectionView>();
        DataTemplateManager.RegisterDataTemplate<ManageConnectionsViewModel, ManageConnectionsView>();
        DataTemplateManager.RegisterDataTemplate<ManageConnectionsDummyViewModel, SelratiaEmptyView>();
        DataTemplateManager.RegisterDataTemplate<ErrorBoxViewModel, ErrorBoxView>();

        // ngSanitize goes through the static AddStaticNgModule, not into this module's
        // AngularJsModules list like the two controller modules below.
        var sanitizeModule = new AngularJsModule("ngSanitize");
        sanitizeModule.AddFile(new JsFile("Selratia.Ui", $@"js/angularSanitize/angular-sanitize.js"));
        AngularJsModule.AddStaticNgModule(sanitizeModule);

        var editConnectionAppModule = new AngularJsModule("editConnectionApp");
        editConnectionAppModule.AddFile(new JsFile("Selratia.Ui", @"Login/js/editConnectionCtrl.js"));
        AngularJsModules.Add(editConnectionAppModule);

        var loginAppModule = new AngularJsModule("loginApp");
        loginAppModule.AddFile(new JsFile("Selratia.Ui", @"Login/js/loginCtrl.js"));
        AngularJsModules.Add(loginAppModule);

        // This pair is not fixed here: the factory-created bindings object's ViewModelType and
        // ViewType decide which view renders which view model.
        var editConnectionVm = objectFactory.Create<ILogginViewModelModuleBindingsParams>();

        DataTemplateManager.RegisterDataTemplate(editConnectionVm.ViewModelType, editConnectionVm.ViewType);

        DataTemplateManager.RegisterDataTemplate<DisclaimerViewModel, DisclaimerView>();
        DataTemplateManager.RegisterDataTemplate<DisclaimerTextViewModel, DisclaimerTextView>();
        DataTemplateManager.RegisterDataTemplate<PrivacyStatementViewModel, PrivacyStatementView>();
        DataTemplateManager.RegisterDataTemplate<PrivacyStatementTextViewModel, PrivacyStatementTextView>();
        DataTemplateManager.RegisterDataTemplate<LoginAnimationViewModel, LoginAnimation>();
    }
}
