/*
 * Converts classic QC jobs into color-quality records while mirroring a source folder tree under a
 * target folder, and builds the custom property rows used to map old property types to new ones.
 * The public conversion entry reports start and completion around a depth-first walk. Each folder
 * pair is converted first; then every real child folder of the source gets a same-named child
 * under the target, and the walk recurses into it. Within a folder, each job is converted, and its
 * results are moved into the destination folder and saved unless the run is a dry run. The two
 * model builders share GetClassification to turn each property group key into a category.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.C15;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ConversionTools.QcJobConversion.Models;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.ConversionTools.QcJobConversion.Services;

public class QcJobConversionUiService
{
    private readonly IJobRepository jobRepository;
    private readonly IColibriLoggerSingleton logger;
    private readonly IClassicQcJobToColorQualityConverter classicQcJobToColorQualityConverter;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly IColorQualityService colorQualityService;
    private readonly IFolderRepository folderRepository;
    private readonly IObjectFactory objectFactory;
    private readonly IFolderFactory folderFactory;

    public QcJobConversionUiService(
        IJobRepository jobRepository,
        IClassicQcJobToColorQualityConverter classicQcJobToColorQualityConverter,
        IColibriLoggerSingleton logger,
        IColorQualityRepository colorQualityRepository,
        IColorQualityService colorQualityService,
        IPropertyTypeService propertyTypeService,
        IFolderRepository folderRepository,
        IObjectFactory objectFactory,
        IFolderFactory folderFactory)
    {
        this.jobRepository = jobRepository;
        this.classicQcJobToColorQualityConverter = classicQcJobToColorQualityConverter;
        this.logger = logger;
        this.colorQualityRepository = colorQualityRepository;
        this.colorQualityService = colorQualityService;
        this.propertyTypeService = propertyTypeService;
        this.folderRepository = folderRepository;
        this.objectFactory = objectFactory;
        this.folderFactory = folderFactory;
    }

    /// <summary>
    /// Wraps the recursive walk with a started and a completed progress message; progress may be
    /// null, since every report here uses a null-conditional call. If the walk throws, including on
    /// cancellation, no completed message is sent.
    /// </summary>
    public async Task ConvertClassicQcJobsInFoldersRecursivelyAsync(
        Guid brandSourceFolderOid,
        Guid brandTargetFolderOid,
        ColorQuality template,
        bool dryRun,
        QcJobConversionSettings qcJobConversionSettings,
        IItemStatusLogViewModel logViewModel,
        IProgress<ProgressInformation> progress,
        CancellationToken ct)
    {
        progress?.Report(new ProgressInformation(LiteralsResx.Started));

        await ConvertClassicQcJobsInFolderAndChildFoldersRecursively(
            brandSourceFolderOid,
            brandTargetFolderOid,
            template,
            dryRun,
            qcJobConversionSettings,
            logViewModel,
            progress,
            ct).ConfigureAwait(false);

        progress?.Report(new ProgressInformation(LiteralsResx.COMPLETED));
    }

    private async Task ConvertClassicQcJobsInFolderAndChildFoldersRecursively(
        Guid sourceFolderOid,
        Guid targetFolderOid,
        ColorQuality template,
        bool dryRun,
        QcJobConversionSettings qcJobConversionSettings,
        IItemStatusLogViewModel logViewModel,
        IProgress<ProgressInformation> progress,
        CancellationToken ct)
    {
        // The current pair is converted before its children are read, so parent folders are
        // finished before their children.
        await ConvertSingleExistingFolderPairAsync(
            sourceFolderOid,
            targetFolderOid,
            template,
            dryRun,
            qcJobConversionSettings,
            logViewModel,
            progress,
            ct).ConfigureAwait(false);

        // Both folders must exist; the checks guard the child enumeration below.
        Folder sourceFolder = await folderRepository.GetSingleAsync(sourceFolderOid, ct).ConfigureAwait(false);
        Check.ArgumentNullCheck(sourceFolder, nameof(sourceFolder), nameof(ConvertClassicQcJobsInFolderAndChildFoldersRecursively));

        Folder targetFolder = await folderRepository.GetSingleAsync(targetFolderOid, ct).ConfigureAwait(false);
        Check.ArgumentNullCheck(targetFolder, nameof(targetFolder), nameof(ConvertClassicQcJobsInFolderAndChildFoldersRecursively));

        foreach (AbstractFolder sourceChildFolder in sourceFolder.RealChildFolders)
        {
            string childFolderName = sourceChildFolder.Name;

            progress?.Report(new ProgressInformation(LiteralsResx.Folder + ": '" + childFolderName + "'"));

            // Obtains the target child folder matching the source child's name, with groups taken
            // from the parent; dryRun is not consulted here, so this call also happens in dry
            // runs.
            Folder targetChildFolder = await folderRepository.TryCreateFolderPathAndGetLeafFolderAsync(
                objectFactory.Create<IUserState>(),
                targetFolder,
                childFolderName,
                new FolderCreationOption(FolderCreationGroupInheritanceEnum.TakeGroupsFromParent),
                logger,
                folderFactory,
                objectFactory.Create<IUserGroupFolderFactory>(),
                ct).ConfigureAwait(false);

            // Recurses with the child pair; the same template, settings, log view and token are
            // passed down to every level.
            await ConvertClassicQcJobsInFolderAndChildFoldersRecursively(
                sourceChildFolder.Oid,
                targetChildFolder.Oid,
                template,
                dryRun,
                qcJobConversionSettings,
                logViewModel,
                progress,
                ct).ConfigureAwait(false);
        }
    }

    private async Task ConvertSingleExistingFolderPairAsync(
        Guid qcJobFolderOid,
        Guid colorQualityDestinationFolderOid,
        ColorQuality template,
        bool dryRun,
        QcJobConversionSettings qcJobConversionSettings,
        IItemStatusLogViewModel logViewModel,
        IProgress<ProgressInformation> progress,
        CancellationToken ct)
    {
        IList<Domain.DbEntities.JobAggregate.JobBase> qcJobsForNavigation = await jobRepository.GetByFolderAsync(
            qcJobFolderOid,
            true,
            true,
            true,
            ct).ConfigureAwait(false);

        int total = qcJobsForNavigation.Count;
        // current counts only jobs whose results were saved; it is not raised for dry-run or
        // failed jobs. Example: 5 jobs with one failure end with current 4 of total 5.
        int current = 0;
        // Each folder resets the log view to its own job count, so CurrentItem and MaxNumItems
        // describe the current folder, not the whole tree.
        logViewModel.CurrentItem = 0;
        logViewModel.MaxNumItems = qcJobsForNavigation.Count;

        foreach (var qcJob in qcJobsForNavigation)
        {
            try
            {
                progress?.Report(new ProgressInformation($"'{qcJob.Name}'", ProgressInfoType.Ok, 0, current, total));
                logViewModel.CurrentItem = current;

                // The converter may return several color-quality records for one job; it receives
                // the template, the settings and the progress sink.
                List<ColorQuality> convertedQualities =
                    await classicQcJobToColorQualityConverter.ConvertAsync(
                        qcJob.Oid,
                        qcJobConversionSettings,
                        template,
                        progress,
                        ct).ConfigureAwait(false);

                // A dry run still performs the conversion, and its errors are still caught, but
                // nothing is saved; continue also skips the counter increment and the done report
                // below.
                if (dryRun)
                {
                    continue;
                }

                // Each result is assigned to the destination folder before the batch save.
                foreach (ColorQuality quality in convertedQualities)
                {
                    quality.FolderOid = colorQualityDestinationFolderOid;
                }

                await colorQualityRepository.SaveAsync(convertedQualities, ct).ConfigureAwait(false);
                current += 1;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The doubled braces in the interpolated string give literal {0} and {1}
                // placeholders, filled by the job name and the exception; the loop then goes on
                // with the next job.
                logger.ErrorFormat(
                    $"Error during migration of job '{{0}}'. Problem: '{{1}}'.",
                    qcJob.Name,
                    e);
                progress?.Report(new ProgressInformation(string.Format(LiteralsResx.ErrorForJob0, qcJob.Name)));
            }

            // Reports the running saved count against the folder total after each job that is not
            // skipped by the dry-run continue.
            progress?.Report(new ProgressInformation("", ProgressInfoType.Done, 0, current, total));
        }

        // Sets the log view to the full count once the folder's jobs are processed, whatever the
        // saved count.
        logViewModel.CurrentItem = qcJobsForNavigation.Count;
    }

    /// <summary>
    /// Maps a property group key to one of the three category instances: QcJob or ColorQualityJob
    /// to Job, ColorQualityTarget to Target, and SAMPLE_QCJOB or ColorQualitySample to Sample. Any
    /// other key throws ArgumentOutOfRangeException.
    /// </summary>
    private CustomPropertyMappingUiModelCategory GetClassification(CustomPropertyEntityTypeEnum customPropertiesType)
    {
        Check.ArgumentNullCheck(customPropertiesType, nameof(customPropertiesType), nameof(GetClassification));
        if (customPropertiesType == CustomPropertyEntityTypeEnum.QcJob || customPropertiesType == CustomPropertyEntityTypeEnum.ColorQualityJob)
        {
            return CustomPropertyMappingUiModelCategory.Job;
        }
        if (customPropertiesType == CustomPropertyEntityTypeEnum.QcJob || customPropertiesType == CustomPropertyEntityTypeEnum.ColorQualityTarget)
        {
            return CustomPropertyMappingUiModelCategory.Target;
        }
        if (customPropertiesType == CustomPropertyEntityTypeEnum.SAMPLE_QCJOB || customPropertiesType == CustomPropertyEntityTypeEnum.ColorQualitySample)
        {
            return CustomPropertyMappingUiModelCategory.Sample;
        }
        // A throw here aborts the calling model builder for the whole list.
        throw new ArgumentOutOfRangeException(nameof(customPropertiesType), "unknown type", customPropertiesType.ToString());
    }

    /// <summary>
    /// Builds one mapping row per classic property type. All custom properties are filtered to the
    /// JOB, STANDARD and SAMPLE groups, and each type in each group becomes a row whose new type is
    /// still unset. Row order follows the enumeration of the returned dictionary and its lists.
    /// </summary>
    public async Task<List<CustomPropertyMappingUiModel>> GetMappingModelsAsync(CancellationToken ct)
    {
        List<CustomPropertyMappingUiModel> mappingUiModels = new List<CustomPropertyMappingUiModel>();
        IReadOnlyCollection<Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel> allCustomProperties =
            await propertyTypeService.GetAllCustomPropertiesAsync(ct).ConfigureAwait(false);

        Dictionary<CustomPropertyEntityTypeEnum, List<Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel>>
            filteredCategories =
                colorQualityService.GetMatchingPropertyTypes(
                    allCustomProperties.ToList(),
                    [CustomPropertiesType.JOB,
                    CustomPropertiesType.STANDARD,
                    CustomPropertiesType.SAMPLE]);

        foreach (KeyValuePair<CustomPropertyEntityTypeEnum, List<Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel>> filteredList in filteredCategories)
        {
            CustomPropertyEntityTypeEnum customPropertyEntityTypeEnum = filteredList.Key;

            foreach (Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel properties in filteredList.Value)
            {
                // The category comes from the group key; a key that GetClassification does not
                // know ends the build with an exception.
                var uiModel = new CustomPropertyMappingUiModel(
                    GetClassification(customPropertyEntityTypeEnum),
                    properties,
                    null);
                mappingUiModels.Add(uiModel);
            }
        }

        return mappingUiModels;
    }

    /// <summary>
    /// Follows the same flow as GetMappingModelsAsync, but over the color-quality job, target and
    /// sample groups, producing selection rows rather than mapping rows.
    /// </summary>
    public async Task<List<CustomPropertySelectionUiModel>> GetSelectionModelsAsync(CancellationToken ct)
    {
        List<CustomPropertySelectionUiModel> mappingUiModels = new List<CustomPropertySelectionUiModel>();
        IReadOnlyCollection<Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel> allCustomProperties =
            await propertyTypeService.GetAllCustomPropertiesAsync(ct).ConfigureAwait(false);

        Dictionary<CustomPropertyEntityTypeEnum, List<Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel>>
            filteredCategories =
                colorQualityService.GetMatchingPropertyTypes(
                    allCustomProperties.ToList(),
                    [CustomPropertiesType.ColorQualityJob,
                    CustomPropertiesType.ColorQualityTarget,
                    CustomPropertiesType.ColorQualitySample]);

        foreach (KeyValuePair<CustomPropertyEntityTypeEnum, List<Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel>> filteredList in filteredCategories)
        {
            CustomPropertyEntityTypeEnum customPropertyEntityTypeEnum = filteredList.Key;

            foreach (Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel properties in filteredList.Value)
            {
                var uiModel = new CustomPropertySelectionUiModel(
                    GetClassification(customPropertyEntityTypeEnum),
                    properties);
                mappingUiModels.Add(uiModel);
            }
        }

        return mappingUiModels;
    }
}
