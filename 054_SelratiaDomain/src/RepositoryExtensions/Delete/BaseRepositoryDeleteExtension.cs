/*
 * Routes bulk deletion of domain entities to the repository that owns their concrete type, and
 * deletes the custom properties attached to entities. DeleteAsync checks its input and switches on
 * the folder type. It then hands the collection to a private helper, which resolves its
 * repositories from the service locator, casts or reloads the entities and calls that repository's
 * own delete method. DeleteRequiresUserApprovalAsync is meant to run before DeleteAsync and
 * returns a non-empty confirmation text only for color quality report templates that are still in
 * use. The custom property path runs up to four filtered deletes in sequence and, after the first
 * failure, skips the remaining ones and returns false.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Selratia.Framework.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.RepositoryExtensions.Delete;

/// <summary>
/// Repository delete extensions.
/// These extension methods resolve the required repositories and delegate
/// to the corresponding delete methods of the entity type given by the folder type.
/// </summary>
public static class BaseRepositoryDeleteExtension
{
    #region Public Methods and Operators

    /// <summary>
    /// Deletes the custom properties of the given entity, including the ones found via navigation
    /// and, for color qualities, the color quality properties.
    /// </summary>
    public static async Task<bool> DeleteCustomPropertiesAsync(this IBaseRepository baseRepository, IPropertyRepository propertyRepository, ModelBase modelBase, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        // Wraps the single entity in a one-element array so it takes the same multi-pass delete as
        // a collection.
        return await DeleteCustomPropertiesAsync(propertyRepository, new[] { modelBase }, cancellationToken, progress).ConfigureAwait(false);
    }

    /// <summary>
    /// Deletes the custom properties of the given entities, including the ones found via navigation
    /// and, for color qualities, the color quality properties.
    /// </summary>
    public static async Task<bool> DeleteCustomPropertiesAsync<T>(this IBaseRepository baseRepository, IPropertyRepository propertyRepository, IReadOnlyCollection<T> modelBases, CancellationToken cancellationToken, IProgress<ProgressInformation> progress) where T : ModelBase
    {
        // Converts the typed collection to a list of ModelBase, so the private overload can take
        // any ModelBase subtype and still test each item for ColorQuality.
        return await DeleteCustomPropertiesAsync(propertyRepository, modelBases.IgnoringCast<T, ModelBase>().ToList(), cancellationToken, progress).ConfigureAwait(false);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Important, handles only custom properties of given modelbases - not modelbases (standard, master, recipe...), except color quality.
    /// </summary>
    private static async Task<bool> DeleteCustomPropertiesAsync(IPropertyRepository propertyRepository, IReadOnlyCollection<ModelBase> modelBases, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        // The logger is created outside the try so the catch block can use it to record a
        // concurrency failure.
        IColibriLogger logger = ServiceLocator.ObjectFactory.CreateLogger(typeof(BaseRepositoryDeleteExtension));
        try
        {
            // The first filter set is keyed by the entities' own oids, and it is reused for the
            // navigation pass below so that pass targets the same records.
            PropertyFilterSet propertyFilterSet = new();
            //delete standard connected properties
            propertyFilterSet.AddRecordOids(modelBases.Select(i => i.Oid));
            // First pass: properties attached directly to the records. If the filter holds no
            // record oids, the helper returns true without querying.
            bool success = await DeleteCustomPropertiesByFilterSetAsync(modelBases,
                                                cancellationToken, progress, propertyFilterSet, propertyRepository, logger);
            //delete master standard connected properties
            propertyFilterSet.ForNavigation = true;
            // Each later pass runs only while every earlier one succeeded, so a failed delete
            // leaves the remaining passes untouched and false is returned.
            if (success)
            {
                success = await DeleteCustomPropertiesByFilterSetAsync(modelBases,
                                                    cancellationToken, progress, propertyFilterSet, propertyRepository, logger);
            }

            //delete color quality properties
            bool hasColorQualities = false;
            // A fresh filter set starts without the record oids and the ForNavigation flag set
            // above, so the color quality passes are filtered by color quality oids alone.
            propertyFilterSet = new PropertyFilterSet();
            // Only ColorQuality instances contribute oids; for example, with two standards and one
            // color quality, one oid is added and hasColorQualities becomes true.
            foreach (ModelBase modelBase in modelBases)
            {
                if (modelBase is ColorQuality c)
                {
                    propertyFilterSet.AddColorQualityOid(c.Oid);
                    hasColorQualities = true;
                }
            }
            // Without any color quality both extra passes are skipped, so success stays the result
            // of the two record passes.
            if (hasColorQualities)
            {
                if (success)
                {
                    success = await DeleteCustomPropertiesByFilterSetAsync(modelBases,
                                                        cancellationToken, progress, propertyFilterSet, propertyRepository, logger);
                }

                //delete master color quality properties
                propertyFilterSet.ForNavigation = true;
                // Second color quality pass, with ForNavigation set on the same color quality
                // oids, mirroring the record passes above.
                if (success)
                {
                    success = await DeleteCustomPropertiesByFilterSetAsync(modelBases,
                                                        cancellationToken, progress, propertyFilterSet, propertyRepository, logger);
                }
            }
            return success;
        }
        catch (ColibriDbUpdateConcurrencyException ex)
        {
            // Only this concurrency exception is turned into a false result; any other exception
            // thrown by the property repository propagates to the caller.
            logger.Error("Error during delete of custom properties.", ex);
            return false;
        }
    }

    /// <summary>
    /// Uses the given filter set to get the custom properties and deletes them, reports progress.
    /// </summary>
    /// <returns>True when nothing to do, or the delete operation was successful.</returns>
    private static async Task<bool> DeleteCustomPropertiesByFilterSetAsync(IReadOnlyCollection<ModelBase> modelBases, CancellationToken cancellationToken, 
                                                            IProgress<ProgressInformation> progress, PropertyFilterSet propertyFilterSet,
                                                            IPropertyRepository propertyRepository, IColibriLogger logger)
    {
        // Defaults to true so that an empty filter, or a query that finds no properties, counts as
        // success.
        var success = true;
        // These property patterns are false for a null list as well as an empty one, so either way
        // no query is made; a filter carrying only ColorQualityOids still qualifies.
        if (propertyFilterSet.RecordOids is { Count: > 0 } || propertyFilterSet.ColorQualityOids is { Count: > 0})
        {
            var customProperties = await propertyRepository.GetByFilterAsync(propertyFilterSet, cancellationToken).ConfigureAwait(false);
            if (customProperties.Count > 0)
            {
                // Progress is reported only when there is something to delete, and the
                // null-conditional call lets callers pass no progress sink.
                progress?.Report(new ProgressInformation(LiteralsResx.Deleting));
                success = await propertyRepository.DeleteAsync(customProperties, cancellationToken).ConfigureAwait(false);
                if (!success)
                {
                    // The warning gives both counts, for example 12 properties of 3 entities; the
                    // caller then skips its remaining passes because false is returned.
                    logger.WarnFormat("Could not delete the {0} custom properties of {1} entities.", customProperties.Count, modelBases.Count);
                }
            }
        }
        return success;
    }

    /// <summary>
    /// When it returns a non-empty string, deleting would require some user confirmation. 
    /// </summary>
    public static async Task<string> DeleteRequiresUserApprovalAsync(this IBaseRepository baseRepository, IReadOnlyCollection<ModelBase> entities, FolderType folderType, CancellationToken cancellationToken)
    {
        // A HashSet drops duplicate oids, so two instances of the same entity count once.
        var entityOids = new HashSet<Guid>(entities.Select(c => c.Oid));
        return await DeleteRequiresUserApprovalAsync(baseRepository, entityOids, folderType, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// When it returns a non-empty string, deleting would require some user confirmation. 
    /// </summary>
    public static async Task<string> DeleteRequiresUserApprovalAsync(this IBaseRepository baseRepository, HashSet<Guid> entityOids, FolderType folderType, CancellationToken cancellationToken)
    {
        // Null or empty input needs no confirmation and returns an empty string instead of
        // throwing.
        if (entityOids is null || entityOids.Count == 0)
        {
            return string.Empty;
        }

        // Only color quality report templates can need approval; every other folder type returns
        // an empty string.
        if (folderType.Enum == FolderType.FolderTypeEnum.ColorQualityReportTemplateId)
        {
            return await GetColorQualityReportTemplateDeleteQuestionAsync(entityOids, cancellationToken).ConfigureAwait(false);
        }
        return string.Empty;
    }

    /// <summary>
    /// No matter if called by the generic extension for folders or a general extension, every extension method should
    /// end up in the generic method - to aviod inconsistent behaviour.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="InvalidOperationException"></exception>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static async Task<bool> DeleteAsync(this IBaseRepository baseRepository, IReadOnlyCollection<ModelBase> entities, FolderType folderType,
                                CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        // The logger and the result and brand repositories are resolved before the argument check;
        // the two repositories are passed on only in the substrate branch.
        var factory = ServiceLocator.ObjectFactory;
        var logger = factory.CreateLogger(typeof(BaseRepositoryDeleteExtension));
        var resultRepository = factory.Create<IResultRepository>();
        var brandRepository = factory.Create<IBrandRepository>();

        // A null collection is an error, while an empty collection is a successful no-op that
        // still returns true.
        if (entities == null)
        {
            throw new ArgumentNullException(nameof(entities));
        }
        if (entities.Count == 0)
        {
            logger.Debug("Nothing to be deleted.");
            return true;
        }
        // Several folder types share one helper; for example, catalog, standard, calibration and
        // standard template all delete standards. Most helpers cast the collection to the entity
        // type for the folder type, so callers must pass matching entities. The standard and
        // result helpers reload records by oid instead.
        switch (folderType.Enum)
        {
            case FolderType.FolderTypeEnum.CatalogId:
            case FolderType.FolderTypeEnum.StandardId:
            case FolderType.FolderTypeEnum.CalibrationId:
            case FolderType.FolderTypeEnum.StandardTemplateId:
                return await DeleteStandardsAsync(entities, cancellationToken, progress).ConfigureAwait(false);

            case FolderType.FolderTypeEnum.BackingId:
            case FolderType.FolderTypeEnum.CalibrationBackingId:
                return await DeleteSubstratesAsync(resultRepository, brandRepository, entities, cancellationToken, progress).ConfigureAwait(false);

            case FolderType.FolderTypeEnum.BrandId:
                return await DeleteBrandsAsync(entities, cancellationToken, progress).ConfigureAwait(false);

            // QcJob and QcTemplate values are rejected here; jobs and job templates are deleted
            // through the QcTemplateFolder and QcJobFolder values below.
            case FolderType.FolderTypeEnum.QcJobId:
            case FolderType.FolderTypeEnum.QcTemplateId:
                throw new InvalidOperationException("This FolderType indicates QcJob or QcTemplate, not folders!");

            case FolderType.FolderTypeEnum.CanId:
                return await DeleteCansAsync(entities, cancellationToken, progress).ConfigureAwait(false);

            case FolderType.FolderTypeEnum.ProductionDataId:
                return await DeleteProductionDatasAsync(entities, cancellationToken, progress).ConfigureAwait(false);

            case FolderType.FolderTypeEnum.QcTemplateFolderId:
            case FolderType.FolderTypeEnum.QcJobFolderId:
                return await DeleteJobBasesAsync(entities, cancellationToken, progress).ConfigureAwait(false);

            case FolderType.FolderTypeEnum.ColorantSetId:
                return await DeleteColorantSetsAsync(entities, cancellationToken, progress).ConfigureAwait(false);

            case FolderType.FolderTypeEnum.DesignId:
                throw new InvalidOperationException("Unsupported folder type design!");

            case FolderType.FolderTypeEnum.ReportTemplateId:
                return await DeleteReportTemplatesAsync(entities, cancellationToken, progress).ConfigureAwait(false);

            case FolderType.FolderTypeEnum.ProductTemplateId:
                return await DeleteProductTemplatesAsync(entities, cancellationToken, progress).ConfigureAwait(false);

            case FolderType.FolderTypeEnum.ColorQualityId:
            case FolderType.FolderTypeEnum.ColorQualityTemplateId:
                return await DeleteColorQualitiesAsync(entities, cancellationToken, progress).ConfigureAwait(false);

            case FolderType.FolderTypeEnum.ColorChartId:
                throw new InvalidOperationException("ColorChart folder type is no longer supported.");

            case FolderType.FolderTypeEnum.ResultId:
            case FolderType.FolderTypeEnum.TemplateId:
                return await DeleteResultsAsync(entities, cancellationToken, progress).ConfigureAwait(false);

            case FolderType.FolderTypeEnum.ColorQualityReportTemplateId:
                return await DeleteColorQualityReportTemplatesAsync(entities, cancellationToken, progress).ConfigureAwait(false); 

            // The nested switch separates values known to have no delete, Unknown and
            // SpectroMeter, which raise InvalidOperationException, from any value not listed at
            // all, which raises ArgumentOutOfRangeException naming folderType.
            default:  //simply avoid missing enums here in the switch implementation
                switch (folderType.Enum)
                {
                    case FolderType.FolderTypeEnum.UnknownId:
                    case FolderType.FolderTypeEnum.SpectroMeterId:
                        throw new InvalidOperationException("No delete for FolderType " + folderType.Enum);
                    default:
                        throw new ArgumentOutOfRangeException(nameof(folderType));
                }
        }
    }

    /// <summary>
    /// The ReportTemplateId case maps to ReportSettings entities, which the report settings
    /// repository deletes with progress and cancellation passed through.
    /// </summary>
    private static async Task<bool> DeleteReportTemplatesAsync(IReadOnlyCollection<ModelBase> entities,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var repository = ServiceLocator.ObjectFactory.Create<IReportSettingsRepository>();
        var settingss = entities.StrongCast<ModelBase, ReportSettings>();
        return await repository.DeleteAsync(settingss, cancellationToken, progress).ConfigureAwait(false);
    }

    /// <summary>
    /// Counts color qualities whose report template oid is among the given oids. For a count of 3
    /// the in-use literal is formatted with 3; for 0 the empty string stays, meaning no
    /// confirmation is needed.
    /// </summary>
    private static async Task<string> GetColorQualityReportTemplateDeleteQuestionAsync(HashSet<Guid> entityOids, CancellationToken cancellationToken)
    {
        var message = string.Empty;
        var colorQualityRepository = ServiceLocator.ObjectFactory.Create<IColorQualityRepository>();
        var filterSet = new ColorQualityFilterSet();
        filterSet.AddColorQualityReportTemplateOids(entityOids);
        int count = await colorQualityRepository.CountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        if (count > 0)
        {
            message = string.Format(LiteralsResx.ColorQualityReportTemplateInUse, count);
        }
        return message;
    }

    /// <summary>
    /// The template repository's delete takes the color quality and folder repositories as well as
    /// the templates, so both are resolved here alongside it.
    /// </summary>
    private static async Task<bool> DeleteColorQualityReportTemplatesAsync(IReadOnlyCollection<ModelBase> entities,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var factory = ServiceLocator.ObjectFactory;
        var templateRepository = factory.Create<IColorQualityReportTemplateRepository>();
        var colorQualityRepository = factory.Create<IColorQualityRepository>();
        var folderRepository = factory.Create<IFolderRepository>();
        var templates = entities.StrongCast<ModelBase, ColorQualityReportTemplate>();
        return await templateRepository.DeleteAsync(colorQualityRepository, folderRepository, templates, cancellationToken, progress).ConfigureAwait(false);
    }

    private static async Task<bool> DeleteResultsAsync(IReadOnlyCollection<ModelBase> entities,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var recipeRepository = ServiceLocator.ObjectFactory.Create<IRecipeRepository>();
        // This logger comes from Create<IColibriLogger>, while the other methods use CreateLogger
        // with this class as the type.
        var logger = ServiceLocator.ObjectFactory.Create<IColibriLogger>();
        var sampleRepository = ServiceLocator.ObjectFactory.Create<ISampleRepository>();
        var standardRepository = ServiceLocator.ObjectFactory.Create<IStandardRepository>();
        var masterStandardRepository = ServiceLocator.ObjectFactory.Create<IMasterStandardRepository>();
        var parallelOptionsProvider = ServiceLocator.ObjectFactory.Create<IParallelOptionsProvider>();
        var resultRepository = ServiceLocator.ObjectFactory.Create<IResultRepository>();
        var brandRepository = ServiceLocator.ObjectFactory.Create<IBrandRepository>();
        var propertyRepository = ServiceLocator.ObjectFactory.Create<IPropertyRepository>();

        // Oids are deduplicated and the recipes are loaded from the repository, so the delete
        // receives the loaded records rather than the instances passed in.
        var oids = new HashSet<Guid>(entities.Select(i => i.Oid));
        var recipes = await recipeRepository.GetByOidsAsync(oids, false, cancellationToken).ConfigureAwait(false);

        // Every collaborator is passed explicitly to the recipe repository's delete, while
        // progress and cancellation pass through unchanged.
        return await recipeRepository.DeleteAsync(recipes, logger,
                            sampleRepository, standardRepository, masterStandardRepository,
                            parallelOptionsProvider, resultRepository, brandRepository, propertyRepository,
                            cancellationToken, progress).ConfigureAwait(false);
    }

    /// <summary>
    /// Colorant sets need no other repository, so the cast collection goes straight to the colorant
    /// set repository.
    /// </summary>
    private static async Task<bool> DeleteColorantSetsAsync(IReadOnlyCollection<ModelBase> modelBases, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var repository = ServiceLocator.ObjectFactory.Create<IColorantSetRepository>();
        var sets = modelBases.StrongCast<ModelBase, ColorantSet>();
        return await repository.DeleteAsync(sets, cancellationToken, progress).ConfigureAwait(false);
    }

    /// <summary>
    /// Product template deletion is handed a logger created for this class, the parallel options
    /// provider and the property repository.
    /// </summary>
    private static async Task<bool> DeleteProductTemplatesAsync(IReadOnlyCollection<ModelBase> entities,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var factory = ServiceLocator.ObjectFactory;
        var repository = factory.Create<IProductTemplateRepository>();
        var logger = factory.CreateLogger(typeof(BaseRepositoryDeleteExtension));
        var parallelOptionsProvider = factory.Create<IParallelOptionsProvider>();
        var propertyRepository = factory.Create<IPropertyRepository>();
        var templates = entities.StrongCast<ModelBase, ProductTemplate>();
        return await repository.DeleteAsync(templates, cancellationToken, progress, logger, parallelOptionsProvider, propertyRepository).ConfigureAwait(false);
    }

    /// <summary>
    /// Serves both the color quality and color quality template folder types with one cast to
    /// ColorQuality.
    /// </summary>
    private static async Task<bool> DeleteColorQualitiesAsync(IReadOnlyCollection<ModelBase> entities,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var repository = ServiceLocator.ObjectFactory.Create<IColorQualityRepository>();
        var colorQualities = entities.StrongCast<ModelBase, ColorQuality>();
        return await repository.DeleteAsync(colorQualities, cancellationToken, progress).ConfigureAwait(false);
    }

    /// <summary>
    /// Different repositories have this method, but IJobRepository the most extended implementation
    /// because it does use IRecipeRepository.DeleteAsync.
    /// </summary>
    private static async Task<bool> DeleteJobBasesAsync(IReadOnlyCollection<ModelBase> entities,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var selratiaObjectFactory = ServiceLocator.ObjectFactory;
        var log = selratiaObjectFactory.CreateLogger(typeof(BaseRepositoryDeleteExtension));
        var jobRepository = selratiaObjectFactory.Create<IJobRepository>();
        var sampleRepository = selratiaObjectFactory.Create<ISampleRepository>();
        var standardRepository = selratiaObjectFactory.Create<IStandardRepository>();
        var masterStandardRepository = selratiaObjectFactory.Create<IMasterStandardRepository>();
        var recipeRepository = selratiaObjectFactory.Create<IRecipeRepository>();
        var reportSettingsRepository = selratiaObjectFactory.Create<IReportSettingsRepository>();
        var parallelOptionsProvider = selratiaObjectFactory.Create<IParallelOptionsProvider>();
        var resultRepository = selratiaObjectFactory.Create<IResultRepository>();
        var brandRepository = selratiaObjectFactory.Create<IBrandRepository>();
        var propertyRepository = selratiaObjectFactory.Create<IPropertyRepository>();

        // The QcTemplateFolder and QcJobFolder cases both land here, so templates and jobs alike
        // are cast to JobBase and handed to the job repository together with every dependency its
        // delete takes.
        var jobs = entities.StrongCast<ModelBase, JobBase>();
        return await jobRepository.DeleteAsync(jobs, log,
                            sampleRepository, standardRepository, masterStandardRepository,
                            recipeRepository, reportSettingsRepository, parallelOptionsProvider,
                            resultRepository, brandRepository, propertyRepository,
                            cancellationToken, progress).ConfigureAwait(false);
    }

    private static async Task<bool> DeleteProductionDatasAsync(IReadOnlyCollection<ModelBase> entities,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var repository = ServiceLocator.ObjectFactory.Create<IProductionDataRepository>();
        // Production data needs only its own repository, so the cast collection is deleted
        // directly.
        var productionDatas = entities.StrongCast<ModelBase, ProductionData>();
        return await repository.DeleteAsync(productionDatas, cancellationToken, progress).ConfigureAwait(false);
    }

    private static async Task<bool> DeleteCansAsync(IReadOnlyCollection<ModelBase> entities,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var repository = ServiceLocator.ObjectFactory.Create<ICanDataRepository>();
        var cans = entities.StrongCast<ModelBase, CanData>();
        // The result is kept in a local before returning, so the behaviour matches the other
        // single-repository helpers.
        var deleteSuccessful = await repository.DeleteAsync(cans, cancellationToken, progress).ConfigureAwait(false);
        return deleteSuccessful;
    }

    private static async Task<bool> DeleteBrandsAsync(IReadOnlyCollection<ModelBase> entities,
        CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var repository = ServiceLocator.ObjectFactory.Create<IBrandRepository>();
        var propertyRepository = ServiceLocator.ObjectFactory.Create<IPropertyRepository>();
        // Brand deletion takes the property repository as its first argument, ahead of the brands.
        var brands = entities.StrongCast<ModelBase, Brand>();
        return await repository.DeleteAsync(propertyRepository, brands, cancellationToken, progress).ConfigureAwait(false);
    }

    private static async Task<bool> DeleteSubstratesAsync(IResultRepository resultRepository, IBrandRepository brandRepository,
        IReadOnlyCollection<ModelBase> entities, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var repository = ServiceLocator.ObjectFactory.Create<ISubstrateRepository>();
        var sampleRepository = ServiceLocator.ObjectFactory.Create<ISampleRepository>();
        var propertyRepository = ServiceLocator.ObjectFactory.Create<IPropertyRepository>();
        // Backing and calibration backing folders both map to Substrate. The result and brand
        // repositories come from DeleteAsync, and the sample and property repositories are
        // resolved here.
        var substrates = entities.StrongCast<ModelBase, Substrate>();
        return await repository.DeleteAsync(resultRepository, brandRepository, sampleRepository, propertyRepository, substrates, cancellationToken, progress).ConfigureAwait(false);
    }

    /// <summary>
    /// Loads the standards of the given entities by their oids and deletes them.
    /// </summary>
    private static async Task<bool> DeleteStandardsAsync(IReadOnlyCollection<ModelBase> entities, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        var standardRepository = ServiceLocator.ObjectFactory.Create<IStandardRepository>();
        var sampleRepository = ServiceLocator.ObjectFactory.Create<ISampleRepository>();
        var masterStandardRepository = ServiceLocator.ObjectFactory.Create<IMasterStandardRepository>();
        var parallelOptionsProvider = ServiceLocator.ObjectFactory.Create<IParallelOptionsProvider>();
        var resultRepository = ServiceLocator.ObjectFactory.Create<IResultRepository>();
        var brandRepository = ServiceLocator.ObjectFactory.Create<IBrandRepository>();
        var propertyRepository = ServiceLocator.ObjectFactory.Create<IPropertyRepository>();

        // Oids are passed as a list and are not deduplicated as in DeleteResultsAsync; the delete
        // receives the standards the repository returns, not the instances passed in.
        var standards = await standardRepository.GetByOidsAsync(entities.Select(i => i.Oid).ToList(), false, cancellationToken).ConfigureAwait(false);
        // The standard delete is given the sample, master standard, result, brand and property
        // repositories plus parallel options. This is the same set DeleteResultsAsync passes for
        // recipes, apart from the standard repository itself.
        return await standardRepository.DeleteAsync(
                    sampleRepository, masterStandardRepository,
                    parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, standards, cancellationToken, progress).ConfigureAwait(false);
    }
    #endregion
}
