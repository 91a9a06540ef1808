/*
 * Registers this program's factories, request handlers, request creator, CxF3 reader and answer
 * creator, config, settings cache, clean-up, login and beta service in the container. Everything
 * is transient except the paths and the settings cache, which are singletons.
 */
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Colibri.Services.BetaTestClient;
using Selratia.DORRORO.Colibri.Services.CleanUp;
using Selratia.DORRORO.Colibri.Services.Config;
using Selratia.DORRORO.Colibri.Services.ImportExport.CxF3;
using Selratia.DORRORO.Colibri.Services.Login;
using Selratia.DORRORO.Colibri.Services.RequestCreators;
using Selratia.DORRORO.Colibri.Services.RequestHandlers;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.DORRORO.Colibri.Root;

/// <summary>
/// Container bindings supplied by overriding Register from ColibriDiBindings.
/// </summary>
public class B01Bindings : ColibriDiBindings
{

    public override void Register(IContainer container)
    {
        // The two factories are named by fully qualified global type names rather than through a
        // using directive.
        container.Register<IMetaDataFactory, global::Selratia.DORRORO.Colibri.Biz.Factories.MetaDataFactory>(LifeStyle.Transient);
        container.Register<IEvmeriaControlAniloxRollerFactory, global::Selratia.DORRORO.Colibri.Biz.Factories.EvmeriaControlAniloxRollerFactory>(LifeStyle.Transient);
        container.Register<IEvmeriaControlPutAniloxRollerRequestHandler, EvmeriaControlPutAniloxRollerRequestHandler>(LifeStyle.Transient);
        container.Register<IEvmeriaControlCorrectRecipeRequestHandler, EvmeriaControlCorrectRecipeRequestHandler>(LifeStyle.Transient);
        container.Register<IEvmeriaControlMetaDataRequestHandler, EvmeriaControlMetaDataRequestHandler>(LifeStyle.Transient);
        container.Register<IEvmeriaControlRecipeRequestCreator, EvmeriaControlRecipeRequestCreator>(LifeStyle.Transient);
        
        container.Register<IEvmeriaControlCxF3RequestReader, EvmeriaControlCxF3RequestReader>(LifeStyle.Transient);
        container.Register<IEvmeriaControlCxF3AnswerCreator, EvmeriaControlCxF3AnswerCreator>(LifeStyle.Transient);
        
        container.Register<IEvmeriaControlConfig, EvmeriaControlConfig>(LifeStyle.Transient);
        // EvmeriaControlConfig reads its file from the program's paths.
        container.Register<IColibriPaths>(LifeStyle.Singleton, () => global::Selratia.Domain.WinForms.Services.ColibriPaths.Instance);
        // As a singleton, one cache instance is shared by every consumer resolved from this
        // container.
        container.Register<IEvmeriaControlSettingsCache, EvmeriaControlSettingsCache>(LifeStyle.Singleton);
        
        container.Register<IEvmeriaControlOldRecipeDeleteService, EvmeriaControlOldRecipeDeleteService>(LifeStyle.Transient);
        container.Register<IEvmeriaControlUserLoginService, EvmeriaControlUserLoginService>(LifeStyle.Transient);
        
        // The beta service interface is bound to the EvmeriaControlService implementation.
        container.Register<IBetaService, EvmeriaControlService>(LifeStyle.Transient);
    }
}
