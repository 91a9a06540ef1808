/*
 * Wires the services layer into a dependency-injection container by mapping each requested
 * interface, or in some cases a concrete class on its own, to the implementation type the
 * container should build, together with a lifestyle. The single Register override receives the
 * container from the ColibriDiBindings machinery and only records mappings; it makes no Resolve
 * call, so constructor dependencies between these services are matched up later, whenever the
 * container builds an instance. Most entries ask for Singleton and a handful ask for Transient,
 * and the choice decides whether consumers share one instance and its state. Caches are registered
 * next to a matching keeper, and a private nested class supplies the startup-path binding.
 */
using Selratia.Services.ApplicationUtils;
using Selratia.Services.Cache;
using Selratia.Services.Compressors;
using Selratia.Services.Crypto;
using Selratia.Domain.Interfaces.Services;
using Selratia.Services.Database;
using Selratia.Services.Eula;
using Selratia.Services.Filesystem;
using Selratia.Services.Http;
using Selratia.Services.ImportExport.BelvitoShop;
using Selratia.Services.ImportExport.Esko;
using Selratia.Services.ImportExport.FileImporter;
using Selratia.Services.ImportExport.DalvoLin;
using Selratia.Services.ImportExport.Ifrx;
using Selratia.Services.ImportExport.Ifsx;
using Selratia.Services.ImportExport.Iftx;
using Selratia.Services.ImportExport.Iso12642;
using Selratia.Services.ImportExport.Largo;
using Selratia.Services.ImportExport.Hero;
using Selratia.Services.Job;
using Selratia.Services.Logger;
using Selratia.Services.PriceCalculator;
using Selratia.Services.Resources;
using Selratia.Services.Configuration;
using Selratia.Services.Messaging;
using Selratia.Services.ImportExport.IfCommon;
using Selratia.Services.SampleUtils;
using Selratia.Services.Serialization;
using Selratia.Services.Spectra;
using Selratia.Services.StringUtils;
using Selratia.Services.BetaTestClient;
using Selratia.Services.UnitUtils;
using Selratia.Services.Time;
using Selratia.Services.Usb;
using Selratia.Services.Xml;
using Selratia.Services.ImportExport.Handler;
using Selratia.Services.ImportExport.InkMaker;
using Selratia.Services.Report;
using Selratia.Services.ImportExport.Qtx;
using Selratia.Services.ColibriTask;
using Selratia.Services.SelratiaTask;
using Selratia.Services.AnalyticEvents;

using System.Data.Common;
using System.Net.Http;
using Selratia.Services.BatchCalculation;
using Selratia.Services.ImportExport.Dat;
using Selratia.Services.ImportExport.FluidDosingSystem;
using Selratia.Services.ImportExport.UniversalBatchingSystem;
using Selratia.Services.Shortcuts;
using Microsoft.Extensions.Logging;
using Selratia.Licensing.Abstractions;
using Selratia.Services.Concerns.HttpClient;
using Selratia.Services.Concerns.SpectroServer;
using Selratia.Services.Concerns.WebApi;
using Selratia.Services.SettingsServer;
using Selratia.Services.Interfaces;
using System.Net.Http.Json;
using Selratia.Services.Widget;
using Selratia.Services.WebApp;
using Selratia.SettingsServer.Client;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.AnalyticEvents;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Concerns;
using Selratia.Domain.Interfaces.Services.ColorRationalization;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Services.ProductionRecipe;
using Selratia.Domain.Interfaces.Services.SampleUtils;
using Selratia.Domain.Interfaces.Services.Spectro;
using Selratia.Framework.DependencyInjection;
using Selratia.Services.Concerns.ComputeCpp;
using Selratia.Services.Concerns.PlatformServices;
using Selratia.Services.ImportExport.CxF;
using Selratia.Services.ImportExport.Jb5;
using Selratia.Services.ImportExport.Jb5.V8;
using Selratia.Services.ProductionRecipe;
using Selratia.Services.Auth;
using Selratia.Services.Concerns.Session;
using Selratia.Services.CustomProperty;
using Selratia.Services.BlobMigration;
using Selratia.Services.Spectra;
using Selratia.Domain.Interfaces;
using Selratia.Services.Permissions;
using Selratia.Services.RecipeCreation;
using Selratia.Services.ImportExport;
using Selratia.Services.ColorRationalization;
using Selratia.Services.Concerns.BrandAndDesign;
using Selratia.Services.Concerns.DaltelixHub;
using Selratia.Services.Culture;
using Selratia.Services.LinkGeneration;

namespace Selratia.Services
{
    /// <summary>
    /// Derives from ColibriDiBindings and supplies this assembly's registrations through the
    /// Register override; the class declares no fields, so the bindings hold no state of their own
    /// between calls.
    /// </summary>
    public class ServiceBindings : ColibriDiBindings
    {
        /// <summary>
        /// Feeds the given container one Register call per binding, in the order written; which
        /// instance a consumer receives depends on how the container treats the lifestyle given
        /// here, so changing Singleton to Transient (or back) changes sharing for every service
        /// that injects that interface.
        /// </summary>
        public override void Register(IContainer diContainer)
        {
            // Singleton lifestyle, so if the container keeps one instance per registration, any
            // connection or state held by this licensing client is shared by every service that
            // injects IColibriLicensingHttpClient.
            diContainer.Register<IColibriLicensingHttpClient, ColibriLicenseHttpClient>(LifeStyle.Singleton);
            // The compressor, resource helper, Base91 compressor and decimal clip below use the
            // Transient lifestyle, so under the usual meaning each resolution gets its own
            // instance and no state carries over between consumers.
            diContainer.Register<IStreamCompressor, StreamCompressor>(LifeStyle.Transient);
            diContainer.Register<IResourceHelper, ResourceHelper>(LifeStyle.Transient);
            diContainer.Register<IBase91Compressor, Base91Compressor>(LifeStyle.Transient);
            diContainer.Register<IXmlDecimalNumberClip, XmlDecimalNumberClip>(LifeStyle.Transient);
            // Path builders, converters and unit helpers from here on are Singleton; an
            // implementation that keeps mutable fields would then have that state shared across
            // all of its callers.
            diContainer.Register<IPathBuilderService, PathBuilderService>(LifeStyle.Singleton);
            // Caches come in pairs: each cache interface is registered immediately before a keeper
            // interface of the same family, both as Singleton, so a cache and its keeper each stay
            // a single long-lived object for as long as the container serves them.
            diContainer.Register<IColorantSetWithCalibrationSamplesCache, ColorantSetWithCalibrationSamplesCache>(LifeStyle.Singleton);
            diContainer.Register<IColorantSetWithCalibrationSamplesCacheKeeper, ColorantSetWithCalibrationSamplesCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IColorantSetWithoutCalibrationSamplesCache, ColorantSetWithoutCalibrationSamplesCache>(LifeStyle.Singleton);
            diContainer.Register<IColorantSetWithoutCalibrationSamplesCacheKeeper, ColorantSetWithoutCalibrationSamplesCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IRecipeFolderPathCache, RecipeFolderPathCache>(LifeStyle.Singleton);
            diContainer.Register<IRecipeFolderCacheKeeper, RecipeFolderCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<ISpectrumConditionCache, SpectrumConditionCache>(LifeStyle.Singleton);
            diContainer.Register<ISpectrumConditionCacheKeeper, SpectrumConditionCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IPropertyTypeCache, PropertyTypeCache>(LifeStyle.Singleton);
            diContainer.Register<IPropertyTypeCacheKeeper, PropertyTypeCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IPropertyTypeByTableCache, PropertyTypeByTableCache>(LifeStyle.Singleton);
            diContainer.Register<IPropertyTypeByTableCacheKeeper, PropertyTypeByTableCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IPropertyTypeByIdCache, PropertyTypeByIdCache>(LifeStyle.Singleton);
            diContainer.Register<IPropertyTypeByIdCacheKeeper, PropertyTypeByIdCacheKeeper>(LifeStyle.Singleton);
            // The interface carries the Colibri prefix while the implementation carries the
            // Selratia prefix; consumers ask for the interface and never name
            // SelratiaUserGroupCache directly, so swapping the implementation only touches this
            // line.
            diContainer.Register<IColibriUserGroupCache, SelratiaUserGroupCache>(LifeStyle.Singleton);
            diContainer.Register<IColibriUserGroupCacheKeeper, SelratiaUserGroupCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IColibriStatusCache, ColibriStatusCache>(LifeStyle.Singleton);
            diContainer.Register<IColibriStatusCacheKeeper, ColibriStatusCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IColorantSetPreviewCache, ColorantSetPreviewCache>(LifeStyle.Singleton);
            diContainer.Register<IColorantSetPreviewCacheKeeper, ColorantSetPreviewCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IFolderPathCache, FolderPathCache>(LifeStyle.Singleton);
            diContainer.Register<IFolderPathCacheKeeper, FolderPathCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IAccessibleFoldersCache, AccessibleFoldersCache>(LifeStyle.Singleton);
            diContainer.Register<IAccessibleFoldersCacheKeeper, AccessibleFoldersCacheKeeper>(LifeStyle.Singleton);
            // A stateless-looking converter registered as Singleton; if it ever gained per-call
            // state, the lifestyle here would have to move to Transient to keep callers isolated.
            diContainer.Register<INumberToLetterConverter, NumberToLetterConverter>(LifeStyle.Singleton);
            diContainer.Register<IUtcService, UtcService>(LifeStyle.Singleton);
            diContainer.Register<IAsymmetricEncrypter, AsymmetricEncrypter>(LifeStyle.Singleton);
            diContainer.Register<IPlatformService, LocalPlatformService>(LifeStyle.Singleton);
            diContainer.Register<ILabSearchQueryParser, LabSearchQueryParser>(LifeStyle.Singleton);
            diContainer.Register<IJobPathBuilder, JobPathBuilder>(LifeStyle.Singleton);
            diContainer.Register<IStandardPathBuilder, StandardPathBuilder>(LifeStyle.Singleton);
            diContainer.Register<IUnitHelper, UnitHelper>(LifeStyle.Singleton);
            diContainer.Register<IConversion, Conversion>(LifeStyle.Singleton);
            diContainer.Register<IReportUnitHelper, ReportUnitHelper>(LifeStyle.Singleton);
            // Database access services are Singleton, so the connection service and the version
            // check are shared by everything that depends on them rather than rebuilt per use.
            diContainer.Register<IDatabaseConnectionService, DatabaseConnectionService>(LifeStyle.Singleton);
            diContainer.Register<IColibriDatabaseVersionCheck, ColibriDatabaseVersionCheck>(LifeStyle.Singleton);
            diContainer.Register<IPermissionService, PermissionService>(LifeStyle.Singleton);
            diContainer.Register<IXmlValidator, XmlValidator>(LifeStyle.Singleton);
            // These four helpers are Transient, unlike the services around them, so a new helper
            // is built whenever one is injected.
            diContainer.Register<IVersionHelper, VersionHelper>(LifeStyle.Transient);
            diContainer.Register<ISupportEmailHelper, ColibriSupportEmailHelper>(LifeStyle.Transient);
            diContainer.Register<IApplicationHelper, ColibriApplicationHelper>(LifeStyle.Transient);
            // The interface is written with its full namespace, which pins the binding to the
            // AspNetCore framework interface regardless of the using directives above.
            diContainer.Register<Selratia.Framework.AspNetCore.Interfaces.IProductInfoHelper, ColibriProductInfoHelper>(LifeStyle.Transient);
            // Executor, finisher, canceller and deleter for recipe calculation tasks are four
            // separate registrations; each consumer injects only the role it needs, and all four
            // are Singleton.
            diContainer.Register<IRecipeCalculationTaskExecutor, RecipeCalculationTaskExecutor>(LifeStyle.Singleton);
            diContainer.Register<IRecipeCalculationTaskFinisher, RecipeCalculationTaskFinisher>(LifeStyle.Singleton);
            diContainer.Register<IRecipeCalculationTaskCanceller, RecipeCalculationTaskCanceler>(LifeStyle.Singleton);
            diContainer.Register<IRecipeCalculationTaskDeleter, RecipeCalculationTaskDeleter>(LifeStyle.Singleton);
            // Import and export services start here; the interface names and implementation names
            // differ in several lines, for example IBelvitoShopExporter maps to CpsRecipeWriter,
            // so search by interface when tracing which class runs.
            diContainer.Register<IIfrxRecipeImporter, IfrxRecipeImporter>(LifeStyle.Singleton);
            diContainer.Register<IFileImporter, FileImporter>(LifeStyle.Singleton);
            // Format writers for the shop, catalog, product and recipe exports are bound
            // separately, one interface each, so a single format can be replaced without touching
            // the others.
            diContainer.Register<IBelvitoShopExporter, CpsRecipeWriter>(LifeStyle.Singleton);
            diContainer.Register<ILargoCatalogExporter, LargoLrcCatalogWriter>(LifeStyle.Singleton);
            diContainer.Register<ILargoProductExporter, LargoLrpProductWriter>(LifeStyle.Singleton);
            diContainer.Register<ILargoRecipeExporter, LargoLrfWriter>(LifeStyle.Singleton);
            diContainer.Register<IHeroExporter, HeroRecipeWriter>(LifeStyle.Singleton);
            diContainer.Register<IExportExceptionHandler, ExportExceptionHandler>(LifeStyle.Singleton);
            diContainer.Register<IDalvoLinConverter, DalvoLinRecipeFormatConverter>(LifeStyle.Singleton);
            diContainer.Register<IIfDateTimeParser, IfDateTimeParser>(LifeStyle.Singleton);
            // Reader, importer and updater for one file family are split into three bindings,
            // letting the importer and updater take the reader as a constructor dependency
            // resolved from this same container.
            diContainer.Register<IIfsxColorantSetImporter, IfsxColorantSetImporter>(LifeStyle.Singleton);
            diContainer.Register<IIfsxColorantSetUpdater, IfsxColorantSetUpdater>(LifeStyle.Singleton);
            diContainer.Register<IIfsxColorantSetReader, IfsxColorantSetReader>(LifeStyle.Singleton);
            diContainer.Register<IIftxThicknessDefinitionReader, IftxThicknessDefinitionReader>(LifeStyle.Singleton);
            diContainer.Register<IIftxThicknessDefinitionImporter, IftxThicknessDefinitionImporter>(LifeStyle.Singleton);
            diContainer.Register<IInkBookExporter, InkBookExporter>(LifeStyle.Singleton);
            diContainer.Register<IColorBookExporter, ColorBookExporter>(LifeStyle.Singleton);
            diContainer.Register<IIso12642Importer, Iso12642Importer>(LifeStyle.Singleton);
            diContainer.Register<IIso12642Descriptor, Iso12642Descriptor>(LifeStyle.Singleton);
            diContainer.Register<IIso1264DataSet, Iso1264DataSet>(LifeStyle.Singleton);
            diContainer.Register<IImportExportHelper, ImportExportHelper>(LifeStyle.Singleton);
            diContainer.Register<IIso12642DescriptorToJobMeasurementConverter, Iso12642DescriptorToJobMeasurementConverter>(LifeStyle.Singleton);
            diContainer.Register<ISpectralDataParser, SpectralDataParser>(LifeStyle.Singleton);
            diContainer.Register<IEntityStringifierService, EntityStringifierService>(LifeStyle.Singleton);
            diContainer.Register<IRepositoryService, RepositoryService>(LifeStyle.Singleton);
            // A concrete class registered against itself: consumers inject InkMatchRecipeImporter
            // by its class name, since no interface is bound for it here.
            diContainer.Register<InkMatchRecipeImporter, InkMatchRecipeImporter>(LifeStyle.Singleton);
            diContainer.Register<ICustomPropertyValidatorService, CustomPropertyValidatorService>(LifeStyle.Singleton);
            diContainer.Register<ICustomPropertyService, CustomPropertyService>(LifeStyle.Singleton);
            // Open-generic registration using typeof with empty type arguments: a request for
            // IReportSettingsRelationService of some T is served by ReportSettingsRelationService
            // of the same T, so one line covers every closed type.
            diContainer.Register(typeof(IReportSettingsRelationService<>), typeof(ReportSettingsRelationService<>), LifeStyle.Singleton);
            diContainer.Register<ICustomPropertyTypeCache, CustomPropertyTypeCache>(LifeStyle.Singleton);
            diContainer.Register<IClassicCustomPropertyService, ClassicCustomPropertyService>(LifeStyle.Singleton);
            diContainer.Register<ICxF3Exporter, CxF3Exporter>(LifeStyle.Singleton);
            diContainer.Register<IQtxImporter, QtxImporter>(LifeStyle.Singleton);
            // The recipe import handler interface is served by SelratiaRecipeImportHandler, again
            // with a different naming prefix between contract and class.
            diContainer.Register<IRecipeImportHandler, SelratiaRecipeImportHandler>(LifeStyle.Singleton);
            diContainer.Register<IProductCodeUpdateHandler, ProductCodeUpdateHandler>(LifeStyle.Singleton);
            diContainer.Register<IColorPreviewService, ColorPreviewService>(LifeStyle.Singleton);
            diContainer.Register<IJb5Importer, Jb5Importer>(LifeStyle.Singleton);
            // Color quality, validation and limit services follow as Singletons; the compute
            // service between them is likewise a single shared instance.
            diContainer.Register<IColorQualityService, ColorQualityService>(LifeStyle.Singleton);
            diContainer.Register<IColorQualitySeCorrectService, ColorQualityCorrectService>(LifeStyle.Singleton);
            diContainer.Register<IComputeCppService, ComputeCppService>(LifeStyle.Singleton);
            diContainer.Register<IColorQualityValidationService, ColorQualityValidationService>(LifeStyle.Singleton);
            diContainer.Register<IJobConditionsService, JobConditionsService>(LifeStyle.Singleton);
            diContainer.Register<ICmykJobMeasurementValidationService, CmykJobMeasurementValidationService>(LifeStyle.Singleton);
            diContainer.Register<ILimitIdentifierService, LimitIdentifierService>(LifeStyle.Singleton);
            diContainer.Register<ILimitHullService, LimitHullService>(LifeStyle.Singleton);
            diContainer.Register<IDistinctiveColorService, DistinctiveColorService>(LifeStyle.Singleton);
            diContainer.Register<IDatExporter, DatExporter>(LifeStyle.Singleton);
            diContainer.Register<IInkMakerExporter, InkMakerExporter>(LifeStyle.Singleton);
            diContainer.Register<IUniversalBatchingSystemExporter, UniversalBatchingSystemExporter>(LifeStyle.Singleton);
            diContainer.Register<IFluidDosingSystemExporter, FluidDosingSystemExporter>(LifeStyle.Singleton);
            diContainer.Register<IJb5JobFactory, Jb5JobFactory>(LifeStyle.Singleton);
            diContainer.Register<IJb5V8Reader, Jb5V8Reader>(LifeStyle.Singleton);
            diContainer.Register<IJb5SpectrumConditionInterpreter, Jb5SpectrumConditionInterpreter>(LifeStyle.Singleton);
            diContainer.Register<ISpectralCurveService, SpectralCurveService>(LifeStyle.Singleton);
            diContainer.Register<IFileContainerService, FileContainerService>(LifeStyle.Singleton);
            diContainer.Register<IFileCustomPropertyService, FileCustomPropertyService>(LifeStyle.Singleton);
            // Blob storage and file storage are bound as two distinct interfaces, each Singleton,
            // so code that needs both injects them independently.
            diContainer.Register<IBlobStorageService, BlobStorageService>(LifeStyle.Singleton);
            diContainer.Register<IFileStorageService, FileStorageService>(LifeStyle.Singleton);
            // The configuration manager is bound to LocalConfigurationManager, so any consumer of
            // IConfigurationManager resolved from this container gets that class.
            diContainer.Register<IConfigurationManager, LocalConfigurationManager>(LifeStyle.Singleton);
            diContainer.Register<IReportNameService, ReportNameService>(LifeStyle.Singleton);
            diContainer.Register<IPriceCalculationHelper, PriceCalculationHelper>(LifeStyle.Singleton);
            diContainer.Register<IPriceCalculationBizService, PriceCalculationBizService>(LifeStyle.Singleton);
            diContainer.Register<ICanPriceImportService, CanPriceImportService>(LifeStyle.Singleton);
            diContainer.Register<ICollectionShadeLookupImportService, CollectionShadeLookupImportService>(LifeStyle.Singleton);
            diContainer.Register<IIngredientPriceImportService, IngredientPriceImportService>(LifeStyle.Singleton);
            diContainer.Register<IIngredientUserGroupPriceService, IngredientUserGroupPriceService>(LifeStyle.Singleton);
            diContainer.Register<IPriceGroupImportService, PriceGroupImportService>(LifeStyle.Singleton);
            diContainer.Register<IEulaService, EulaService>(LifeStyle.Singleton);
            diContainer.Register<ICultureInfoPathBuilderService, CultureInfoPathBuilderService>(LifeStyle.Singleton);
            diContainer.Register<IFileReader, FileReader>(LifeStyle.Singleton);
            diContainer.Register<IUsbService, UsbService>(LifeStyle.Singleton);
            // The parallel options provider is bound to ParallelOptionsProviderForLocal, so
            // parallel work configured through IParallelOptionsProvider in this container uses
            // that class's options.
            diContainer.Register<IParallelOptionsProvider, ParallelOptionsProviderForLocal>(LifeStyle.Singleton);
            diContainer.Register<IPriceCalculationService, PriceCalculationService>(LifeStyle.Singleton);
            // IBetaService and IEventPushService are bound to InactiveBetaService and
            // EventPushServiceDummy respectively; consumers still receive an object for each
            // interface, so code that injects them resolves without special cases.
            diContainer.Register<IBetaService, InactiveBetaService>(LifeStyle.Singleton);
            diContainer.Register<IEventPushService, EventPushServiceDummy>(LifeStyle.Singleton);
            diContainer.Register<ISearchAndCorrectTaskService, SearchAndCorrectTaskService>(LifeStyle.Singleton);
            diContainer.Register<IColorRationalizationBizService, ColorRationalizationBizService>(LifeStyle.Singleton);
            diContainer.Register<ILocalSettingsWriteService, LocalSettingsWriteService>(LifeStyle.Singleton);
            // Settings read and write services are Singleton, so whatever settings values they
            // hold are shared by all consumers.
            diContainer.Register<IWebApiDbAccessSettingsReadService, WebApiDbAccessSettingsReadService>(LifeStyle.Singleton);
            // LocalServiceSettingsReadService is bound here to ILocalServiceSettingsReadService
            // and on the next line to ILocalConnectionStringSettingsReadService; the two are
            // separate registrations, and whether both resolve to one shared object depends on the
            // container, not on this code.
            diContainer.Register<ILocalServiceSettingsReadService, LocalServiceSettingsReadService>(LifeStyle.Singleton);
            diContainer.Register<ILocalConnectionStringSettingsReadService, LocalServiceSettingsReadService>(LifeStyle.Singleton);
            // SelratiaJwtService is reachable both through IColibriJwtService here and by its own
            // class name on the next line, so consumers may inject either form.
            diContainer.Register<IColibriJwtService,             SelratiaJwtService>(LifeStyle.Singleton);
            // Self-registration of the concrete JWT service, needed for consumers whose
            // constructors name SelratiaJwtService directly instead of the interface.
            diContainer.Register<SelratiaJwtService>(LifeStyle.Singleton);
            // The keeper class is registered by its concrete type only, as Singleton.
            diContainer.Register<SelratiaJwtServiceKeeper>(LifeStyle.Singleton);
            // Reader interface and implementation are fully qualified because they come from the
            // auth abstraction and adapter namespaces, which are not among the using directives
            // above.
            diContainer.Register<Selratia.Auth.Abstractions.InternalApiV1.Interfaces.IJwtTokenReader,
                Selratia.Auth.Adapters.Facades.JwtTokenReader>(LifeStyle.Singleton);

            // The token factory binding uses the same fully qualified pattern as the reader,
            // mapping the internal API interface to the adapter facade.
            diContainer.Register<Selratia.Auth.Abstractions.InternalApiV1.Interfaces.IJwtTokenFactory,
                Selratia.Auth.Adapters.Facades.JwtTokenFactory>(LifeStyle.Singleton);
            // ISecureRandom is served by SecureRandom as a Singleton, so one generator object is
            // shared by every consumer.
            diContainer.Register<ISecureRandom, SecureRandom>(LifeStyle.Singleton);
            // Brand-and-design and hub services below are Singleton; HubMapper and
            // HubClientService are registered by class name only, so consumers must name those
            // classes.
            diContainer.Register<IBrandAndDesignService, BrandAndDesignService>(LifeStyle.Singleton);
            diContainer.Register<IBrandItemImageMapper, BrandItemImageMapper>(LifeStyle.Singleton);
            diContainer.Register<ISendRecipeToColorHubDestinationService, SendRecipeToColorHubDestinationService>(LifeStyle.Singleton);
            diContainer.Register<IHubShadeService, HubShadeService>(LifeStyle.Singleton);
            diContainer.Register<IPushStandardService, PushStandardService>(LifeStyle.Singleton);
            diContainer.Register<IHubSettingService, HubSettingsService>(LifeStyle.Singleton);
            diContainer.Register<IHubPushAndForwardService, HubPushAndForwardService>(LifeStyle.Singleton);
            diContainer.Register<IHubCollectionService, HubCollectionService>(LifeStyle.Singleton);
            diContainer.Register<IHubProductService, HubProductService>(LifeStyle.Singleton);
            // Concrete registration of HubMapper; no interface exists for it in these bindings.
            diContainer.Register<HubMapper>(LifeStyle.Singleton);
            diContainer.Register<IProductionRecipeService, ProductionRecipeService>(LifeStyle.Singleton);
            diContainer.Register<IProductionRecipeContainerService, ProductionRecipeContainerService>(LifeStyle.Singleton);
            // HubClientService is another concrete self-registration, resolved by its class name.
            diContainer.Register<HubClientService>(LifeStyle.Singleton);
            diContainer.Register<ISqlServerVersionCheck, SqlServerVersionCheck>(LifeStyle.Singleton);
            diContainer.Register<IDatabaseContentCheck, DatabaseContentCheck>(LifeStyle.Singleton);
            // HTTP client services and the response interpreter are Singleton, so one client
            // object per interface is shared by all injecting services.
            diContainer.Register<IColibriHttpClient, ColibriHttpClient>(LifeStyle.Singleton);
            diContainer.Register<IHttpClientService, HttpClientService>(LifeStyle.Singleton);
            diContainer.Register<IHttpResponseMessageInterpreter, HttpResponseMessageInterpreter>(LifeStyle.Singleton);
            diContainer.Register<IConcernHttpClient, ConcernHttpClient>(LifeStyle.Singleton);
            // The session service is Singleton; any session data it keeps is therefore shared by
            // every consumer served from this container.
            diContainer.Register<ISessionService, SessionService>(LifeStyle.Singleton);
            diContainer.Register<IWebPlatformSpectroHttpClient, WebPlatformSpectroHttpClient>(LifeStyle.Singleton);
            diContainer.Register<IWebApiKeyProvider, WebApiKeyProvider>(LifeStyle.Singleton);
            diContainer.Register<IWebApiDbAccessDefaultPathProvider, WebApiDbAccessDefaultPathProvider>(LifeStyle.Singleton);
            // The log level interface is partly qualified with Domain.Interfaces, resolved
            // relative to the enclosing Selratia namespace.
            diContainer.Register<Domain.Interfaces.ILogLevelRetriever, Log4NetLogLevelRetriever>(LifeStyle.Singleton);
            // Binds the startup path to the private nested provider declared at the end of this
            // class, which is visible only inside ServiceBindings.
            diContainer.Register<IStartupPathProvider, DefaultStartupPathProvider>(LifeStyle.Singleton);
            // ISettingsServiceClientService is bound to InjectableSettingsServiceClientService as
            // a Singleton.
            diContainer.Register<ISettingsServiceClientService, InjectableSettingsServiceClientService>(LifeStyle.Singleton);
            // Unlike the HTTP clients above, the client provider is Transient, so each resolution
            // produces a new provider object.
            diContainer.Register<IHttpClientProvider, HttpClientProvider>(LifeStyle.Transient);
            // The refresh token service is a concrete Singleton, while the repository on the next
            // line is a concrete Transient, so services that inject the repository each receive
            // their own instance.
            diContainer.Register<SelratiaRefreshTokenService>(LifeStyle.Singleton);
            // The repository class is written with its full namespace, which fixes the binding to
            // the class in the Selratia.Services.Auth namespace.
            diContainer.Register<Selratia.Services.Auth.RefreshTokenRepository>(LifeStyle.Transient);
            diContainer.Register<ICultureInfoFactory, CultureInfoFactory>(LifeStyle.Singleton);
            diContainer.Register<IUserShortcutSettingsService, UserShortcutSettingsService>(LifeStyle.Singleton);
            diContainer.Register<IMeasurementService, MeasurementService>(LifeStyle.Singleton);
            diContainer.Register<IStartupInfoMessageChecker, StartupInfoMessageChecker>(LifeStyle.Singleton);
            diContainer.Register<ICxf3ToA15Converter, Cxf3ToA15Converter>(LifeStyle.Singleton);
            diContainer.Register<IBatchCalculationService, BatchCalculationService>(LifeStyle.Singleton);
            diContainer.Register<IColibriTypeProvider, ColibriTypeProvider>(LifeStyle.Singleton);
            // ISettingsFileAccessor is bound to DummySettingsFileAccessor, so every consumer of
            // that interface in this container gets that class.
            diContainer.Register<ISettingsFileAccessor, DummySettingsFileAccessor>(LifeStyle.Singleton);
            diContainer.Register<IEmeasDownloadPathService, EmeasDownloadPathService>(LifeStyle.Singleton);
            diContainer.Register<IWebMeasurementsService, WebMeasurementsService>(LifeStyle.Singleton);
            diContainer.Register<IShadeToStandardService, ShadeToStandardService>(LifeStyle.Singleton);
            // The license type switcher interface is bound to
            // DummySelratiaRichClientLicenseTypeSwitcher as a Singleton.
            diContainer.Register<IColibriRichClientLicenseTypeSwitcher,DummySelratiaRichClientLicenseTypeSwitcher >(LifeStyle.Singleton);
            // WebPropertyTypeService and PropertyTypeService are both registered by class name,
            // and PropertyTypeService is also bound to IPropertyTypeService on the line after
            // next, so it can be injected through either form.
            diContainer.Register<WebPropertyTypeService>(LifeStyle.Singleton);
            diContainer.Register<PropertyTypeService>(LifeStyle.Singleton);
            diContainer.Register<IPropertyTypeService, PropertyTypeService>(LifeStyle.Singleton);
            diContainer.Register<ILinkToLibraryEntityGenerationService, LinkToLibraryEntityGenerationService>(LifeStyle.Singleton);
            diContainer.Register<Selratia.Auth.Abstractions.InternalApiV1.Interfaces.IJwtTokenFactory,
                Selratia.Auth.Adapters.Facades.JwtTokenFactory>(LifeStyle.Singleton);
            diContainer.Register<ISamlSsoConfiguration, SamlSsoConfiguration>(LifeStyle.Singleton);
            diContainer.Register<IAadb2cConfiguration, Aadb2cConfiguration>(LifeStyle.Singleton);
            // The logger is bound as a Singleton through IColibriLoggerSingleton, while the
            // ILogger binding further down is Transient.
            diContainer.Register<IColibriLoggerSingleton, ColibriLogger>(LifeStyle.Singleton);
            // Serialization, widget settings serialization, blob migration and the date-time
            // adapter are Transient, so each consumer gets a separate instance of these.
            diContainer.Register<ISerializationService, NewtonsoftJsonSerialization>(LifeStyle.Transient);
            diContainer.Register<IWidgetSettingsSerializationService, WidgetSettingsSerializationService>(LifeStyle.Transient);
            diContainer.Register<IBlobMigrationService, BlobMigrationService>(LifeStyle.Transient);
            diContainer.Register<IDateTimeAdapter, NtpDateTimeAdapter>(LifeStyle.Transient);
            // ILogger is served by DotNetCoreLogger with the Transient lifestyle, so each
            // injection gets its own logger object.
            diContainer.Register<ILogger, DotNetCoreLogger>(LifeStyle.Transient);
            diContainer.Register<IPlatformServicesAccessor, PlatformServicesAccessor>(LifeStyle.Singleton);
            // The Old-prefixed property type caches follow the same cache and keeper pairing as
            // the caches at the top, all Singleton.
            diContainer.Register<IOldCustomPropertyTypeCache, OldCustomPropertyTypeCache>(LifeStyle.Singleton);
            diContainer.Register<IOldCustomPropertyTranslationService, OldCustomPropertyTranslationService>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeByTableCache, OldPropertyTypeByTableCache>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeCache, OldPropertyTypeCache>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeCacheKeeper, OldPropertyTypeCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeEnumerationUserGroupCache, OldPropertyTypeEnumerationUserGroupCache>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeUserGroupCache, OldPropertyTypeUserGroupCache>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeEnumerationUserGroupCacheKeeper, OldPropertyTypeEnumerationUserGroupCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeByTableCache, OldPropertyTypeByTableCache>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeByTableCacheKeeper, OldPropertyTypeByTableCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeByIdCache, OldPropertyTypeByIdCache>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeByIdCacheKeeper, OldPropertyTypeByIdCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IOldPropertyTypeUserGroupCacheKeeper, OldPropertyTypeUserGroupCacheKeeper>(LifeStyle.Singleton);
            diContainer.Register<IPlatformServicesAccessor, PlatformServicesAccessor>(LifeStyle.Singleton);
            // The connection check default provider is Transient, so a fresh provider is built for
            // each consumer.
            diContainer.Register<ICheckConnectionDefaultConfigurationProvider, CheckConnectionDefaultConfigurationProvider>(LifeStyle.Transient);
            // QtxInstrumentTypeExtractor is registered by its concrete type with the Transient
            // lifestyle; consumers name the class directly.
            diContainer.Register<QtxInstrumentTypeExtractor>(LifeStyle.Transient);

        }

        /// <summary>
        /// Private nested implementation used only by the startup path binding above; it has no
        /// fields, so every instance behaves identically.
        /// </summary>
        private class DefaultStartupPathProvider : IStartupPathProvider
        {
            /// <summary>
            /// The getter returns a fixed literal on every call, independent of any state or input.
            /// </summary>
            public string StartupPath { get { return ""; } }
        }
    }
}
