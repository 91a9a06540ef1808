/*
 * Plugin binder that rebinds the same service set as B01Bindings onto an existing container.
 * AllowOverrides is switched on only around these registrations and switched off again at the end.
 * Unlike B01Bindings, it registers the settings cache as transient and binds no paths.
 */
using Selratia.DORRORO.Colibri.Biz.Factories;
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
using Selratia.Root.Custom.Interfaces;

namespace Selratia.DORRORO.Colibri.Root;

public class B01ColibriProjectPluginBinder : IPluginBinder
{
    public void ExtendBinding(IContainer diContainer)
    {
        // Turned on before registering because these interfaces may already be bound.
        diContainer.AllowOverrides = true;
        diContainer.Register<IMetaDataFactory, MetaDataFactory>(LifeStyle.Transient);
        diContainer.Register<IEvmeriaControlAniloxRollerFactory, EvmeriaControlAniloxRollerFactory>(LifeStyle.Transient);
        diContainer.Register<IEvmeriaControlPutAniloxRollerRequestHandler, EvmeriaControlPutAniloxRollerRequestHandler>(LifeStyle.Transient);
        diContainer.Register<IEvmeriaControlCorrectRecipeRequestHandler, EvmeriaControlCorrectRecipeRequestHandler>(LifeStyle.Transient);
        diContainer.Register<IEvmeriaControlMetaDataRequestHandler, EvmeriaControlMetaDataRequestHandler>(LifeStyle.Transient);
        diContainer.Register<IEvmeriaControlRecipeRequestCreator, EvmeriaControlRecipeRequestCreator>(LifeStyle.Transient);
        diContainer.Register<IEvmeriaControlCxF3RequestReader, EvmeriaControlCxF3RequestReader>(LifeStyle.Transient);
        diContainer.Register<IEvmeriaControlCxF3AnswerCreator, EvmeriaControlCxF3AnswerCreator>(LifeStyle.Transient);
        diContainer.Register<IEvmeriaControlConfig, EvmeriaControlConfig>(LifeStyle.Transient);
        // Transient here, so each resolve gets a new cache, unlike the singleton binding in
        // B01Bindings.
        diContainer.Register<IEvmeriaControlSettingsCache, EvmeriaControlSettingsCache>(LifeStyle.Transient);
        diContainer.Register<IEvmeriaControlOldRecipeDeleteService, EvmeriaControlOldRecipeDeleteService>(LifeStyle.Transient);
        diContainer.Register<IEvmeriaControlUserLoginService, EvmeriaControlUserLoginService>(LifeStyle.Transient);

        // No lifestyle argument is given, so the container's default lifestyle applies.
        diContainer.Register<IBetaService, EvmeriaControlService>();

        // Switched off again so later registrations fall back to the container's normal rule.
        diContainer.AllowOverrides = false;
    }
}
