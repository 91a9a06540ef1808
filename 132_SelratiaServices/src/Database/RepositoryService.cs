/*
 * Routes reads, saves and renames to the right per-entity repository, chosen by a runtime Type
 * rather than a compile-time generic argument. Reads go through filter sets: ModelBaseFilterSetMap
 * picks the filter set type for an entity type, reflection builds that filter set, and a cached
 * delegate calls the repository's typed GetByFilterAsync. Library DTO types are first redirected
 * to their entity types. Saves go to the repository interface collator, keyed by the runtime type
 * of the first item. Renaming rejects a name already used in the target folder, and batch
 * placement gives clashing items a " - Copy (n)" name.
 */
using System.Collections;
using System.Collections.Concurrent;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.QualityControl;
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.DbModelFragments.Standards;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Database
{
    /// <summary>
    /// Holds one injected repository per supported entity type plus a delegate cache that all
    /// reflective reads share. Apart from that cache, every field is set once in the constructor
    /// and never reassigned.
    /// </summary>
    public class RepositoryService : IRepositoryService
    {
        /// <summary>
        /// Used only in SetUniqueNameForElementsAsync, where it supplies the claims principal
        /// provider and the user state for loading folders.
        /// </summary>
        private readonly IObjectFactory objectFactory;
        private readonly IColibriLoggerSingleton log;
        private readonly IBrandRepository brandRepository;
        private readonly ICanDataRepository canDataRepository;
        private readonly IColibriCollectionRepository colibriCollectionRepository;
        private readonly IFolderRepository folderRepository;
        private readonly IProductTemplateRepository productTemplateRepository;
        private readonly IColibriUserGroupRepository colibriUserGroupRepository;
        private readonly IColorantSetRepository colorantSetRepository;
        private readonly IColorQualityRepository colorQualityRepository;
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
        /// <summary>
        /// Receives every non-generic save (SaveAsync with a Type), so saves by runtime type do not
        /// go through GetRepository.
        /// </summary>
        private readonly IRepositoryInterfaceCollator repositoryInterfaceCollator;
        /// <summary>
        /// Passed to UpdateModificationDate when TryRenameAsync stamps a renamed entity.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        private readonly IReportSettingsRelationRepository reportSettingsRelationRepository;
        private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;

        /// <summary>
        /// Caches open-instance delegates for each repository's GetByFilterAsync, keyed by entity
        /// type and filter set type, so the reflection lookup and Delegate.CreateDelegate run once
        /// per pair. Being concurrent, it can be read and added to from parallel calls without a
        /// lock.
        /// </summary>
        private readonly ConcurrentDictionary<DelegateKey, Delegate> delegateDictionary = new();

        /// <summary>
        /// Only stores the injected dependencies; it does no work and checks nothing for null.
        /// </summary>
        public RepositoryService(
            IObjectFactory objectFactory,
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
            IReportSettingsRelationRepository reportSettingsRelationRepository,
            IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
            IRepositoryInterfaceCollator repositoryInterfaceCollator,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider
        )
        {
            this.objectFactory = objectFactory;
            this.log = log;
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
            this.reportSettingsRelationRepository = reportSettingsRelationRepository;
            this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
            this.repositoryInterfaceCollator = repositoryInterfaceCollator;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        /// <summary>
        /// Maps an exact entity or DTO type to the FilterSet subclass its repository filters by.
        /// Lookup is by exact type, not by inheritance, so a subtype must have its own entry or
        /// GetFilterSetType throws. For GetSingleAsync and GetByOidsAsync the mapped type needs
        /// public constructors taking a Guid or an IEnumerable&lt;Guid&gt;. Several entity types
        /// share SampleFilterSet or ResultFilterSet. Library DTOs map to the same filter set as the
        /// entity they are redirected to, for example LibraryRecipeDto and Recipe both map to
        /// ResultFilterSet.
        /// </summary>
        private static readonly Dictionary<Type, Type> ModelBaseFilterSetMap = new()
        {
            {typeof(AbstractSample), typeof(SampleFilterSet)},
            {typeof(Sample), typeof(SampleFilterSet)},
            {typeof(Standard), typeof(SampleFilterSet)},
            {typeof(Substrate), typeof(SampleFilterSet)},
            {typeof(MasterStandard), typeof(SampleFilterSet)},
            {typeof(Breakdown), typeof(SampleFilterSet)},
            {typeof(Whitebase), typeof(SampleFilterSet)},
            {typeof(DependentStandard), typeof(SampleFilterSet)},
            {typeof(ColorQuality), typeof(ColorQualityFilterSet)},
            {typeof(Result), typeof(ResultFilterSet)},
            {typeof(Recipe), typeof(ResultFilterSet)},
            {typeof(LibraryRecipeDto), typeof(ResultFilterSet)},
            {typeof(LibraryStandardDto), typeof(SampleFilterSet)},
            {typeof(LibraryColorQualityDto), typeof(ColorQualityFilterSet)},
            {typeof(LibraryQcJobDto), typeof(JobFilterSet)},
            {typeof(ProductTemplate), typeof(ProductTemplateFilterSet)},
            {typeof(ProductionData), typeof(ProductionDataFilterSet)},
            {typeof(ColorantSet), typeof(ColorantSetFilterSet)},
            {typeof(CanData), typeof(CanDataFilterSet)},
            {typeof(ReportSettings), typeof(ReportSettingsFilterSet)},
            {typeof(ReportSettingsRelation), typeof(ReportSettingsRelationFilterSet)},
            {typeof(AniloxRoller), typeof(FilterSet)},
            {typeof(AbsorbencyDefinition), typeof(AbsorbencyDefinitionFilterSet)},
            {typeof(Selratia.Domain.DbEntities.ColibriTasks.ColibriTask), typeof(ColibriTaskFilterSet)},
            {typeof(ColibriTaskEvent), typeof(ColibriTaskEventFilterSet)},
            {typeof(JobBase), typeof(JobFilterSet)},
            {typeof(Brand), typeof(BrandFilterSet)},
            {typeof(PatchesChart), typeof(PatchesChartFilterSet)},
            {typeof(ColorQualityReportTemplate), typeof(ColorQualityReportTemplateFilterSet)},
            {typeof(Folder), typeof(FolderFilterSet)}
        };

        /// <summary>
        /// Picks a repository by exact Type equality, checked in order; unlike
        /// GetFolderPkFilterSetByElementType, a subclass of a listed type does not match. A type
        /// with no branch reaches the throw at the end, so the method never returns null.
        /// </summary>
        public IBaseRepository GetRepository(Type type)
        {
            if (type == typeof(Brand))
            {
                return brandRepository;
            }
            if (type == typeof(CanData))
            {
                return canDataRepository;
            }
            if (type == typeof(ColibriCollection))
            {
                return colibriCollectionRepository;
            }
            if (type == typeof(ColibriUserGroup))
            {
                return colibriUserGroupRepository;
            }
            if (type == typeof(ColorantSet))
            {
                return colorantSetRepository;
            }
            // The library DTO types are served by the repository of the entity they stand for. The
            // same pattern applies to LibraryQcJobDto, LibraryStandardDto and LibraryRecipeDto
            // below.
            if (type == typeof(ColorQuality) || type == typeof(LibraryColorQualityDto))
            {
                return colorQualityRepository;
            }
            if (type == typeof(ColorQualityReportTemplate))
            {
                return colorQualityReportTemplateRepository;
            }
            if (type == typeof(DependentStandard))
            {
                return dependentStandardRepository;
            }
            if (type == typeof(IngredientCombiList))
            {
                return ingredientCombiListRepository;
            }
            if (type == typeof(Ingredient_UserGroup_Price))
            {
                return ingredientUserGroupPriceRepository;
            }
            if (type == typeof(JobBase) || type == typeof(LibraryQcJobDto))
            {
                return jobRepository;
            }
            if (type == typeof(LdapConfig))
            {
                return ldapConfigRepository;
            }
            if (type == typeof(MasterStandard))
            {
                return masterStandardRepository;
            }
            if (type == typeof(Folder))
            {
                return folderRepository;
            }
            if (type == typeof(PatchesChart))
            {
                return patchesChartRepository;
            }
            if (type == typeof(ProductionData))
            {
                return productionDataRepository;
            }
            if (type == typeof(ProductTemplate))
            {
                return productTemplateRepository;
            }
            if (type == typeof(Property))
            {
                return propertyRepository;
            }
            if (type == typeof(PropertyType))
            {
                return propertyTypeRepository;
            }
            if (type == typeof(RecipeCalcCompleted))
            {
                return recipeCalcCompletedRepository;
            }
            if (type == typeof(RecipeCalculationTask))
            {
                return recipeCalculationTaskRepository;
            }
            if (type == typeof(ReportSettings))
            {
                return reportSettingsRepository;
            }
            if (type == typeof(Result))
            {
                return resultRepository;
            }
            if (type == typeof(Role))
            {
                return roleRepository;
            }
            if (type == typeof(Sample))
            {
                return sampleRepository;
            }
            // Fully qualified so that the Settings entity is used rather than another type of that
            // name reachable through the usings.
            if (type == typeof(Selratia.Domain.DbEntities.Settings.Settings))
            {
                return settingsRepository;
            }
            if (type == typeof(SharedBlob))
            {
                return sharedBlobRepository;
            }
            if (type == typeof(Slot))
            {
                return slotRepository;
            }
            if (type == typeof(SpectrumCondition))
            {
                return spectrumConditionRepository;
            }
            if (type == typeof(Standard) || type == typeof(LibraryStandardDto))
            {
                return standardRepository;
            }
            if (type == typeof(Status))
            {
                return statusRepository;
            }
            if (type == typeof(Substrate))
            {
                return substrateRepository;
            }
            if (type == typeof(ColibriUser))
            {
                return userRepository;
            }
            if (type == typeof(Whitebase))
            {
                return whitebaseRepository;
            }
            if (type == typeof(Recipe) || type == typeof(LibraryRecipeDto))
            {
                return recipeRepository;
            }

            // Thrown for every type without a branch, including types that do have an entry in
            // ModelBaseFilterSetMap.
            throw new Exception($"Not implemented: '{type}'");
        }

        /// <summary>
        /// Returns null only when the repository found for T does not implement
        /// IRepository&lt;T&gt;. An unsupported T still throws from the non-generic overload.
        /// </summary>
        public IRepository<T>? GetRepository<T>()
            where T : class
        {
            var repository = GetRepository(typeof(T));

            // A safe cast: a mismatched repository yields null instead of an InvalidCastException.
            return repository as IRepository<T>;
        }

        /// <summary>
        /// Thin wrapper over ModelBaseFilterSetMap that turns a missing key into an exception
        /// naming the type.
        /// </summary>
        private static Type GetFilterSetType(Type modelBaseType)
        {
            if (!ModelBaseFilterSetMap.TryGetValue(modelBaseType, out var filterSetType))
            {
                throw new Exception(
                    $"Type '{modelBaseType} has no filter set registered."
                );
            }

            return filterSetType;
        }

        /// <summary>
        /// Loads one entity by Oid without a typed filter set: it constructs the mapped filter set
        /// through its Guid constructor, runs the general GetByFilterAsync and keeps the first hit.
        /// For example, entityType Standard builds new SampleFilterSet(oid) and queries the
        /// standard repository.
        /// </summary>
        public async Task<ModelBase?> GetSingleAsync(Type entityType, Guid oid,
            CancellationToken cancellationToken)
        {
            var filterSetType = GetFilterSetType(entityType);

            // GetConstructor finds only a public instance constructor whose single parameter is
            // exactly Guid. Without one, the call fails here before any query runs.
            var constructor = filterSetType.GetConstructor([typeof(Guid)])
                              ?? throw new Exception($"Could not create constructor with single Guid argument for type {entityType}.");
            // The as cast gives null if the constructed object is not a FilterSet, and a null
            // filter set is then passed on to the repository as is.
            var filterSet = constructor.Invoke([oid]) as FilterSet;

            var result =
                await GetByFilterAsync<ModelBase>(entityType, filterSet,
                    cancellationToken).ConfigureAwait(false);

            // Returns null when the query returns null or matches nothing.
            return result?.FirstOrDefault();
        }

        /// <summary>
        /// Runs the general filtered read but keeps only results implementing
        /// INameableWithParentFolderOid, which is the shape the rename and unique-name logic
        /// compares against.
        /// </summary>
        public async Task<IList<INameableWithParentFolderOid>?>
            GetByFilterAsyncAsNameable(Type entityType,
                FolderPkFilterSet filterSet, CancellationToken cancellationToken)
        {
            var result =
                await GetByFilterAsync<INameableWithParentFolderOid>(entityType,
                    filterSet,
                    cancellationToken).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Accepts detail entities and saves only those that are also ModelBase. Others are dropped
        /// without notice, and if none remain the ModelBase overload returns 0 without touching a
        /// repository.
        /// </summary>
        public Task<int> SaveAsync(IList<ICloneableDetailEntity> items,
            CancellationToken cancellationToken)
        {
            // ToList builds a new list, so the caller's list is not changed by the filtering.
            var convertedList = items.OfType<ModelBase>().ToList();

            return SaveAsync(convertedList, cancellationToken);
        }

        /// <summary>
        /// Same conversion as the overload above, for nameable folder elements.
        /// </summary>
        public Task<int> SaveAsync(IList<INameableWithParentFolderOid> items,
            CancellationToken cancellationToken)
        {
            var convertedList = items.OfType<ModelBase>().ToList();

            return SaveAsync(convertedList, cancellationToken);
        }

        /// <summary>
        /// Uses the compile-time TEntity as the entity type, so TEntity itself must be a key in
        /// ModelBaseFilterSetMap and a type GetRepository knows.
        /// </summary>
        public async Task<IList<TEntity>?> GetByFilterAsync<TEntity>(
            FilterSet filterSet, CancellationToken cancellationToken)
        {
            return await GetByFilterAsync<TEntity>(typeof(TEntity), filterSet,
                    cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Queries many entities by Oid by building the mapped filter set through its
        /// IEnumerable&lt;Guid&gt; constructor.
        /// </summary>
        public Task<IList<TEntity>?> GetByOidsAsync<TEntity>(Type entityType, IEnumerable<Guid> oids,
            CancellationToken cancellationToken)
        {
            var filterSetType = GetFilterSetType(entityType);
            // Because this method is not async, a missing map entry or constructor throws
            // synchronously to the caller, not through the returned task.
            var constructor = filterSetType.GetConstructor(new[] {typeof(IEnumerable<Guid>)})
                              ?? throw new Exception($"Could not create constructor with IEnumerable<Guid> argument for type {entityType}.");
            var filterSet = constructor.Invoke(new object[] {oids}) as FilterSet;

            // The task is handed back unawaited; any query failure surfaces when the caller awaits
            // it.
            var result = GetByFilterAsync<TEntity>(entityType, filterSet, cancellationToken);

            return result;
        }

        /// <summary>
        /// Core reflective read. It redirects library DTO types to their entity type, then resolves
        /// the filter set type and the repository. It calls the repository's
        /// GetByFilterAsync(filterSetType, CancellationToken) through a cached delegate, awaits the
        /// returned Task&lt;IList&lt;entity&gt;&gt;, reads its Result by reflection, and keeps only
        /// the items that are TEntity.
        /// </summary>
        public async Task<IList<TEntity>?> GetByFilterAsync<TEntity>(
            Type entityType, FilterSet? filterSet,
            CancellationToken cancellationToken)
        {
            // Done before the filter set and repository lookups, so a DTO request queries the
            // entity repository. For example, LibraryQcJobDto becomes JobBase, which uses
            // JobFilterSet and jobRepository.
            if (entityType == typeof(LibraryRecipeDto))
            {
                entityType = typeof(Recipe);
            }
            else if (entityType == typeof(LibraryStandardDto))
            {
                entityType = typeof(Standard);
            }
            else if (entityType == typeof(LibraryColorQualityDto))
            {
                entityType = typeof(ColorQuality);
            }
            else if (entityType == typeof(LibraryQcJobDto))
            {
                entityType = typeof(JobBase);
            }

            // Resolved from the redirected type. Any filterSet passed in is not checked against
            // it, and a filter set of another type fails only when the delegate is invoked.
            var filterSetType = GetFilterSetType(entityType);

            // Also throws for entity types that have a filter set mapping but no repository
            // branch.
            var repository = GetRepository(entityType);

            // The repository object is needed here only on the first call for a pair, to find the
            // method on its runtime type.
            var delegateValue =
                GetOrAddDelegateGetByFilter(entityType, repository,
                    filterSetType);

            // DynamicInvoke passes the repository as the delegate's first argument, which acts as
            // the instance the open-instance delegate is invoked on. Exceptions thrown by the
            // repository come out wrapped in TargetInvocationException.
            var task = delegateValue.DynamicInvoke(repository, filterSet,
                cancellationToken) as Task;

            // Awaiting the untyped Task lets a fault or cancellation from the query propagate
            // before Result is read.
            await task!.ConfigureAwait(false);

            // The element type of the task's result is known only at runtime, so the completed
            // Task<IList<X>> is read through reflection and treated as a non-generic IList.
            var resultList = task!.GetType()
                .GetProperty("Result")!
                .GetValue(task) as IList;

            // OfType skips items that are not TEntity instead of throwing. A DTO request therefore
            // gets only the entity rows that are also instances of the DTO type, and a null list
            // gives null.
            return resultList?.OfType<TEntity>().ToList();
        }

        /// <summary>
        /// Builds or reuses a delegate of type Func&lt;RepositoryType, FilterSetType,
        /// CancellationToken, Task&lt;IList&lt;EntityType&gt;&gt;&gt; bound to the repository's
        /// GetByFilterAsync. The delegate is left unbound to any instance, so one cached delegate
        /// serves every call for that pair.
        /// </summary>
        private Delegate GetOrAddDelegateGetByFilter(Type entityType, object repository, Type filterSetType)
        {
            // The key holds the entity type and the filter set type but not the repository type.
            // This holds only because GetRepository always returns the same repository for a given
            // entity type.
            var delegateKey = DelegateKey.Get(entityType, filterSetType);

            // TryGetValue then TryAdd is not atomic, so two threads may both build a delegate for
            // the same key. Only the first is stored, and the other is still used for its own
            // call.
            if (!delegateDictionary.TryGetValue(delegateKey, out var d))
            {
                var repositoryType = repository.GetType();

                // Looks for a public instance method with exactly these parameter types. An
                // overload taking a base FilterSet would not match a derived filter set type.
                var method = repositoryType.GetMethod("GetByFilterAsync",
                    new[] { filterSetType, typeof(CancellationToken) });

                if (method == null)
                {
                    throw new Exception("Could not find method");
                }

                // CreateDelegate requires the method's return type to match
                // Task<IList<entityType>> for the exact entity type. A repository declaring
                // another list element type makes this throw on the first read for that type.
                d = Delegate.CreateDelegate(typeof(Func<,,,>)
                        .MakeGenericType(repositoryType, filterSetType,
                            typeof(CancellationToken),
                            typeof(Task<>)
                                .MakeGenericType(
                                    typeof(IList<>).MakeGenericType(entityType))),
                    method);

                // The delegate is cached only after it was built without an exception, so a failed
                // lookup is retried on the next call.
                delegateDictionary.TryAdd(delegateKey, d);
            }

            return d;
        }

        /// <summary>
        /// Saves through the typed repository for T, not through the collator the non-generic
        /// overloads use.
        /// </summary>
        public async Task<int> SaveAsync<T>(IList<T> items,
            CancellationToken cancellationToken)
            where T : ModelBase
        {
            return await GetRepository<T>()!.SaveAsync(items, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Saves a mixed-type list with the runtime type of its first element, so all items are
        /// saved as that element's type. For example, if items[0] is a Standard, the whole list is
        /// passed on with typeof(Standard).
        /// </summary>
        public async Task<int> SaveAsync(IList<ModelBase>? items,
            CancellationToken cancellationToken)
        {
            if (items == null || items.Count < 1)
            {
                return 0;
            }

            // Fetches items[0] only after the empty check above, so an empty list never reaches
            // the index.
            return await SaveAsync(items[0].GetType(), items, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// A null or empty list returns 0 affected rows before reaching the collator. The return
        /// value is the collator's count, which TryRenameAsync logs as affected rows.
        /// </summary>
        public async Task<int> SaveAsync(Type entityType, IList<ModelBase>? items,
            CancellationToken cancellationToken)
        {
            if (items == null || items.Count < 1)
            {
                return 0;
            }

            return await repositoryInterfaceCollator
                .SaveAsync(entityType, items, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a filter set limited to the given folders. It returns null when the element type
        /// has no branch in the private overload.
        /// </summary>
        public FolderPkFilterSet? GetFolderPkFilterSetByElementType(Type elementType, Guid[] folderGuids)
        {
            return GetFolderPkFilterSetByElementType(elementType, folderGuids, null);
        }

	    /// <summary>
	    /// Chooses the filter set by assignability, checked in order, so a subclass of a listed
	    /// type matches its base's branch and the first matching branch wins. Folder and primary
	    /// key restrictions are added only when their arrays are non-empty. Null or empty arrays
	    /// leave the filter unrestricted in that respect.
	    /// </summary>
	    private FolderPkFilterSet? GetFolderPkFilterSetByElementType(Type elementType, Guid[]? folderGuids, Guid[]? primaryKeys)
	    {
		    FolderPkFilterSet? filterSet = null;

		    try
		    {
			    // Any AbstractSample subtype, such as Standard, Substrate or Whitebase, gets
			    // SampleFilterSet here, unlike the exact-type lookups elsewhere in the class.
			    if (typeof(AbstractSample).IsAssignableFrom(elementType)
			        || typeof(LibraryStandardDto).IsAssignableFrom(elementType))
			    {
				    filterSet = new SampleFilterSet();
			    }
			    else if (typeof(Brand).IsAssignableFrom(elementType))
			    {
				    filterSet = new BrandFilterSet();
			    }
			    else if (typeof(CanData).IsAssignableFrom(elementType))
			    {
				    filterSet = new CanDataFilterSet();
			    }
			    else if (typeof(ColorantSet).IsAssignableFrom(elementType))
			    {
				    // This is the only branch that sets a filter option, so that calibration
				    // samples are not excluded when listing colorant sets.
				    filterSet = new ColorantSetFilterSet()
				    {
					    ExcludeCalibrationSample = false,
				    };
			    }
			    else if (typeof(ColorQuality).IsAssignableFrom(elementType) ||
				         typeof(LibraryColorQualityDto).IsAssignableFrom(elementType))
			    {
				    filterSet = new ColorQualityFilterSet();
			    }
			    else if (typeof(JobBase).IsAssignableFrom(elementType)
				         || typeof(LibraryQcJobDto).IsAssignableFrom(elementType))
			    {
				    filterSet = new JobFilterSet();
			    }
			    else if (typeof(PatchesChart).IsAssignableFrom(elementType))
			    {
				    filterSet = new PatchesChartFilterSet();
			    }
			    else if (typeof(ProductTemplate).IsAssignableFrom(elementType))
			    {
				    filterSet = new ProductTemplateFilterSet();
			    }
			    else if (typeof(ReportSettings).IsAssignableFrom(elementType))
			    {
				    filterSet = new ReportSettingsFilterSet();
			    }
			    else if (typeof(Result).IsAssignableFrom(elementType)
				         || typeof(Recipe).IsAssignableFrom(elementType)
				         || typeof(LibraryRecipeDto).IsAssignableFrom(elementType))
			    {
				    filterSet = new ResultFilterSet();
			    }
			    else if (typeof(ProductionData).IsAssignableFrom(elementType))
			    {
				    filterSet = new ProductionDataFilterSet();
			    }
			    else if (typeof(ColorQualityReportTemplate).IsAssignableFrom(elementType))
			    {
				    filterSet = new ColorQualityReportTemplateFilterSet();
			    }
			    else if (typeof(Folder).IsAssignableFrom(elementType))
			    {
				    filterSet = new FolderFilterSet();
			    }

			    // Element types matching no branch, such as ColibriTask, give null rather than an
			    // exception. Callers must check for null.
			    if (filterSet == null)
			    {
				    return null;
			    }

			    // Limits results to elements whose folder is one of these Oids, as used by the
			    // per-folder name checks.
			    if (folderGuids != null && folderGuids.Length > 0)
			    {
				    filterSet.AddFolderPks(folderGuids);
			    }

			    // Used by GetFilterSetByElementType, which passes primary keys with no folders.
			    if (primaryKeys != null && primaryKeys.Length > 0)
			    {
				    filterSet.AddPrimaryKeys(primaryKeys);
			    }

			    return filterSet;
		    }
		    catch (Exception ex)
		    {
			    // The exception is logged and not rethrown.
			    log.Error(nameof(GetFolderPkFilterSetByElementType), ex);

			    // Returns whatever was built before the failure: null if construction failed, or a
			    // filter set that may be missing its folder or key restriction.
			    return filterSet;
		    }
	    }

        /// <summary>
        /// Builds a filter set restricted to these primary keys with no folder restriction, using
        /// the same type branches as the folder variant.
        /// </summary>
        public FolderPkFilterSet? GetFilterSetByElementType(Type elementType, Guid[] primaryKeys)
        {
            return GetFolderPkFilterSetByElementType(elementType, null, primaryKeys);
        }

        /// <summary>
        /// Returns (true, empty string) after a successful save, or (false, localized message) for
        /// an empty name or a duplicate in the same folder. Null or empty newName is rejected
        /// before anything is read. The duplicate check uses an exact, case-sensitive string
        /// comparison against every element of the entity's type in its folder, and the entity
        /// itself is included. So renaming to the current name also yields NAME_ALREADY_EXIST.
        /// </summary>
        public async Task<Tuple<bool, string>> TryRenameAsync(INameableWithParentFolderOid entity, string newName,
            CancellationToken cancellationToken)
        {
            // A null entity throws here rather than returning a failure tuple.
            ArgumentNullException.ThrowIfNull(entity, nameof(entity));

            if (string.IsNullOrEmpty(newName))
            {
                log.Error("Renaming entity to empty name is not allowed.");

                return Tuple.Create(false, LiteralsResx.NAME_MISSING);
            }

            // Kept only for the log messages, since entity.Name is overwritten later.
            var oldName = entity.Name;

            // Entities without a folder skip the duplicate check entirely and are renamed after
            // only a warning.
            if (!entity.FolderOid.HasValue)
            {
                log.WarnFormat(
                    "Entity '{0}' ({1}) is not inside of a folder! Cannot check if there are other entities with the same name.",
                    entity.Name, entity.Oid);
            }
            else
            {
                var folderOid = entity.FolderOid.Value;
                var entityType = entity.GetType();

                // Calls the public two-argument overload, so no primary key restriction is added
                // and the whole folder is listed.
                var filterSet = GetFolderPkFilterSetByElementType(entityType, new Guid[]{folderOid});

                // The three flags ask the repository to leave custom properties out of the load,
                // since only names are compared here.
                filterSet!.ForNavigation = true;
                filterSet.ExcludeCustomProperties = true;
                filterSet.ExcludePrivateCustomProperties = true;

                var allEntities = await GetByFilterAsyncAsNameable(entityType, filterSet, cancellationToken)
                    .ConfigureAwait(false);

                // Counts matches on newName. For example, a folder holding "Red" and "Blue"
                // rejects newName "Blue" and accepts "Green".
                var result = allEntities!.Count(i => i.Name == newName);

                // Nothing has been changed or saved when this returns, so a rejected rename leaves
                // the entity untouched.
                if (result > 0)
                {
                    log.DebugFormat(
                        @"Found {0} item(s) with the name '{1}' inside of the folder ({2}) of entity ({3}). Rename rejected.",
                        result, oldName, folderOid, entity.Oid);

                    return Tuple.Create(false, LiteralsResx.NAME_ALREADY_EXIST);
                }
            }

            // A library DTO is swapped for the entity loaded by Oid from its repository, so the
            // new name is set and saved on that loaded entity. The DTO object the caller holds
            // keeps its old name.
            if (entity.GetType() == typeof(LibraryRecipeDto))
            {
                var filterSetByOid = new ResultFilterSet(entity.Oid)
                {
                    ForNavigation = true,
                };

                var allEntities = await recipeRepository.GetByFilterAsync(filterSetByOid, cancellationToken)
                    .ConfigureAwait(false);

                // The result is matched on Oid again rather than taking the first row. A missing
                // row throws instead of returning a failure tuple.
                entity = allEntities.FirstOrDefault(i => i.Oid == entity.Oid)
                         ?? throw new Exception($"Could not load recipe '{entity.Oid}'.");
            }

            if (entity.GetType() == typeof(LibraryStandardDto))
            {
                var filterSetByOid = new SampleFilterSet(entity.Oid)
                {
                    ForNavigation = true,
                };

                var allEntities = await sampleRepository.GetByFilterAsync(filterSetByOid, cancellationToken)
                    .ConfigureAwait(false);

                entity = allEntities.FirstOrDefault(i => i.Oid == entity.Oid)
                         ?? throw new Exception($"Could not load sample '{entity.Oid}'.");
            }

            if (entity.GetType() == typeof(LibraryColorQualityDto))
            {
                var filterSetByOid = new ColorQualityFilterSet(entity.Oid)
                {
                    ForNavigation = true,
                };

                var allEntities = await colorQualityRepository.GetByFilterAsync(filterSetByOid, cancellationToken)
                    .ConfigureAwait(false);

                entity = allEntities.FirstOrDefault(i => i.Oid == entity.Oid)
                         ?? throw new Exception($"Could not load ColorQuality job '{entity.Oid}'.");
            }

            if (entity.GetType() == typeof(LibraryQcJobDto))
            {
                var filterSetByOid = new JobFilterSet(entity.Oid)
                {
                    ForNavigation = true,
                };

                var allEntities = await jobRepository.GetByFilterAsync(filterSetByOid, cancellationToken)
                    .ConfigureAwait(false);

                // The explicit cast is needed because jobRepository returns JobBase items. A null
                // from FirstOrDefault passes through the cast unchanged and then reaches the
                // throw.
                entity = (INameableWithParentFolderOid)allEntities.FirstOrDefault(i => i.Oid == entity.Oid)
                         ?? throw new Exception($"Could not load QC Job '{entity.Oid}'.");
            }

            // Set in memory before saving; if the save throws, the entity object keeps the new
            // name.
            entity.Name = newName;

            // Only entities implementing IModificationDate get their modification data updated.
            if(entity is IModificationDate mod)
            {
                mod.UpdateModificationDate(colibriClaimsPrincipalProvider);
            }

            // The single-item list is saved with the entity's runtime type through the collator.
            // Entities that are not ModelBase have already been renamed in memory when the throw
            // below is reached.
            if (entity is ModelBase modelBase)
            {
                var result = await SaveAsync(new List<ModelBase> { modelBase }, cancellationToken).ConfigureAwait(false);

                log.DebugFormat("Rename of entity '{0}' ({1}) to '{2}' affected {3} row(s).", oldName, entity.Oid,
                    newName, result);

                return Tuple.Create(true, string.Empty);
            }

            // Reached only for nameable entities that are not ModelBase, after the name was
            // already changed on the object.
            throw new Exception("entity is not of type ModelBase");
        }

        /// <summary>
        /// Renames each entity in place so that its name does not clash with what is already stored
        /// in the target folder. Nothing is saved here. The batch is assumed to share the type of
        /// its first element, which picks how the folder contents are loaded. A null or empty batch
        /// or an empty folder Oid returns with no changes.
        /// </summary>
        public async Task SetUniqueNameForElementsAsync(IList<INameableWithParentFolderOid> entities, Guid folderOid,
            CancellationToken cancellationToken)
        {
            if (entities == null || entities.Count < 1)
            {
                return;
            }

            // Only the first element's type is used for the whole batch.
            var elementType = entities[0].GetType();

            // Guid.Empty means no target folder. The entities keep their names and only a warning
            // is logged.
            if (Guid.Empty == folderOid)
            {
                log.Warn("SetUniqueNameForElement: No FolderOid!");

                return;
            }

            IList<INameableWithParentFolderOid>? entitiesInFolder;

            // Folder elements use the folder repository; every other type is listed through its
            // filter set, like the check in TryRenameAsync.
            if (elementType != typeof(Folder) && elementType != typeof(FolderWrapper))
            {
                var filterSet = GetFolderPkFilterSetByElementType(elementType, new Guid[] { folderOid });

                if (filterSet == null)
                {
                    log.Warn(
                        $"SetUniqueNameForElement: entities of type {elementType} can not get its FolderPkFilterSet");

                    return;
                }

                filterSet.ForNavigation = true;
                filterSet.ExcludeCustomProperties = true;
                filterSet.ExcludePrivateCustomProperties = true;

                entitiesInFolder = await GetByFilterAsyncAsNameable(elementType, filterSet, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                // Elements that do not expose a folder type fall back to FolderType.Unknown, whose
                // RootFolderOid decides the branch below.
                var folderType = entities[0] is IEntityWithFolderType wrapper
                                 ? wrapper.FolderTypeClass
                                 : FolderType.Unknown;

                // When the target is the root folder of that folder type, the current principal's
                // top-level folders are the siblings. Otherwise the direct children of folderOid
                // are loaded.
                var list = folderOid == folderType.RootFolderOid
                    ? await folderRepository.GetOnlyTopLevelFoldersAsync(objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal, folderType, cancellationToken)
                        .ConfigureAwait(false)
                    : new List<Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewFolder>(await folderRepository.GetDirectChildFolders(objectFactory.Create<IUserState>(),
                            folderOid, true, true, log, cancellationToken)
                        .ConfigureAwait(false));

                // A null folder list leaves entitiesInFolder null.
                entitiesInFolder = list?.IgnoringCast<IPreviewFolder, INameableWithParentFolderOid>();
            }

            // Each entity is compared with the list loaded from storage once, before this loop
            // began.
            foreach (var entity in entities)
            {
                SetUniqueNameForElement(entity, entitiesInFolder);
            }
        }

        /// <summary>
        /// Renames the entity in place when a folder item shares its name or its Oid. It tries " -
        /// Copy (n)" suffixes on its current name, and the only side effects are the changed Name
        /// and log entries.
        /// </summary>
        public void SetUniqueNameForElement(INameableWithParentFolderOid entity,
            IList<INameableWithParentFolderOid>? entitiesInFolder)
        {
            // Returns early only when every folder item differs in both name and Oid. An item with
            // the entity's own Oid therefore also leads to a new copy name, even under a different
            // name.
            if (entitiesInFolder.All(e => e.Name != entity.Name && e.Oid != entity.Oid))
            {
                return;
            }

            log.DebugFormat(
                "Detected an element with the same name '{0}' in folder ({1}). Renaming current element.",
                entity.Name,
                entity.FolderOid);

            // On success the entity already carries the first free " - Copy (n)" name.
            if (GetPossibleCopyNameByIndex(entity, entitiesInFolder))
            {
                return;
            }

            // Reached only after every index from 1 to int.MaxValue - 1 produced a name already in
            // the folder.
            log.Warn(
                $"Folder with Oid {entity.FolderOid} contains more than {int.MaxValue} entities of type {entity.GetType()}!");

            // Extends the base name so that the recursive call below starts the index search again
            // on a longer name.
            entity.Name += " - Copy (1)";

            // Recursion repeats the whole check with the extended name. It stops once a free copy
            // name is found or no item shares the name or Oid.
            SetUniqueNameForElement(entity, entitiesInFolder);
        }

        /// <summary>
        /// Only names are compared here, not Oids. The suffix is added to the entity's current
        /// name, so an entity already named "Red - Copy (1)" becomes "Red - Copy (1) - Copy (1)" if
        /// that is free.
        /// </summary>
        private static bool GetPossibleCopyNameByIndex(INameableWithParentFolderOid currentEntity,
            IList<INameableWithParentFolderOid> entitiesInFolder)
        {
            // Tries n = 1, 2, ... and takes the first candidate that clashes with no item's name.
            // For example, "Red" with "Red - Copy (1)"
            // already present becomes "Red - Copy (2)".
            for (var i = 1; i < int.MaxValue; i++)
            {
                // Built fresh from the unchanged current name on each pass; the name is assigned
                // only once a free candidate is found.
                var possibleNewName = $"{currentEntity.Name} - Copy ({i})";

                // Comparison is exact and case-sensitive, so "red - Copy (1)" does not block "Red
                // - Copy (1)".
                if (entitiesInFolder.All(e =>
                        e.Name != possibleNewName))
                {
                    currentEntity.Name = possibleNewName;
                    return true;
                }
            }

            // Means no index was free. The caller then appends a suffix and tries again.
            return false;
        }
    }
}
