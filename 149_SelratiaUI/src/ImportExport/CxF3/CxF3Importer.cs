/*
 * Turns a CxF3 document into domain samples or a color quality record and persists them into
 * chosen folders. ImportAsync has the converter read the samples on a worker thread. It then
 * either hands them to the library selection window, whose open handler reloads the picked
 * elements, or passes them straight to the sample-handling loop. That loop routes each sample by
 * its type to a handler that checks the matching import setting. Substrates go to the substrate
 * repository, and every other type is retyped and saved as a standard. Both save paths skip a
 * sample whose target folder id is Guid.Empty, persist nothing in dry-run mode, and rename a
 * sample whose name already exists in the target folder. ImportColorQualityAsync is a separate
 * path that builds one color quality from a template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Node;

namespace Selratia.Ui.ImportExport.CxF3;

/// <summary>
/// Keeps no state across calls besides the injected services; counters and progress live only in
/// method locals and parameters.
/// </summary>
public class CxF3Importer
{
    private readonly IColibriLogger logger;
    private readonly IStandardRepository standardRepository;
    private readonly ISubstrateRepository substrateRepository;
    private readonly ILibraryUiService libraryUiService;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IDataBrowserBizService dataBrowserBizService;
    /// <summary>
    /// Converts CxF3 content into samples and color quality objects, and both import entry points
    /// depend on it.
    /// </summary>
    private readonly ICxf3ToA15Converter cxf3ToA15Converter;

    public CxF3Importer(IColibriLogger logger,
        IStandardRepository standardRepository,
        ISubstrateRepository substrateRepository,
        ILibraryUiService libraryUiService,
        IColorQualityRepository colorQualityRepository,
        IDataBrowserBizService dataBrowserBizService,
        ICxf3ToA15Converter cxf3ToA15Converter)
    {
        this.logger = logger;
        this.standardRepository = standardRepository;
        this.substrateRepository = substrateRepository;
        this.libraryUiService = libraryUiService;
        this.colorQualityRepository = colorQualityRepository;
        this.dataBrowserBizService = dataBrowserBizService;
        this.cxf3ToA15Converter = cxf3ToA15Converter;
    }

    /// <summary>
    /// Returns false when the source is null, when no samples are found or when an exception
    /// escapes, and true otherwise. In selection mode, true comes back once the selection call
    /// completes, and the actual saving runs in the window's open handler. dryRunActive,
    /// spectrumCondition, progress and ct are passed down unchanged to the converter and handlers.
    /// </summary>
    public async Task<bool> ImportAsync(INodeObject thisViewModel,
        CxF cxf3,
        CxF3ImportSettings cxF3ImportSettings,
        Guid standardFolderOid,
        Guid substrateFolderOid,
        bool dryRunActive = false,
        SpectrumCondition? spectrumCondition = null,
        IProgress<ProgressInformation>? progress = null,
        CancellationToken ct = default)
    {
        try
        {
            //control parameter
            if (cxf3 == null)
            {
                logger.Error("Cxf3 was null. Cannot import anything.");
                progress?.Report(ReportMsg(
                    LiteralsResx.MissingSource + ": " + nameof(cxf3)));
                return false;
            }

            //load and convert samples to a15
            IList<AbstractSample>? samples = await Task.Run(() =>
                cxf3ToA15Converter.ReadSamples(cxf3, progress,
                    spectrumConditionOverride: spectrumCondition), ct);

            // The converter runs inside Task.Run so that reading the document does not block the
            // caller. A null or empty result ends the import with false, a log warning and no
            // progress report.
            if (samples == null || !samples.Any())
            {
                logger.WarnFormat(
                    "Could not find any samples in CxF3. '{0}'|'{1}'|'{2}'|'{3}'",
                    cxf3.FileInformation?.Description,
                    cxf3.FileInformation?.CreationDate,
                    cxf3.FileInformation?.Creator,
                    cxf3.FileInformation?.Comment);
                return false;
            }

            //if selection mode open selection window else directly import
            if (cxF3ImportSettings.UseSelectionMode)
            {
                // Selected items arrive as preview elements, so the handler casts the event args
                // and goes through the overload that reloads full objects before saving.
                await libraryUiService.SelectMultipleFromMultipleElementsAsync(
                    libraryUiService.GetModalStackProviderFromRoot(thisViewModel),
                    new ImprovedObservableCollection<AbstractSample>(
                        samples), openElementEventHandlerAsync: async (_, args) =>
                {
                    await HandleSamplesAsync(cxF3ImportSettings,
                        standardFolderOid,
                        substrateFolderOid,
                        dryRunActive,
                        ((ElementSelectedEventArgsGeneric<IPreviewElement>)args).Elements,
                        progress, ct);
                });
            }
            else
            {
                // Copying into a List gives the IReadOnlyCollection<AbstractSample> that the
                // sample overload expects.
                await HandleSamplesAsync(cxF3ImportSettings,
                        standardFolderOid,
                        substrateFolderOid,
                        dryRunActive,
                        new List<AbstractSample>(samples),
                        progress, ct)
                    .ConfigureAwait(false);
            }

            return true;
        }
        catch (Exception exception)
        {
            // Any exception, including an OperationCanceledException from ct, reports a generic
            // error to progress, is logged and turns into false instead of propagating.
            progress?.Report(new ProgressInformation(LiteralsResx.ERROR,
                ProgressInfoType.Error));

            logger.Error(exception.Message, exception);
            return false;
        }
    }


    /// <summary>
    /// Reloads the selected preview elements through the data browser service, casts the results to
    /// AbstractSample with IgnoringCast and runs them through the sample overload below.
    /// </summary>
    private async Task HandleSamplesAsync(CxF3ImportSettings cxF3ImportSettings,
        Guid standardFolderOid,
        Guid substrateFolderOid,
        bool dryRunActive,
        IReadOnlyCollection<IPreviewElement> elements,
        IProgress<ProgressInformation>? progress = null, CancellationToken ct = default)
    {
        List<AbstractSample> loadedSamples = (await dataBrowserBizService
            .LoadElementsAsync(elements, ct)
            .ConfigureAwait(false)).IgnoringCast<AbstractSample>().ToList();
        
        await HandleSamplesAsync(cxF3ImportSettings,
            standardFolderOid,
            substrateFolderOid,
            dryRunActive,
            loadedSamples,
            progress, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Processes samples one at a time in collection order and awaits each handler before the next,
    /// so progress reports stay in order and no two saves run concurrently.
    /// </summary>
    private async Task HandleSamplesAsync(CxF3ImportSettings cxF3ImportSettings,
        Guid standardFolderOid,
        Guid substrateFolderOid,
        bool dryRunActive,
        IReadOnlyCollection<AbstractSample> samples,
        IProgress<ProgressInformation>? progress = null, CancellationToken ct = default)
    {
        // importedCount grows for every non-null sample once its handler returns, even if the
        // handler skipped it. Skips happen because of a setting, an empty folder id, dry run or a
        // caught save error, so the final message counts processed samples rather than saved ones.
        int importedCount = 0;
        int current = 0;
        int totalSamples = samples.Count;
        // The opening report carries 0 of totalSamples so a progress display can be sized before
        // the first item.
        progress?.Report(new ProgressInformation(
            string.Format(LiteralsResx.StartingStandardImport,
                totalSamples), ProgressInfoType.Done, 0,
            0, totalSamples));
        foreach (AbstractSample? abstractSample in samples)
        {
            // current is pre-incremented, so the first sample reports 1 of totalSamples and the
            // last reports totalSamples of totalSamples.
            progress?.Report(new ProgressInformation(string.Empty,
                ProgressInfoType.Ok, 0,
                ++current, totalSamples));

            // A null sample makes the null-conditional call yield null and hits the null case,
            // whose continue also skips the count. With three samples of which one is null, the
            // final report shows importedCount 2 with current 3.
            switch (abstractSample?.GetSampleType())
            {
                case null:
                    logger.Error(
                        "Sample is null. Cannot import something which is null!");
                    continue;
                case SAMPLE_TYPE.SUBSTRATE:
                    await HandleSubstratesAsync(substrateFolderOid, cxF3ImportSettings, dryRunActive, abstractSample, progress, ct)
                        .ConfigureAwait(false);
                    break;
                case SAMPLE_TYPE.Predicted:
                    await HandlePredictedsAsync(standardFolderOid, cxF3ImportSettings,
                            dryRunActive,
                            abstractSample, progress, ct)
                        .ConfigureAwait(false);
                    break;
                case SAMPLE_TYPE.Real:
                    await HandleRealsAsync(standardFolderOid, cxF3ImportSettings, dryRunActive,
                            abstractSample, progress, ct)
                        .ConfigureAwait(false);
                    break;
                case SAMPLE_TYPE.Calibration:
                    await HandleCalibrationsAsync(standardFolderOid, cxF3ImportSettings,
                            dryRunActive,
                            abstractSample, progress, ct)
                        .ConfigureAwait(false);
                    break;
                case SAMPLE_TYPE.Target:
                    await HandleTargetsAsync(standardFolderOid, cxF3ImportSettings, dryRunActive,
                            abstractSample, progress, ct)
                        .ConfigureAwait(false);
                    break;
                // These listed types and the default case both go to the standard handler, so any
                // type not matched above is treated as a standard.
                case SAMPLE_TYPE.Unspecified or SAMPLE_TYPE.Standard or SAMPLE_TYPE.Cal_Raw or SAMPLE_TYPE.Cal_Predicted or SAMPLE_TYPE.Cal_Weighted or SAMPLE_TYPE.Stylemaster or SAMPLE_TYPE.Digicol or SAMPLE_TYPE.Ral or SAMPLE_TYPE.NCol_Standard or SAMPLE_TYPE.DigicolEffect or SAMPLE_TYPE.StylemasterEffect:
                    await HandleStandardAsync(standardFolderOid, cxF3ImportSettings, dryRunActive,
                            abstractSample, progress, ct)
                        .ConfigureAwait(false);
                    break;
                default:
                    await HandleStandardAsync(standardFolderOid, cxF3ImportSettings, dryRunActive,
                            abstractSample, progress, ct)
                        .ConfigureAwait(false);
                    break;
            }

            importedCount++;
        }

        // The summary reuses current as its progress value, so that value also includes null
        // samples that were skipped.
        progress?.Report(new ProgressInformation(
            string.Format(LiteralsResx.StandardImportSuccessful,
                importedCount) + "\n",
            ProgressInfoType.Done, 0,
            current, totalSamples));
    }

    /// <summary>
    /// Reads a single color quality from the CxF3 source using a template and saves it into the
    /// given folder. It returns true even when nothing was saved because of dry run or an empty
    /// folder id.
    /// </summary>
    public async Task<bool> ImportColorQualityAsync(CxF cxf3,
        CxF3ImportSettings cxF3ImportSettings,
        Guid colorQualityFolderOid,
        Guid colorQualityTemplateOid,
        bool dryRunActive = false,
        SpectrumCondition? spectrumCondition = null,
        IProgress<ProgressInformation>? progress = null,
        CancellationToken ct = default)
    {
        try
        {
            //control parameter
            if (cxf3 == null!)
            {
                logger.Error("Cxf3 was null. Cannot import anything.");
                progress?.Report(ReportMsg(
                    LiteralsResx.MissingSource + ": " + nameof(cxf3)));
                return false;
            }

            // Guid.Empty selects the repository's default template, getting or creating it; any
            // other id is looked up and the first result taken.
            ColorQuality templateColorQuality =
                colorQualityTemplateOid == Guid.Empty
                    ? await colorQualityRepository.GetOrCreateDefaultTemplateAsync(ct)
                        .ConfigureAwait(false)
                    : (await colorQualityRepository
                            .GetByOidsAsync([colorQualityTemplateOid], cancellationToken: ct)
                            .ConfigureAwait(false))
                        .FirstOrDefault()!;

            ColorQuality colorQuality = cxf3ToA15Converter.ReadColorQuality(cxf3,
                templateColorQuality, progress,
                spectrumConditionOverride: spectrumCondition);

            // The folder is assigned only right before saving, so in dry run or with an empty
            // folder id the converted object is built but left unsaved.
            if (!dryRunActive && colorQualityFolderOid != Guid.Empty)
            {
                colorQuality.FolderOid = colorQualityFolderOid;
                await colorQualityRepository.SaveAsync(colorQuality, ct).ConfigureAwait(false);
            }

            return true;
        }
        catch (Exception exception)
        {
            // Unlike ImportAsync, a failure here is only logged, and nothing is reported to
            // progress.
            logger.Error(exception.Message, exception);
            return false;
        }
    }

    /// <summary>
    /// Wraps a plain message in a ProgressInformation through its single-argument constructor, as
    /// used for the missing-source report.
    /// </summary>
    private static ProgressInformation ReportMsg(string msg) => new(msg);

    /// <summary>
    /// Gate for standard-like samples: with ImportStandards off it only logs and returns, otherwise
    /// it saves through SaveSampleAsStandardAsync.
    /// </summary>
    private async Task HandleStandardAsync(Guid standardFolderOid,
        CxF3ImportSettings cxF3ImportSettings,
        bool dryRunActive,
        AbstractSample abstractSample,
        IProgress<ProgressInformation> progress = null, CancellationToken ct = default)
    {
        if (!cxF3ImportSettings.ImportStandards)
        {
            logger.DebugFormat(
                "ImportStandards is set to false. Will not import standard sample '{0}' ({1}).",
                abstractSample?.Oid,
                abstractSample?.Name);
            return;
        }

        await SaveSampleAsStandardAsync(standardFolderOid,
                dryRunActive,
                abstractSample, progress, ct)
            .ConfigureAwait(false);
    }

   

    /// <summary>
    /// Predicted samples are gated by ImportPredicteds and are then saved as standards, like the
    /// other non-substrate types.
    /// </summary>
    private async Task HandlePredictedsAsync(Guid standardFolderOid,
        CxF3ImportSettings cxF3ImportSettings,
        bool dryRunActive,
        AbstractSample abstractSample,
        IProgress<ProgressInformation> progress = null, CancellationToken ct = default)
    {
        if (!cxF3ImportSettings.ImportPredicteds)
        {
            logger.DebugFormat(
                "ImportPredicteds is set to false. Will not import predicted sample '{0}' ({1}).",
                abstractSample?.Oid,
                abstractSample?.Name);
            return;
        }

        await SaveSampleAsStandardAsync(standardFolderOid,
                dryRunActive,
                abstractSample, progress, ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Samples of type Real are gated by the ImportTrials setting and end up saved as standards.
    /// </summary>
    private async Task HandleRealsAsync(Guid standardFolderOid,
        CxF3ImportSettings cxF3ImportSettings,
        bool dryRunActive,
        AbstractSample abstractSample,
        IProgress<ProgressInformation> progress = null, CancellationToken ct = default)
    {
        if (!cxF3ImportSettings.ImportTrials)
        {
            logger.DebugFormat(
                "ImportTrials is set to false. Will not import trial sample '{0}' ({1}).",
                abstractSample?.Oid,
                abstractSample?.Name);
            return;
        }

        await SaveSampleAsStandardAsync(standardFolderOid,
                dryRunActive,
                abstractSample, progress, ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Calibration samples are gated by ImportColorants and are stored as standards, not as a
    /// separate calibration type.
    /// </summary>
    private async Task HandleCalibrationsAsync(Guid standardFolderOid,
        CxF3ImportSettings cxF3ImportSettings,
        bool dryRunActive,
        AbstractSample abstractSample,
        IProgress<ProgressInformation> progress = null, CancellationToken ct = default)
    {
        if (!cxF3ImportSettings.ImportColorants)
        {
            logger.DebugFormat(
                "ImportColorants is set to false. Will not import colorant sample '{0}' ({1}).",
                abstractSample?.Oid,
                abstractSample?.Name);
            return;
        }

        await SaveSampleAsStandardAsync(standardFolderOid,
                dryRunActive,
                abstractSample, progress, ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Target samples are gated by ImportTargets before the shared standard save.
    /// </summary>
    private async Task HandleTargetsAsync(Guid standardFolderOid,
        CxF3ImportSettings cxF3ImportSettings,
        bool dryRunActive,
        AbstractSample abstractSample,
        IProgress<ProgressInformation> progress = null, CancellationToken ct = default)
    {
        if (!cxF3ImportSettings.ImportTargets)
        {
            logger.DebugFormat(
                "ImportTargets is set to false. Will not import target sample '{0}' ({1}).",
                abstractSample?.Oid,
                abstractSample?.Name);
            return;
        }

        await SaveSampleAsStandardAsync(standardFolderOid,
                dryRunActive,
                abstractSample, progress, ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Saves a non-substrate sample as a standard into the given folder, renaming it until its name
    /// is unique there. If the folder already holds one 'Red', the count is 1 and the sample
    /// becomes 'Red (1)'. The recursive call then counts 'Red (1)', finds 0 and saves it; if 'Red
    /// (1)' also existed, the next name would be 'Red (1) (1)'.
    /// </summary>
    private async Task SaveSampleAsStandardAsync(Guid standardFolderOid,
        bool dryRunActive,
        AbstractSample abstractSample,
        IProgress<ProgressInformation> progress = null,
        CancellationToken ct = default)
    {
        // An empty folder id means no target folder was chosen, so the sample is skipped before it
        // is changed in any way.
        if (standardFolderOid == Guid.Empty)
        {
            logger.DebugFormat(
                "StandardFolderOid is Guid.Empty. Cannot save sample '{0}' ({1}).",
                abstractSample.Oid, abstractSample.Name);
            return;
        }

        // Type and folder are set before the dry-run check, so in dry run the in-memory sample is
        // still retyped to Standard and moved to the folder, although it is not saved.
        abstractSample.SampleType = (int)SAMPLE_TYPE.Standard;
        abstractSample.FolderOid = standardFolderOid;

        if (dryRunActive)
        {
            logger.DebugFormat(
                "DryRun is active. Will not save sample '{0}' ({1}).",
                abstractSample.Oid, abstractSample.Name);
            return;
        }
        try
        {
            string currentName = abstractSample.Name;
            // The duplicate count is filtered by both folder and name, so the same name in another
            // folder does not trigger a rename.
            int numberOfItemsWithSameName = await NumSamplesWithEqualNameInFolderAsync(standardFolderOid,
                currentName, ct);
            
                if (numberOfItemsWithSameName == 0)
                {
                    await standardRepository.SaveAsync(abstractSample as Standard, ct)
                        .ConfigureAwait(false);
                }
                else
                {
                    HandleNewName(abstractSample, currentName, numberOfItemsWithSameName);
                    // The recursive call passes false for dry run because this branch is only
                    // reached when dry run is off. It repeats the folder check and the count with
                    // the new name.
                    await SaveSampleAsStandardAsync(standardFolderOid, false,
                        abstractSample, progress, ct).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Errors while counting or saving are reported and logged but not rethrown, so the
                // loop goes on with the next sample.
                progress?.Report(new ProgressInformation(
                    LiteralsResx.ErrorDuringSaving));
                logger.Error(e);
            }
    }
        
    /// <summary>
    /// Same flow as the standard save, with three differences: the folder check comes before the
    /// ImportSubstrates check, the sample type is left as it is, and saving goes to the substrate
    /// repository. Each rename recursion re-runs all checks on the new name.
    /// </summary>
    private async Task HandleSubstratesAsync(Guid substrateFolderOid,
        CxF3ImportSettings cxF3ImportSettings,
        bool dryRunActive,
        AbstractSample abstractSample,
        IProgress<ProgressInformation>? progress = null,
        CancellationToken ct = default)
    {
        if (substrateFolderOid == Guid.Empty)
        {
            logger.DebugFormat(
                "SubstrateFolderOid is Guid.Empty. Cannot save substrate '{0}' ({1}).",
                abstractSample.Oid, abstractSample.Name);
            return;
        }

        if (!cxF3ImportSettings.ImportSubstrates)
        {
            logger.DebugFormat(
                "ImportTargets is set to false. Will not import substrate '{0}' ({1}).",
                abstractSample.Oid, abstractSample.Name);
            return;
        }

        abstractSample.FolderOid = substrateFolderOid;

        if (dryRunActive)
        {
            logger.DebugFormat(
                "DryRun is active. Will not save substrate '{0}' ({1}).",
                abstractSample.Oid, abstractSample.Name);
            return;
        }
        try
        {
            string currentName = abstractSample.Name;
            int numberOfItemsWithSameName = await NumSubstratesWithEqualNameInFolderAsync(substrateFolderOid, currentName, ct);
            
                if (numberOfItemsWithSameName == 0)
                {
                    await substrateRepository.SaveAsync(abstractSample as Substrate, ct)
                        .ConfigureAwait(false);
                }
                else
                {
                    HandleNewName(abstractSample, currentName, numberOfItemsWithSameName);
                    await HandleSubstratesAsync(substrateFolderOid,
                        cxF3ImportSettings, false,
                        abstractSample, progress, ct).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                progress?.Report(new ProgressInformation(LiteralsResx.ErrorDuringSaving));
                logger.Error(e);
            }
    }

    /// <summary>
    /// Counts substrates in the given folder by filtering the substrate repository on both the name
    /// and the folder id.
    /// </summary>
    private async Task<int> NumSubstratesWithEqualNameInFolderAsync(Guid substrateFolderOid,
        string currentName, CancellationToken ct)
    {
        SampleFilterSet filterSet = new SampleFilterSet();
        filterSet.AddNames(currentName);
        filterSet.AddFolderPks(substrateFolderOid);
        var result = await substrateRepository
            .CountAsync(filterSet, ct).ConfigureAwait(false);

        return result;
    }
    
    /// <summary>
    /// Counts standards with the given name in the folder via the standard repository; the standard
    /// save path uses this count to decide on a rename.
    /// </summary>
    private async Task<int> NumSamplesWithEqualNameInFolderAsync(Guid sampleFolderOid,
        string currentName, CancellationToken ct)
    {
        SampleFilterSet filterSet = new SampleFilterSet();
        filterSet.AddNames(currentName);
        filterSet.AddFolderPks(sampleFolderOid);
        var result = await standardRepository
            .CountAsync(filterSet, ct).ConfigureAwait(false);

        return result;
    }

    /// <summary>
    /// Appends the duplicate count in parentheses and writes it back to the sample itself, so the
    /// caller's next recursive pass sees the new name. 'Blue' with 2 existing matches becomes 'Blue
    /// (2)'.
    /// </summary>
    private void HandleNewName(INameable abstractSample, string currentName,
        int numberOfItemsWithSameName)
    {
        string newName = $"{currentName} ({numberOfItemsWithSameName})";
        abstractSample.Name = newName;
        logger.DebugFormat(
            "Already '{0}' sample(s)/substrate(s) with name '{1}'. Recursive call with new name '{2}'.",
            numberOfItemsWithSameName, currentName, newName);
    }
}
