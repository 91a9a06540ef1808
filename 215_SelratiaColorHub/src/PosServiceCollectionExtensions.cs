/*
 * Wires the POS application into the Microsoft dependency injection container: domain services,
 * repositories, aliases, facades, the service bus pieces and, through RegisterSelratiaCalculate,
 * the colorimetry calculators. AddPos adds each of its registrations and then passes the same
 * collection to RegisterSelratiaCalculate, so one call to AddPos covers both groups. Most entries
 * are scoped, giving one instance per scope. The clock, the delta option, the service bus
 * processor and manager, and all calculators are singletons shared for the container's lifetime.
 * The PackagePublishedMessage subscriber is added as a hosted service, so the host starts it.
 */
namespace Selratia.ColorHub;

using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.ApiExporter.Adapters;
using Selratia.ColorHub.Facades;
using Selratia.Framework.ServiceBus;
using Selratia.Framework.ServiceBus.Interfaces;
using Selratia.ColorHub.ServiceBus.Messages;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// Extension methods for IServiceCollection to register Pos related services.
/// </summary>
public static class PosServiceCollectionExtensions
{
    /// <summary>
    /// Each AddScoped or AddSingleton call appends a descriptor without checking for an existing
    /// one, so calling AddPos twice doubles every registration; the collection is returned for
    /// chaining.
    /// </summary>
    public static IServiceCollection AddPos(this IServiceCollection services)
    {
        // Register services
        services.AddScoped<IProductService, ProductService>();
        services.AddScoped<IRecipeService, RecipeService>();
        services.AddScoped<ICollectionService, CollectionService>();
        services.AddScoped<IShadeService, ShadeService>();
        services.AddScoped<IColorAssignmentService, ColorAssignmentService>();

        // The system clock is registered as a ready-made instance, so the container hands out that
        // object and does not construct or dispose it.
        services.AddSingleton<TimeProvider>(TimeProvider.System);

        // CollectionService is registered both behind ICollectionService and as its own type;
        // these are separate descriptors, so within one scope resolving the interface and the
        // concrete type gives two distinct instances. The same applies to SecretService and
        // PosSettingsService below.
        services.AddScoped<CollectionService>();
        services.AddScoped<ICollectionSummaryService, CollectionSummaryService>();

        // Register repositories
        services.AddScoped<IDefaultVersionRepository, DefaultVersionRepository>();
        services.AddScoped<SecretService>();
        services.AddScoped<ISecretUrlIdentifierRepository, SecretUrlIdentifierRepository>();
        services.AddScoped<ISecretService, SecretService>();
        services.AddScoped<IIlluminantObserverRepository, IlluminantObserverRepository>();
        services.AddScoped<ICanAliasRepository, CanAliasRepository>();
        // Registered only under its concrete type, so constructors must ask for
        // IlluminantObserverService itself rather than an interface.
        services.AddScoped<IlluminantObserverService, IlluminantObserverService>();
        services.AddScoped<ICanAliasService, CanAliasService>();
        services.AddScoped<ICollectionAliasRepository, CollectionAliasRepository>();
        services.AddScoped<IDealerPackageRepository, DealerPackageRepository>();
        services.AddScoped<IProductAliasRepository, ProductAliasRepository>();
        services.AddScoped<IProductAliasService, ProductAliasService>();
        services.AddScoped<ICollectionAliasService, CollectionAliasService>();
        services.AddScoped<ISingleShadeAliasService, SingleShadeAliasService>();
        services.AddScoped<IDealerPackageService, DealerPackageService>();
        services.AddScoped<IBatchingService, BatchingService>();
        services.AddScoped<ISelratiaColorValidatorService, SelratiaColorValidatorService>();
        services.AddScoped<IPosHealthCheckService, HealthCheckService>();
        services.AddScoped<IShadeAliasService, ShadeAliasService>();
        services.AddScoped<IAliasesService, AliasesService>();
        services.AddScoped<IIngredientAliasRepository, IngredientAliasRepository>();
        services.AddScoped<IIngredientAliasService, IngredientAliasService>();
        services.AddScoped<IClosedAssignmentService, ClosedAssignmentService>();
        services.AddScoped<IDealerPackageVersionRepository, DealerPackageVersionRepository>();
        services.AddScoped<IShadeAliasRepository, ShadeAliasRepository>();

        services.AddScoped<IPosSettingsRepository, PosSettingsRepository>();
        services.AddScoped<IPosSettingsService, PosSettingsService>();
        services.AddScoped<PosSettingsService>();
        services.AddScoped<DeltaECalculationService>();
        services.AddScoped<IShadePropertyTypeRepository, ShadePropertyTypeRepository>();
        services.AddScoped<IShadePropertyTypeService, ShadePropertyTypeService>();

        // A singleton, so one shared instance serves every scope and request for the life of the
        // container.
        services.AddSingleton<ICheckUpdateDeltaOption, CheckUpdateDeltaOption>();

        // Repository
        services.AddScoped<IShadeRepository, ShadeRepository>();
        services.AddScoped<ISingleShadeAliasRepository, SingleShadeAliasRepository>();
        services.AddScoped<IProductRepository, ProductRepository>();
        services.AddScoped<IColorAssignmentRepository, ColorAssignmentRepository>();
        services.AddScoped<IPoolRecipeRepository, PoolRecipeRepository>();
        services.AddScoped<IIngredientRepository, IngredientRepository>();
        services.AddScoped<ICanRepository, CanRepository>();

        // IColorAssignmentService already has a descriptor above with the same implementation;
        // resolving a single instance uses the last descriptor, while
        // IEnumerable<IColorAssignmentService> yields two instances.
        services.AddScoped<IColorAssignmentService, ColorAssignmentService>();
        services.AddScoped<IColorService, ColorService>();
        services.AddScoped<CreativeCloudPluginService>();
        services.AddScoped<ICollectionRepository, CollectionRepository>();
        services.AddScoped<IColorRepository, ColorRepository>();
        services.AddScoped<IBrandRepository, BrandRepository>();
        services.AddScoped<IBrandService, BrandService>();
        services.AddScoped<IIngredientService, IngredientService>();
        services.AddScoped<IPackageImporterService, PackageImporterService>();
        services.AddScoped<ICanService, CanService>();

        // Scoped, so every service resolved from the same scope that asks for this provider
        // receives the same provider instance.
        services.AddScoped<IDbContextProvider<PosDbContext>, PosDbContextProvider>();

        // Register facades
        services.AddScoped<IDispatchRecipeService, DispatchRecipeRecipeService>();
        services.AddScoped<IDispatchShadeService, DispatchShadeService>();
        services.AddScoped<IDispatchAssignmentService, DispatchAssignmentService>();

        services.AddScoped<IBlobStorageService, BlobStorageService>();
        services.AddScoped<IShadeCreateService, ShadeCreateService>();
        services.AddScoped<RestoreService>();
        services.AddScoped<MaintenanceService>();
        services.AddScoped<BackupService>();
        services.AddScoped<MigrationService>();
        services.AddScoped<JsonConversionService>();
        // Facades are registered under their concrete types only, so consumers inject
        // RecipeFacade, ShadeFacade and the others directly.
        services.AddScoped<RecipeFacade>();
        services.AddScoped<ShadeFacade>();
        services.AddScoped<FastTrackFacade>();
        services.AddScoped<DirectTrackFacade>();
        services.AddScoped<PushRecipeOnlyFacade>();
        services.AddScoped<CollectionFacade>();
        services.AddScoped<SettingsFacade>();

        // Register the Shade to Color mapper adapter
        services.AddScoped<ShadeColorMapper>();

        // Register ServiceBus Message Processor for Subscribers
        services.AddSingleton<IMessageProcessorService, MessageProcessorService>();

        // Register ServiceBus Services
        services.AddSingleton<IServiceBusManager, ServiceBusManager>();

        // Register ServiceBus Subscribers
        services.AddHostedService<MessageSubscriberService<PackagePublishedMessage>>();

        // Register ServiceBus Publisher for Message Sending
        services.AddScoped<IMessagePublisherService<PackagePublishedMessage>, MessagePublisherService<PackagePublishedMessage>>();

        // Chaining into RegisterSelratiaCalculate registers the calculators as part of AddPos; an
        // extra direct call would append a second descriptor for each of them.
        return services.RegisterSelratiaCalculate();
    }

    /// <summary>
    /// Registers the colorimetry calculators and the engine on their own, so it can be used without
    /// the POS services. Registration order within the method does not affect resolution, since the
    /// container builds instances only when they are first requested.
    /// </summary>
    public static IServiceCollection RegisterSelratiaCalculate(this IServiceCollection services)
    {
        // Singletons must not depend on scoped services such as the repositories from AddPos; with
        // scope validation enabled, resolving such a chain throws.
        services.AddSingleton<ISpectrumDtoBuilder, SpectrumDtoBuilder>();
        services.AddSingleton<ICieCoordinateCalculator, CieCoordinateCalculator>();
        services.AddSingleton<IDeltaECalculator, DeltaECalculator>();
        services.AddSingleton<IDeltaE2000Calculator, DeltaE2000Calculator>();
        services.AddSingleton<IDeltaE94Calculator, DeltaE94Calculator>();
        services.AddSingleton<IDeltaFmc2Calculator, DeltaFmc2Calculator>();
        services.AddSingleton<IDeltaECmcCalculator, DeltaECmcCalculator>();
        services.AddSingleton<IDeltaEDin99Calculator, DeltaEDin99Calculator>();
        services.AddSingleton<IRgbCoordinateCalculator, RGBCoordinateCalculator>();
        services.AddSingleton<IChromaticAdaptationCalculator, ChromaticAdaptationCalculator>();
        services.AddSingleton<IArtificialSpectrumBuilder, ArtificialSpectrumBuilder>();
        services.AddSingleton<ILightReflectanceValueCalculator, LightReflectanceValueCalculator>();
        services.AddSingleton<IColorDepthCalculator, ColorDepthCalculator>();
        services.AddSingleton<ISmartmatchCalculator, SmartMatchCalculator>();
        services.AddSingleton<IDensitometryCalculator, DensitometryCalculator>();
        services.AddSingleton<IGlobalColorStrengthCalculator, GlobalColorStrengthCalculator>();
        services.AddSingleton<IMetamerismIndexCalculator, MetamerismIndexCalculator>();
        services.AddSingleton<IHunterCoordinateCalculator, HunterCoordinateCalculator>();
        services.AddSingleton<IDin99CoordinateCalculator, Din99CoordinateCalculator>();
        services.AddSingleton<ISpotColorToneValueCalculator, SpotColorToneValueCalculator>();
        services.AddSingleton<IContrastCalculator, ContrastCalculator>();
        services.AddSingleton<IOpacityCalculator, OpacityCalculator>();
        services.AddSingleton<IWhitenessCalculator, WhitenessCalculator>();
        services.AddSingleton<ITintingCalculator, TintingCalculator>();
        services.AddSingleton<IHazeCalculator, HazeCalculator>();
        services.AddSingleton<IDeltaXYZxyCalculator, DeltaXYZxyCalculator>();
        // IColorimetryEngine is a singleton like every calculator here, so any state it keeps is
        // shared across all scopes and threads.
        services.AddSingleton<IColorimetryEngine, ColorimetryEngine>();

        return services;
    }
}
