/*
 * Wires the persistence layer into a dependency-injection container. One Register override maps
 * domain repository interfaces to their EF6-backed classes and maps each entity type's
 * ISavePipeline and ILoadPipeline to a handler pipeline class, every mapping with
 * LifeStyle.Scoped. The body runs in this order: it turns the container's AllowOverrides flag off,
 * adds two open-generic repository mappings guarded by a Handled predicate, adds the closed
 * repository mappings and then the closed pipeline mappings per entity type, adds two guarded
 * open-generic pipeline mappings, and finally turns AllowOverrides back on. Nothing is resolved
 * here; the method only records mappings on the container it is given.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Common.Handlers;
using Selratia.Persistence.Ef6Persistence;
using Selratia.Persistence.Common.Handlers.ColibriUserGroupHandler;
using Selratia.Persistence.Common.Handlers.ColorantSetHandler;
using Selratia.Persistence.Common.Handlers.ColorQualityHandler;
using Selratia.Persistence.Common.Handlers.ColorQualityReportTemplateHandler;
using Selratia.Persistence.Common.Handlers.FolderHandler;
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
using Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler;
using Selratia.Persistence.Common.Handlers.ResultHandler;
using Selratia.Persistence.Common.Handlers.SampleHandler;
using Selratia.Persistence.Common.Handlers.SingleRecipeCalcCompletedColibriTaskEventHandler;
using Selratia.Persistence.Common.Handlers.TargetMeasurementJobLimitHandler;
using Selratia.Persistence.Ef6Persistence.GenericRepository;
using Selratia.Persistence.Ef6Persistence.Repositories;


namespace Selratia.Persistence
{
    /// <summary>
    /// Derives from ColibriDiBindings and holds no state of its own; all of its work is in the
    /// Register override below, which receives the container to fill.
    /// </summary>
    public class Ef6PersistenceBindings : ColibriDiBindings
    {
        /// <summary>
        /// Apart from the AllowOverrides bracket and the Handled-guarded open-generic mappings, the
        /// body is a flat list of one-line Register calls with no branching. Reading it top to
        /// bottom gives the complete set of bindings this class contributes, and the container is
        /// the only thing it changes.
        /// </summary>
        public override void Register(IContainer diContainer)
        {
            // AllowOverrides stays false for every registration in this method and is set back to
            // true only on the last line. Any mapping added anywhere in this body, including a
            // second mapping for a service type already registered here, is therefore made with
            // overrides disallowed.
            diContainer.AllowOverrides = false;
            
            // Open-generic mapping: a request for IEntityRepository with any two type arguments is
            // served by EntityEf6Repository closed over the same two arguments in the same order,
            // so IEntityRepository<A, B> yields EntityEf6Repository<A, B>. The lambda returns true
            // only while the context's Handled flag is false, which limits this mapping to
            // requests no other registration has handled.
            diContainer.RegisterConditional(typeof(IEntityRepository<,>), typeof(EntityEf6Repository<,>),
                LifeStyle.Scoped, c => !c.Handled);
            // Registers the open EntityEf6Repository type as its own service, under the same
            // Handled condition and scoped lifestyle, so code can ask for the concrete
            // EntityEf6Repository<A, B> directly as well as through IEntityRepository<A, B>.
            diContainer.RegisterConditional(typeof(EntityEf6Repository<,>), typeof(EntityEf6Repository<,>),
                LifeStyle.Scoped, c => !c.Handled);
            
            // Closed one-to-one mappings from a domain repository interface to its EF6 class
            // follow, each scoped. Each service type appears only once in this run, so changing
            // which class serves an interface means editing its single line here.
            diContainer.Register<IAbsorbencyDefinitionRepository, AbsorbencyDefinitionEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IArtworkRepository, ArtworkEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IAniloxRollerRepository, AniloxRollerEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IAuthorizationRepository, AuthorizationEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IBrandRepository, BrandEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IBreakdownRepository, BreakdownEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ICanDataRepository, CanDataEf6Repository>(LifeStyle.Scoped);
            // IClassicRepository is bound to ClassicRepositoryDirectAccess, whose name does not
            // follow the Ef6Repository pattern of its neighbours; it still gets the same scoped
            // lifestyle.
            diContainer.Register<IClassicRepository, ClassicRepositoryDirectAccess>(LifeStyle.Scoped);
            diContainer.Register<IColibriUsageRepository, ColibriUsageEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IColorQualityRepository, ColorQualityEf6Repository>(LifeStyle.Scoped);
            // LibraryColorQualityEf6Repository is registered twice: once here as its own concrete
            // service and once behind ILibraryColorQualityRepository on the next line. Consumers
            // can depend on either the class or the interface, so both lines must be kept in step
            // if the class is renamed or replaced.
            diContainer.Register<LibraryColorQualityEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ILibraryColorQualityRepository, LibraryColorQualityEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IColorQualityReportTemplateRepository, ColorQualityReportTemplateEf6Repository>(
                LifeStyle.Scoped);
            diContainer.Register<IColorantSetRepository, ColorantSetEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IColibriCollectionRepository, ColibriCollectionEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IColibriUserGroupRepository, ColibriUserGroupEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IColibriUserGroupLabelRepository, ColibriUserGroupLabelEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IColorStandardRepository, ColorStandardEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IDependentStandardRepository, DependentStandardEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IDesignRepository, DesignEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IExtendedSearchRepository, ExtendedSearchEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IFolderRepository, FolderEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IFolderWrapperRepository, FolderWrapperEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IInfrastructureRepository, InfrastructureEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IIngredientCombiListRepository, IngredientCombiListEf6Repository>(LifeStyle.Scoped);
            diContainer
                .Register<IIngredientUserGroupPriceRepository, IngredientUserGroupPriceEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IJobRepository, JobEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ILibraryQcJobRepository, LibraryQcJobEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IJobSequenceRepository, JobSequenceEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IJobSubstrateRepository, JobSubstrateEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IJobTargetRepository, JobTargetEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IJobEvaluationRepository, JobEvaluationEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ILdapConfigRepository, LdapConfigEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ILicenseRepository, LicenseEf6Repository>(LifeStyle.Scoped);
            // ILabBoundingBoxCalculator sits among the repository mappings but is the only service
            // in this run without Repository in its name; it is bound to LabBoundingBoxCalculator
            // with the same scoped lifestyle.
            diContainer.Register<ILabBoundingBoxCalculator, LabBoundingBoxCalculator>(LifeStyle.Scoped);
            diContainer.Register<IMasterStandardRepository, MasterStandardEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IDealerMarginRepository, DealerMarginEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IPriceListRepository, PriceListEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IPatchesChartRepository, PatchesChartEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IProductionDataRepository, ProductionDataEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IProductTemplateRepository, ProductTemplateEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IPropertyRepository, PropertyEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IPropertyTypeRepository, PropertyTypeEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ITranslationRepository, TranslationEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IPropertyEnumerationTranslationRepository, PropertyEnumerationTranslationEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IPropertyEnumerationUserGroupRepository, PropertyEnumerationUserGroupEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IPropertyTypeUserGroupRepository, PropertyTypeUserGroupEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IJobSettingsRepository, JobSettingsEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IJobMeasurementMetaDataRepository, JobMeasurementMetaDataEf6Repository>(
                LifeStyle.Scoped);
            diContainer.Register<IJobConditionRepository, JobConditionEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ITargetMeasurementJobLimitRepository, TargetMeasurementJobLimitEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IJobMeasurementRepository, JobMeasurementEf6Repository>(LifeStyle.Scoped);
            // JobMeasurementEf6Repository serves two service types: IJobMeasurementRepository on
            // the previous line and the generic IRepository closed over JobMeasurement here.
            // Consumers of either get that same class, so swapping the implementation means
            // changing both lines.
            diContainer.Register<IRepository<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>, JobMeasurementEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IJobMeasurementDataRepository, JobMeasurementDataEf6Repository>(
                LifeStyle.Scoped);
            diContainer.Register<IJobMeasurementRecipeRepository, JobMeasurementRecipeEf6Repository>(LifeStyle.Scoped);
            // JobMeasurementRecipeEf6Repository likewise serves both
            // IJobMeasurementRecipeRepository and IRepository closed over JobMeasurementRecipe.
            // These two are the only IRepository closings in this method, together with the
            // JobMeasurement one above.
            diContainer.Register<IRepository<Domain.DbEntities.ColorQualityAggregate.JobMeasurementRecipe>, JobMeasurementRecipeEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IRecipeRepository, RecipeEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IRecipeCalcCompletedRepository, RecipeCalcCompletedEf6Repository>(LifeStyle.Scoped);
            diContainer
                .Register<IRecipeCalculationTaskRepository, RecipeCalculationTaskEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IReportSettingsRepository, ReportSettingsEf6Repository>(LifeStyle.Scoped);
            diContainer
                .Register<IReportSettingsRelationRepository, ReportSettingsRelationEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IResultRepository, ResultEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ILibraryRecipeRepository, LibraryRecipeEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IRoleRepository, RoleEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ISampleRepository, SampleEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ILibraryStandardRepository, LibraryStandardEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ISettingsRepository, SettingsEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ISharedBlobRepository, SharedBlobEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ISlotRepository, SlotEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ISpectrumConditionRepository, SpectrumConditionEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IStandardRepository, StandardEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IStatusRepository, StatusEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ISubstrateRepository, SubstrateEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IThicknessDefinitionRepository, ThicknessDefinitionEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IUserRepository, UserEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IUserLanguageChangeRepository, UserLanguageChangeEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<ICounterIdRepository, CounterIdEf6Repository>(LifeStyle.Scoped);
            diContainer.Register<IWhitebaseRepository, WhitebaseEf6Repository>(LifeStyle.Scoped);
            
            // Pipeline mappings per entity type start here. Each line closes ISavePipeline or
            // ILoadPipeline over one entity type and binds it to a pipeline class closed over that
            // same type, for example ISavePipeline<ColibriUser> to
            // GenericSavePipeline<ColibriUser>. ColibriUser is bound explicitly to the generic
            // pipeline classes, which are also the classes named by the guarded open mappings at
            // the end of the method.
            diContainer.Register<ISavePipeline<Domain.DbEntities.UserAggregate.ColibriUser>, GenericSavePipeline<Domain.DbEntities.UserAggregate.ColibriUser>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.UserAggregate.ColibriUser>, GenericLoadPipeline<Domain.DbEntities.UserAggregate.ColibriUser>>(LifeStyle.Scoped);
            // The sample aggregate types are split between two pipeline families. AbstractSample,
            // Whitebase, Breakdown and Substrate use the AbstractSample pipelines, while Standard,
            // MasterStandard, DependentStandard and Sample use the Sample pipelines. Moving a type
            // to the other family means changing both its save line and its load line.
            diContainer.Register<ISavePipeline<Domain.DbEntities.SampleAggregate.AbstractSample>, AbstractSampleSavePipeline<Domain.DbEntities.SampleAggregate.AbstractSample>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.SampleAggregate.AbstractSample>, AbstractSampleLoadPipeline<Domain.DbEntities.SampleAggregate.AbstractSample>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.SampleAggregate.Whitebase>, AbstractSampleSavePipeline<Domain.DbEntities.SampleAggregate.Whitebase>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.SampleAggregate.Whitebase>, AbstractSampleLoadPipeline<Domain.DbEntities.SampleAggregate.Whitebase>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.SampleAggregate.Standard>, SampleSavePipeline<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.SampleAggregate.Standard>, SampleLoadPipeline<Domain.DbEntities.SampleAggregate.Standard>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.SampleAggregate.Breakdown>, AbstractSampleSavePipeline<Domain.DbEntities.SampleAggregate.Breakdown>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.SampleAggregate.Breakdown>, AbstractSampleLoadPipeline<Domain.DbEntities.SampleAggregate.Breakdown>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.SampleAggregate.MasterStandard>, SampleSavePipeline<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.SampleAggregate.MasterStandard>, SampleLoadPipeline<Domain.DbEntities.SampleAggregate.MasterStandard>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.SampleAggregate.DependentStandard>, SampleSavePipeline<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.SampleAggregate.DependentStandard>, SampleLoadPipeline<Domain.DbEntities.SampleAggregate.DependentStandard>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.SampleAggregate.Substrate>, AbstractSampleSavePipeline<Domain.DbEntities.SampleAggregate.Substrate>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.SampleAggregate.Substrate>, AbstractSampleLoadPipeline<Domain.DbEntities.SampleAggregate.Substrate>>(LifeStyle.Scoped);
            // Folder and ColibriUserGroup get only a save pipeline here, with no ILoadPipeline
            // line for either, and the same holds further down for Property, IngredientCombiList,
            // PriceList and PriceGroup. A load pipeline request for any of these types has no
            // closed mapping and falls to the open ILoadPipeline mapping at the end, subject to
            // its Handled condition.
            diContainer.Register<ISavePipeline<Domain.DbEntities.FolderAggregate.Folder>, FolderSavePipeline<Domain.DbEntities.FolderAggregate.Folder>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.UserAggregate.ColibriUserGroup>, ColibriUserGroupSavePipeline<Domain.DbEntities.UserAggregate.ColibriUserGroup>>(LifeStyle.Scoped);
            // JobBase, Result, ColorantSet, Sample, ProductTemplate, RecipeCalculationTask and
            // RecipeCalcCompleted each get a matching save and load pair, both drawn from that
            // type's own handler namespace.
            diContainer.Register<ISavePipeline<Domain.DbEntities.JobAggregate.JobBase>, JobBaseSavePipeline<Domain.DbEntities.JobAggregate.JobBase>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.JobAggregate.JobBase>, JobBaseLoadPipeline<Domain.DbEntities.JobAggregate.JobBase>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.JobAggregate.Result>, ResultSavePipeline<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.JobAggregate.Result>, ResultLoadPipeline<Domain.DbEntities.JobAggregate.Result>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorantSetAggregate.ColorantSet>, ColorantSetSavePipeline<Domain.DbEntities.ColorantSetAggregate.ColorantSet>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorantSetAggregate.ColorantSet>, ColorantSetLoadPipeline<Domain.DbEntities.ColorantSetAggregate.ColorantSet>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.SampleAggregate.Sample>, SampleSavePipeline<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.SampleAggregate.Sample>, SampleLoadPipeline<Domain.DbEntities.SampleAggregate.Sample>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate>, ProductTemplateSavePipeline<Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate>, ProductTemplateLoadPipeline<Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>, RecipeCalculationTaskSavePipeline<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>, RecipeCalculationTaskLoadPipeline<Domain.DbEntities.ColibriTasks.RecipeCalculationTask>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColibriEvents.RecipeCalcCompleted>, RecipeCalcCompletedSavePipeline<Domain.DbEntities.ColibriEvents.RecipeCalcCompleted>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColibriEvents.RecipeCalcCompleted>, RecipeCalcCompletedLoadPipeline<Domain.DbEntities.ColibriEvents.RecipeCalcCompleted>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.ColorQuality>, ColorQualityLoadPipeline<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.ColorQuality>, ColorQualitySavePipeline<Domain.DbEntities.ColorQualityAggregate.ColorQuality>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate>, ColorQualityReportTemplateLoadPipeline<Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate>, ColorQualityReportTemplateSavePipeline<Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate>>(LifeStyle.Scoped);
            // PatchesChart gets only a load pipeline, the reverse of the save-only types above.
            // Its save requests are left to the guarded open ISavePipeline mapping at the end of
            // the method.
            diContainer.Register<ILoadPipeline<Domain.DbEntities.PatchesChartAggregate.PatchesChart>, PatchesChartLoadPipeline<Domain.DbEntities.PatchesChartAggregate.PatchesChart>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.CustomProperties.Property>, PropertySavePipeline<Domain.DbEntities.CustomProperties.Property>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.JobAggregate.IngredientCombiLists.IngredientCombiList>, IngredientCombiListSavePipeline<Domain.DbEntities.JobAggregate.IngredientCombiLists.IngredientCombiList>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.PriceCalculationAggregate.PriceList>, PriceListSavePipeline<Domain.DbEntities.PriceCalculationAggregate.PriceList>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.PriceCalculationAggregate.PriceGroup>, PriceGroupSavePipeline<Domain.DbEntities.PriceCalculationAggregate.PriceGroup>>(LifeStyle.Scoped);
            // The ColorQualityAggregate job parts each get both a load pipeline and a save
            // pipeline from their own handler namespace, namely JobSubstrate, JobTarget,
            // JobSequence, JobSequenceMetaData, JobMeasurementData, JobMeasurementRecipe,
            // JobMeasurement, JobMeasurementMetaData, JobSettings, JobCondition and
            // TargetMeasurementJobLimit.
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobSubstrate>, JobSubstrateLoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobSubstrate>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.JobSubstrate>, JobSubstrateSavePipeline<Domain.DbEntities.ColorQualityAggregate.JobSubstrate>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobTarget>, JobTargetLoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.JobTarget>, JobTargetSavePipeline<Domain.DbEntities.ColorQualityAggregate.JobTarget>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobSequence>, JobSequenceLoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobSequence>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.JobSequence>, JobSequenceSavePipeline<Domain.DbEntities.ColorQualityAggregate.JobSequence>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobSequenceMetaData>, JobSequenceMetaDataLoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobSequenceMetaData>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.JobSequenceMetaData>, JobSequenceMetaDataSavePipeline<Domain.DbEntities.ColorQualityAggregate.JobSequenceMetaData>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementData>, JobMeasurementDataLoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementData>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementData>, JobMeasurementDataSavePipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementData>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementRecipe>, JobMeasurementRecipeLoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementRecipe>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementRecipe>, JobMeasurementRecipeSavePipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementRecipe>>(LifeStyle.Scoped);
            // For JobMeasurement the save line comes before the load line, unlike its neighbours
            // in this group; both are registered.
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>, JobMeasurementSavePipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>, JobMeasurementLoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurement>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementMetaData>, JobMeasurementMetaDataLoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementMetaData>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementMetaData>, JobMeasurementMetaDataSavePipeline<Domain.DbEntities.ColorQualityAggregate.JobMeasurementMetaData>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobSettings>, JobSettingsLoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.JobSettings>, JobSettingsSavePipeline<Domain.DbEntities.ColorQualityAggregate.JobSettings>>(LifeStyle.Scoped);
            // The JobCondition and TargetMeasurementJobLimit pipeline classes are written with a
            // namespace path starting at Common.Handlers. Inside the enclosing
            // Selratia.Persistence namespace, that path resolves to the same handler namespaces
            // imported by the using directives at the top.
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobCondition>, Common.Handlers.JobCondition.JobConditionLoadPipeline<Domain.DbEntities.ColorQualityAggregate.JobCondition>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.JobCondition>, Common.Handlers.JobCondition.JobConditionSavePipeline<Domain.DbEntities.ColorQualityAggregate.JobCondition>>(LifeStyle.Scoped);
            diContainer.Register<ILoadPipeline<Domain.DbEntities.ColorQualityAggregate.TargetMeasurementJobLimit>, Common.Handlers.TargetMeasurementJobLimitHandler.TargetMeasurementJobLimitLoadPipeline<Domain.DbEntities.ColorQualityAggregate.TargetMeasurementJobLimit>>(LifeStyle.Scoped);
            diContainer.Register<ISavePipeline<Domain.DbEntities.ColorQualityAggregate.TargetMeasurementJobLimit>, Common.Handlers.TargetMeasurementJobLimitHandler.TargetMeasurementJobLimitSavePipeline<Domain.DbEntities.ColorQualityAggregate.TargetMeasurementJobLimit>>(LifeStyle.Scoped);
            
            // Guarded open-generic save mapping: an ISavePipeline over any entity type resolves to
            // GenericSavePipeline over that same type, but only where the context's Handled flag
            // is false. An entity type with no closed save mapping above, such as PatchesChart,
            // has only this line to resolve through.
            diContainer.RegisterConditional(typeof(ISavePipeline<>), typeof(GenericSavePipeline<>),
                LifeStyle.Scoped, c => !c.Handled);
            // The same guard applies to ILoadPipeline over GenericLoadPipeline. The save-only
            // types above, such as Folder, PriceList and PriceGroup, have no closed load mapping,
            // so this is the only line in the method that can supply their load pipelines.
            diContainer.RegisterConditional(typeof(ILoadPipeline<>), typeof(GenericLoadPipeline<>),
                LifeStyle.Scoped, c => !c.Handled);
            // AllowOverrides goes back to true only after the last mapping, so any bindings
            // registered on this container after Register returns are made with it set to true.
            diContainer.AllowOverrides = true;
        }
    }
}
