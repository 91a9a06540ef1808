/*
 * Registers the brand and design backend's services through the container-neutral IContainer
 * interface. Every registration is scoped, so within one scope all consumers share one instance
 * per service. The context provider is registered as its concrete class and is then exposed under
 * two interfaces by factory delegates that create that class. Repositories, external clients and
 * concern services are bound interface to implementation, while services and facades are
 * registered under their own class.
 */
using Selratia.BrandAndDesign.Backend.Adapters;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices;
using Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi;
using Selratia.BrandAndDesign.Backend.Services;
using Selratia.BrandAndDesign.Backend.Services.Interfaces;
using Selratia.Framework.DependencyInjection;

namespace Selratia.BrandAndDesign.Backend.IotContainer;

/// <summary>
/// The brand and design backend's own services: its context provider, repositories, services and
/// the clients of the other servers, each per request.
/// </summary>
public class BrandAndDesignBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        // One provider per request hands out the context that the repositories and the unit of work share.
        container.Register<BrandAndDesignDbContextProvider>(LifeStyle.Scoped);
        // Both interfaces are resolved through the factory to the concrete provider class
        // registered above, rather than each naming its own implementation type.
        container.Register<IDbContextProvider<BrandAndDesignDbContext>>(LifeStyle.Scoped, f => f.Create<BrandAndDesignDbContextProvider>());
        container.Register<IShortLivingDbContextProvider>(LifeStyle.Scoped, f => f.Create<BrandAndDesignDbContextProvider>());

        // The unit of work is scoped like the repositories below, so all of them are created in
        // the same scope as the context provider they depend on.
        container.Register<IUnitOfWork, UnitOfWork>(LifeStyle.Scoped);
        container.Register<IBrandRepository, BrandEfRepository>(LifeStyle.Scoped);
        container.Register<ISubBrandRepository, SubBrandEfRepository>(LifeStyle.Scoped);
        container.Register<IAbstractBrandRepository, AbstractBrandEfRepository>(LifeStyle.Scoped);
        container.Register<IBrandItemRepository, BrandItemEfRepository>(LifeStyle.Scoped);
        container.Register<IBrandItemImageRepository, BrandItemImageEfRepository>(LifeStyle.Scoped);
        container.Register<IStandardPointsRepository, StandardPointsEfRepository>(LifeStyle.Scoped);
        container.Register<IUniversalSearchRepository, UniversalSearchEfRepository>(LifeStyle.Scoped);
        container.Register<IMaintenanceRepository, MaintenanceEfRepository>(LifeStyle.Scoped);
        container.Register<IFromColibriStandardRepository, FromSelratiaStandardRepository>(LifeStyle.Scoped);
        container.Register<IFromColibriColorQualityTemplateRepository, FromColibriColorQualityTemplateRepository>(LifeStyle.Scoped);
        container.Register<IFromColibriColorQualityJobRepository, FromColibriColorQualityJobRepository>(LifeStyle.Scoped);

        // The clients of other servers and the concern services are scoped as well, so no instance
        // of them outlives its scope.
        container.Register<IFolderApi, FolderApi>(LifeStyle.Scoped);
        container.Register<IConcernAccessorService, ConcernAccessorService>(LifeStyle.Scoped);
        container.Register<IColorHubConcernService, ColorHubConcernService>(LifeStyle.Scoped);

        // Services and facades are registered under their own class, so consumers ask for the
        // class itself rather than an interface.
        container.Register<BrandService>(LifeStyle.Scoped);
        container.Register<BrandItemService>(LifeStyle.Scoped);
        container.Register<BrandItemImageValidatorService>(LifeStyle.Scoped);
        container.Register<PropertyFacade>(LifeStyle.Scoped);
        container.Register<SearchService>(LifeStyle.Scoped);
        container.Register<CustomNamingService>(LifeStyle.Scoped);
        container.Register<HealthService>(LifeStyle.Scoped);
        container.Register<MigrationService>(LifeStyle.Scoped);
        container.Register<MaintenanceFacade>(LifeStyle.Scoped);
        container.Register<DbService>(LifeStyle.Scoped);
        container.Register<BackupService>(LifeStyle.Scoped);
        container.Register<RestoreService>(LifeStyle.Scoped);
        container.Register<JsonConversionService>(LifeStyle.Scoped);
    }
}
