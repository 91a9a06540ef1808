/*
 * Registers the host's collection, shade, color, batching and validator services and repositories
 * with the dependency container. Every registration uses a transient lifestyle, so each resolution
 * gets a new instance.
 */
using Selratia.ColorHub.Infrastructure.Repositories;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Startup.ColorHub.Bindings
{
    public class PosBindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            // These three are registered by concrete type only, so consumers must ask for the
            // class itself rather than an interface.
            container.Register<CollectionService>(LifeStyle.Transient);
            container.Register<CollectionSummaryService>(LifeStyle.Transient);
            container.Register<ShadeService>(LifeStyle.Transient);

            container.Register<ICollectionRepository, CollectionRepository>(LifeStyle.Transient);
            container.Register<IShadeRepository, ShadeRepository>(LifeStyle.Transient);
            container.Register<ISingleShadeAliasRepository, SingleShadeAliasRepository>(LifeStyle.Transient);
            container.Register<IColorRepository, ColorRepository>(LifeStyle.Transient);
            container.Register<IBatchingService, BatchingService>(LifeStyle.Transient);

            container.Register<ISelratiaColorValidatorService, SelratiaColorValidatorService>(LifeStyle.Transient);
        }
    }
}
