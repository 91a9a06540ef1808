/*
 * Binds the persistence layer's services into the dependency-injection container and supplies the
 * do-nothing classes that some of those bindings point to. Register only records bindings and
 * resolves nothing, so the types depend on each other only when the container later builds them.
 * For most stored entities it registers three concrete classes side by side: an Ef6 repository, a
 * WebApi repository and an EntityWebApiRepository closed over the entity class. Many load and save
 * handlers follow, each closed over one entity type. Nearly every binding uses the Singleton
 * lifestyle, and three use Transient. The nested Dummy classes answer each call with a fixed
 * value, an empty result or an exception; they back the all-concerns backup, restore, migration
 * and maintenance interfaces, the result-code warning and the BacPac migration runner.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.CustomProperties;
using Selratia.Persistence.Common;
using Selratia.Persistence.Common.Handlers.ColorantSetHandler;
using Selratia.Persistence.Common.Handlers.ColorQualityHandler;
using Selratia.Persistence.Common.Handlers.ColorQualityReportTemplateHandler;
using Selratia.Persistence.Common.Handlers.ColibriUserGroupHandler;
using Selratia.Persistence.Common.Handlers.Deletion;
using Selratia.Persistence.Common.Handlers.FolderHandler;
using Selratia.Persistence.Common.Handlers.FormulationParametersHandler;
using Selratia.Persistence.Common.Handlers.JobBaseHandler;
using Selratia.Persistence.Common.Handlers.JobCondition;
using Selratia.Persistence.Common.Handlers.JobMeasurementDataHandler;
using Selratia.Persistence.Common.Handlers.JobMeasurementHandler;
using Selratia.Persistence.Common.Handlers.JobMeasurementMetaDataHandler;
using Selratia.Persistence.Common.Handlers.JobMeasurementRecipeHandler;
using Selratia.Persistence.Common.Handlers.JobSettingsHandler;
using Selratia.Persistence.Common.Handlers.JobSequenceMetaDataHandler;
using Selratia.Persistence.Common.Handlers.JobSubstrateHandler;
using Selratia.Persistence.Common.Handlers.JobTargetHandler;
using Selratia.Persistence.Common.Handlers.PatchesChartHandler;
using Selratia.Persistence.Common.Handlers.ProductTemplateHandler;
using Selratia.Persistence.Common.Handlers.ResultHandler;
using Selratia.Persistence.Common.Handlers.SampleHandler;
using Selratia.Persistence.Common.Handlers.PropertyHandler;
using Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler;
using Selratia.Persistence.Common.Handlers.SingleRecipeCalcCompletedColibriTaskEventHandler;
using Selratia.Persistence.Common.Handlers.TargetMeasurementJobLimitHandler;
using Selratia.Persistence.Ef6Persistence.BackupRestore;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Persistence.Ef6Persistence.GenericRepository;
using Selratia.Persistence.Ef6Persistence.Migration;
using Selratia.Persistence.Ef6Persistence.Repositories;
using Selratia.Persistence.FilePersistence;
using Selratia.Persistence.SqlServer.BackupRestore;
using Selratia.Persistence.SqlServer.DropCreate;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Persistence.SqlServer.Migration;
using Selratia.Persistence.SqlServer.Migration.MigrationScripts;
using Selratia.Persistence.WebApiPersistence.Client;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using Selratia.Persistence.WebApiPersistence.Server;


namespace Selratia.Persistence;

using WebApiPersistence.Client.Repositories;

/// <summary>
/// Extends ColibriDiBindings by overriding Register. The class keeps no state of its own, and its
/// nested private types exist only to be bound by that method.
/// </summary>
public class PersistenceBindings : ColibriDiBindings
{
    /// <summary>
    /// Makes all registrations in one pass against the given container. Names such as
    /// Domain.DbEntities.SampleAggregate.Sample are partly qualified, and the compiler looks them
    /// up from the enclosing Selratia.Persistence namespace outward. Prefixes such as
    /// Common.Handlers.SampleHandler are needed where two imported namespaces both hold a type with
    /// the same simple name. Without the prefix, that name would be ambiguous and would not
    /// compile.
    /// </summary>
    public override void Register(IContainer diContainer)
    {
        // Under the Singleton lifestyle one DataMonitor is built and handed to every consumer of
        // IDataMonitor, so any state it keeps is shared among them. The same holds for each
        // Singleton binding in this method.
        diContainer.Register<IDataMonitor, DataMonitor>(LifeStyle.Singleton);

        // Open generic binding: typeof with empty angle brackets lets the container close
        // RepositoryProxy<T> for whatever T is asked for. A request for IRepositoryProxy<Sample>,
        // for example, yields RepositoryProxy<Sample>, so no entity has to be listed here for it.
        diContainer.Register(typeof(IRepositoryProxy<>), typeof(RepositoryProxy<>), LifeStyle.Singleton);

        // FilePersistence
        diContainer.Register<IDbConfigFileConverter, DbConfigFileConverter>(LifeStyle.Singleton);
        // The converters, writer and adapter in this group are each bound from one interface to
        // one class, with no second registration under the concrete type.
        diContainer.Register<IOldDbConverter, OldDbConverter>(LifeStyle.Singleton);
        // IColibriDbConnectionDtoConverter resolves to the class named
        // ColibriColibriDbConnectionDtoConverter. Renaming either type means this line changes
        // with it.
        diContainer.Register<IColibriDbConnectionDtoConverter, ColibriColibriDbConnectionDtoConverter>(LifeStyle.Singleton);
        diContainer.Register<IAsyncDataSetWriter, AsyncDataSetWriter>(LifeStyle.Singleton);
        diContainer.Register<IZipArchiveAdapter, ZipArchiveAdapter>(LifeStyle.Singleton);
        // The migrator and the DbContext service are also singletons, so every consumer that
        // resolves IColibriDbContextService gets the same ColibriDbContextService object.
        diContainer.Register<IColibriMigrator, ColibriMigrator>(LifeStyle.Singleton);
        diContainer.Register<IColibriDbContextService, ColibriDbContextService>(LifeStyle.Singleton);


        // IDbBackupRestore is bound on its own, apart from the per-concern backup and restore
        // services that follow.
        diContainer.Register<IDbBackupRestore, DbBackupRestore>(LifeStyle.Singleton);

        // The all-concerns restore and backup interfaces resolve to private Dummy classes nested
        // in this class, while the ColorHub restore and backup interfaces are bound to their own
        // classes. A change to all-concerns behaviour therefore has to replace the Dummy binding
        // here.
        diContainer.Register<IAllConcernsRestoreService, DummyAllConcernsRestoreService>(LifeStyle.Singleton);
        diContainer.Register<IColorHubRestoreService, ColorHubRestoreService>(LifeStyle.Singleton);
        diContainer.Register<IAllConcernsBackupService, DummyAllConcernsBackupService>(LifeStyle.Singleton);
        diContainer.Register<IColorHubBackupService, ColorHubBackupService>(LifeStyle.Singleton);

        // The all-concerns migration resolves to a Dummy that always reports
        // DatabaseVersionState.VersionsMatch with no concerns to upgrade. Any version check routed through
        // this interface therefore never asks for an upgrade.
        diContainer.Register<IAllConcernsMigrationService, DummyAllConcernsMigrationService>(LifeStyle.Singleton);
        // ColorHub, Bd, Match, Colibri, ScientificEngine and Evaluation each get their own
        // migration service binding, separate from the all-concerns Dummy registered just above.
        diContainer.Register<IColorHubMigrationService, ColorHubMigrationService>(LifeStyle.Singleton);
        diContainer.Register<IBdRestoreService, BdRestoreService>(LifeStyle.Singleton);
        diContainer.Register<IBdBackupService, BdBackupService>(LifeStyle.Singleton);
        diContainer.Register<IBdMigrationService, BdMigrationService>(LifeStyle.Singleton);
        diContainer.Register<IMatchMigrationService, MatchMigrationService>(LifeStyle.Singleton);
        diContainer.Register<IColibriMigrationService, ColibriMigrationService>(LifeStyle.Singleton);
        // Of the four maintenance bindings, only the all-concerns one goes to a Dummy, whose
        // OptimizeDatabaseAsync finishes at once. The Bd, Col and ColorHub maintenance interfaces
        // map to their own classes.
        diContainer.Register<IAllConcernsMaintenanceService, DummyAllConcernsMaintenanceService>(LifeStyle.Singleton);
        diContainer.Register<IBdMaintenanceService, BdMaintenanceService>(LifeStyle.Singleton);
        diContainer.Register<IColMaintenanceService, ColMaintenanceService>(LifeStyle.Singleton);
        diContainer.Register<IColorHubMaintenanceService, ColorHubMaintenanceService>(LifeStyle.Singleton);
        diContainer.Register<IScientificEngineMigrationService, ScientificEngineMigrationService>(LifeStyle.Singleton);
        diContainer.Register<IEvaluationMigrationService, EvaluationMigrationService>(LifeStyle.Singleton);
        // PreLoginJwtService is a singleton like its neighbours, so one object serves every
        // resolver of IPreLoginJwtService.
        diContainer.Register<IPreLoginJwtService, PreLoginJwtService>(LifeStyle.Singleton);


        // A second open generic binding: IClientErrorHandler<T> closes to ClientErrorHandler<T>
        // for any requested T.
        diContainer.Register(typeof(IClientErrorHandler<>), typeof(ClientErrorHandler<>), LifeStyle.Singleton);

        // IEntityWebApiRepository<T> maps to EntityWebApiRepository<T> for any T. The closed
        // EntityWebApiRepository<Entity> lines further down also register the concrete class for
        // each listed entity, so that class can be asked for by its own type as well as through
        // the interface.
        diContainer.Register(typeof(IEntityWebApiRepository<>), typeof(EntityWebApiRepository<>), LifeStyle.Singleton);

        // The local holds a LifeStyle value, not a repository, and passing it is the same as
        // passing LifeStyle.Singleton directly. Most Ef6 repositories below follow this pattern,
        // so changing one such local changes only the lifestyle of the Ef6 registration on the
        // next line. Its WebApi partner keeps the literal LifeStyle.Singleton.
        var absorbencyDefinitionEf6Repository = LifeStyle.Singleton;
        // AbsorbencyDefinition gets the full triple: Ef6 repository, WebApi repository and
        // EntityWebApiRepository closed over the entity. The closed type spells out
        // ColorantSetAggregate because entity namespaces are not imported.
        diContainer.Register<AbsorbencyDefinitionEf6Repository>(absorbencyDefinitionEf6Repository);
        diContainer.Register<AbsorbencyDefinitionWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorantSetAggregate.AbsorbencyDefinition>>(LifeStyle.Singleton);

        var abstractSampleEf6Repository = LifeStyle.Singleton;
        // AbstractSample gets only its Ef6 repository here. No AbstractSample WebApi repository or
        // closed EntityWebApiRepository is registered in this method.
        diContainer.Register<AbstractSampleEf6Repository>(abstractSampleEf6Repository);

        var artworkEf6Repository = LifeStyle.Singleton;
        // Artwork lives in BrandAggregate, next to Brand and Design, which are registered further
        // down.
        diContainer.Register<ArtworkEf6Repository>(artworkEf6Repository);
        diContainer.Register<ArtworkWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.BrandAggregate.Artwork>>(LifeStyle.Singleton);

        var aniloxRollerEf6Repository = LifeStyle.Singleton;
        // AniloxRoller follows the same triple pattern as AbsorbencyDefinition and shares the
        // ColorantSetAggregate namespace with it.
        diContainer.Register<AniloxRollerEf6Repository>(aniloxRollerEf6Repository);
        diContainer.Register<AniloxRollerWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorantSetAggregate.AniloxRoller>>(LifeStyle.Singleton);

        var authorizationEf6Repository = LifeStyle.Singleton;
        // The authorization pair has Ef6 and WebApi repositories but no closed
        // EntityWebApiRepository line. The separate IAuthorizationColibriDbRepository and
        // IAuthorizationWindowsRepository bindings come near the end of the method.
        diContainer.Register<AuthorizationEf6Repository>(authorizationEf6Repository);
        diContainer.Register<AuthorizationWebApiRepository>(LifeStyle.Singleton);

        // ApiKeyVault is registered twice, under its own class and under IApiKeyVault, so it can
        // be resolved either way. Whether both requests return the same object depends on how the
        // container treats two singleton registrations of one class.
        diContainer.Register<ApiKeyVault>(LifeStyle.Singleton);
        diContainer.Register<IApiKeyVault, ApiKeyVault>(LifeStyle.Singleton);

        var brandEf6Repository = LifeStyle.Singleton;
        // Brand registers the triple, with the entity taken from BrandAggregate.
        diContainer.Register<BrandEf6Repository>(brandEf6Repository);
        diContainer.Register<BrandWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.BrandAggregate.Brand>>(LifeStyle.Singleton);

        var breakdownEf6Repository = LifeStyle.Singleton;
        // Breakdown's repositories are registered here; its blob, spectrum and limit handlers are
        // closed over the same SampleAggregate.Breakdown type further down.
        diContainer.Register<BreakdownEf6Repository>(breakdownEf6Repository);
        diContainer.Register<BreakdownWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SampleAggregate.Breakdown>>(LifeStyle.Singleton);

        // CanPrice and IngredientPrice get only the closed EntityWebApiRepository, with no Ef6 or
        // WebApi repository class of their own. A DeletionSaveHandler for CanPrice is registered
        // later.
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.PriceCalculationAggregate.CanPrice>>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.PriceCalculationAggregate.IngredientPrice>>(LifeStyle.Singleton);

        var canDataEf6Repository = LifeStyle.Singleton;
        // CanData comes from TintingAggregate; otherwise it follows the triple pattern.
        diContainer.Register<CanDataEf6Repository>(canDataEf6Repository);
        diContainer.Register<CanDataWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.TintingAggregate.CanData>>(LifeStyle.Singleton);

        // The local named classicRepositoryEf6Access feeds ClassicRepositoryDirectAccess, and its
        // partner is ClassicRepositoryWebApiAccess. The pair mirrors the Ef6/WebApi split under
        // other class names and has no EntityWebApiRepository line.
        var classicRepositoryEf6Access = LifeStyle.Singleton;
        diContainer.Register<ClassicRepositoryDirectAccess>(classicRepositoryEf6Access);
        diContainer.Register<ClassicRepositoryWebApiAccess>(LifeStyle.Singleton);

        var colibriUsageEf6Repository = LifeStyle.Singleton;
        // ColibriUsage is one of several SystemManagement entities, along with CounterID,
        // LdapConfig, Translation, PropertyEnumerationTranslation and Status.
        diContainer.Register<ColibriUsageEf6Repository>(colibriUsageEf6Repository);
        diContainer.Register<ColibriUsageWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SystemManagement.ColibriUsage>>(LifeStyle.Singleton);

        var colorQualityEf6Repository = LifeStyle.Singleton;
        // ColorQuality's repositories are registered here. It is also the type that most of the
        // SaveJob and LoadJob handlers below are closed over.
        diContainer.Register<ColorQualityEf6Repository>(colorQualityEf6Repository);
        diContainer.Register<ColorQualityWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);

        var colorQualityReportTemplateEf6Repository = LifeStyle.Singleton;
        // ColorQualityReportTemplate has blob load and save handlers registered near the end of
        // the method.
        diContainer.Register<ColorQualityReportTemplateEf6Repository>(colorQualityReportTemplateEf6Repository);
        diContainer.Register<ColorQualityReportTemplateWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate>>(LifeStyle.Singleton);

        var colorantSetEf6Repository = LifeStyle.Singleton;
        // ColorantSet's optical-data and spectrum handlers come from the ColorantSetHandler
        // namespace, not the SampleHandler namespace.
        diContainer.Register<ColorantSetEf6Repository>(colorantSetEf6Repository);
        diContainer.Register<ColorantSetWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorantSetAggregate.ColorantSet>>(LifeStyle.Singleton);

        var colibriCollectionEf6Repository = LifeStyle.Singleton;
        // ColibriCollection's entity namespace is Collection, not an Aggregate namespace, so the
        // closed type is Domain.DbEntities.Collection.ColibriCollection.
        diContainer.Register<ColibriCollectionEf6Repository>(colibriCollectionEf6Repository);
        diContainer.Register<ColibriCollectionWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.Collection.ColibriCollection>>(LifeStyle.Singleton);

        var colibriUserGroupEf6Repository = LifeStyle.Singleton;
        // ColibriUserGroup also gets UniqueGroupIdSaveHandler later in the method.
        diContainer.Register<ColibriUserGroupEf6Repository>(colibriUserGroupEf6Repository);
        diContainer.Register<ColibriUserGroupWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.UserAggregate.ColibriUserGroup>>(LifeStyle.Singleton);

        var colibriUserGroupLabelEf6Repository = LifeStyle.Singleton;
        // The group label entity shares UserAggregate with ColibriUserGroup, Role and ColibriUser.
        diContainer.Register<ColibriUserGroupLabelEf6Repository>(colibriUserGroupLabelEf6Repository);
        diContainer.Register<ColibriUserGroupLabelWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.UserAggregate.ColibriUserGroupLabel>>(LifeStyle.Singleton);

        var colorStandardEf6Repository = LifeStyle.Singleton;
        // ColorStandard is taken from ColorQualityAggregate, not SampleAggregate, where Standard,
        // MasterStandard and DependentStandard live.
        diContainer.Register<ColorStandardEf6Repository>(colorStandardEf6Repository);
        diContainer.Register<ColorStandardWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.ColorStandard>>(LifeStyle.Singleton);

        var counterIdEf6Repository = LifeStyle.Singleton;
        // The repository classes spell CounterId, while the entity type is CounterID; both
        // spellings must stay as written to match their declarations.
        diContainer.Register<CounterIdEf6Repository>(counterIdEf6Repository);
        diContainer.Register<CounterIdWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SystemManagement.CounterID>>(LifeStyle.Singleton);


        // ClassicRepositoryDataHelper is registered both as itself and as the IDataHelper
        // implementation, like ApiKeyVault above.
        diContainer.Register<ClassicRepositoryDataHelper>(LifeStyle.Singleton);
        diContainer.Register<IDataHelper, ClassicRepositoryDataHelper>(LifeStyle.Singleton);

        var dependentStandardEf6Repository = LifeStyle.Singleton;
        // DependentStandard's repositories are registered here; its eight handlers are spread
        // across the lower part of the method.
        diContainer.Register<DependentStandardEf6Repository>(dependentStandardEf6Repository);
        diContainer.Register<DependentStandardWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Singleton);

        var designEf6Repository = LifeStyle.Singleton;
        // Design completes the three BrandAggregate entities, with Artwork and Brand.
        diContainer.Register<DesignEf6Repository>(designEf6Repository);
        diContainer.Register<DesignWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.BrandAggregate.Design>>(LifeStyle.Singleton);

        var extendedSearchEf6Repository = LifeStyle.Singleton;
        // ExtendedSearch has Ef6 and WebApi repositories but no entity type, so no closed
        // EntityWebApiRepository follows.
        diContainer.Register<ExtendedSearchEf6Repository>(extendedSearchEf6Repository);
        diContainer.Register<ExtendedSearchWebApiRepository>(LifeStyle.Singleton);

        var folderEf6Repository = LifeStyle.Singleton;
        // Folder registers an Ef6 repository and the closed EntityWebApiRepository<Folder>, but no
        // FolderWebApiRepository. UniqueFolderIdSaveHandler for Folder is added further down.
        diContainer.Register<FolderEf6Repository>(folderEf6Repository);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.FolderAggregate.Folder>>(LifeStyle.Singleton);

        // This generic Ef6 repository is closed over the base AbstractSample type and registered
        // with a literal Singleton, without a lifestyle local.
        diContainer.Register<GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<Domain.DbEntities.SampleAggregate.AbstractSample>>(LifeStyle.Singleton);

        var infrastructureEf6Repository = LifeStyle.Singleton;
        // Infrastructure, like ExtendedSearch, has only its Ef6 and WebApi repositories and no
        // closed EntityWebApiRepository.
        diContainer.Register<InfrastructureEf6Repository>(infrastructureEf6Repository);
        diContainer.Register<InfrastructureWebApiRepository>(LifeStyle.Singleton);

        var ingredientCombiListEf6Repository = LifeStyle.Singleton;
        // IngredientCombiList sits two namespace levels down, in
        // JobAggregate.IngredientCombiLists, and also gets a DeletionSaveHandler later.
        diContainer.Register<IngredientCombiListEf6Repository>(ingredientCombiListEf6Repository);
        diContainer.Register<IngredientCombiListWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.JobAggregate.IngredientCombiLists.IngredientCombiList>>(LifeStyle.Singleton);

        var ingredientUserGroupPriceEf6Repository = LifeStyle.Singleton;
        // The entity class is named Ingredient_UserGroup_Price with underscores, while its
        // repositories use IngredientUserGroupPrice.
        diContainer.Register<IngredientUserGroupPriceEf6Repository>(ingredientUserGroupPriceEf6Repository);
        diContainer.Register<IngredientUserGroupPriceWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorantSetAggregate.Ingredient_UserGroup_Price>>(LifeStyle.Singleton);

        var jobEf6Repository = LifeStyle.Singleton;
        // The Job repositories store JobBase, the type that the QC blob and spectrum handlers near
        // the end are closed over.
        diContainer.Register<JobEf6Repository>(jobEf6Repository);
        diContainer.Register<JobWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.JobAggregate.JobBase>>(LifeStyle.Singleton);

        var jobSequenceEf6Repository = LifeStyle.Singleton;
        // JobSequence gets the same four measurement and sequence-metadata handlers as JobTarget
        // further down.
        diContainer.Register<JobSequenceEf6Repository>(jobSequenceEf6Repository);
        diContainer.Register<JobSequenceWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.JobSequence>>(LifeStyle.Singleton);

        var jobSubstrateEf6Repository = LifeStyle.Singleton;
        // JobSubstrate also has a measurement-blob load and save handler pair.
        diContainer.Register<JobSubstrateEf6Repository>(jobSubstrateEf6Repository);
        diContainer.Register<JobSubstrateWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.JobSubstrate>>(LifeStyle.Singleton);

        var jobTargetEf6Repository = LifeStyle.Singleton;
        // JobTarget has measurement, sequence-metadata and image blob handlers registered later.
        diContainer.Register<JobTargetEf6Repository>(jobTargetEf6Repository);
        diContainer.Register<JobTargetWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Singleton);

        var jobEvaluationEf6Repository = LifeStyle.Singleton;
        diContainer.Register<JobEvaluationEf6Repository>(jobEvaluationEf6Repository);
        diContainer.Register<JobEvaluationWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.JobEvaluation>>(LifeStyle.Singleton);

        var ldapConfigEf6Repository = LifeStyle.Singleton;
        // LdapConfig is stored through the same triple pattern as the other SystemManagement
        // entities.
        diContainer.Register<LdapConfigEf6Repository>(ldapConfigEf6Repository);
        diContainer.Register<LdapConfigWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SystemManagement.LdapConfig>>(LifeStyle.Singleton);

        var licenseEf6Repository = LifeStyle.Singleton;
        // The namespace segment and the class are both named License, so the closed generic names
        // the type as Domain.DbEntities.License.License.
        diContainer.Register<LicenseEf6Repository>(licenseEf6Repository);
        diContainer.Register<LicenseWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.License.License>>(LifeStyle.Singleton);

        var masterStandardEf6Repository = LifeStyle.Singleton;
        // MasterStandard receives the full eight-handler sample set further down.
        diContainer.Register<MasterStandardEf6Repository>(masterStandardEf6Repository);
        diContainer.Register<MasterStandardWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Singleton);

        // DealerMargin and PriceList register their Ef6 repositories with a literal Singleton and
        // no lifestyle local, but otherwise follow the triple pattern.
        diContainer.Register<DealerMarginEf6Repository>(LifeStyle.Singleton);
        diContainer.Register<DealerMarginWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.PriceCalculationAggregate.DealerMargin>>(LifeStyle.Singleton);

        diContainer.Register<PriceListEf6Repository>(LifeStyle.Singleton);
        diContainer.Register<PriceListWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.PriceCalculationAggregate.PriceList>>(LifeStyle.Singleton);

        var patchesChartEf6Repository = LifeStyle.Singleton;
        // PatchesChart is also the closing type of LoadSampleOfPatchHandler, registered among the
        // Sample handlers.
        diContainer.Register<PatchesChartEf6Repository>(patchesChartEf6Repository);
        diContainer.Register<PatchesChartWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.PatchesChartAggregate.PatchesChart>>(LifeStyle.Singleton);

        var productionDataEf6Repository = LifeStyle.Singleton;
        diContainer.Register<ProductionDataEf6Repository>(productionDataEf6Repository);
        diContainer.Register<ProductionDataWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.JobAggregate.ProductionData>>(LifeStyle.Singleton);

        var productTemplateEf6Repository = LifeStyle.Singleton;
        // ProductTemplate comes from JobAggregate.ColormatchTemplateV2, and its template-data and
        // sequential-group handlers are registered later.
        diContainer.Register<ProductTemplateEf6Repository>(productTemplateEf6Repository);
        diContainer.Register<ProductTemplateWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate>>(LifeStyle.Singleton);

        var propertyEf6Repository = LifeStyle.Singleton;
        // Property gets a SaveFileCustomPropertyHandler further down, with no matching load
        // handler registered here.
        diContainer.Register<PropertyEf6Repository>(propertyEf6Repository);
        diContainer.Register<PropertyWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.CustomProperties.Property>>(LifeStyle.Singleton);

        var propertyTypeEf6Repository = LifeStyle.Singleton;
        diContainer.Register<PropertyTypeEf6Repository>(propertyTypeEf6Repository);
        diContainer.Register<PropertyTypeWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.CustomProperties.PropertyType>>(LifeStyle.Singleton);

        var translationEf6Repository = LifeStyle.Singleton;
        diContainer.Register<TranslationEf6Repository>(translationEf6Repository);
        diContainer.Register<TranslationWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SystemManagement.Translation>>(LifeStyle.Singleton);

        var propertyEnumerationTranslationEf6Repository = LifeStyle.Singleton;
        // PropertyEnumerationTranslation is taken from SystemManagement, while the related
        // PropertyEnumerationUserGroup and PropertyTypeUserGroup below come from CustomProperties.
        diContainer.Register<PropertyEnumerationTranslationEf6Repository>(propertyEnumerationTranslationEf6Repository);
        diContainer.Register<PropertyEnumerationTranslationWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SystemManagement.PropertyEnumerationTranslation>>(LifeStyle.Singleton);

        var propertyEnumerationUserGroupEf6Repository = LifeStyle.Singleton;
        diContainer.Register<PropertyEnumerationUserGroupEf6Repository>(propertyEnumerationUserGroupEf6Repository);
        diContainer.Register<PropertyEnumerationUserGroupWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.CustomProperties.PropertyEnumerationUserGroup>>(LifeStyle.Singleton);

        var propertyTypeUserGroupEf6Repository = LifeStyle.Singleton;
        diContainer.Register<PropertyTypeUserGroupEf6Repository>(propertyTypeUserGroupEf6Repository);
        diContainer.Register<PropertyTypeUserGroupWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.CustomProperties.PropertyTypeUserGroup>>(LifeStyle.Singleton);

        var jobSettingsEf6Repository = LifeStyle.Singleton;
        // JobSettings has four save handlers and four matching load handlers: layout, limit
        // template, attribute and template data.
        diContainer.Register<JobSettingsEf6Repository>(jobSettingsEf6Repository);
        diContainer.Register<JobSettingsWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Singleton);

        var jobMeasurementMetaDataEf6Repository = LifeStyle.Singleton;
        diContainer.Register<JobMeasurementMetaDataEf6Repository>(jobMeasurementMetaDataEf6Repository);
        diContainer.Register<JobMeasurementMetaDataWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.JobMeasurementMetaData>>(LifeStyle.Singleton);

        var jobConditionEf6Repository = LifeStyle.Singleton;
        // JobCondition has limit-value and limit-extension handlers on both the save and load
        // side.
        diContainer.Register<JobConditionEf6Repository>(jobConditionEf6Repository);
        diContainer.Register<JobConditionWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.JobCondition>>(LifeStyle.Singleton);

        var targetMeasurementJobLimitEf6Repository = LifeStyle.Singleton;
        // TargetMeasurementJobLimit has one load and one save handler pair for its additional
        // limit values.
        diContainer.Register<TargetMeasurementJobLimitEf6Repository>(targetMeasurementJobLimitEf6Repository);
        diContainer.Register<TargetMeasurementJobLimitWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.TargetMeasurementJobLimit>>(LifeStyle.Singleton);

        var jobMeasurementEf6Repository = LifeStyle.Singleton;
        // JobMeasurement is the closing type of the data, recipe, metadata, spectrum, limit-value
        // and property handlers below.
        diContainer.Register<JobMeasurementEf6Repository>(jobMeasurementEf6Repository);
        diContainer.Register<JobMeasurementWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);

        var jobMeasurementDataEf6Repository = LifeStyle.Singleton;
        diContainer.Register<JobMeasurementDataEf6Repository>(jobMeasurementDataEf6Repository);
        diContainer.Register<JobMeasurementDataWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.JobMeasurementData>>(LifeStyle.Singleton);

        var jobMeasurementRecipeEf6Repository = LifeStyle.Singleton;
        diContainer.Register<JobMeasurementRecipeEf6Repository>(jobMeasurementRecipeEf6Repository);
        diContainer.Register<JobMeasurementRecipeWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorQualityAggregate.JobMeasurementRecipe>>(LifeStyle.Singleton);

        var recipeEf6Repository = LifeStyle.Singleton;
        diContainer.Register<RecipeEf6Repository>(recipeEf6Repository);
        diContainer.Register<RecipeWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.JobAggregate.Recipe>>(LifeStyle.Singleton);

        var recipeCalcCompletedEf6Repository = LifeStyle.Singleton;
        // RecipeCalcCompleted comes from the ColibriEvents namespace and RecipeCalculationTask
        // from ColibriTasks.
        diContainer.Register<RecipeCalcCompletedEf6Repository>(recipeCalcCompletedEf6Repository);
        diContainer.Register<RecipeCalcCompletedWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColibriEvents.RecipeCalcCompleted>>(LifeStyle.Singleton);

        var recipeCalculationTaskEf6Repository = LifeStyle.Singleton;
        diContainer.Register<RecipeCalculationTaskEf6Repository>(recipeCalculationTaskEf6Repository);
        diContainer.Register<RecipeCalculationTaskWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>>(LifeStyle.Singleton);

        var reportSettingsEf6Repository = LifeStyle.Singleton;
        diContainer.Register<ReportSettingsEf6Repository>(reportSettingsEf6Repository);
        diContainer.Register<ReportSettingsWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.Reporting.ReportSettings>>(LifeStyle.Singleton);

        var reportSettingsRelationEf6Repository = LifeStyle.Singleton;
        diContainer.Register<ReportSettingsRelationEf6Repository>(reportSettingsRelationEf6Repository);
        diContainer.Register<ReportSettingsRelationWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.Reporting.ReportSettingsRelation>>(LifeStyle.Singleton);

        var resultEf6Repository = LifeStyle.Singleton;
        // Result has six save handlers and seven load handlers; the extra loader is
        // LoadResultColorantSetNameHandler.
        diContainer.Register<ResultEf6Repository>(resultEf6Repository);
        diContainer.Register<ResultWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);

        var roleEf6Repository = LifeStyle.Singleton;
        diContainer.Register<RoleEf6Repository>(roleEf6Repository);
        diContainer.Register<RoleWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.UserAggregate.Role>>(LifeStyle.Singleton);

        var sampleEf6Repository = LifeStyle.Singleton;
        diContainer.Register<SampleEf6Repository>(sampleEf6Repository);
        diContainer.Register<SampleWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Singleton);

        var settingsEf6Repository = LifeStyle.Singleton;
        // As with License, the namespace and the class are both Settings, hence
        // Domain.DbEntities.Settings.Settings.
        diContainer.Register<SettingsEf6Repository>(settingsEf6Repository);
        diContainer.Register<SettingsWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.Settings.Settings>>(LifeStyle.Singleton);

        var sharedBlobEf6Repository = LifeStyle.Singleton;
        // SharedBlob repeats the same name for namespace and class.
        diContainer.Register<SharedBlobEf6Repository>(sharedBlobEf6Repository);
        diContainer.Register<SharedBlobWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SharedBlob.SharedBlob>>(LifeStyle.Singleton);

        var slotEf6Repository = LifeStyle.Singleton;
        diContainer.Register<SlotEf6Repository>(slotEf6Repository);
        diContainer.Register<SlotWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SampleAggregate.Slot>>(LifeStyle.Singleton);

        var spectrumConditionEf6Repository = LifeStyle.Singleton;
        diContainer.Register<SpectrumConditionEf6Repository>(spectrumConditionEf6Repository);
        diContainer.Register<SpectrumConditionWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SampleAggregate.SpectrumCondition>>(LifeStyle.Singleton);

        var standardEf6Repository = LifeStyle.Singleton;
        diContainer.Register<StandardEf6Repository>(standardEf6Repository);
        diContainer.Register<StandardWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Singleton);

        var statusEf6Repository = LifeStyle.Singleton;
        diContainer.Register<StatusEf6Repository>(statusEf6Repository);
        diContainer.Register<StatusWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SystemManagement.Status>>(LifeStyle.Singleton);

        var substrateEf6Repository = LifeStyle.Singleton;
        diContainer.Register<SubstrateEf6Repository>(substrateEf6Repository);
        diContainer.Register<SubstrateWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SampleAggregate.Substrate>>(LifeStyle.Singleton);

        var thicknessDefinitionEf6Repository = LifeStyle.Singleton;
        diContainer.Register<ThicknessDefinitionEf6Repository>(thicknessDefinitionEf6Repository);
        diContainer.Register<ThicknessDefinitionWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.ColorantSetAggregate.ThicknessDefinition>>(LifeStyle.Singleton);

        var userEf6Repository = LifeStyle.Singleton;
        // The User repositories store the ColibriUser entity, so the closed generic uses
        // ColibriUser rather than the repository prefix.
        diContainer.Register<UserEf6Repository>(userEf6Repository);
        diContainer.Register<UserWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.UserAggregate.ColibriUser>>(LifeStyle.Singleton);

        var userLanguageChangeEf6Repository = LifeStyle.Singleton;
        // UserLanguageChange has only its Ef6 and WebApi repositories, with no entity-typed
        // EntityWebApiRepository.
        diContainer.Register<UserLanguageChangeEf6Repository>(userLanguageChangeEf6Repository);
        diContainer.Register<UserLanguageChangeWebApiRepository>(LifeStyle.Singleton);

        // UriCreationService is registered under its own type and under IUriCreationService, the
        // same double pattern as ApiKeyVault and ClassicRepositoryDataHelper.
        diContainer.Register<UriCreationService>(LifeStyle.Singleton);
        diContainer.Register<IUriCreationService, UriCreationService>(LifeStyle.Singleton);

        var whitebaseEf6Repository = LifeStyle.Singleton;
        // Whitebase is the last entity triple; after it come the collator, the SQL backup binding
        // and the handlers.
        diContainer.Register<WhitebaseEf6Repository>(whitebaseEf6Repository);
        diContainer.Register<WhitebaseWebApiRepository>(LifeStyle.Singleton);
        diContainer.Register<EntityWebApiRepository<Domain.DbEntities.SampleAggregate.Whitebase>>(LifeStyle.Singleton);
        
        // The Common. prefix names RepositoryInterfaceCollator relative to the enclosing
        // Selratia.Persistence namespace.
        diContainer.Register<IRepositoryInterfaceCollator, Common.RepositoryInterfaceCollator>(LifeStyle.Singleton);
        
        // ISqlBackup's namespace, Domain.Interfaces.Biz, is not among the using directives, so the
        // interface is named by a partial path.
        diContainer.Register<Domain.Interfaces.Biz.ISqlBackup, SqlBackup>(LifeStyle.Singleton);
        
        // Each handler registration from here on closes a generic class over one entity type, so a
        // class recurs once per entity. SaveLimitHandler, for example, is closed over eight types:
        // Sample, AbstractSample, Standard, Breakdown, MasterStandard, DependentStandard,
        // Substrate and Whitebase.
        diContainer.Register<LoadBlobSampleHandler<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Singleton);
        diContainer.Register<SampleFormulationParametersBlobHandler<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Singleton);

        // LoadFormulationParametersHandler and SaveFormulationParametersHandler are not generic
        // and are each registered once.
        diContainer.Register<LoadFormulationParametersHandler>(LifeStyle.Singleton);
        
        // Fully qualified because imported namespaces also define LoadSpectrumHandler in
        // ColorantSetHandler and in JobMeasurementHandler, so the bare name would be ambiguous.
        diContainer.Register<Common.Handlers.SampleHandler.LoadSpectrumHandler<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadLimitHandler<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Singleton);

        // Unlike its neighbours, LoadSampleOfPatchHandler is closed over PatchesChart, not over a
        // sample type.
        diContainer.Register<LoadSampleOfPatchHandler<Domain.DbEntities.PatchesChartAggregate.PatchesChart>>(LifeStyle.Singleton);
        
        // SaveSpectrumHandler needs the same namespace prefix as LoadSpectrumHandler, since
        // ColorantSetHandler and JobMeasurementHandler each define one too.
        diContainer.Register<Common.Handlers.SampleHandler.SaveSpectrumHandler<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveLimitHandler<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Singleton);
        
        // Sample's save side adds blob and formulation-parameter handlers to spectrum and limit.
        // Together with the loaders above, that gives Sample eight handlers, the same set as
        // Standard, MasterStandard and DependentStandard.
        diContainer.Register<SaveBlobSampleHandler<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Singleton);
        diContainer.Register<SaveSampleFormulationParametersHandler<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Singleton);

        diContainer.Register<SaveFormulationParametersHandler>(LifeStyle.Singleton);
        
        // AbstractSample gets spectrum, limit and blob handlers on both the save and load side:
        // six in all. None of the formulation-parameter handlers that Sample has are closed over
        // it here.
        diContainer.Register<Common.Handlers.SampleHandler.SaveSpectrumHandler<Domain.DbEntities.SampleAggregate.AbstractSample>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveLimitHandler<Domain.DbEntities.SampleAggregate.AbstractSample>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveBlobSampleHandler<Domain.DbEntities.SampleAggregate.AbstractSample>>(LifeStyle.Singleton);

        diContainer.Register<LoadBlobSampleHandler<Domain.DbEntities.SampleAggregate.AbstractSample>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.SampleHandler.LoadSpectrumHandler<Domain.DbEntities.SampleAggregate.AbstractSample>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadLimitHandler<Domain.DbEntities.SampleAggregate.AbstractSample>>(LifeStyle.Singleton);
        
        // The four JobSettings save handlers below match the four load handlers registered later
        // for the same type, one pair each for layout, limit template, attribute and template
        // data.
        diContainer.Register<SaveJobLayoutSettingsHandler<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobLimitTemplateHandler<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobAttributeSettingsHandler<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobTemplateDataSettingsHandler<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Singleton);

        // JobCondition's limit-value and limit-extension save handlers match two load handlers
        // later in the method.
        diContainer.Register<SaveJobLimitValueHandler<Domain.DbEntities.ColorQualityAggregate.JobCondition>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobLimitExtensionHandler<Domain.DbEntities.ColorQualityAggregate.JobCondition>>(LifeStyle.Singleton);
        
        // The blob save handlers for JobMeasurementData and JobMeasurementRecipe have their load
        // counterparts further down.
        diContainer.Register<SaveJobMeasurementDataBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurementData>>(LifeStyle.Singleton);

        diContainer.Register<SaveJobMeasurementRecipeBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurementRecipe>>(LifeStyle.Singleton);

        // ColorQuality's save side has seven handlers: settings, create evaluation, deletion,
        // condition, target, substrate and sequence. The load side below has five, with no loaders
        // for create evaluation or deletion.
        diContainer.Register<SaveJobSettingsHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobCreateEvaluationHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        // DeletionSaveHandler is closed over ColorQuality here and later over IngredientCombiList,
        // PriceList, PriceGroup and CanPrice.
        diContainer.Register<DeletionSaveHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobConditionHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobTargetHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobSubstrateHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobSequenceHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);

        // These loaders mirror the JobSettings save handlers above in the same order: layout,
        // limit template, attribute, template data.
        diContainer.Register<LoadJobLayoutSettingsHandler<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobLimitTemplateHandler<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobAttributeSettingsHandler<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobTemplateDataSettingsHandler<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Singleton);

        diContainer.Register<LoadJobLimitValueHandler<Domain.DbEntities.ColorQualityAggregate.JobCondition>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobLimitExtensionHandler<Domain.DbEntities.ColorQualityAggregate.JobCondition>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobMeasurementDataBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurementData>>(LifeStyle.Singleton);

        diContainer.Register<LoadJobMeasurementRecipeBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurementRecipe>>(LifeStyle.Singleton);

        // The ColorQuality loaders cover settings, condition, target, substrate and sequence.
        diContainer.Register<LoadJobSettingsHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobConditionHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobTargetHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobSubstrateHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobSequenceHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);

        // JobSubstrate's measurement blob has one load and one save handler.
        diContainer.Register<LoadJobSubstrateMeasurementBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobSubstrate>>(LifeStyle.Singleton);

        diContainer.Register<SaveJobSubstrateMeasurementBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobSubstrate>>(LifeStyle.Singleton);
        
        // JobTarget and JobSequence are each closed into the same four handlers: load measurement,
        // load sequence metadata, save measurement blob and save sequence metadata.
        diContainer.Register<LoadJobMeasurementHandler<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobSequenceMetaDataHandler<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobMeasurementBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobSequenceMetaDataHandler<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobMeasurementHandler<Domain.DbEntities.ColorQualityAggregate.JobSequence>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobSequenceMetaDataHandler<Domain.DbEntities.ColorQualityAggregate.JobSequence>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobMeasurementBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobSequence>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobSequenceMetaDataHandler<Domain.DbEntities.ColorQualityAggregate.JobSequence>>(LifeStyle.Singleton);

        // JobSequenceMetaData has its own blob load and save handler pair, separate from the
        // sequence-metadata handlers on JobTarget and JobSequence.
        diContainer.Register<LoadJobSequenceMetaDataBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobSequenceMetaData>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobSequenceMetaDataBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobSequenceMetaData>>(LifeStyle.Singleton);
        
        // JobMeasurement gets three load and save pairs here, for data, recipe and metadata. Its
        // spectrum, limit-value and property handlers follow later.
        diContainer.Register<LoadJobMeasurementDataHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobMeasurementDataHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobMeasurementRecipeHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobMeasurementRecipeHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobMeasurementMetaDataHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobMeasurementMetaDataHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);

        // SaveJobMigrateHandler has no load counterpart here, while the ColorQuality property
        // handlers below come as a save and load pair.
        diContainer.Register<SaveJobMigrateHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobPropertyHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobPropertyHandler<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Singleton);

        // The deletion save handlers for IngredientCombiList, PriceList, PriceGroup and CanPrice
        // are registered together. PriceGroup has no repository binding in this method.
        diContainer.Register<DeletionSaveHandler<Domain.DbEntities.JobAggregate.IngredientCombiLists.IngredientCombiList>>(LifeStyle.Singleton);
        
        diContainer.Register<DeletionSaveHandler<Domain.DbEntities.PriceCalculationAggregate.PriceList>>(LifeStyle.Singleton);
        
        diContainer.Register<DeletionSaveHandler<Domain.DbEntities.PriceCalculationAggregate.PriceGroup>>(LifeStyle.Singleton);
        
        diContainer.Register<DeletionSaveHandler<Domain.DbEntities.PriceCalculationAggregate.CanPrice>>(LifeStyle.Singleton);
        
        // ProductTemplate has template-data and sequential-group handlers, each as a save and load
        // pair.
        diContainer.Register<SaveProductTemplateDataHandler<Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveSequentialGroupHandler<Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadProductTemplateDataHandler<Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadSequentialGroupHandler<Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate>>(LifeStyle.Singleton);
        
        // Result's save side covers calculation, combinatorics, expert-system and formulation
        // parameters, template data and sample.
        diContainer.Register<SaveCalculationParametersHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveCombinatoricsParametersHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveExpertSystemParametersHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveResultFormulationParametersHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveTemplateDataHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveSampleHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        // Result's load side mirrors the six save handlers and adds
        // LoadResultColorantSetNameHandler.
        diContainer.Register<LoadCalculationParametersHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadCombinatoricsParametersHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadExpertSystemParametersHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadResultFormulationParametersHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadResultColorantSetNameHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadTemplateDataHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadSampleHandler<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Singleton);
        
        // Standard receives the same eight handlers as Sample: save spectrum, limit, blob and
        // formulation parameters, then load blob, formulation-parameter blob, spectrum and limit.
        diContainer.Register<Common.Handlers.SampleHandler.SaveSpectrumHandler<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveLimitHandler<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveBlobSampleHandler<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveSampleFormulationParametersHandler<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadBlobSampleHandler<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Singleton);
        
        diContainer.Register<SampleFormulationParametersBlobHandler<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.SampleHandler.LoadSpectrumHandler<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadLimitHandler<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Singleton);
        
        // Breakdown gets blob, spectrum and limit handlers on both sides, six in all, with none of
        // the formulation-parameter handlers.
        diContainer.Register<SaveBlobSampleHandler<Domain.DbEntities.SampleAggregate.Breakdown>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadBlobSampleHandler<Domain.DbEntities.SampleAggregate.Breakdown>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.SampleHandler.SaveSpectrumHandler<Domain.DbEntities.SampleAggregate.Breakdown>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.SampleHandler.LoadSpectrumHandler<Domain.DbEntities.SampleAggregate.Breakdown>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveLimitHandler<Domain.DbEntities.SampleAggregate.Breakdown>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadLimitHandler<Domain.DbEntities.SampleAggregate.Breakdown>>(LifeStyle.Singleton);
        
        // ColorantSet's optical-data and spectrum handlers come from the ColorantSetHandler
        // namespace. The prefix on the spectrum handler keeps it apart from the SampleHandler and
        // JobMeasurementHandler classes of the same name.
        diContainer.Register<SaveOpticalDataHandler<Domain.DbEntities.ColorantSetAggregate.ColorantSet>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.ColorantSetHandler.SaveSpectrumHandler<Domain.DbEntities.ColorantSetAggregate.ColorantSet>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadOpticalDataHandler<Domain.DbEntities.ColorantSetAggregate.ColorantSet>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.ColorantSetHandler.LoadSpectrumHandler<Domain.DbEntities.ColorantSetAggregate.ColorantSet>>(LifeStyle.Singleton);
        
        // RecipeCalculationTask has three save handlers, for product template, task event info and
        // task result, and three matching loaders.
        diContainer.Register<SaveProductTemplateHandler<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveColibriTaskEventInfoHandler<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveRecipeCalculationTaskResultHandler<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>>(LifeStyle.Singleton);

        diContainer.Register<LoadProductTemplateHandler<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadColibriTaskEventInfoHandler<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadRecipeCalculationTaskResultHandler<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>>(LifeStyle.Singleton);
        
        // RecipeCalcCompleted gets a single save and load handler pair.
        diContainer.Register<SaveRecipeCalcCompletedHandler<Domain.DbEntities.ColibriEvents.RecipeCalcCompleted>>(LifeStyle.Singleton);

        diContainer.Register<LoadRecipeCalcCompletedHandler<Domain.DbEntities.ColibriEvents.RecipeCalcCompleted>>(LifeStyle.Singleton);

        // SaveFileCustomPropertyHandler is closed over Property and is registered only on the save
        // side.
        diContainer.Register<SaveFileCustomPropertyHandler<Domain.DbEntities.CustomProperties.Property>>(LifeStyle.Singleton);
        
        // The unique-id save handlers are closed over ColibriUserGroup and Folder respectively.
        diContainer.Register<UniqueGroupIdSaveHandler<Domain.DbEntities.UserAggregate.ColibriUserGroup>>(LifeStyle.Singleton);
        
        diContainer.Register<UniqueFolderIdSaveHandler<Domain.DbEntities.FolderAggregate.Folder>>(LifeStyle.Singleton);
        
        // JobBase gets a blob save and load pair, a spectrum save handler and a handler simply
        // named SpectrumHandler, all closed over JobBase.
        diContainer.Register<SaveBlobQcJobHandler<Domain.DbEntities.JobAggregate.JobBase>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobBaseSpectrumHandler<Domain.DbEntities.JobAggregate.JobBase>>(LifeStyle.Singleton);

        diContainer.Register<LoadBlobQcJobHandler<Domain.DbEntities.JobAggregate.JobBase>>(LifeStyle.Singleton);
        
        diContainer.Register<SpectrumHandler<Domain.DbEntities.JobAggregate.JobBase>>(LifeStyle.Singleton);

        // The ColorQualityReportTemplate blob handlers come as a load and save pair.
        diContainer.Register<LoadBlobColorQualityReportTemplateHandler<Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveBlobColorQualityReportTemplateHandler<Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate>>(LifeStyle.Singleton);
        
        // MasterStandard receives the same eight handlers as Sample and Standard.
        diContainer.Register<Common.Handlers.SampleHandler.SaveSpectrumHandler<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveLimitHandler<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveBlobSampleHandler<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveSampleFormulationParametersHandler<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Singleton);

        diContainer.Register<LoadBlobSampleHandler<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<SampleFormulationParametersBlobHandler<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.SampleHandler.LoadSpectrumHandler<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadLimitHandler<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Singleton);
        
        // DependentStandard's eight handlers are spread across this stretch: spectrum and limit
        // saves here, blob save and formulation-parameter save further down, then the four
        // loaders.
        diContainer.Register<Common.Handlers.SampleHandler.SaveSpectrumHandler<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveLimitHandler<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Singleton);
        
        // Substrate and Whitebase each end up with six handlers: spectrum, limit and blob on both
        // sides, with no formulation-parameter handlers.
        diContainer.Register<Common.Handlers.SampleHandler.SaveSpectrumHandler<Domain.DbEntities.SampleAggregate.Substrate>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveLimitHandler<Domain.DbEntities.SampleAggregate.Substrate>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.SampleHandler.SaveSpectrumHandler<Domain.DbEntities.SampleAggregate.Whitebase>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveLimitHandler<Domain.DbEntities.SampleAggregate.Whitebase>>(LifeStyle.Singleton);
        
        // JobMeasurement's spectrum handler comes from the JobMeasurementHandler namespace, hence
        // the prefix. The target limit-value and property save handlers registered next have
        // loaders a little further down.
        diContainer.Register<Common.Handlers.JobMeasurementHandler.SaveSpectrumHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveTargetJobMeasurementLimitValueHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveJobMeasurementPropertyHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobMeasurementPropertyHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        // The blob save handlers for DependentStandard, Substrate and Whitebase are grouped here,
        // away from those entities' other handlers.
        diContainer.Register<SaveBlobSampleHandler<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveBlobSampleHandler<Domain.DbEntities.SampleAggregate.Substrate>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveBlobSampleHandler<Domain.DbEntities.SampleAggregate.Whitebase>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadBlobSampleHandler<Domain.DbEntities.SampleAggregate.Substrate>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.SampleHandler.LoadSpectrumHandler<Domain.DbEntities.SampleAggregate.Substrate>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadLimitHandler<Domain.DbEntities.SampleAggregate.Substrate>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveSampleFormulationParametersHandler<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadBlobSampleHandler<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<SampleFormulationParametersBlobHandler<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.SampleHandler.LoadSpectrumHandler<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadLimitHandler<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadBlobSampleHandler<Domain.DbEntities.SampleAggregate.Whitebase>>(LifeStyle.Singleton);
        
        diContainer.Register<Common.Handlers.SampleHandler.LoadSpectrumHandler<Domain.DbEntities.SampleAggregate.Whitebase>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadLimitHandler<Domain.DbEntities.SampleAggregate.Whitebase>>(LifeStyle.Singleton);
        
        // JobMeasurement's spectrum loader also carries the JobMeasurementHandler prefix, matching
        // its save counterpart above.
        diContainer.Register<Common.Handlers.JobMeasurementHandler.LoadSpectrumHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadTargetJobMeasurementLimitValueHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Singleton);
        
        // TargetMeasurementJobLimit's additional limit values get one save and load pair.
        diContainer.Register<SaveAdditionalLimitValuesHandler<Domain.DbEntities.ColorQualityAggregate.TargetMeasurementJobLimit>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadAdditionalLimitValuesHandler<Domain.DbEntities.ColorQualityAggregate.TargetMeasurementJobLimit>>(LifeStyle.Singleton);
        
        // JobTarget has two blob pairs here, for image data and image points, on top of its
        // measurement and sequence-metadata handlers.
        diContainer.Register<SaveImageDataBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Singleton);
        
        diContainer.Register<SaveImagePointsBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadImageDataBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadImagePointsBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Singleton);
        
        // JobMeasurementMetaData's blob load and save handlers end the handler registrations.
        diContainer.Register<SaveJobMeasurementMetaDataBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurementMetaData>>(LifeStyle.Singleton);
        
        diContainer.Register<LoadJobMeasurementMetaDataBlobHandler<Domain.DbEntities.ColorQualityAggregate.JobMeasurementMetaData>>(LifeStyle.Singleton);
        
        // The two authorization repository interfaces are bound to separate classes.
        // IAuthorizationWindowsRepository resolves to FakeAuthorizationWindowsRepository, so
        // changing that implementation means changing only this binding.
        diContainer.Register<IAuthorizationColibriDbRepository, AuthorizationColibriDbRepository>(LifeStyle.Singleton);
        diContainer.Register<IAuthorizationWindowsRepository, FakeAuthorizationWindowsRepository>(LifeStyle.Singleton);

        // Transient means a new LegacySqlScriptLoader for each resolution. A singleton that
        // receives one through its constructor keeps that single instance for its own lifetime.
        diContainer.Register<LegacySqlScriptLoader>(LifeStyle.Transient);

        // DboMigrator, the schema migration code and the three V-prefixed migration classes are
        // registered by concrete type only, so they are resolved by class, not through an
        // interface.
        diContainer.Register<DboMigrator>(LifeStyle.Singleton);

        diContainer.Register<ColibriDboSchemaMigrationCode>(LifeStyle.Singleton);
        diContainer.Register<V1001BandpassCorrectionAttribute>(LifeStyle.Singleton);
        diContainer.Register<V1002BandpassCorrectionAttributeForSample>(LifeStyle.Singleton);
        diContainer.Register<V1008BandpassCorrectionSelveraWithoutPrefix>(LifeStyle.Singleton);

        // SqlScriptRunner is registered both as itself and as ISqlScriptRunner; SqlScriptReader
        // and SqlTimeoutProvider are registered by concrete type only.
        diContainer.Register<SqlScriptRunner>(LifeStyle.Singleton);
        diContainer.Register<ISqlScriptRunner, SqlScriptRunner>(LifeStyle.Singleton);
        diContainer.Register<SqlScriptReader>(LifeStyle.Singleton);
        diContainer.Register<SqlTimeoutProvider>(LifeStyle.Singleton);
        // IBacPacMigrationRunner resolves to a Dummy whose MigrateAsync throws
        // NotSupportedException on every call, so any consumer that invokes it gets that
        // exception.
        diContainer.Register<IBacPacMigrationRunner, DummyBacPacMigrationRunner>(LifeStyle.Singleton);

        // IUserScripts and IDotProgressor are Transient, so each resolution yields a new object
        // rather than a shared one.
        diContainer.Register<IUserScripts, UserScripts>(LifeStyle.Transient);

        diContainer.Register<IDotProgressor, DotProgressor>(LifeStyle.Transient);

        diContainer.Register<ICustomPropertyTypeProvider, CustomPropertyTypeProvider>(LifeStyle.Singleton);

        // The result-code warning interface resolves to the private Dummy declared below.
        diContainer.Register<IResultCodeWarning, DummyResultCodeWarning>(LifeStyle.Singleton);
    }

    /// <summary>
    /// Bound to IResultCodeWarning by Register and answers without reading any data.
    /// </summary>
    private class DummyResultCodeWarning : IResultCodeWarning
    {
        /// <summary>
        /// Ignores both the connection and the cancellation token.
        /// </summary>
        public Task<string> GetLongResultCodeWarningAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct = default)
        {
            // Task.FromResult gives an already completed task, so an awaiting caller continues
            // without waiting and always receives an empty string.
            return Task.FromResult("");
        }
    }

    /// <summary>
    /// Declared without an access modifier, so as a nested type it is private by default, like the
    /// other Dummy classes here.
    /// </summary>
    class DummyBacPacMigrationRunner : IBacPacMigrationRunner
    {
        /// <summary>
        /// The progress reporter and the token are never used, so no progress is reported before
        /// the exception.
        /// </summary>
        public Task<Tuple<bool, string>> MigrateAsync(IReadonlyColibriDbConnection dbConnection, IProgress<Domain.ProgressInformation> progress, CancellationToken ct = default)
        {
            // The method is not async, so the exception is thrown by the call itself, not stored
            // in a returned task. A caller that keeps the task to await later sees the throw at
            // the call, not at the await.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Bound to IAllConcernsRestoreService. Every member finishes at once without touching the
    /// connection or the backup data.
    /// </summary>
    private class DummyAllConcernsRestoreService : IAllConcernsRestoreService
    {
        /// <summary>
        /// Returns true for any backup part without inspecting it, and ignores the cancellation
        /// token.
        /// </summary>
        public Task<bool> TryHandleAsync(IBackupPart backupPart, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Clears no table: the returned task is already completed.
        /// </summary>
        public Task ClearTablesAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Like ClearTablesAsync, it ends restoration by returning an already completed task and
        /// does nothing with the connection.
        /// </summary>
        public Task FinishConcernRestore(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct = default)
        {
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Bound to IAllConcernsBackupService, it contributes no backup parts.
    /// </summary>
    private class DummyAllConcernsBackupService : IAllConcernsBackupService
    {
        /// <summary>
        /// Ignores the connection, progress reporter and token, and reports no progress.
        /// </summary>
        public Task<IReadOnlyCollection<IBackupPart>> GetBackupPartsAsync(IReadonlyColibriDbConnection colibriDbConnection, IProgress<Domain.ProgressInformation> progress, CancellationToken cancellationToken = default)
        {
            // The explicit type argument is needed because Task<List<IBackupPart>> does not
            // convert to Task<IReadOnlyCollection<IBackupPart>>: Task<T> is a class and not
            // covariant. A new empty list is created on each call.
            return Task.FromResult<IReadOnlyCollection<IBackupPart>>(new List<IBackupPart>());
        }
    }

    /// <summary>
    /// Bound to IAllConcernsMigrationService. Neither method reads the database.
    /// </summary>
    private class DummyAllConcernsMigrationService : IAllConcernsMigrationService
    {
        public Task<AllConcernUpgradeInfo> CompareDbToAssemblyVersionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
        {
            // Both ConcernUpgradeInfo arguments are empty, so the result lists no concerns.
            // Array.Empty returns a shared zero-length array instead of allocating one on each
            // call.
            return Task.FromResult(new AllConcernUpgradeInfo(DatabaseVersionState.VersionsMatch, Array.Empty<ConcernUpgradeInfo>(), Array.Empty<ConcernUpgradeInfo>()));
        }

        /// <summary>
        /// Returns true without running any upgrade, reporting progress or checking the token.
        /// </summary>
        public Task<bool> TryUpgradeDbsAsync(IReadonlyColibriDbConnection colibriDbConnection, IProgress<Domain.ProgressInformation> progress, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(true);
        }
    }

    /// <summary>
    /// Bound to IAllConcernsMaintenanceService in place of a class that does real work.
    /// </summary>
    private class DummyAllConcernsMaintenanceService : IAllConcernsMaintenanceService
    {
        /// <summary>
        /// Ignores the connection and the token; no optimization runs.
        /// </summary>
        public Task OptimizeDatabaseAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct = default)
        {
            // An already completed task lets awaiting callers continue at once.
            return Task.CompletedTask;
        }
    }
}
