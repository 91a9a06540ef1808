/*
 * Startup binder that first applies the project binder, then adds the application helper, the
 * pre-login sequence and two pre-login handler types, all as singletons.
 */
using Selratia.DORRORO.Colibri.Biz.AppState.PreLogin.Handlers;
using Selratia.DORRORO.Colibri.Biz.AppState.PreLogin.Sequences;
using Selratia.DORRORO.Colibri.Services.ApplicationUtils;
using Selratia.DORRORO.Selratia.Services.WebApi;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Root.Custom.Interfaces;

namespace Selratia.DORRORO.Colibri.Root;

public class B01StartupProjectPluginBinder : IPluginBinder
{
    public void ExtendBinding(IContainer diContainer)
    {
        new B01ColibriProjectPluginBinder().ExtendBinding(diContainer);
        // Must be switched on again here, because the project binder leaves AllowOverrides false
        // when it returns.
        diContainer.AllowOverrides = true;
        diContainer.Register<IApplicationHelper, EvmeriaControlApplicationHelper>(LifeStyle.Singleton);
        diContainer.Register<IPreLoginHandler, PreLoginSequenceForDORRORO>(LifeStyle.Singleton);

        // These two handlers are registered under their own concrete types, with no interface.
        diContainer.Register<B01SqlConnectionPreLoginHandler>(LifeStyle.Singleton);
        diContainer.Register<RequireB01UserLoggedInHandler>(LifeStyle.Singleton);

        diContainer.AllowOverrides = false;
    }
}
