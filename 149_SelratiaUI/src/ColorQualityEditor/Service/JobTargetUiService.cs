/*
 * Turns library elements that were picked or just measured (samples, recipes, results, patches
 * charts, color quality jobs and job measurements) into job measurements and assigns them as
 * targets to the patches of a color quality job. The two public entry points load or cast the
 * incoming elements and pass them to one dispatcher. The dispatcher runs a branch per element
 * type, and each branch builds job measurements through the factory. The sample, chart and result
 * branches narrow measurements by the condition's facts and may let the user pick among several.
 * Every accepted batch reaches a callback that marks it as target and stores factory copies in the
 * caller's patch-id dictionary, so the caller owns that state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Collections;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.ViewModels;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.ColorQualityEditor.Service;

/// <summary>
/// Stateless apart from its injected services; all per-call state lives in the dictionary and
/// callbacks the caller passes in.
/// </summary>
public class JobTargetUiService : IJobTargetUiService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IPatchesChartRepository patchesChartRepository;
    private readonly IFormulationService formulationService;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly ILibraryUiService libraryUiService;
    /// <summary>
    /// Source of the colorant sets needed to recalculate results before they become job
    /// measurements; it is queried once per distinct colorant set oid.
    /// </summary>
    private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
    private readonly ISumLimitsFactory sumLimitsFactory;


    public JobTargetUiService(IColibriLoggerSingleton logger,
        IWhiteLabelService whiteLabelService,
        IJobMeasurementFactory jobMeasurementFactory,
        IPatchesChartRepository patchesChartRepository,
        ILibraryUiService libraryUiService,
        IFormulationService formulationService,
        IDataBrowserBizService dataBrowserBizService,
        IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
        ISumLimitsFactory sumLimitsFactory)
    {
        this.logger = logger;
        this.sumLimitsFactory = sumLimitsFactory;
        this.whiteLabelService = whiteLabelService;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.patchesChartRepository = patchesChartRepository;
        this.libraryUiService = libraryUiService;
        this.formulationService = formulationService;
        this.dataBrowserBizService = dataBrowserBizService;
        this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
    }

    /// <summary>
    /// Entry point for elements chosen in a browser. Every batch of measurements produced by the
    /// dispatcher is narrowed by optionalFilter before assignment. optionalIdGenerator and
    /// addCondition are passed to the dispatcher, which forwards them only to the sample and
    /// patches-chart branches. The view model serves as toast provider, and its Root as the modal
    /// stack.
    /// </summary>
    public async Task OnMultipleElementsSelectedAsync(ColibriViewModel selratiaViewModel,
        Dictionary<int, JobMeasurement> patchIdJobMeasurementDictionary,
        IReadOnlyCollection<IPreviewElement> previewElements,
        JobLimitTemplate jobLimitTemplate, JobCondition condition, JobTypeEnum jobTypeEnum,
        Func<IHasId> modelGetter, Action actionAfterModelSet, Action actionAfterAllModelsSet,
        IReadOnlyCollection<JobCondition> allConditions,
        Func<JobMeasurement, bool> optionalFilter, Func<int> optionalIdGenerator, Action<JobCondition> addCondition,
        CancellationToken cancellationToken)
    {
        // A null filter becomes accept-all, so the lambda below can call it without a null check.
        optionalFilter ??= _ => true;
        var filterToBeUsed = optionalFilter;
        var selectedModels = await LoadIfRequiredAsync(previewElements, cancellationToken);


        // The cast uses "as", so a Root of another type passes null as modal stack provider. The
        // lambda wraps OnJobMeasurementsSelected, which always returns true.
        await GetJobMeasurementsFromElementsAsync(selratiaViewModel.Root as IModalStackProviderAndMainViewModel, 
                selratiaViewModel, selectedModels, jobLimitTemplate, condition, jobTypeEnum,
                jobMeasurements => OnJobMeasurementsSelected(
                selratiaViewModel,
                patchIdJobMeasurementDictionary,
                jobMeasurements.Where(j => filterToBeUsed(j)).ToList(),
                condition, modelGetter, actionAfterModelSet,
                allConditions
                ), allConditions, optionalIdGenerator, addCondition, cancellationToken)
            .ConfigureAwait(false);
        
        // Runs once, after every type branch in the dispatcher has been awaited, not after each
        // batch; per-batch work belongs in actionAfterModelSet.
        actionAfterAllModelsSet?.Invoke();
    }

    /// <summary>
    /// Only the first element is inspected. If it is a JobMeasurement, the whole collection is
    /// treated as already loaded and cast. Otherwise, including for an empty collection, loading is
    /// delegated to the data browser service.
    /// </summary>
    private async Task<IReadOnlyCollection<ModelBase>> LoadIfRequiredAsync(IReadOnlyCollection<IPreviewElement> previewElements,
        CancellationToken cancellationToken)
    {
        if (previewElements.FirstOrDefault() is JobMeasurement)
        {
            return previewElements.IgnoringCast<ModelBase>();
        }

        return await dataBrowserBizService.LoadElementsAsync(previewElements, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Entry point for freshly measured samples. Unlike the selection path, there is no filter, and
    /// null is passed for both the id generator and addCondition. After assignment, it clears color
    /// standards that point back to any of the measured samples.
    /// </summary>
    public async Task OnMultipleElementsMeasuredAsync(ColibriViewModel selratiaViewModel,
        Dictionary<int, JobMeasurement> patchIdJobMeasurementDictionary,
        ICollection<AbstractSample> measuredSamples,
        JobLimitTemplate jobLimitTemplate, JobCondition condition, JobTypeEnum jobTypeEnum,
        Func<IHasId> modelGetter, Action actionAfterModelSet, Action actionAfterAllModelsSet,
        IReadOnlyCollection<JobCondition> allConditions,
        CancellationToken cancellationToken)
    {
        await GetJobMeasurementsFromElementsAsync(selratiaViewModel.Root as IModalStackProviderAndMainViewModel, 
                selratiaViewModel, measuredSamples.IgnoringCast<ModelBase>(), jobLimitTemplate, condition, jobTypeEnum,
                jobMeasurements => OnJobMeasurementsSelected(
                    selratiaViewModel,
                    patchIdJobMeasurementDictionary,
                    jobMeasurements,
                    condition, modelGetter, actionAfterModelSet,
                    allConditions
                ), allConditions, null, null, cancellationToken)
            .ConfigureAwait(false);

        // Built after assignment so that the check below also covers patches that have just been
        // filled in this call.
        var measuredSampleOids = new HashSet<Guid>(measuredSamples.Select(i => i.Oid));
        
        // Ensure that the ColorStandard property, which may be populated if the patch was opened from an
        // existing job, does not contain stale data.
        foreach (var jobMeasurement in patchIdJobMeasurementDictionary.Values)
        {
            // A patch without a color standard maps to Guid.Empty. It is cleared only if a
            // measured sample itself has an empty Oid.
            if (measuredSampleOids.Contains(jobMeasurement.ColorStandard?.OriginalStandardOid ?? Guid.Empty))
            {
                jobMeasurement.SetColorStandard(null);
            }
        }
        
        actionAfterAllModelsSet?.Invoke();
    }


    /// <summary>
    /// Batch callback used by both entry points. The target classification is set on the incoming
    /// measurements before they are handed to the factory in AddJobMeasurementsToPatches.
    /// actionAfterModelSet runs once per batch, even when every measurement in it was skipped.
    /// </summary>
    private bool OnJobMeasurementsSelected(IToastProvider toastProvider, 
        Dictionary<int, JobMeasurement> patchIdJobMeasurementDictionary,
        ICollection<JobMeasurement> jobMeasurements, JobCondition condition,
        Func<IHasId> modelGetter, Action actionAfterModelSet,
        IReadOnlyCollection<JobCondition> allConditions)
    {
        foreach (var jobMeasurement in jobMeasurements)
        {
            jobMeasurement.Classification =
                MeasurementClassification.Target;
        }
        
        AddJobMeasurementsToPatches(toastProvider, patchIdJobMeasurementDictionary, jobMeasurements, condition,
            modelGetter, allConditions);

        actionAfterModelSet?.Invoke();

        return true;
    }

    /// <summary>
    /// Assigns each measurement to the patch returned by modelGetter, keyed by that patch's Id, and
    /// mirrors preview data onto the patch model.
    /// </summary>
    private void AddJobMeasurementsToPatches(IToastProvider toastProvider, 
        Dictionary<int, JobMeasurement> patchIdJobMeasurementDictionary,
        ICollection<JobMeasurement> jobMeasurements, JobCondition condition, Func<IHasId> modelGetter,
        IReadOnlyCollection<JobCondition> allConditions)
    {
        logger.DebugFormat("Try to add '{0}' measurements to the target.", jobMeasurements.Count);

        foreach (var jobMeasurement in jobMeasurements)
        {
            // The getter is called once per measurement, so it must move on to another patch
            // between calls. Example: if it returns patch 7 for both of two measurements, the
            // first is stored and the second triggers the warning toast and is skipped.
            var patch = modelGetter();
            if (patch == null)
            {
                // Throwing here aborts the rest of the batch; measurements stored earlier in the
                // loop stay in the dictionary.
                throw new Exception("Measurement not possible.");
            }

            var patchId = patch.Id;
            // TryAdd with null makes sure the key exists without overwriting an entry. A non-null
            // value afterwards means the patch already has a measurement.
            patchIdJobMeasurementDictionary.TryAdd(patchId, null);
            if (patchIdJobMeasurementDictionary[patchId] != null)
            {
                logger.Warn(LiteralsResx.SampleAlreadyAssigned);
                toastProvider.CreateToastr(LiteralsResx.SampleAlreadyAssigned, 
                    whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                    ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Thrown);
                continue;
            }

            // The dictionary receives the factory-created measurement, not the incoming object,
            // and the patch model is updated from that new instance.
            var newJobMeasurement =
                jobMeasurementFactory.Create(jobMeasurement, condition, allConditions, null);
            patchIdJobMeasurementDictionary[patchId] = newJobMeasurement;

            // Patches that are not ITargetModel still get a dictionary entry but no visual update.
            if (patch is ITargetModel patchModel)
            {
                patchModel.ColorPreview = newJobMeasurement.ColorPreview;
                patchModel.Tooltip = this.CreatePatchTooltip(newJobMeasurement);
                patchModel.IsUndefined = false;
                patchModel.IsSelected = false;
                patchModel.HasOverBlackMeasurement = newJobMeasurement.HasOverBlackMeasurement;
            }
        }
    }

    /// <summary>
    /// The print classification from JobMeasurementMetaDataPrint wins over
    /// JobMeasurementMetaDataCmykPrint. Without either, the measurement's classification type
    /// display name is used. A null measurement leaves both arguments null and yields an empty
    /// string.
    /// </summary>
    public string CreatePatchTooltip(JobMeasurement jobMeasurement)
    {
        var printClassificationOrNull = 
            jobMeasurement?.GetMetaData<JobMeasurementMetaDataPrint>()?.Classification ?? 
            jobMeasurement?.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.Classification;
        if (printClassificationOrNull != null)
        {
            return CreatePatchTooltip(printClassificationOrNull.Value, jobMeasurement.Name);
        }
        
        return CreatePatchTooltip(jobMeasurement?.ClassificationType.DisplayName, jobMeasurement?.Name);;
    }


    /// <summary>
    /// Converts the enum through FromEnumOrDefault, so its display name, which may be empty,
    /// decides the format below.
    /// </summary>
    private static string CreatePatchTooltip(PrintMeasurementClassification metaData, string name)
    {
        return CreatePatchTooltip(
            PrintMeasurementClassificationType.FromEnumOrDefault(metaData).DisplayName,
            name);
    }

    /// <summary>
    /// Example: classification "Target" and name "P1" give "Target: P1"; an empty classification
    /// gives "P1" alone; a null name gives "Target: ".
    /// </summary>
    private static string CreatePatchTooltip(string classification, string name)
    {
        if (string.IsNullOrEmpty(classification))
        {
            return name ?? "";
        }

        return $"{classification}: {name ?? ""}";
    }

    /// <summary>
    /// Returns a modal view model only when the user has to choose; in every other case it returns
    /// null after handling the measurements itself or warning.
    /// </summary>
    private async Task<ModalViewModel> HandleDifferentNumberOfMeasurementsAsync(
        IModalStackProviderAndMainViewModel modalStackProvider, IToastProvider toastProvider,
        JobCondition condition,
        Func<List<JobMeasurement>, bool> processJobMeasurements,
        List<JobMeasurement> jms,
        Type type, string name, Guid oid)
    {
        // Only measurements that fit the condition's facts are counted, while the geometry set
        // below is built from all of them. A single geometry therefore auto-applies the first fitting
        // measurement without asking.
        var filteredJms = jms
            .Where(j => j.GetDataAs<AbstractJobMeasurementData>().FitsFactsFilter(condition))
            .ToList();
        var geometries = jms.Select(j => j.GetDataAs<AbstractJobMeasurementData>().Geometry).ToHashSet();

        // Example: three measurements, two of which fit the condition. If all three share one
        // geometry, the first fitting one is used. If two geometries occur among the three, the
        // user gets a selection dialog over the two fitting ones.
        switch (filteredJms.Count)
        {
            // Nothing fits: a warning toast names the condition's facts, and the callback is not
            // called.
            case 0:
                logger.WarnFormat("No measurements from '{0}' '{1}' ({2}) found that match the condition '{3}'",
                    type, name, oid, condition.FactsDisplayString());
                toastProvider.CreateToastr(
                    string.Format(LiteralsResx.NoMeasurementForCondition0, condition.FactsDisplayString()),
                    this.whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                    ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Thrown);
                return null;

            case 1:
                processJobMeasurements(filteredJms);
                return null;

            default:
                // filtered jms contains more than one jm but all jms have the same geometry -> use the first one by default
                if (geometries.Count == 1)
                {
                    processJobMeasurements(filteredJms.Take(1).ToList());
                    return null;
                }

                logger.DebugFormat(
                    "Detected '{0}' (so, more than one) measurements that fit to the desired condition '{1}'. The user has to select one of them.",
                    filteredJms.Count, condition.FactsDisplayString());
                toastProvider.CreateToastr(
                    string.Format(LiteralsResx.MultipleMeasurementsForCondition0,
                        condition.FactsDisplayString()),
                    this.whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                    ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Thrown);

                // The user chooses among the fitting measurements only. The chosen elements are
                // passed to the same callback, and the dialog's view model is returned to the
                // caller.
                return await libraryUiService.SelectMultipleFromMultipleElementsAsync(
                    modalStackProvider,
                    filteredJms,
                    async (_, args) =>
                    {
                        processJobMeasurements(args.Elements.IgnoringCast<JobMeasurement>());
                    }
                ).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Each sample is mapped to its color quality form and expanded into measurements with limits,
    /// then handled on its own. A selection of several samples can therefore produce several toasts
    /// or dialogs, one after another.
    /// </summary>
    private async Task GetJobMeasurementsFromSamplesAsync(
        IModalStackProviderAndMainViewModel modalStackProvider, 
        IToastProvider toastProvider, ICollection<AbstractSample> sampleList,
        JobLimitTemplate jobLimitTemplate, JobCondition condition, JobTypeEnum jobTypeEnum,
        Func<List<JobMeasurement>, bool> processJobMeasurements,
        IReadOnlyCollection<JobCondition> allConditions,
        Func<int> optionalIdGenerator, Action<JobCondition> addCondition)
    {
        var modalViewModels = new List<ModalViewModel>();
        foreach (var sample in sampleList)
        {
            var jms = jobMeasurementFactory.CreateFromClassicStandardWithLimits(
                SampleMapper.ToCQAbstractSample(sample),
                jobLimitTemplate, condition,
                jobTypeEnum, allConditions, optionalIdGenerator, addCondition);
            var nj = await HandleDifferentNumberOfMeasurementsAsync(modalStackProvider, toastProvider, condition,
                processJobMeasurements, jms, sample.GetType(), sample.Name, sample.Oid).ConfigureAwait(false);
            if (nj != null)
            {
                modalViewModels.Add(nj);
            }
        }
        
        // The collected dialogs are only counted for the debug log; they are not returned.
        logger.Debug(modalViewModels.Count);
    }

    /// <summary>
    /// Each recipe is replaced by its LastSequenceResult and handled by the result path. Unlike the
    /// other awaits, this one resumes on the captured context.
    /// </summary>
    private async Task GetJobMeasurementsFromRecipesAsync(
        IModalStackProviderAndMainViewModel modalStackProvider, 
        IToastProvider toastProvider,
        ICollection<Recipe> recipeList,
        JobLimitTemplate jobLimitTemplate, JobCondition condition, JobTypeEnum jobTypeEnum,
        Func<List<JobMeasurement>, bool> processJobMeasurements,
        IReadOnlyCollection<JobCondition> allConditions,
        CancellationToken cancellationToken)
    {
        await GetJobMeasurementsFromResultsAsync(modalStackProvider, toastProvider, 
                recipeList.Select(i => i.LastSequenceResult).ToList(),
                jobLimitTemplate, condition, jobTypeEnum, processJobMeasurements,
                allConditions, cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Virtual so subclasses can change how results become measurements. Colorant sets are fetched
    /// first, once per distinct oid, then each result is recalculated and expanded.
    /// </summary>
    protected virtual async Task GetJobMeasurementsFromResultsAsync(
        IModalStackProviderAndMainViewModel modalStackProvider, 
        IToastProvider toastProvider,
        ICollection<Result> resultList,
        JobLimitTemplate jobLimitTemplate, JobCondition condition, JobTypeEnum jobTypeEnum,
        Func<List<JobMeasurement>, bool> processJobMeasurements,
        IReadOnlyCollection<JobCondition> allConditions,
        CancellationToken cancellationToken)
    {
        var modalViewModels = new List<ModalViewModel>();

        var colorantSets = new List<ColorantSet>();
        // Results without a colorant set oid collapse to Guid.Empty, so at most one lookup is made
        // for all of them.
        var colorantSetOids = new HashSet<Guid>(resultList.Select(r => r.ColorantSetOid ?? Guid.Empty));
        foreach (var colorantSetOid in colorantSetOids)
        {
            var colorantSet = await colorantSetWithoutCalibrationSamplesCache
                .GetColorantSetByOidAsync(colorantSetOid, cancellationToken)
                .ConfigureAwait(false);
            colorantSets.Add(colorantSet);
        }
        
        foreach (var result in resultList)
        {
            // A null ColorantSetOid never equals a loaded set's Oid, so such results end up logged
            // and skipped below.
            var colorantSet = colorantSets.FirstOrDefault(i => i.Oid == result.ColorantSetOid);
            if (colorantSet == null)
            {
                logger.ErrorFormat("Cannot load ColorantSet '{0}' for result '{1}'.", result.ColorantSetOid, result.Oid);
                continue;
            }
            
            // The batch is calculated on the result before the result is mapped and expanded into
            // measurements.
            var partialFormulation = formulationService.CreatePartialFormulation(colorantSet, result.CalculationParameters.CoatingTypeEnum);
            formulationService.CalculateBatch(partialFormulation, result);

            var jms = jobMeasurementFactory.CreateFromClassicResultWithLimits(
                ResultMapper.ToCQResult(result, sumLimitsFactory),
                jobLimitTemplate, condition, jobTypeEnum, allConditions);
            var modal = await HandleDifferentNumberOfMeasurementsAsync(modalStackProvider, toastProvider, 
                condition,
                processJobMeasurements, jms, result.GetType(), 
                result.Name, result.Oid
            ).ConfigureAwait(false);
            if (modal != null) {
                modalViewModels.Add(modal);
            }
        }
        
        logger.Debug(modalViewModels.Count);
    }

    /// <summary>
    /// Charts are reloaded from the repository by Oid, and the loaded samples of their patches feed
    /// the sample path. addCondition is passed as null here.
    /// </summary>
    private async Task GetJobMeasurementsFromPatchesChartsAsync(
        IModalStackProviderAndMainViewModel modalStackProvider, 
        IToastProvider toastProvider,
        ICollection<PatchesChart> patchesCharts,
        JobLimitTemplate jobLimitTemplate, JobCondition jobCondition, JobTypeEnum jobTypeEnum,
        Func<List<JobMeasurement>, bool> processJobMeasurements,
        IReadOnlyCollection<JobCondition> allConditions,
        Func<int> optionalIdGenerator)
    {
        var samples = new List<Sample>();
        var patchesChartsFromRepo = await this.patchesChartRepository.GetByOidsAsync(
            patchesCharts.Select(i => i.Oid).ToArray()).ConfigureAwait(false);
            
        foreach (var patchesChart in patchesChartsFromRepo)
        {
            // Patches whose lazy sample has no loaded entity are dropped; a chart with no Patches
            // list adds nothing.
            var patches = patchesChart.Patches
                ?.Where(p => p?.LazySample?.Entity != null)
                .Select(p => p.LazySample?.Entity).ToList();
            if (patches != null)
            {
                samples.AddRange(patches);
            }
        }

        await GetJobMeasurementsFromSamplesAsync(modalStackProvider, toastProvider, 
                samples.IgnoringCast<AbstractSample>(),
                jobLimitTemplate, jobCondition, 
                jobTypeEnum,
                processJobMeasurements, allConditions, optionalIdGenerator, null)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Jobs without a target, or with an empty one, are logged and skipped. The target measurements
    /// of all remaining jobs are copied through the factory without condition filtering and passed
    /// to the callback in one call, even when that list is empty.
    /// </summary>
    private void GetTargetJobMeasurementsFromJobs(
        ICollection<ColorQuality> colorQualityList, JobCondition condition,
        IReadOnlyCollection<JobCondition> allConditions,
        Func<List<JobMeasurement>, bool> processJobMeasurements)
    {
        var jobMeasurements = new List<JobMeasurement>();

        foreach (var job in colorQualityList)
        {
            if (job.Target == null || job.Target.Measurements.Count == 0)
            {
                logger.DebugFormat("No target on job '{0}' ({1}). Cannot retrieve measurements.", job.Name, job.Oid);
                continue;
            }

            List<JobMeasurement> selratiaJobMeasurements = new List<JobMeasurement>();
            foreach (var measurement in job.Target.Measurements)
            {
                selratiaJobMeasurements.Add(jobMeasurementFactory.Create(measurement, condition, allConditions, null));
            }

            jobMeasurements.AddRange(selratiaJobMeasurements);
        }

        processJobMeasurements(jobMeasurements);
    }
    
    /// <summary>
    /// Every given measurement is copied through the factory and the copies go to the callback in
    /// one call, even when the list is empty. No condition filter and no user choice apply here.
    /// </summary>
    private void GetTargetJobMeasurementsFromJobMeasurements(
        ICollection<JobMeasurement> jobMeasurementList, JobCondition condition,
        IReadOnlyCollection<JobCondition> allConditions,
        Func<List<JobMeasurement>, bool> processJobMeasurements)
    {
        var jobMeasurements = new List<JobMeasurement>();

        foreach (var jobMeasurement in jobMeasurementList)
        {
            jobMeasurements.Add(jobMeasurementFactory.Create(jobMeasurement, condition, allConditions, null));
        }

        processJobMeasurements(jobMeasurements);
    }

    /// <summary>
    /// Runs the type branches in a fixed order: samples, recipes, results, patches charts, jobs,
    /// job measurements. Each branch receives what IgnoringCast yields for its type. Because each
    /// branch awaits the one before, toasts and dialogs appear in this order.
    /// </summary>
    private async Task GetJobMeasurementsFromElementsAsync(
        IModalStackProviderAndMainViewModel modalStackProvider, 
        IToastProvider toastProvider,
        IReadOnlyCollection<ModelBase> modelBases,
        JobLimitTemplate jobLimitTemplate, JobCondition condition, JobTypeEnum jobTypeEnum,
        Func<List<JobMeasurement>, bool> processJobMeasurements,
        IReadOnlyCollection<JobCondition> allConditions,
        Func<int> optionalIdGenerator, Action<JobCondition> addCondition,
        CancellationToken cancellationToken)
    {
        await GetJobMeasurementsFromSamplesAsync(modalStackProvider, toastProvider, 
                modelBases.IgnoringCast<AbstractSample>(),
                jobLimitTemplate, condition, 
                jobTypeEnum,
                processJobMeasurements, allConditions, optionalIdGenerator, addCondition)
            .ConfigureAwait(false);
        
        await GetJobMeasurementsFromRecipesAsync(modalStackProvider, toastProvider, 
                modelBases.IgnoringCast<Recipe>(),
                jobLimitTemplate, condition, 
                jobTypeEnum,
                processJobMeasurements, allConditions, cancellationToken)
            .ConfigureAwait(false);
        
        await GetJobMeasurementsFromResultsAsync(modalStackProvider, toastProvider,
                modelBases.IgnoringCast<Result>(),
                jobLimitTemplate, condition, 
                jobTypeEnum,
                processJobMeasurements, allConditions, cancellationToken)
            .ConfigureAwait(false);

        await GetJobMeasurementsFromPatchesChartsAsync(modalStackProvider, toastProvider,
                modelBases.IgnoringCast<PatchesChart>(),
                jobLimitTemplate, condition, jobTypeEnum,
                processJobMeasurements, allConditions, optionalIdGenerator)
            .ConfigureAwait(false);

        // The two synchronous branches for jobs and job measurements run last and always invoke
        // the callback.
        GetTargetJobMeasurementsFromJobs(modelBases.IgnoringCast<ColorQuality>(), condition, allConditions,
            processJobMeasurements);
        
        GetTargetJobMeasurementsFromJobMeasurements(modelBases.IgnoringCast<JobMeasurement>(), condition,
            allConditions,
            processJobMeasurements);
    }
}
