/*
 * Routes persistence calls for domain entities to the repository that handles each entity type.
 * The constructor takes one repository per entity type, and Init files each one under its entity
 * type in a dictionary that GetBaseRepository reads. The save and folder-query paths do not use
 * that dictionary. They compare the given Type against a fixed chain of typeof checks, cast the
 * entity list to the concrete type, call the matching repository and, for queries, hand the typed
 * results back as ModelBase items. Every lookup matches the exact Type, so a class derived from a
 * listed entity type is not found on any path.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;

namespace Selratia.Persistence.Common;

/// <summary>
/// The only state is the injected repositories and the dictionary built once in the constructor.
/// Nothing adds to or removes from the dictionary after Init, so GetBaseRepository sees the same
/// contents for the whole life of an instance.
/// </summary>
public class RepositoryInterfaceCollator : IRepositoryInterfaceCollator
{
    /// <summary>
    /// Used only in Init, to report the size of the dictionary at debug level.
    /// </summary>
    private readonly IColibriLoggerSingleton logger;

    /// <summary>
    /// Each repository field is assigned once in the constructor and serves two routes: its
    /// dictionary entry added in Init and, for most of them, an explicit branch in SaveAsync or
    /// GetByFolderOidsAsync.
    /// </summary>
    private readonly IBrandRepository brandRepository;
    private readonly ICanDataRepository canDataRepository;
    /// <summary>
    /// Registered in the dictionary but without a branch in SaveAsync or GetByFolderOidsAsync, so
    /// within this class a ColibriCollection is reachable only through GetBaseRepository.
    /// </summary>
    private readonly IColibriCollectionRepository colibriCollectionRepository;
    private readonly IFolderRepository folderRepository;
    private readonly IProductTemplateRepository productTemplateRepository;
    private readonly IColibriUserGroupRepository colibriUserGroupRepository;
    private readonly IColorantSetRepository colorantSetRepository;
    private readonly IColorQualityRepository colorQualityRepository;
    /// <summary>
    /// Has a save branch and a dictionary entry, but GetByFolderOidsAsync has no DependentStandard
    /// branch, so querying it by folder throws NotImplementedException.
    /// </summary>
    private readonly IDependentStandardRepository dependentStandardRepository;
    private readonly IIngredientCombiListRepository ingredientCombiListRepository;
    private readonly IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository;
    private readonly IJobRepository jobRepository;
    private readonly ILdapConfigRepository ldapConfigRepository;
    private readonly IMasterStandardRepository masterStandardRepository;
    private readonly IPatchesChartRepository patchesChartRepository;
    private readonly IProductionDataRepository productionDataRepository;
    private readonly IPropertyRepository propertyRepository;
    private readonly IPropertyTypeRepository propertyTypeRepository;
    private readonly IRecipeCalcCompletedRepository recipeCalcCompletedRepository;
    private readonly IRecipeCalculationTaskRepository recipeCalculationTaskRepository;
    private readonly IReportSettingsRepository reportSettingsRepository;
    private readonly IResultRepository resultRepository;
    private readonly IRoleRepository roleRepository;
    private readonly ISampleRepository sampleRepository;
    private readonly ISettingsRepository settingsRepository;
    private readonly ISharedBlobRepository sharedBlobRepository;
    private readonly ISlotRepository slotRepository;
    private readonly ISpectrumConditionRepository spectrumConditionRepository;
    private readonly IStandardRepository standardRepository;
    private readonly IStatusRepository statusRepository;
    private readonly ISubstrateRepository substrateRepository;
    private readonly IUserRepository userRepository;
    private readonly IWhitebaseRepository whitebaseRepository;
    private readonly IRecipeRepository recipeRepository;
    private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;

    /// <summary>
    /// Keyed by exact entity Type, filled once by Init and only read afterwards. Default Type
    /// equality means the key typeof(JobBase) matches JobBase itself and not a class derived from
    /// it.
    /// </summary>
    private readonly Dictionary<Type, IBaseRepository> dictionary = new Dictionary<Type, IBaseRepository>();

    /// <summary>
    /// Takes one repository per entity type plus the logger. No argument is validated, so a null
    /// repository is stored as it is and later registered as a null dictionary value.
    /// </summary>
    public RepositoryInterfaceCollator(
        IColibriLoggerSingleton log,
        IBrandRepository brandRepository,
        ICanDataRepository canDataRepository,
        IColibriCollectionRepository colibriCollectionRepository,
        IFolderRepository folderRepository,
        IProductTemplateRepository productTemplateRepository,
        IColibriUserGroupRepository colibriUserGroupRepository,
        IColorantSetRepository colorantSetRepository,
        IColorQualityRepository colorQualityRepository,
        IDependentStandardRepository dependentStandardRepository,
        IIngredientCombiListRepository ingredientCombiListRepository,
        IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository,
        IJobRepository jobRepository,
        ILdapConfigRepository ldapConfigRepository,
        IMasterStandardRepository masterStandardRepository,
        IPatchesChartRepository patchesChartRepository,
        IProductionDataRepository productionDataRepository,
        IPropertyRepository propertyRepository,
        IPropertyTypeRepository propertyTypeRepository,
        IRecipeCalcCompletedRepository recipeCalcCompletedRepository,
        IRecipeCalculationTaskRepository recipeCalculationTaskRepository,
        IReportSettingsRepository reportSettingsRepository,
        IResultRepository resultRepository,
        IRoleRepository roleRepository,
        ISampleRepository sampleRepository,
        ISettingsRepository settingsRepository,
        ISharedBlobRepository sharedBlobRepository,
        ISlotRepository slotRepository,
        ISpectrumConditionRepository spectrumConditionRepository,
        IStandardRepository standardRepository,
        IStatusRepository statusRepository,
        ISubstrateRepository substrateRepository,
        IUserRepository userRepository,
        IWhitebaseRepository whitebaseRepository,
        IRecipeRepository recipeRepository,
        IColorQualityReportTemplateRepository colorQualityReportTemplateRepository)
    {
        logger = log;
        this.brandRepository = brandRepository;
        this.canDataRepository = canDataRepository;
        this.colibriCollectionRepository = colibriCollectionRepository;
        this.folderRepository = folderRepository;
        this.productTemplateRepository = productTemplateRepository;
        this.colibriUserGroupRepository = colibriUserGroupRepository;
        this.colorantSetRepository = colorantSetRepository;
        this.colorQualityRepository = colorQualityRepository;
        this.dependentStandardRepository = dependentStandardRepository;
        this.ingredientCombiListRepository = ingredientCombiListRepository;
        this.ingredientUserGroupPriceRepository = ingredientUserGroupPriceRepository;
        this.jobRepository = jobRepository;
        this.ldapConfigRepository = ldapConfigRepository;
        this.masterStandardRepository = masterStandardRepository;
        this.patchesChartRepository = patchesChartRepository;
        this.productionDataRepository = productionDataRepository;
        this.propertyRepository = propertyRepository;
        this.propertyTypeRepository = propertyTypeRepository;
        this.recipeCalcCompletedRepository = recipeCalcCompletedRepository;
        this.recipeCalculationTaskRepository = recipeCalculationTaskRepository;
        this.reportSettingsRepository = reportSettingsRepository;
        this.resultRepository = resultRepository;
        this.roleRepository = roleRepository;
        this.sampleRepository = sampleRepository;
        this.settingsRepository = settingsRepository;
        this.sharedBlobRepository = sharedBlobRepository;
        this.slotRepository = slotRepository;
        this.spectrumConditionRepository = spectrumConditionRepository;
        this.standardRepository = standardRepository;
        this.statusRepository = statusRepository;
        this.substrateRepository = substrateRepository;
        this.userRepository = userRepository;
        this.whitebaseRepository = whitebaseRepository;
        this.recipeRepository = recipeRepository;
        this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;

        // Init runs last because it reads the fields assigned above. Called before the
        // assignments, it would register null under every key, and GetBaseRepository would then
        // return null instead of throwing.
        Init();
    }

    /// <summary>
    /// Registers each repository under the entity Type it serves. Dictionary.Add throws
    /// ArgumentException on a repeated key, so listing the same type twice makes construction fail
    /// instead of replacing the earlier entry.
    /// </summary>
    private void Init()
    {
        dictionary.Add(typeof(Brand), brandRepository);
        dictionary.Add(typeof(CanData), canDataRepository);
        dictionary.Add(typeof(ColibriCollection), colibriCollectionRepository);
        dictionary.Add(typeof(ColibriUserGroup), colibriUserGroupRepository);
        dictionary.Add(typeof(ColorantSet), colorantSetRepository);
        dictionary.Add(typeof(ColorQuality), colorQualityRepository);
        dictionary.Add(typeof(DependentStandard), dependentStandardRepository);
        dictionary.Add(typeof(IngredientCombiList), ingredientCombiListRepository);
        dictionary.Add(typeof(Ingredient_UserGroup_Price), ingredientUserGroupPriceRepository);
        // Jobs are keyed by the base type JobBase, so callers must pass typeof(JobBase). Passing
        // the type of a derived job class fails the lookup in GetBaseRepository.
        dictionary.Add(typeof(JobBase), jobRepository);
        dictionary.Add(typeof(LdapConfig), ldapConfigRepository);
        dictionary.Add(typeof(MasterStandard), masterStandardRepository);
        dictionary.Add(typeof(Folder), folderRepository);
        dictionary.Add(typeof(PatchesChart), patchesChartRepository);
        dictionary.Add(typeof(ProductionData), productionDataRepository);
        dictionary.Add(typeof(ProductTemplate), productTemplateRepository);
        dictionary.Add(typeof(Property), propertyRepository);
        dictionary.Add(typeof(PropertyType), propertyTypeRepository);
        dictionary.Add(typeof(RecipeCalcCompleted), recipeCalcCompletedRepository);
        dictionary.Add(typeof(RecipeCalculationTask), recipeCalculationTaskRepository);
        dictionary.Add(typeof(ReportSettings), reportSettingsRepository);
        dictionary.Add(typeof(Result), resultRepository);
        dictionary.Add(typeof(Role), roleRepository);
        dictionary.Add(typeof(Sample), sampleRepository);
        dictionary.Add(typeof(Settings), settingsRepository);
        dictionary.Add(typeof(SharedBlob), sharedBlobRepository);
        dictionary.Add(typeof(Slot), slotRepository);
        dictionary.Add(typeof(SpectrumCondition), spectrumConditionRepository);
        dictionary.Add(typeof(Standard), standardRepository);
        dictionary.Add(typeof(Status), statusRepository);
        dictionary.Add(typeof(Substrate), substrateRepository);
        // The user repository is keyed by ColibriUser, so a lookup for users needs
        // typeof(ColibriUser).
        dictionary.Add(typeof(ColibriUser), userRepository);
        dictionary.Add(typeof(Whitebase), whitebaseRepository);
        dictionary.Add(typeof(Recipe), recipeRepository);
        dictionary.Add(typeof(ColorQualityReportTemplate), colorQualityReportTemplateRepository);

        // Logs the count after registration: with the entries above, Count is 35. A missing or
        // extra registration shows up as a different number at debug level.
        logger.DebugFormat("Created instance of {0} with a dictionary with {1} elements.", GetType().Name, dictionary.Count);
    }

    /// <summary>
    /// Generic front for the Type overload. The ModelBase constraint limits callers to entity types
    /// at compile time, but a ModelBase type that Init did not register still reaches the exception
    /// in the overload.
    /// </summary>
    public IBaseRepository GetBaseRepository<TEntity>() where TEntity : ModelBase
    {
        return GetBaseRepository(typeof(TEntity));
    }

    /// <summary>
    /// Returns the repository registered in Init for exactly entityType. An unregistered type,
    /// including a subclass of a registered one, throws a plain Exception. A null entityType makes
    /// TryGetValue throw ArgumentNullException before the message below is built.
    /// </summary>
    public IBaseRepository GetBaseRepository(Type entityType)
    {
        if (dictionary.TryGetValue(entityType, out var result))
        {
            return result;
        }

        throw new Exception("Could not find the repository for entity of type " + entityType.Name + ", probably you have to register it in EntityDeleteService.");
    }

    /// <summary>
    /// Saves a list whose entity type is taken from its first element. A null or empty list returns
    /// 0 without calling any repository, which differs from the Type overload: that one forwards an
    /// empty list unchanged.
    /// </summary>
    public async Task<int> SaveAsync(IList<ModelBase> entities, CancellationToken cancellationToken)
    {
        if (entities is null || entities.Count == 0)
        {
            return 0;
        }

        // The runtime type of the first item chooses the branch. For example, a list starting with
        // a Sample goes to sampleRepository, and every item is then cast to Sample. If the first
        // item is an instance of a class derived from JobBase, GetType() is not typeof(JobBase)
        // and the Type overload throws NotImplementedException. A null first element throws
        // NullReferenceException here.
        var type = entities[0].GetType();

        // ConfigureAwait(false) lets the continuation run without returning to the caller's
        // synchronisation context. Every await in this class uses the same pattern.
        return await SaveAsync(type, entities, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// TEntity has no constraint here, unlike GetBaseRepository&lt;TEntity&gt;, so any type
    /// compiles and an unsupported one fails only at run time with NotImplementedException.
    /// </summary>
    public async Task<IList<ModelBase>> GetByFolderOidsAsync<TEntity>(IList<Guid> folderOids, CancellationToken cancellationToken)
    {
        return await GetByFolderOidsAsync(typeof(TEntity), folderOids, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Loads the entities stored in any of the given folders for one supported type and converts
    /// the typed results to a ModelBase list. The supported set is smaller than the dictionary's:
    /// Folder, Recipe, Whitebase and several others have no branch and throw
    /// NotImplementedException.
    /// </summary>
    public async Task<IList<ModelBase>> GetByFolderOidsAsync(Type type, IList<Guid> folderOids, CancellationToken cancellationToken)
    {
        if (type is null)
        {
            // Both null checks throw ArgumentException rather than ArgumentNullException, so a
            // caller catching only ArgumentNullException will not catch them.
            throw new ArgumentException("type == null");
        }

        if (folderOids is null)
        {
            throw new ArgumentException("folderOids == null");
        }

        // An empty folder list returns a new empty list before any filter set is built. For
        // example, type Sample with zero folder keys yields zero items and no repository is
        // called. The type is still checked for null first, but an unsupported type with an empty
        // list returns empty instead of throwing.
        if (folderOids.Count == 0)
        {
            return new List<ModelBase>();
        }

        // MasterStandard, Standard, Sample and Substrate all use a SampleFilterSet from
        // GetSampleFilterSet. Each call builds a new one, which is passed to that type's own
        // repository.
        if (type == typeof(MasterStandard))
        {
            return ConvertToModelBase(await masterStandardRepository.GetByFilterAsync(GetSampleFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(Standard))
        {
            return ConvertToModelBase(await standardRepository.GetByFilterAsync(GetSampleFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(Sample))
        {
            return ConvertToModelBase(await sampleRepository.GetByFilterAsync(GetSampleFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(Substrate))
        {
            return ConvertToModelBase(await substrateRepository.GetByFilterAsync(GetSampleFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        // From here on each type gets a filter set of its own kind, each filled the same way with
        // the folder keys through AddFolderPks.
        if (type == typeof(Result))
        {
            return ConvertToModelBase(await resultRepository.GetByFilterAsync(GetResultFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(ProductTemplate))
        {
            return ConvertToModelBase(await productTemplateRepository.GetByFilterAsync(GetProductTemplateFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(ProductionData))
        {
            return ConvertToModelBase(await productionDataRepository.GetByFilterAsync(GetProductionDataFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        // Only the exact type JobBase matches. A caller using the generic overload must pass
        // JobBase as TEntity, not a derived job type.
        if (type == typeof(JobBase))
        {
            return ConvertToModelBase(await jobRepository.GetByFilterAsync(GetJobFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(ColorantSet))
        {
            return ConvertToModelBase(await colorantSetRepository.GetByFilterAsync(GetColorantSetFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(ColorQuality))
        {
            return ConvertToModelBase(await colorQualityRepository.GetByFilterAsync(GetColorQualityFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(PatchesChart))
        {
            return ConvertToModelBase(await patchesChartRepository.GetByFilterAsync(GetPatchesChartFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(CanData))
        {
            return ConvertToModelBase(await canDataRepository.GetByFilterAsync(GetCanDataFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(Brand))
        {
            return ConvertToModelBase(await brandRepository.GetByFilterAsync(GetBrandFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        if (type == typeof(ReportSettings))
        {
            return ConvertToModelBase(await reportSettingsRepository.GetByFilterAsync(GetReportSettingsFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        // This branch is selected by ColorQualityReportTemplate and queries the colour-quality
        // report template repository with its filter.
        if (type == typeof(ColorQualityReportTemplate))
        {
            return ConvertToModelBase(await colorQualityReportTemplateRepository.GetByFilterAsync(GetColorQualityReportTemplateFilterSet(folderOids), cancellationToken).ConfigureAwait(false));
        }

        // Reached by any type without a branch above. string.Format calls Type.ToString, so the
        // message carries the full type name.
        throw new NotImplementedException(string.Format("Not implemented for type {0}.", type));
    }

    /// <summary>
    /// Saves a list through the repository for exactly the given type and returns that repository's
    /// int result unchanged. The branches compare with ==, so only the one whose typeof equals type
    /// runs, whatever their order.
    /// </summary>
    public async Task<int> SaveAsync(Type type, IList<ModelBase> entities, CancellationToken cancellationToken)
    {
        // Only type is checked here. entities is not, so a null or empty list is passed on to the
        // cast helper and the repository.
        if (type is null)
        {
            throw new ArgumentException("type == null");
        }

        if (type == typeof(DependentStandard))
        {
            // Each branch casts the whole list to the branch's type with ConvertFromModelBase
            // before saving. How an item of another type is handled depends on StrongCast.
            return await dependentStandardRepository.SaveAsync(ConvertFromModelBase<DependentStandard>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(MasterStandard))
        {
            return await masterStandardRepository.SaveAsync(ConvertFromModelBase<MasterStandard>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Standard))
        {
            return await standardRepository.SaveAsync(ConvertFromModelBase<Standard>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Sample))
        {
            return await sampleRepository.SaveAsync(ConvertFromModelBase<Sample>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Whitebase))
        {
            return await whitebaseRepository.SaveAsync(ConvertFromModelBase<Whitebase>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Substrate))
        {
            return await substrateRepository.SaveAsync(ConvertFromModelBase<Substrate>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Result))
        {
            return await resultRepository.SaveAsync(ConvertFromModelBase<Result>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Recipe))
        {
            return await recipeRepository.SaveAsync(ConvertFromModelBase<Recipe>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(ProductTemplate))
        {
            return await productTemplateRepository.SaveAsync(ConvertFromModelBase<ProductTemplate>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(ProductionData))
        {
            return await productionDataRepository.SaveAsync(ConvertFromModelBase<ProductionData>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(JobBase))
        {
            return await jobRepository.SaveAsync(ConvertFromModelBase<JobBase>(entities), cancellationToken).ConfigureAwait(false);
        }

        // Folder can be saved here and is registered in the dictionary, but GetByFolderOidsAsync
        // has no Folder branch.
        if (type == typeof(Folder))
        {
            return await folderRepository.SaveAsync(ConvertFromModelBase<Folder>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(ColorantSet))
        {
            return await colorantSetRepository.SaveAsync(ConvertFromModelBase<ColorantSet>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(ColorQuality))
        {
            // Same as the other branches, except that the cast list is held in a local before the
            // repository call.
            var colorQualities = ConvertFromModelBase<ColorQuality>(entities);

            return await colorQualityRepository.SaveAsync(colorQualities, cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(PatchesChart))
        {
            var patchesCharts = ConvertFromModelBase<PatchesChart>(entities);

            return await patchesChartRepository.SaveAsync(patchesCharts, cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(CanData))
        {
            return await canDataRepository.SaveAsync(ConvertFromModelBase<CanData>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Brand))
        {
            return await brandRepository.SaveAsync(ConvertFromModelBase<Brand>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Status))
        {
            return await statusRepository.SaveAsync(ConvertFromModelBase<Status>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(ColibriUser))
        {
            return await userRepository.SaveAsync(ConvertFromModelBase<ColibriUser>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(SpectrumCondition))
        {
            return await spectrumConditionRepository.SaveAsync(ConvertFromModelBase<SpectrumCondition>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Slot))
        {
            return await slotRepository.SaveAsync(ConvertFromModelBase<Slot>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(SharedBlob))
        {
            return await sharedBlobRepository.SaveAsync(ConvertFromModelBase<SharedBlob>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(ReportSettings))
        {
            return await reportSettingsRepository.SaveAsync(ConvertFromModelBase<ReportSettings>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Role))
        {
            return await roleRepository.SaveAsync(ConvertFromModelBase<Role>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Property))
        {
            return await propertyRepository.SaveAsync(ConvertFromModelBase<Property>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(PropertyType))
        {
            return await propertyTypeRepository.SaveAsync(ConvertFromModelBase<PropertyType>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(RecipeCalculationTask))
        {
            return await recipeCalculationTaskRepository.SaveAsync(ConvertFromModelBase<RecipeCalculationTask>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(RecipeCalcCompleted))
        {
            return await recipeCalcCompletedRepository.SaveAsync(ConvertFromModelBase<RecipeCalcCompleted>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(ColibriUserGroup))
        {
            return await colibriUserGroupRepository.SaveAsync(ConvertFromModelBase<ColibriUserGroup>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(IngredientCombiList))
        {
            return await ingredientCombiListRepository.SaveAsync(ConvertFromModelBase<IngredientCombiList>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Ingredient_UserGroup_Price))
        {
            return await ingredientUserGroupPriceRepository.SaveAsync(ConvertFromModelBase<Ingredient_UserGroup_Price>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(LdapConfig))
        {
            return await ldapConfigRepository.SaveAsync(ConvertFromModelBase<LdapConfig>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(Settings))
        {
            return await settingsRepository.SaveAsync(ConvertFromModelBase<Settings>(entities), cancellationToken).ConfigureAwait(false);
        }

        if (type == typeof(ColorQualityReportTemplate))
        {
            return await colorQualityReportTemplateRepository.SaveAsync(ConvertFromModelBase<ColorQualityReportTemplate>(entities), cancellationToken).ConfigureAwait(false);
        }

        // ColibriCollection is the one type registered in Init without a save branch, so saving a
        // list of it through this method ends here.
        throw new NotImplementedException(string.Format("Not implemented for type {0}.", type));
    }

    /// <summary>
    /// Casts a ModelBase list to a list of TType using StrongCast from
    /// Selratia.Framework.Collections. The constraint keeps TType within the entity hierarchy.
    /// </summary>
    private static IList<TType> ConvertFromModelBase<TType>(IList<ModelBase> entities) where TType : ModelBase => entities.StrongCast<ModelBase, TType>();

    /// <summary>
    /// Turns a typed repository result back into ModelBase items through IgnoringCast. ToList then
    /// materialises the result into a new List, so the caller gets an IList&lt;ModelBase&gt;.
    /// </summary>
    private static IList<ModelBase> ConvertToModelBase<TType>(IList<TType> entities) where TType : ModelBase => entities.IgnoringCast<TType, ModelBase>().ToList();

    /// <summary>
    /// Each filter helper builds a new filter set on every call and passes the folder keys to
    /// AddFolderPks, so no filter state is shared between queries. This one serves four branches of
    /// GetByFolderOidsAsync.
    /// </summary>
    private static SampleFilterSet GetSampleFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new SampleFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used only by the Result branch of GetByFolderOidsAsync.
    /// </summary>
    private static ResultFilterSet GetResultFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new ResultFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used only by the ProductTemplate branch of GetByFolderOidsAsync.
    /// </summary>
    private static ProductTemplateFilterSet GetProductTemplateFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new ProductTemplateFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used only by the CanData branch of GetByFolderOidsAsync.
    /// </summary>
    private static CanDataFilterSet GetCanDataFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new CanDataFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used only by the ColorantSet branch of GetByFolderOidsAsync.
    /// </summary>
    private static ColorantSetFilterSet GetColorantSetFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new ColorantSetFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used only by the ColorQuality branch of GetByFolderOidsAsync.
    /// </summary>
    private static ColorQualityFilterSet GetColorQualityFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new ColorQualityFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used for the ColorQualityReportTemplate branch of GetByFolderOidsAsync. No other branch builds
    /// it.
    /// </summary>
    private static ColorQualityReportTemplateFilterSet GetColorQualityReportTemplateFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new ColorQualityReportTemplateFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used only by the PatchesChart branch of GetByFolderOidsAsync.
    /// </summary>
    private static PatchesChartFilterSet GetPatchesChartFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new PatchesChartFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used only by the ProductionData branch of GetByFolderOidsAsync.
    /// </summary>
    private static ProductionDataFilterSet GetProductionDataFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new ProductionDataFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used only by the Brand branch of GetByFolderOidsAsync.
    /// </summary>
    private static BrandFilterSet GetBrandFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new BrandFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used only by the JobBase branch, so it filters jobs of exactly that entity type as far as
    /// the dispatch is concerned.
    /// </summary>
    private static JobFilterSet GetJobFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new JobFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }

    /// <summary>
    /// Used only by the ReportSettings branch of GetByFolderOidsAsync. ReportSettings also has a
    /// save branch and a dictionary entry.
    /// </summary>
    private static ReportSettingsFilterSet GetReportSettingsFilterSet(IList<Guid> folderOids)
    {
        var filterSet = new ReportSettingsFilterSet();
        filterSet.AddFolderPks(folderOids);
        return filterSet;
    }
}
