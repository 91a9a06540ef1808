/*
 * Wires the rich client's persistence layer into a dependency-injection container. A single
 * Register override first installs open-generic fallback repositories. It then binds each
 * repository interface, and for most entities IRepository<TEntity> as well, to a factory delegate
 * from ColibriSimpleInjectorRepositoryFactory. Each factory is handed both an EF6 repository type
 * and a Web API repository type, and all of these bindings are scoped. Next it maps
 * ISavePipeline<T> and ILoadPipeline<T> for specific entities to dedicated pipeline classes, and
 * it closes with open-generic conditional fallbacks so any entity without its own pipeline gets
 * the generic one; overrides are switched off for the whole sequence and switched back on at the
 * end.
 */
using System;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.License;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Common.Handlers.FolderHandler;
using Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler;
using Selratia.Persistence.Common.Handlers.SampleHandler;
using Selratia.Persistence.Common.Handlers.SingleRecipeCalcCompletedColibriTaskEventHandler;
using Selratia.Root.Extensions;
using SimpleInjector;
using Selratia.Persistence.Common.Handlers;
using Selratia.Persistence.Common.Handlers.ColibriUserGroupHandler;
using Selratia.Persistence.Common.Handlers.ColorantSetHandler;
using Selratia.Persistence.Common.Handlers.ColorQualityHandler;
using Selratia.Persistence.Common.Handlers.ColorQualityReportTemplateHandler;
using Selratia.Persistence.Common.Handlers.IngredientCombiListHandler;
using Selratia.Persistence.Common.Handlers.JobBaseHandler;
using Selratia.Persistence.Common.Handlers.JobCondition;
using Selratia.Persistence.Common.Handlers.JobMeasurementDataHandler;
using Selratia.Persistence.Common.Handlers.JobMeasurementHandler;
using Selratia.Persistence.Common.Handlers.JobMeasurementMetaDataHandler;
using Selratia.Persistence.Common.Handlers.JobMeasurementRecipeHandler;
using Selratia.Persistence.Common.Handlers.JobSequenceHandler;
using Selratia.Persistence.Common.Handlers.JobSequenceMetaDataHandler;
using Selratia.Persistence.Common.Handlers.JobSettingsHandler;
using Selratia.Persistence.Common.Handlers.JobSubstrateHandler;
using Selratia.Persistence.Common.Handlers.JobTargetHandler;
using Selratia.Persistence.Common.Handlers.PatchesChartHandler;
using Selratia.Persistence.Common.Handlers.PriceGroupHandler;
using Selratia.Persistence.Common.Handlers.PriceListHandler;
using Selratia.Persistence.Common.Handlers.PropertyHandler;
using Selratia.Persistence.Common.Handlers.ProductTemplateHandler;
using Selratia.Persistence.Common.Handlers.ResultHandler;
using Selratia.Persistence.Common.Handlers.TargetMeasurementJobLimitHandler;
using Selratia.Persistence.Ef6Persistence.GenericRepository;
using Selratia.Persistence.Ef6Persistence;
using Selratia.Persistence.Ef6Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.Repositories;

namespace Selratia.Root.Persistence.SimpleInjector.DiBindings
{
    /// <summary>
    /// Supplies its bindings through the Register override inherited from ColibriDiBindings. It
    /// declares no fields, so every effect it has is a call on the container passed in.
    /// </summary>
    public class RootPersistenceBindingsForRichClient : ColibriDiBindings
    {
        /// <summary>
        /// Runs straight through with no branching, and each call mutates diContainer in place.
        /// AllowOverrides is reset only on the method's last line and there is no try/finally, so
        /// an exception thrown by any registration leaves the container with overrides still
        /// switched off.
        /// </summary>
        public override void Register(IContainer diContainer)
        {
            // Turned off before the first registration so that, for the span of this method,
            // registering a service type a second time cannot replace the earlier binding. Every
            // interface and every closed IRepository<T> below is therefore meant to appear exactly
            // once; adding a duplicate line is not a way to change a mapping.
            diContainer.AllowOverrides = false;
            // Open-generic fallback for IEntityRepository<,>: a request for any closed form, for
            // example IEntityRepository<X, Y>, is built as EntityEf6Repository<X, Y>. The
            // predicate !c.Handled makes this apply only when no earlier registration has already
            // answered the request. Unlike the entity bindings below, this maps straight to the
            // EF6 type, with no Web API counterpart and no factory delegate.
            diContainer.RegisterConditional(typeof(IEntityRepository<,>), typeof(EntityEf6Repository<,>), LifeStyle.Scoped, c => !c.Handled);
            // Registers the open generic EntityEf6Repository<,> as its own service, under the same
            // fallback predicate. A consumer that asks for the concrete closed type, such as
            // EntityEf6Repository<X, Y>, is then served with the scoped lifestyle rather than only
            // through the interface bound on the previous line.
            diContainer.RegisterConditional(typeof(EntityEf6Repository<,>), typeof(EntityEf6Repository<,>), LifeStyle.Scoped, c => !c.Handled);

            // Pattern used for most entities. The explicit cast converts the generic method group
            // into a Func<IObjectFactory, TService>, which fixes all four type arguments: service
            // interface, entity, EF6 repository and Web API repository. This file never chooses
            // between the two implementations; it hands both types to the factory, and the
            // delegate receives an IObjectFactory when it is invoked.
            diContainer.ColibriRegisterWithContext<IAbsorbencyDefinitionRepository>((Func<IObjectFactory, IAbsorbencyDefinitionRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IAbsorbencyDefinitionRepository, AbsorbencyDefinition, AbsorbencyDefinitionEf6Repository, AbsorbencyDefinitionWebApiRepository>, LifeStyle.Scoped);

            // Second binding for the same entity, this time under
            // IRepository<AbsorbencyDefinition>, using the three-argument overload that drops the
            // interface parameter. No type argument is written on ColibriRegisterWithContext here.
            // The compiler infers it from the delegate type named in the cast, so removing the
            // cast would leave the method group with no type to infer from.
            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<AbsorbencyDefinition>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<AbsorbencyDefinition, AbsorbencyDefinitionEf6Repository, AbsorbencyDefinitionWebApiRepository>, LifeStyle.Scoped);

            // Artwork follows the usual pairing: IArtworkRepository with entity Artwork here, then
            // IRepository<Artwork> on the next binding. Both receive ArtworkEf6Repository and
            // ArtworkWebApiRepository, so either abstraction is built from the same two
            // implementation types.
            diContainer.ColibriRegisterWithContext<IArtworkRepository>((Func<IObjectFactory, IArtworkRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IArtworkRepository, Artwork, ArtworkEf6Repository, ArtworkWebApiRepository>, LifeStyle.Scoped);

            // Serves code that depends on the generic IRepository<Artwork> rather than on
            // IArtworkRepository; both bindings are scoped.
            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Artwork>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Artwork, ArtworkEf6Repository, ArtworkWebApiRepository>, LifeStyle.Scoped);

            // All four type arguments must agree on the entity: AniloxRoller pairs with
            // AniloxRollerEf6Repository and AniloxRollerWebApiRepository. Copying a line and
            // changing only some names would bind the interface to another entity's
            // implementations.
            diContainer.ColibriRegisterWithContext<IAniloxRollerRepository>((Func<IObjectFactory, IAniloxRollerRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IAniloxRollerRepository, AniloxRoller, AniloxRollerEf6Repository, AniloxRollerWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<AniloxRoller>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<AniloxRoller, AniloxRollerEf6Repository, AniloxRollerWebApiRepository>, LifeStyle.Scoped);

            // GetRepositoryWithoutEntity takes three type arguments: service interface, EF6 type
            // and Web API type, with no entity. Authorization has no IRepository<T> companion in
            // this method, so IAuthorizationRepository is the one abstraction bound for it here.
            diContainer.ColibriRegisterWithContext<IAuthorizationRepository>((Func<IObjectFactory, IAuthorizationRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWithoutEntity<IAuthorizationRepository, AuthorizationEf6Repository, AuthorizationWebApiRepository>, LifeStyle.Scoped);

            // Brand is registered as IBrandRepository here and as IRepository<Brand> on the next
            // binding. No save or load pipeline is registered for Brand below, so its pipelines
            // come from the generic fallbacks at the end of the method.
            diContainer.ColibriRegisterWithContext<IBrandRepository>((Func<IObjectFactory, IBrandRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IBrandRepository, Brand, BrandEf6Repository, BrandWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Brand>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Brand, BrandEf6Repository, BrandWebApiRepository>, LifeStyle.Scoped);

            // Breakdown is also one of the entities given dedicated pipelines further down,
            // AbstractSampleSavePipeline<Breakdown> and AbstractSampleLoadPipeline<Breakdown>. The
            // repository and those pipelines are therefore both registered for the same entity
            // type.
            diContainer.ColibriRegisterWithContext<IBreakdownRepository>((Func<IObjectFactory, IBreakdownRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IBreakdownRepository, Breakdown, BreakdownEf6Repository, BreakdownWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Breakdown>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Breakdown, BreakdownEf6Repository, BreakdownWebApiRepository>, LifeStyle.Scoped);

            // CanData has no pipeline of its own below. Requests for ISavePipeline<CanData> or
            // ILoadPipeline<CanData> are answered by GenericSavePipeline<CanData> and
            // GenericLoadPipeline<CanData> through the conditional fallbacks.
            diContainer.ColibriRegisterWithContext<ICanDataRepository>((Func<IObjectFactory, ICanDataRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<ICanDataRepository, CanData, CanDataEf6Repository, CanDataWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<CanData>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<CanData, CanDataEf6Repository, CanDataWebApiRepository>, LifeStyle.Scoped);

            // GetGenericRepository is given ClassicRepositoryDirectAccess and
            // ClassicRepositoryWebApiAccess instead of Ef6/WebApi-named repositories, and it takes
            // no entity type. IClassicRepository has no IRepository<T> companion here.
            diContainer.ColibriRegisterWithContext<IClassicRepository>((Func<IObjectFactory, IClassicRepository>) ColibriSimpleInjectorRepositoryFactory.GetGenericRepository<IClassicRepository, ClassicRepositoryDirectAccess, ClassicRepositoryWebApiAccess>, LifeStyle.Scoped);

            // ColibriUsage uses the standard four-argument form and, like CanData, relies on the
            // generic pipelines, since no closed pipeline is registered for it.
            diContainer.ColibriRegisterWithContext<IColibriUsageRepository>((Func<IObjectFactory, IColibriUsageRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IColibriUsageRepository, ColibriUsage, ColibriUsageEf6Repository, ColibriUsageWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ColibriUsage>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ColibriUsage, ColibriUsageEf6Repository, ColibriUsageWebApiRepository>, LifeStyle.Scoped);


            // ColorQuality gets its own ColorQualityLoadPipeline and ColorQualitySavePipeline
            // further down. Those are listed load-first, unlike the save-first order used for most
            // entities, and the order of registrations for distinct service types does not change
            // what resolves.
            diContainer.ColibriRegisterWithContext<IColorQualityRepository>((Func<IObjectFactory, IColorQualityRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IColorQualityRepository, ColorQuality, ColorQualityEf6Repository, ColorQualityWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ColorQuality>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ColorQuality, ColorQualityEf6Repository, ColorQualityWebApiRepository>, LifeStyle.Scoped);

            // Registered as itself with no lifestyle argument, so it takes the container's default
            // lifestyle rather than Scoped. It is one of the two concrete types handed to
            // GetRepositoryWithoutEntity in the ILibraryColorQualityRepository binding below.
            diContainer.Register<LibraryColorQualityEf6Repository>();
            // The Web API counterpart, registered the same way. These two lines are the only
            // repository implementation types in this method that are given their own concrete
            // registrations.
            diContainer.Register<LibraryColorQualityWebApiRepository>();
            // Bound without an entity type and with no IRepository<T> line of its own. A consumer
            // asking for IRepository<ColorQuality> therefore reaches the
            // ColorQualityEf6Repository/ColorQualityWebApiRepository binding above, not these
            // library types.
            diContainer.ColibriRegisterWithContext<ILibraryColorQualityRepository>((Func<IObjectFactory, ILibraryColorQualityRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWithoutEntity<ILibraryColorQualityRepository, LibraryColorQualityEf6Repository, LibraryColorQualityWebApiRepository>, LifeStyle.Scoped);

            // ColorQualityReportTemplate also has dedicated load and save pipelines below,
            // registered as ColorQualityReportTemplateLoadPipeline and
            // ColorQualityReportTemplateSavePipeline.
            diContainer.ColibriRegisterWithContext<IColorQualityReportTemplateRepository>((Func<IObjectFactory, IColorQualityReportTemplateRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IColorQualityReportTemplateRepository, ColorQualityReportTemplate, ColorQualityReportTemplateEf6Repository, ColorQualityReportTemplateWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ColorQualityReportTemplate>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ColorQualityReportTemplate, ColorQualityReportTemplateEf6Repository, ColorQualityReportTemplateWebApiRepository>, LifeStyle.Scoped);

            // ColorantSet is paired with ColorantSetSavePipeline and ColorantSetLoadPipeline
            // further down, so both its repository and its pipelines are type-specific.
            diContainer.ColibriRegisterWithContext<IColorantSetRepository>((Func<IObjectFactory, IColorantSetRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IColorantSetRepository, ColorantSet, ColorantSetEf6Repository, ColorantSetWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ColorantSet>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ColorantSet, ColorantSetEf6Repository, ColorantSetWebApiRepository>, LifeStyle.Scoped);


            // ColibriCollection has no pipelines of its own and uses the generic ones; its
            // repository types follow the same naming as the entity.
            diContainer.ColibriRegisterWithContext<IColibriCollectionRepository>((Func<IObjectFactory, IColibriCollectionRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IColibriCollectionRepository, ColibriCollection, ColibriCollectionEf6Repository, ColibriCollectionWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ColibriCollection>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ColibriCollection, ColibriCollectionEf6Repository, ColibriCollectionWebApiRepository>, LifeStyle.Scoped);

            // ColibriUserGroup is given a save pipeline (ColibriUserGroupSavePipeline) below but
            // no load pipeline. Loading it goes through GenericLoadPipeline<ColibriUserGroup> via
            // the fallback.
            diContainer.ColibriRegisterWithContext<IColibriUserGroupRepository>((Func<IObjectFactory, IColibriUserGroupRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IColibriUserGroupRepository, ColibriUserGroup, ColibriUserGroupEf6Repository, ColibriUserGroupWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ColibriUserGroup>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ColibriUserGroup, ColibriUserGroupEf6Repository, ColibriUserGroupWebApiRepository>, LifeStyle.Scoped);

            // ColibriUserGroupLabel is a separate entity from ColibriUserGroup, with its own pair
            // of implementation types and no dedicated pipelines.
            diContainer.ColibriRegisterWithContext<IColibriUserGroupLabelRepository>((Func<IObjectFactory, IColibriUserGroupLabelRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IColibriUserGroupLabelRepository, ColibriUserGroupLabel, ColibriUserGroupLabelEf6Repository, ColibriUserGroupLabelWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ColibriUserGroupLabel>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ColibriUserGroupLabel, ColibriUserGroupLabelEf6Repository, ColibriUserGroupLabelWebApiRepository>, LifeStyle.Scoped);

            // ColorStandard is distinct from Standard, MasterStandard and DependentStandard. Only
            // those three receive SampleSavePipeline/SampleLoadPipeline bindings below, so
            // ColorStandard uses the generic pipelines.
            diContainer.ColibriRegisterWithContext<IColorStandardRepository>((Func<IObjectFactory, IColorStandardRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IColorStandardRepository, ColorStandard, ColorStandardEf6Repository, ColorStandardWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ColorStandard>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ColorStandard, ColorStandardEf6Repository, ColorStandardWebApiRepository>, LifeStyle.Scoped);

            // DependentStandard is one of the entities closed over SampleSavePipeline and
            // SampleLoadPipeline further down.
            diContainer.ColibriRegisterWithContext<IDependentStandardRepository>((Func<IObjectFactory, IDependentStandardRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IDependentStandardRepository, DependentStandard, DependentStandardEf6Repository, DependentStandardWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<DependentStandard>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<DependentStandard, DependentStandardEf6Repository, DependentStandardWebApiRepository>, LifeStyle.Scoped);

            // Design uses the standard pairing and has no dedicated pipelines.
            diContainer.ColibriRegisterWithContext<IDesignRepository>((Func<IObjectFactory, IDesignRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IDesignRepository, Design, DesignEf6Repository, DesignWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Design>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Design, DesignEf6Repository, DesignWebApiRepository>, LifeStyle.Scoped);

            // IExtendedSearchRepository is bound through the entity-less overload, and no
            // IRepository<T> is registered alongside it.
            diContainer.ColibriRegisterWithContext<IExtendedSearchRepository>((Func<IObjectFactory, IExtendedSearchRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWithoutEntity<IExtendedSearchRepository, ExtendedSearchEf6Repository, ExtendedSearchWebApiRepository>, LifeStyle.Scoped);

            // Folder is bound under IRepository<Folder> first, using the entity overload with
            // FolderEf6Repository and FolderWebApiRepository.
            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Folder>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Folder, FolderEf6Repository, FolderWebApiRepository>, LifeStyle.Scoped);

            // The same two implementation types are reused for IFolderRepository, but through
            // GetRepositoryWithoutEntity. This reverses the usual pattern, where the specific
            // interface takes the entity overload: here the generic IRepository<Folder> above
            // does.
            diContainer.ColibriRegisterWithContext<IFolderRepository>((Func<IObjectFactory, IFolderRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWithoutEntity<IFolderRepository, FolderEf6Repository, FolderWebApiRepository>, LifeStyle.Scoped);

            // IFolderWrapperRepository has its own implementation pair, separate from the Folder
            // repositories, and is bound without an entity.
            diContainer.ColibriRegisterWithContext<IFolderWrapperRepository>((Func<IObjectFactory, IFolderWrapperRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWithoutEntity<IFolderWrapperRepository, FolderWrapperEf6Repository, FolderWrapperWebApiRepository>, LifeStyle.Scoped);

            // IInfrastructureRepository is bound without an entity and without an IRepository<T>
            // companion.
            diContainer.ColibriRegisterWithContext<IInfrastructureRepository>((Func<IObjectFactory, IInfrastructureRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWithoutEntity<IInfrastructureRepository, InfrastructureEf6Repository, InfrastructureWebApiRepository>, LifeStyle.Scoped);


            // IngredientCombiList gets only a save pipeline (IngredientCombiListSavePipeline)
            // below. Its load pipeline comes from the generic fallback.
            diContainer.ColibriRegisterWithContext<IIngredientCombiListRepository>((Func<IObjectFactory, IIngredientCombiListRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IIngredientCombiListRepository, IngredientCombiList, IngredientCombiListEf6Repository, IngredientCombiListWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<IngredientCombiList>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IngredientCombiList, IngredientCombiListEf6Repository, IngredientCombiListWebApiRepository>, LifeStyle.Scoped);

            // The entity type argument is the underscored class Ingredient_UserGroup_Price, while
            // the repository and interface names drop the underscores. The entity argument must
            // name that class exactly as declared.
            diContainer.ColibriRegisterWithContext<IIngredientUserGroupPriceRepository>((Func<IObjectFactory, IIngredientUserGroupPriceRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IIngredientUserGroupPriceRepository, Ingredient_UserGroup_Price, IngredientUserGroupPriceEf6Repository, IngredientUserGroupPriceWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Ingredient_UserGroup_Price>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Ingredient_UserGroup_Price, IngredientUserGroupPriceEf6Repository, IngredientUserGroupPriceWebApiRepository>, LifeStyle.Scoped);

            // IJobRepository is paired with entity JobBase rather than a type named Job, using
            // JobEf6Repository and JobWebApiRepository. The matching IRepository<JobBase> binding
            // comes two calls later, with ILibraryQcJobRepository registered in between.
            diContainer.ColibriRegisterWithContext<IJobRepository>((Func<IObjectFactory, IJobRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobRepository, JobBase, JobEf6Repository, JobWebApiRepository>, LifeStyle.Scoped);

            // ILibraryQcJobRepository has its own LibraryQcJob implementation pair, separate from
            // JobEf6Repository, and is bound without an entity.
            diContainer.ColibriRegisterWithContext<ILibraryQcJobRepository>((Func<IObjectFactory, ILibraryQcJobRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWithoutEntity<ILibraryQcJobRepository, LibraryQcJobEf6Repository, LibraryQcJobWebApiRepository>, LifeStyle.Scoped);

            // Same implementation types as IJobRepository above. JobBase also has
            // JobBaseSavePipeline and JobBaseLoadPipeline registered below.
            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobBase>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<JobBase, JobEf6Repository, JobWebApiRepository>, LifeStyle.Scoped);

            // JobSequence has load and save pipelines below. JobSequenceMetaData is also given
            // pipelines there, but no repository for it is bound in this method.
            diContainer.ColibriRegisterWithContext<IJobSequenceRepository>((Func<IObjectFactory, IJobSequenceRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobSequenceRepository, JobSequence, JobSequenceEf6Repository, JobSequenceWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobSequence>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<JobSequence, JobSequenceEf6Repository, JobSequenceWebApiRepository>, LifeStyle.Scoped);

            // JobSubstrate is bound here and gets JobSubstrateLoadPipeline and
            // JobSubstrateSavePipeline below.
            diContainer.ColibriRegisterWithContext<IJobSubstrateRepository>((Func<IObjectFactory, IJobSubstrateRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobSubstrateRepository, JobSubstrate, JobSubstrateEf6Repository, JobSubstrateWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobSubstrate>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<JobSubstrate, JobSubstrateEf6Repository, JobSubstrateWebApiRepository>, LifeStyle.Scoped);

            // JobTarget follows the same pattern, with JobTargetLoadPipeline and
            // JobTargetSavePipeline registered further down.
            diContainer.ColibriRegisterWithContext<IJobTargetRepository>((Func<IObjectFactory, IJobTargetRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobTargetRepository, JobTarget, JobTargetEf6Repository, JobTargetWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobTarget>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<JobTarget, JobTargetEf6Repository, JobTargetWebApiRepository>, LifeStyle.Scoped);

            // JobEvaluation has no dedicated pipelines, so it is saved and loaded through the
            // generic ones.
            diContainer.ColibriRegisterWithContext<IJobEvaluationRepository>((Func<IObjectFactory, IJobEvaluationRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobEvaluationRepository, JobEvaluation, JobEvaluationEf6Repository, JobEvaluationWebApiRepository>, LifeStyle.Scoped);


            // Generic abstraction for JobEvaluation, fed the same implementation pair as
            // IJobEvaluationRepository.
            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobEvaluation>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<JobEvaluation, JobEvaluationEf6Repository, JobEvaluationWebApiRepository>, LifeStyle.Scoped);

            // LdapConfig uses the standard pairing and the generic pipelines.
            diContainer.ColibriRegisterWithContext<ILdapConfigRepository>((Func<IObjectFactory, ILdapConfigRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<ILdapConfigRepository, LdapConfig, LdapConfigEf6Repository, LdapConfigWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<LdapConfig>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<LdapConfig, LdapConfigEf6Repository, LdapConfigWebApiRepository>, LifeStyle.Scoped);

            // License is bound only under ILicenseRepository. No IRepository<License> line appears
            // in this method, so generic consumers of IRepository<License> are not served by these
            // bindings.
            diContainer.ColibriRegisterWithContext<ILicenseRepository>((Func<IObjectFactory, ILicenseRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ILicenseRepository, License, LicenseEf6Repository, LicenseWebApiRepository>, LifeStyle.Scoped);


            // Not a repository: a plain interface-to-implementation mapping, scoped, with no
            // factory delegate and no EF6/Web API pair. The same LabBoundingBoxCalculator type is
            // registered regardless of which repository implementation the factories return.
            diContainer.Register<ILabBoundingBoxCalculator, LabBoundingBoxCalculator>(LifeStyle.Scoped);


            // MasterStandard is closed over SampleSavePipeline and SampleLoadPipeline below,
            // alongside Standard and DependentStandard.
            diContainer.ColibriRegisterWithContext<IMasterStandardRepository>((Func<IObjectFactory, IMasterStandardRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IMasterStandardRepository, MasterStandard, MasterStandardEf6Repository, MasterStandardWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<MasterStandard>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<MasterStandard, MasterStandardEf6Repository, MasterStandardWebApiRepository>, LifeStyle.Scoped);

            // DealerMargin has no dedicated pipelines.
            diContainer.ColibriRegisterWithContext<IDealerMarginRepository>((Func<IObjectFactory, IDealerMarginRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IDealerMarginRepository, DealerMargin, DealerMarginEf6Repository, DealerMarginWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<DealerMargin>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<DealerMargin, DealerMarginEf6Repository, DealerMarginWebApiRepository>, LifeStyle.Scoped);

            // PriceList gets only PriceListSavePipeline below. Its load pipeline is the generic
            // fallback.
            diContainer.ColibriRegisterWithContext<IPriceListRepository>((Func<IObjectFactory, IPriceListRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IPriceListRepository, PriceList, PriceListEf6Repository, PriceListWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<PriceList>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<PriceList, PriceListEf6Repository, PriceListWebApiRepository>, LifeStyle.Scoped);

            // PatchesChart gets only PatchesChartLoadPipeline below. Saving therefore resolves
            // ISavePipeline<PatchesChart> to GenericSavePipeline<PatchesChart>.
            diContainer.ColibriRegisterWithContext<IPatchesChartRepository>((Func<IObjectFactory, IPatchesChartRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IPatchesChartRepository, PatchesChart, PatchesChartEf6Repository, PatchesChartWebApiRepository>, LifeStyle.Scoped);


            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<PatchesChart>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<PatchesChart, PatchesChartEf6Repository, PatchesChartWebApiRepository>, LifeStyle.Scoped);

            // ProductionData uses the standard pairing and the generic pipelines.
            diContainer.ColibriRegisterWithContext<IProductionDataRepository>((Func<IObjectFactory, IProductionDataRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IProductionDataRepository, ProductionData, ProductionDataEf6Repository, ProductionDataWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ProductionData>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ProductionData, ProductionDataEf6Repository, ProductionDataWebApiRepository>, LifeStyle.Scoped);

            // ProductTemplate has both ProductTemplateSavePipeline and ProductTemplateLoadPipeline
            // registered below.
            diContainer.ColibriRegisterWithContext<IProductTemplateRepository>((Func<IObjectFactory, IProductTemplateRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IProductTemplateRepository, ProductTemplate, ProductTemplateEf6Repository, ProductTemplateWebApiRepository>, LifeStyle.Scoped);
            
            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ProductTemplate>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ProductTemplate, ProductTemplateEf6Repository, ProductTemplateWebApiRepository>, LifeStyle.Scoped);

            // Property gets only PropertySavePipeline below. ILoadPipeline<Property> falls to
            // GenericLoadPipeline<Property>.
            diContainer.ColibriRegisterWithContext<IPropertyRepository>((Func<IObjectFactory, IPropertyRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IPropertyRepository, Property, PropertyEf6Repository, PropertyWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Property>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<Property, PropertyEf6Repository, PropertyWebApiRepository>, LifeStyle.Scoped);

            // PropertyType is a separate entity from Property, with its own implementation pair
            // and no dedicated pipelines.
            diContainer.ColibriRegisterWithContext<IPropertyTypeRepository>((Func<IObjectFactory, IPropertyTypeRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IPropertyTypeRepository, PropertyType, PropertyTypeEf6Repository, PropertyTypeWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<PropertyType>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<PropertyType, PropertyTypeEf6Repository, PropertyTypeWebApiRepository>, LifeStyle.Scoped);

            // Translation uses the standard pairing and the generic pipelines.
            diContainer.ColibriRegisterWithContext<ITranslationRepository>((Func<IObjectFactory, ITranslationRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ITranslationRepository, Translation, TranslationEf6Repository, TranslationWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Translation>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Translation, TranslationEf6Repository, TranslationWebApiRepository>, LifeStyle.Scoped);

            // The call is split across two lines; the entity argument
            // PropertyEnumerationTranslation and both implementation types sit on the continuation
            // line.
            diContainer.ColibriRegisterWithContext<IPropertyEnumerationTranslationRepository>((Func<IObjectFactory, IPropertyEnumerationTranslationRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IPropertyEnumerationTranslationRepository, 
                PropertyEnumerationTranslation, PropertyEnumerationTranslationEf6Repository, PropertyEnumerationTranslationWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<PropertyEnumerationTranslation>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<PropertyEnumerationTranslation, PropertyEnumerationTranslationEf6Repository, PropertyEnumerationTranslationWebApiRepository>, LifeStyle.Scoped);

            // PropertyEnumerationUserGroup follows the usual interface-plus-IRepository pairing
            // with no dedicated pipelines.
            diContainer.ColibriRegisterWithContext<IPropertyEnumerationUserGroupRepository>((Func<IObjectFactory, IPropertyEnumerationUserGroupRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IPropertyEnumerationUserGroupRepository, PropertyEnumerationUserGroup, PropertyEnumerationUserGroupEf6Repository, PropertyEnumerationUserGroupWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<PropertyEnumerationUserGroup>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<PropertyEnumerationUserGroup, PropertyEnumerationUserGroupEf6Repository, PropertyEnumerationUserGroupWebApiRepository>, LifeStyle.Scoped);

            // PropertyTypeUserGroup follows the same shape and uses the generic pipelines.
            diContainer.ColibriRegisterWithContext<IPropertyTypeUserGroupRepository>((Func<IObjectFactory, IPropertyTypeUserGroupRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IPropertyTypeUserGroupRepository, PropertyTypeUserGroup, PropertyTypeUserGroupEf6Repository, PropertyTypeUserGroupWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<PropertyTypeUserGroup>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<PropertyTypeUserGroup, PropertyTypeUserGroupEf6Repository, PropertyTypeUserGroupWebApiRepository>, LifeStyle.Scoped);


            // JobSettings has both JobSettingsLoadPipeline and JobSettingsSavePipeline registered
            // below.
            diContainer.ColibriRegisterWithContext<IJobSettingsRepository>((Func<IObjectFactory, IJobSettingsRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobSettingsRepository, JobSettings, JobSettingsEf6Repository, JobSettingsWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobSettings>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<JobSettings, JobSettingsEf6Repository, JobSettingsWebApiRepository>, LifeStyle.Scoped);

            // JobMeasurementMetaData is given its own load and save pipelines further down.
            diContainer.ColibriRegisterWithContext<IJobMeasurementMetaDataRepository>((Func<IObjectFactory, IJobMeasurementMetaDataRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobMeasurementMetaDataRepository, JobMeasurementMetaData, JobMeasurementMetaDataEf6Repository, JobMeasurementMetaDataWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobMeasurementMetaData>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<JobMeasurementMetaData, JobMeasurementMetaDataEf6Repository, JobMeasurementMetaDataWebApiRepository>, LifeStyle.Scoped);

            // JobCondition has dedicated pipelines below as well.
            diContainer.ColibriRegisterWithContext<IJobConditionRepository>((Func<IObjectFactory, IJobConditionRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobConditionRepository, JobCondition, JobConditionEf6Repository, JobConditionWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobCondition>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<JobCondition, JobConditionEf6Repository, JobConditionWebApiRepository>, LifeStyle.Scoped);

            // TargetMeasurementJobLimit is bound here, and its load and save pipelines are the
            // last closed registrations before the fallbacks.
            diContainer.ColibriRegisterWithContext<ITargetMeasurementJobLimitRepository>((Func<IObjectFactory, ITargetMeasurementJobLimitRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<ITargetMeasurementJobLimitRepository, TargetMeasurementJobLimit, TargetMeasurementJobLimitEf6Repository, TargetMeasurementJobLimitWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<TargetMeasurementJobLimit>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<TargetMeasurementJobLimit, TargetMeasurementJobLimitEf6Repository, TargetMeasurementJobLimitWebApiRepository>, LifeStyle.Scoped);

            // JobMeasurement gets pipelines below, registered save-first, unlike the neighbouring
            // job entities, which are registered load-first.
            diContainer.ColibriRegisterWithContext<IJobMeasurementRepository>((Func<IObjectFactory, IJobMeasurementRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobMeasurementRepository, JobMeasurement, JobMeasurementEf6Repository, JobMeasurementWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobMeasurement>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<JobMeasurement, JobMeasurementEf6Repository, JobMeasurementWebApiRepository>, LifeStyle.Scoped);

            // JobMeasurementData has its own JobMeasurementDataLoadPipeline and
            // JobMeasurementDataSavePipeline below.
            diContainer.ColibriRegisterWithContext<IJobMeasurementDataRepository>((Func<IObjectFactory, IJobMeasurementDataRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobMeasurementDataRepository, JobMeasurementData, JobMeasurementDataEf6Repository, JobMeasurementDataWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobMeasurementData>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<JobMeasurementData, JobMeasurementDataEf6Repository, JobMeasurementDataWebApiRepository>, LifeStyle.Scoped);

            // JobMeasurementRecipe has both pipelines registered below.
            diContainer.ColibriRegisterWithContext<IJobMeasurementRecipeRepository>((Func<IObjectFactory, IJobMeasurementRecipeRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IJobMeasurementRecipeRepository, JobMeasurementRecipe, JobMeasurementRecipeEf6Repository, JobMeasurementRecipeWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<JobMeasurementRecipe>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<JobMeasurementRecipe, JobMeasurementRecipeEf6Repository, JobMeasurementRecipeWebApiRepository>, LifeStyle.Scoped);

            // Recipe is bound through GetRepositoryWrapper instead of GetRepository, with the same
            // four type-argument shape. Recipe and RecipeCalcCompleted are the only entities bound
            // this way in this method, and whatever the wrapper variant adds is done inside the
            // factory.
            diContainer.ColibriRegisterWithContext<IRecipeRepository>((Func<IObjectFactory, IRecipeRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWrapper<IRecipeRepository, Recipe, RecipeEf6Repository, RecipeWebApiRepository>, LifeStyle.Scoped);

            // IRepository<Recipe> also goes through the wrapper variant, three-argument form, so
            // both abstractions for Recipe are built the same way. Recipe has no dedicated
            // pipelines.
            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Recipe>>)ColibriSimpleInjectorRepositoryFactory.GetRepositoryWrapper<Recipe, RecipeEf6Repository, RecipeWebApiRepository>, LifeStyle.Scoped);

            // RecipeCalcCompleted uses the wrapper variant too, and it also has
            // RecipeCalcCompletedSavePipeline and RecipeCalcCompletedLoadPipeline registered
            // below.
            diContainer.ColibriRegisterWithContext<IRecipeCalcCompletedRepository>((Func<IObjectFactory, IRecipeCalcCompletedRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWrapper<IRecipeCalcCompletedRepository, RecipeCalcCompleted, RecipeCalcCompletedEf6Repository, RecipeCalcCompletedWebApiRepository>, LifeStyle.Scoped);

            // Keeps the generic abstraction on the same wrapper variant as
            // IRecipeCalcCompletedRepository.
            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<RecipeCalcCompleted>>)ColibriSimpleInjectorRepositoryFactory.GetRepositoryWrapper<RecipeCalcCompleted, RecipeCalcCompletedEf6Repository, RecipeCalcCompletedWebApiRepository>, LifeStyle.Scoped);

            // RecipeCalculationTask goes back to plain GetRepository even though its name is close
            // to RecipeCalcCompleted. It has its own pipelines below.
            diContainer.ColibriRegisterWithContext<IRecipeCalculationTaskRepository>((Func<IObjectFactory, IRecipeCalculationTaskRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IRecipeCalculationTaskRepository, RecipeCalculationTask, RecipeCalculationTaskEf6Repository, RecipeCalculationTaskWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<RecipeCalculationTask>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<RecipeCalculationTask, RecipeCalculationTaskEf6Repository, RecipeCalculationTaskWebApiRepository>, LifeStyle.Scoped);

            // ReportSettings uses the standard pairing and the generic pipelines.
            diContainer.ColibriRegisterWithContext<IReportSettingsRepository>((Func<IObjectFactory, IReportSettingsRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IReportSettingsRepository, ReportSettings, ReportSettingsEf6Repository, ReportSettingsWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ReportSettings>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ReportSettings, ReportSettingsEf6Repository, ReportSettingsWebApiRepository>, LifeStyle.Scoped);

            // ReportSettingsRelation is a separate entity from ReportSettings, with its own
            // implementation pair.
            diContainer.ColibriRegisterWithContext<IReportSettingsRelationRepository>((Func<IObjectFactory, IReportSettingsRelationRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IReportSettingsRelationRepository, ReportSettingsRelation, ReportSettingsRelationEf6Repository, ReportSettingsRelationWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ReportSettingsRelation>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ReportSettingsRelation, ReportSettingsRelationEf6Repository, ReportSettingsRelationWebApiRepository>, LifeStyle.Scoped);

            // Result has ResultSavePipeline and ResultLoadPipeline registered below.
            diContainer.ColibriRegisterWithContext<IResultRepository>((Func<IObjectFactory, IResultRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IResultRepository, Result, ResultEf6Repository, ResultWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Result>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Result, ResultEf6Repository, ResultWebApiRepository>, LifeStyle.Scoped);

            // ILibraryRecipeRepository is separate from IRecipeRepository: it is bound without an
            // entity and through GetRepositoryWithoutEntity rather than the wrapper variant.
            diContainer.ColibriRegisterWithContext<ILibraryRecipeRepository>((Func<IObjectFactory, ILibraryRecipeRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWithoutEntity<ILibraryRecipeRepository, LibraryRecipeEf6Repository, LibraryRecipeWebApiRepository>, LifeStyle.Scoped);

            // Role uses the standard pairing and the generic pipelines.
            diContainer.ColibriRegisterWithContext<IRoleRepository>((Func<IObjectFactory, IRoleRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IRoleRepository, Role, RoleEf6Repository, RoleWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Role>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Role, RoleEf6Repository, RoleWebApiRepository>, LifeStyle.Scoped);

            // Sample is closed over SampleSavePipeline and SampleLoadPipeline below.
            diContainer.ColibriRegisterWithContext<ISampleRepository>((Func<IObjectFactory, ISampleRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<ISampleRepository, Sample, SampleEf6Repository, SampleWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Sample>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Sample, SampleEf6Repository, SampleWebApiRepository>, LifeStyle.Scoped);

            // ILibraryStandardRepository is bound without an entity, separately from
            // IStandardRepository.
            diContainer.ColibriRegisterWithContext<ILibraryStandardRepository>((Func<IObjectFactory, ILibraryStandardRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepositoryWithoutEntity<ILibraryStandardRepository, LibraryStandardEf6Repository, LibraryStandardWebApiRepository>, LifeStyle.Scoped);

            // Settings uses the standard pairing; no pipelines are registered for it.
            diContainer.ColibriRegisterWithContext<ISettingsRepository>((Func<IObjectFactory, ISettingsRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<ISettingsRepository, Settings, SettingsEf6Repository, SettingsWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Settings>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Settings, SettingsEf6Repository, SettingsWebApiRepository>, LifeStyle.Scoped);

            // SharedBlob uses the standard pairing and the generic pipelines.
            diContainer.ColibriRegisterWithContext<ISharedBlobRepository>((Func<IObjectFactory, ISharedBlobRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ISharedBlobRepository, SharedBlob, SharedBlobEf6Repository, SharedBlobWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<SharedBlob>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<SharedBlob, SharedBlobEf6Repository, SharedBlobWebApiRepository>, LifeStyle.Scoped);

            // Slot uses the standard pairing and the generic pipelines.
            diContainer.ColibriRegisterWithContext<ISlotRepository>((Func<IObjectFactory, ISlotRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<ISlotRepository, Slot, SlotEf6Repository, SlotWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Slot>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<Slot, SlotEf6Repository, SlotWebApiRepository>, LifeStyle.Scoped);

            // SpectrumCondition has no dedicated pipelines.
            diContainer.ColibriRegisterWithContext<ISpectrumConditionRepository>((Func<IObjectFactory, ISpectrumConditionRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<ISpectrumConditionRepository, SpectrumCondition, SpectrumConditionEf6Repository, SpectrumConditionWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<SpectrumCondition>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<SpectrumCondition, SpectrumConditionEf6Repository, SpectrumConditionWebApiRepository>, LifeStyle.Scoped);

            // Standard is closed over SampleSavePipeline and SampleLoadPipeline below.
            diContainer.ColibriRegisterWithContext<IStandardRepository>((Func<IObjectFactory, IStandardRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IStandardRepository, Standard, StandardEf6Repository, StandardWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Standard>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Standard, StandardEf6Repository, StandardWebApiRepository>, LifeStyle.Scoped);

            // Status uses the standard pairing and the generic pipelines.
            diContainer.ColibriRegisterWithContext<IStatusRepository>((Func<IObjectFactory, IStatusRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IStatusRepository, Status, StatusEf6Repository, StatusWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Status>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<Status, StatusEf6Repository, StatusWebApiRepository>, LifeStyle.Scoped);

            // Substrate gets AbstractSampleSavePipeline and AbstractSampleLoadPipeline below, not
            // the Sample pipelines.
            diContainer.ColibriRegisterWithContext<ISubstrateRepository>((Func<IObjectFactory, ISubstrateRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<ISubstrateRepository, Substrate, SubstrateEf6Repository, SubstrateWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Substrate>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<Substrate, SubstrateEf6Repository, SubstrateWebApiRepository>, LifeStyle.Scoped);

            // ThicknessDefinition uses the standard pairing and the generic pipelines.
            diContainer.ColibriRegisterWithContext<IThicknessDefinitionRepository>((Func<IObjectFactory, IThicknessDefinitionRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IThicknessDefinitionRepository, ThicknessDefinition, ThicknessDefinitionEf6Repository, ThicknessDefinitionWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ThicknessDefinition>>)ColibriSimpleInjectorRepositoryFactory.GetRepository<ThicknessDefinition, ThicknessDefinitionEf6Repository, ThicknessDefinitionWebApiRepository>, LifeStyle.Scoped);

            // The interface and implementation types are named User, but the entity type argument
            // is ColibriUser. ColibriUser also has explicit
            // GenericSavePipeline/GenericLoadPipeline bindings below.
            diContainer.ColibriRegisterWithContext<IUserRepository>((Func<IObjectFactory, IUserRepository>) ColibriSimpleInjectorRepositoryFactory.GetRepository<IUserRepository, ColibriUser, UserEf6Repository, UserWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<ColibriUser>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<ColibriUser, UserEf6Repository, UserWebApiRepository>, LifeStyle.Scoped);

            // IUserLanguageChangeRepository is bound through GetGenericRepository, like
            // IClassicRepository, but with Ef6/WebApi-named implementation types, and without an
            // entity argument.
            diContainer.ColibriRegisterWithContext<IUserLanguageChangeRepository>((Func<IObjectFactory, IUserLanguageChangeRepository>)ColibriSimpleInjectorRepositoryFactory.GetGenericRepository<IUserLanguageChangeRepository, UserLanguageChangeEf6Repository, UserLanguageChangeWebApiRepository>, LifeStyle.Scoped);

            // ICounterIdRepository also uses GetGenericRepository with no entity and no
            // IRepository<T> companion.
            diContainer.ColibriRegisterWithContext<ICounterIdRepository>((Func<IObjectFactory, ICounterIdRepository>) ColibriSimpleInjectorRepositoryFactory.GetGenericRepository<ICounterIdRepository, CounterIdEf6Repository, CounterIdWebApiRepository>, LifeStyle.Scoped);

            // Whitebase is the last repository bound. It gets AbstractSampleSavePipeline and
            // AbstractSampleLoadPipeline below.
            diContainer.ColibriRegisterWithContext<IWhitebaseRepository>((Func<IObjectFactory, IWhitebaseRepository>)ColibriSimpleInjectorRepositoryFactory.GetRepository<IWhitebaseRepository, Whitebase, WhitebaseEf6Repository, WhitebaseWebApiRepository>, LifeStyle.Scoped);

            diContainer.ColibriRegisterWithContext((Func<IObjectFactory, IRepository<Whitebase>>) ColibriSimpleInjectorRepositoryFactory.GetRepository<Whitebase, WhitebaseEf6Repository, WhitebaseWebApiRepository>, LifeStyle.Scoped);

            // ColibriUser's pipelines are the generic implementations, closed explicitly. This is
            // the same implementation type the fallback at the end would pick, but with this line
            // ColibriUser does not depend on that fallback.
            diContainer.Register<ISavePipeline<ColibriUser>, GenericSavePipeline<ColibriUser>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<ColibriUser>, GenericLoadPipeline<ColibriUser>>(LifeStyle.Scoped);
            
            // Pipelines keyed on the base type AbstractSample itself. The container resolves by
            // exact service type, so ISavePipeline<Whitebase> is a different service from
            // ISavePipeline<AbstractSample>. Each subclass below therefore needs its own closed
            // line, or it gets the generic fallback instead.
            diContainer.Register<ISavePipeline<AbstractSample>, AbstractSampleSavePipeline<AbstractSample>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<AbstractSample>, AbstractSampleLoadPipeline<AbstractSample>>(LifeStyle.Scoped);

            // Whitebase reuses the AbstractSample pipeline implementation, closed over Whitebase.
            diContainer.Register<ISavePipeline<Whitebase>, AbstractSampleSavePipeline<Whitebase>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Whitebase>, AbstractSampleLoadPipeline<Whitebase>>(LifeStyle.Scoped);

            // Standard uses the Sample pipelines rather than the AbstractSample ones. Two families
            // appear here: SampleSave/LoadPipeline for Standard, MasterStandard, DependentStandard
            // and Sample, and AbstractSampleSave/LoadPipeline for AbstractSample, Whitebase,
            // Breakdown and Substrate.
            diContainer.Register<ISavePipeline<Standard>, SampleSavePipeline<Standard>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Standard>, SampleLoadPipeline<Standard>>(LifeStyle.Scoped);

            // Breakdown belongs to the AbstractSample family.
            diContainer.Register<ISavePipeline<Breakdown>, AbstractSampleSavePipeline<Breakdown>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Breakdown>, AbstractSampleLoadPipeline<Breakdown>>(LifeStyle.Scoped);

            // MasterStandard belongs to the Sample family.
            diContainer.Register<ISavePipeline<MasterStandard>, SampleSavePipeline<MasterStandard>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<MasterStandard>, SampleLoadPipeline<MasterStandard>>(LifeStyle.Scoped);

            // DependentStandard belongs to the Sample family.
            diContainer.Register<ISavePipeline<DependentStandard>, SampleSavePipeline<DependentStandard>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<DependentStandard>, SampleLoadPipeline<DependentStandard>>(LifeStyle.Scoped);

            // Substrate belongs to the AbstractSample family.
            diContainer.Register<ISavePipeline<Substrate>, AbstractSampleSavePipeline<Substrate>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Substrate>, AbstractSampleLoadPipeline<Substrate>>(LifeStyle.Scoped);

            // Folder is given a save pipeline only. ILoadPipeline<Folder> resolves to
            // GenericLoadPipeline<Folder>.
            diContainer.Register<ISavePipeline<Folder>, FolderSavePipeline<Folder>>(LifeStyle.Scoped);
            // ColibriUserGroup is given a save pipeline only; its load pipeline comes from the
            // fallback.
            diContainer.Register<ISavePipeline<ColibriUserGroup>, ColibriUserGroupSavePipeline<ColibriUserGroup>>(LifeStyle.Scoped);

            // Closed over JobBase, the entity that IJobRepository and IRepository<JobBase> are
            // bound to.
            diContainer.Register<ISavePipeline<JobBase>, JobBaseSavePipeline<JobBase>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<JobBase>, JobBaseLoadPipeline<JobBase>>(LifeStyle.Scoped);

            // Result's pipelines match the Result entity bound to IResultRepository above.
            diContainer.Register<ISavePipeline<Result>, ResultSavePipeline<Result>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Result>, ResultLoadPipeline<Result>>(LifeStyle.Scoped);

            // ColorantSet gets both of its own pipeline types.
            diContainer.Register<ISavePipeline<ColorantSet>, ColorantSetSavePipeline<ColorantSet>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<ColorantSet>, ColorantSetLoadPipeline<ColorantSet>>(LifeStyle.Scoped);

            // Sample closes the Sample pipeline family over the Sample type itself.
            diContainer.Register<ISavePipeline<Sample>, SampleSavePipeline<Sample>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Sample>, SampleLoadPipeline<Sample>>(LifeStyle.Scoped);

            // ProductTemplate gets both of its own pipeline types.
            diContainer.Register<ISavePipeline<ProductTemplate>, ProductTemplateSavePipeline<ProductTemplate>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<ProductTemplate>, ProductTemplateLoadPipeline<ProductTemplate>>(LifeStyle.Scoped);

            // RecipeCalculationTask gets its own pipeline pair.
            diContainer.Register<ISavePipeline<RecipeCalculationTask>, RecipeCalculationTaskSavePipeline<RecipeCalculationTask>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<RecipeCalculationTask>, RecipeCalculationTaskLoadPipeline<RecipeCalculationTask>>(LifeStyle.Scoped);

            // RecipeCalcCompleted gets its own pipeline pair; its repository was bound through the
            // wrapper variant.
            diContainer.Register<ISavePipeline<RecipeCalcCompleted>, RecipeCalcCompletedSavePipeline<RecipeCalcCompleted>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<RecipeCalcCompleted>, RecipeCalcCompletedLoadPipeline<RecipeCalcCompleted>>(LifeStyle.Scoped);

            // ColorQuality is registered load-first. Registration order between different closed
            // service types has no effect on what each one resolves to.
            diContainer.Register<ILoadPipeline<ColorQuality>, ColorQualityLoadPipeline<ColorQuality>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<ColorQuality>, ColorQualitySavePipeline<ColorQuality>>(LifeStyle.Scoped);



            // ColorQualityReportTemplate gets both of its own pipeline types.
            diContainer.Register<ILoadPipeline<ColorQualityReportTemplate>, ColorQualityReportTemplateLoadPipeline<ColorQualityReportTemplate>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<ColorQualityReportTemplate>, ColorQualityReportTemplateSavePipeline<ColorQualityReportTemplate>>(LifeStyle.Scoped);

            // Load pipeline only; saving a PatchesChart goes through
            // GenericSavePipeline<PatchesChart>.
            diContainer.Register<ILoadPipeline<PatchesChart>, PatchesChartLoadPipeline<PatchesChart>>(LifeStyle.Scoped);

            // Save pipeline only; loading a Property goes through GenericLoadPipeline<Property>.
            diContainer.Register<ISavePipeline<Property>, PropertySavePipeline<Property>>(LifeStyle.Scoped);

            // Save pipeline only for IngredientCombiList.
            diContainer.Register<ISavePipeline<IngredientCombiList>, IngredientCombiListSavePipeline<IngredientCombiList>>(LifeStyle.Scoped);

            // Save pipeline only for PriceList.
            diContainer.Register<ISavePipeline<PriceList>, PriceListSavePipeline<PriceList>>(LifeStyle.Scoped);
            // PriceGroup has a save pipeline here but no repository bound in this method.
            diContainer.Register<ISavePipeline<PriceGroup>, PriceGroupSavePipeline<PriceGroup>>(LifeStyle.Scoped);

            // JobSubstrate gets both of its own pipeline types.
            diContainer.Register<ILoadPipeline<JobSubstrate>, JobSubstrateLoadPipeline<JobSubstrate>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<JobSubstrate>, JobSubstrateSavePipeline<JobSubstrate>>(LifeStyle.Scoped);

            // JobTarget gets both of its own pipeline types.
            diContainer.Register<ILoadPipeline<JobTarget>, JobTargetLoadPipeline<JobTarget>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<JobTarget>, JobTargetSavePipeline<JobTarget>>(LifeStyle.Scoped);

            // JobSequence gets both of its own pipeline types.
            diContainer.Register<ILoadPipeline<JobSequence>, JobSequenceLoadPipeline<JobSequence>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<JobSequence>, JobSequenceSavePipeline<JobSequence>>(LifeStyle.Scoped);

            // JobSequenceMetaData gets pipelines even though no repository for it is registered
            // here.
            diContainer.Register<ILoadPipeline<JobSequenceMetaData>, JobSequenceMetaDataLoadPipeline<JobSequenceMetaData>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<JobSequenceMetaData>, JobSequenceMetaDataSavePipeline<JobSequenceMetaData>>(LifeStyle.Scoped);

            // JobMeasurementData gets both of its own pipeline types.
            diContainer.Register<ILoadPipeline<JobMeasurementData>, JobMeasurementDataLoadPipeline<JobMeasurementData>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<JobMeasurementData>, JobMeasurementDataSavePipeline<JobMeasurementData>>(LifeStyle.Scoped);

            // JobMeasurementRecipe gets both of its own pipeline types.
            diContainer.Register<ILoadPipeline<JobMeasurementRecipe>, JobMeasurementRecipeLoadPipeline<JobMeasurementRecipe>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<JobMeasurementRecipe>, JobMeasurementRecipeSavePipeline<JobMeasurementRecipe>>(LifeStyle.Scoped);

            // JobMeasurement is the one job entity in this block registered save-first.
            diContainer.Register<ISavePipeline<JobMeasurement>, JobMeasurementSavePipeline<JobMeasurement>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<JobMeasurement>, JobMeasurementLoadPipeline<JobMeasurement>>(LifeStyle.Scoped);

            // JobMeasurementMetaData gets both of its own pipeline types.
            diContainer.Register<ILoadPipeline<JobMeasurementMetaData>, JobMeasurementMetaDataLoadPipeline<JobMeasurementMetaData>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<JobMeasurementMetaData>, JobMeasurementMetaDataSavePipeline<JobMeasurementMetaData>>(LifeStyle.Scoped);

            // JobSettings gets both of its own pipeline types.
            diContainer.Register<ILoadPipeline<JobSettings>, JobSettingsLoadPipeline<JobSettings>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<JobSettings>, JobSettingsSavePipeline<JobSettings>>(LifeStyle.Scoped);

            // JobCondition gets both of its own pipeline types.
            diContainer.Register<ILoadPipeline<JobCondition>, JobConditionLoadPipeline<JobCondition>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<JobCondition>, JobConditionSavePipeline<JobCondition>>(LifeStyle.Scoped);

            // TargetMeasurementJobLimit gets both of its own pipeline types.
            diContainer.Register<ILoadPipeline<TargetMeasurementJobLimit>, TargetMeasurementJobLimitLoadPipeline<TargetMeasurementJobLimit>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<TargetMeasurementJobLimit>, TargetMeasurementJobLimitSavePipeline<TargetMeasurementJobLimit>>(LifeStyle.Scoped);

            // Fallback for every entity without a closed ISavePipeline registration above. For
            // example, ISavePipeline<Folder> is already handled and stays
            // FolderSavePipeline<Folder>, while ISavePipeline<CanData> is not, so the predicate
            // passes and GenericSavePipeline<CanData> is built, scoped.
            diContainer.RegisterConditional(typeof(ISavePipeline<>), typeof(GenericSavePipeline<>), LifeStyle.Scoped, c => !c.Handled);
            // Matching fallback for loads. ILoadPipeline<Folder> has no closed registration above,
            // so it resolves here to GenericLoadPipeline<Folder>, while ILoadPipeline<JobBase>
            // stays JobBaseLoadPipeline<JobBase>.
            diContainer.RegisterConditional(typeof(ILoadPipeline<>), typeof(GenericLoadPipeline<>), LifeStyle.Scoped, c => !c.Handled);

            // Turned back on only after the last registration, so bindings applied to this
            // container after this method can replace entries made here.
            diContainer.AllowOverrides = true;
        }
    }
}
