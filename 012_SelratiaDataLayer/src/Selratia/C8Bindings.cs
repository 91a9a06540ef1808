/*
 * Registers the data layer's orphan collector and persistent-column provider service with the
 * dependency container as implementations of their interfaces.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.DependencyInjection;
using Selratia.DataLayer;
using Selratia.DataLayer.DataAccess;



namespace Selratia
{
    public class C8Bindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            container.Register<IOrphanCollector, OrphanCollector>();
            container.Register<IPersistentColumnsProviderService, Selratia.DataLayer.PersistentColumnsProviderService>();
        }
    }
}
