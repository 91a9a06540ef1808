/*
 * Registers four hub repository interfaces with the dependency-injection container, each with a
 * singleton lifestyle, so one instance per interface is shared by everything the container
 * resolves. The colour and can interfaces are bound to Colibri implementations, and the recipe and
 * product interfaces to Selratia ones.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Services.Hub.Repositories;
using Selratia.Services.Hub.Util.Interfaces;

namespace Selratia.Services.Hub;

public class HubBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<ISelratiaRecipeRepository, SelratiaRecipeRepository>(LifeStyle.Singleton);
        container.Register<ISelratiaColorRepository, ColibriColorRepository>(LifeStyle.Singleton);
        container.Register<ISelratiaProductRepository, SelratiaProductRepository>(LifeStyle.Singleton);
        container.Register<ISelratiaCanRepository, ColibriCanRepository>(LifeStyle.Singleton);
    }
}
