/*
 * Imports measurement data from a parsed SmnxFile into the domain, either as standards or as one
 * color quality job. Each public entry point checks its inputs and target folder, resets the
 * per-run caches and settings held in fields, and then runs ConvertAsSampleAsync. That method
 * walks the base-data list and groups consecutive entries by their GroupTraits setting into
 * single, SCI/SCE, white/black, multi-angle or UV samples. Every entry passes through
 * ExtractSampleData, which converts the spectrum, reads the creation date and resolves spectrum
 * and job conditions through string-keyed caches, before CreateSample builds a standard or a
 * sample. The color quality path converts without saving, assembles conditions, target and
 * sequences, and saves the whole job at the end.
 */
using System.Globalization;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Framework.SequentialGuids;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Services.ImportExport.Spectramagic.ConversionModels;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Services.ImportExport.Spectramagic;

/// <summary>
/// Per-run state lives in fields, so one import's caches, settings and progress target are seen by
/// every helper method until the next public call replaces them.
/// </summary>
public class SmnxImporter
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IStandardFactory standardFactory;
    private readonly IColorQualityRepository colorQualityRepository;
    /// <summary>
    /// Used for spectrum conversion, creation-date parsing and creating custom property types.
    /// </summary>
    private readonly SmnxConverter smnxConverter;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly IFolderRepository folderRepository;
    private readonly IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory;
    private readonly IStandardRepository standardRepository;
    private readonly ISampleFactory sampleFactory;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly IJobTargetFactory jobTargetFactory;
    private readonly IJobSequenceFactory jobSequenceFactory;
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IJobConditionFactory jobConditionFactory;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    /// <summary>
    /// Maps the conditions model's instrument type text to the closest known instrument type in
    /// ExtractCondition.
    /// </summary>
    private readonly IInstrumentTypeService instrumentTypeService;
    /// <summary>
    /// Fallback condition from the caller. Its spectrum format is the target format for conversion,
    /// its fields fill gaps in each entry's conditions model, and its specular code chooses SCI or
    /// SCE for unrecognised entries in the default case.
    /// </summary>
    private SpectrumCondition defaultSpectrumCondition;
    /// <summary>
    /// Save, ImportCustomProperties and CultureInfoToUse are read throughout the helpers, so this
    /// must be set before ConvertAsSampleAsync runs.
    /// </summary>
    private SmnxImportSettings smnxImportSettings;
    /// <summary>
    /// Keyed by the string built in ExtractCondition, so entries with equal format, geometry,
    /// origin, instrument, serial number, aperture and cutoff share one SpectrumCondition object
    /// within a run.
    /// </summary>
    private Dictionary<string, SpectrumCondition> spectrumConditionsCache;
    /// <summary>
    /// Filled by ExtractCondition from both targets and samples; ConvertAsColorQualityAsync later
    /// copies every value into the new color quality's conditions.
    /// </summary>
    private Dictionary<string, JobCondition> jobConditionsCache;
    /// <summary>
    /// Passed to SmnxConverter.GetConditionsModel on every call and kept for the whole run.
    /// </summary>
    private Dictionary<string, ConditionsModel> conditionsTargetMapping;
    /// <summary>
    /// May be null; ReportProgress and ReportProgressError then do nothing.
    /// </summary>
    private IProgress<Selratia.Domain.ProgressInformation> progress;
    /// <summary>
    /// Set only by ImportStandardsAsync; CreateSample assigns it to each standard when saving is
    /// on.
    /// </summary>
    private Guid targetStandardFolderOid;
    /// <summary>
    /// Maps each supplementary title to the label id used as the custom property key; filled at the
    /// start of ConvertAsSampleAsync when custom properties are imported.
    /// </summary>
    private IDictionary<string, string> customPropertyDefaultLabelIds;
    /// <summary>
    /// Label ids whose property type was already created in this run, so
    /// CreatePropertyTypeInRepositoryIfNotAlreadyExists runs at most once per id.
    /// </summary>
    private List<string> alreadyCreatedCustomPropertyDefaultLabelIds;

    /// <summary>
    /// Only stores the injected services; all per-run state is set by the import methods.
    /// </summary>
    public SmnxImporter(
        IColibriLoggerSingleton logger,
        IStandardFactory standardFactory,
        IColorQualityRepository colorQualityRepository,
        SmnxConverter smnxConverter,
        ISpectrumConditionFactory spectrumConditionFactory,
        IFolderRepository folderRepository,
        IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory,
        IStandardRepository standardRepository,
        ISampleFactory sampleFactory,
        IColorQualityFactory colorQualityFactory,
        IJobTargetFactory jobTargetFactory,
        IJobSequenceFactory jobSequenceFactory,
        IJobMeasurementFactory jobMeasurementFactory,
        IJobConditionFactory jobConditionFactory,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IInstrumentTypeService instrumentTypeService
    )
    {
        this.logger = logger;
        this.standardFactory = standardFactory;
        this.colorQualityRepository = colorQualityRepository;
        this.smnxConverter = smnxConverter;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.folderRepository = folderRepository;
        this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
        this.standardRepository = standardRepository;
        this.sampleFactory = sampleFactory;
        this.colorQualityFactory = colorQualityFactory;
        this.jobTargetFactory = jobTargetFactory;
        this.jobSequenceFactory = jobSequenceFactory;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.jobConditionFactory = jobConditionFactory;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.instrumentTypeService = instrumentTypeService;
    }

    /// <summary>
    /// Returns true when the conversion pass ends without cancellation or exception. Entries whose
    /// spectrum cannot be converted produce no standard, but do not make the result false.
    /// </summary>
    public async Task<bool> ImportStandardsAsync(
        SmnxFile smnxFile,
        Guid aTargetStandardFolderOid,
        SmnxImportSettings anSmnxImportSettings,
        SpectrumCondition aDefaultSpectrumCondition,
        IProgress<Selratia.Domain.ProgressInformation> aProgress,
        CancellationToken ct = default)
    {
        // These checks run outside the try block below, so anything they raise is not turned into
        // a false result.
        Check.ArgumentNullCheck(anSmnxImportSettings, nameof(anSmnxImportSettings), nameof(ImportStandardsAsync));
        Check.ArgumentNullCheck(aDefaultSpectrumCondition, nameof(aDefaultSpectrumCondition), nameof(ImportStandardsAsync));
        // Stored first so that the validation errors below can already be reported.
        progress = aProgress;
        targetStandardFolderOid = aTargetStandardFolderOid;
        if (smnxFile == null)
        {
            logger.Error("smnxFile is null. Cannot import.");
            ReportProgressError(LiteralsResx.MissingSource + $": {nameof(smnxFile)}");
            return false;
        }

        // Only the target list is imported here; the sample list is read only when the default
        // case looks for a matching sample entry.
        var targets = smnxFile.SmnxListSection.TargetBaseDataList;
        if (targets == null || !targets.Any())
        {
            ReportProgressError(LiteralsResx.SMNX_NO_STANDARDS);
            return false;
        }

        // A target folder is required only when saving; a run without saving needs no folder and
        // may pass Guid.Empty.
        if (anSmnxImportSettings.Save)
        {
            // An empty id fails before the repository is queried.
            if (Guid.Empty == targetStandardFolderOid)
            {
                ReportProgressError(LiteralsResx.MissingTargetFolder);
                return false;
            }

            var targetFolder = await folderRepository.GetSingleAsync(targetStandardFolderOid, ct).ConfigureAwait(false);
            if (targetFolder == null)
            {
                ReportProgressError(LiteralsResx.NO_TARGET_FOLDER);
                return false;
            }
        }

        try
        {
            // Caches and settings are rebuilt on every call, so conditions and custom property ids
            // from an earlier import are never reused.
            spectrumConditionsCache = new Dictionary<string, SpectrumCondition>();
            jobConditionsCache = new Dictionary<string, JobCondition>();
            conditionsTargetMapping = new Dictionary<string, ConditionsModel>();
            smnxImportSettings = anSmnxImportSettings;
            defaultSpectrumCondition = aDefaultSpectrumCondition;
            customPropertyDefaultLabelIds = new Dictionary<string, string>();
            alreadyCreatedCustomPropertyDefaultLabelIds = new List<string>();
            // save comes from the settings, so each standard is stored as soon as it is built.
            // asStandard is true, so the result is keyed by each entry's own Number.
            var sampleConversionTask = await ConvertAsSampleAsync(
                    smnxImportSettings.Save,
                    smnxImportSettings.CultureInfoToUse,
                    true,
                    targets,
                    smnxFile,
                    ct)
                .ConfigureAwait(false);
            // ConvertAsSampleAsync returns null only on cancellation; the dictionary content
            // itself is not used here.
            return sampleConversionTask != null;
        }
        catch (Exception e)
        {
            // Any exception from conversion, including the wrapped one ConvertAsSampleAsync
            // throws, ends here as a generic error message plus a logged exception, and the caller
            // sees false.
            ReportProgressError(LiteralsResx.ERROR);
            logger.Error(e.Message, e);
            return false;
        }
    }

    /// <summary>
    /// Builds one color quality from the file: targets become the job target and sample entries
    /// become sequences. Returns false on failed validation, a missing template, cancellation, an
    /// exception or a failed save.
    /// </summary>
    public async Task<bool> ImportColorQualityAsync(
        string colorQualityName,
        SmnxFile smnxFile,
        Guid colorQualityTargetFolderOid,
        Guid colorQualityTemplateOid,
        SmnxImportSettings anSmnxImportSettings,
        SpectrumCondition aDefaultSpectrumCondition,
        IProgress<Selratia.Domain.ProgressInformation> aProgress,
        CancellationToken ct = default)
    {
        Check.ArgumentStringIsNotNullOrWhiteSpace(colorQualityName, nameof(colorQualityName), nameof(ImportColorQualityAsync));
        Check.ArgumentNullCheck(anSmnxImportSettings, nameof(anSmnxImportSettings), nameof(ImportColorQualityAsync));
        Check.ArgumentNullCheck(aDefaultSpectrumCondition, nameof(aDefaultSpectrumCondition), nameof(ImportColorQualityAsync));
        progress = aProgress;
        if (smnxFile == null)
        {
            logger.Error("smnxFile is null. Cannot import.");
            ReportProgressError(LiteralsResx.MissingSource + $": {nameof(smnxFile)}");
            return false;
        }

        var targets = smnxFile.SmnxListSection.TargetBaseDataList;
        if (targets == null || !targets.Any())
        {
            ReportProgressError(LiteralsResx.SMNX_NO_STANDARDS);
            return false;
        }

        if (anSmnxImportSettings.Save)
        {
            if (Guid.Empty == colorQualityTargetFolderOid)
            {
                ReportProgressError(LiteralsResx.MissingTargetFolder);
                return false;
            }

            var targetFolder = await folderRepository.GetSingleAsync(colorQualityTargetFolderOid, ct).ConfigureAwait(false);
            if (targetFolder == null)
            {
                ReportProgressError(LiteralsResx.NO_TARGET_FOLDER);
                return false;
            }
        }

        try
        {
            // An empty template id selects GetOrCreateDefaultTemplateAsync. Otherwise only the
            // requested template is loaded, and FirstOrDefault yields null when the lookup returns
            // nothing.
            var template = colorQualityTemplateOid == Guid.Empty
                ? await colorQualityRepository.GetOrCreateDefaultTemplateAsync(ct).ConfigureAwait(false)
                : (await colorQualityRepository.GetByOidsAsync(new List<Guid> { colorQualityTemplateOid }, false, ct).ConfigureAwait(false)).FirstOrDefault();
            if (template == null)
            {
                ReportProgressError(LiteralsResx.CannotLoadColorQualityTemplate);
                return false;
            }

            // Reset only after the template is found, so the early returns above leave the fields
            // untouched.
            spectrumConditionsCache = new Dictionary<string, SpectrumCondition>();
            jobConditionsCache = new Dictionary<string, JobCondition>();
            conditionsTargetMapping = new Dictionary<string, ConditionsModel>();
            smnxImportSettings = anSmnxImportSettings;
            defaultSpectrumCondition = aDefaultSpectrumCondition;
            customPropertyDefaultLabelIds = new Dictionary<string, string>();
            alreadyCreatedCustomPropertyDefaultLabelIds = new List<string>();
            var colorQualityConversionTask =
                await ConvertAsColorQualityAsync(colorQualityName, smnxFile, colorQualityTargetFolderOid, template, smnxImportSettings.CultureInfoToUse, ct)
                    .ConfigureAwait(false);
            return colorQualityConversionTask;
        }
        catch (Exception e)
        {
            ReportProgressError(LiteralsResx.ERROR);
            logger.Error(e.Message, e);
            return false;
        }
    }

    /// <summary>
    ///     Converts and saves the SmnxFile instance to a Selratia database.
    /// </summary>
    /// <remarks>
    ///     Will use the underlying save parameter to decide whether or not the data will be saved.
    /// </remarks>
    private async Task<IDictionary<int, IList<Sample>>> ConvertAsSampleAsync(
        bool save,
        CultureInfo cultureInfoToUse,
        bool asStandard,
        IList<SmnxBaseData> smnxBaseDataList,
        SmnxFile smnxFile,
        CancellationToken ct)
    {
        // Custom property ids are collected from the whole list before any sample is built,
        // because AddCustomProperties looks up each title in that map.
        var saveCustomPropertyType = smnxImportSettings.ImportCustomProperties;
        var smnxListSection = smnxFile.SmnxListSection;
        // Keyed by Number for standards and by TargetNumber for samples. Each value list keeps
        // insertion order, which ConvertAsColorQualityAsync uses as sequence order.
        IDictionary<int, IList<Sample>> targetNumberSampleDictionary = new Dictionary<int, IList<Sample>>();
        if (saveCustomPropertyType)
        {
            customPropertyDefaultLabelIds = SmnxConverter.ManageSmnxBaseDataSupplementaryAndCollectCustomProperties(smnxBaseDataList);
        }

        // Fixed before the loop; the index may still jump ahead inside it when the Try helpers
        // consume grouped entries through ref i.
        var numberOfSamplesToConvert = smnxBaseDataList.Count;
        try
        {
            for (var i = 0; i < numberOfSamplesToConvert; i++)
            {
                // Checked once per loop pass; a cancel returns null, which both callers treat as a
                // failed import.
                if (ct.IsCancellationRequested)
                {
                    ReportProgressError(LiteralsResx.SelratiaTaskStatusCancellationRequested);
                    return null;
                }

                var targetBaseData = smnxBaseDataList[i];
                // OutputCount together with the GroupTraits setting decides how many consecutive
                // entries form one sample. A count of 1 means a lone entry, 2 with trait 101 or
                // 401 means a pair, and more than 2 with trait 201 or 301 means a run of three.
                var outputCount = targetBaseData.OutputCount;
                Sample sample;
                switch (outputCount)
                {
                    case 1:
                        sample = AddSingleSample(smnxBaseDataList[i], cultureInfoToUse, asStandard, smnxListSection);
                        break;
                    // Example: entries [A (OutputCount 2, trait 101), B (trait 102), C].
                    // TryAddSciSceSample sets i to 1, the loop's i++ moves it to 2, and C is read
                    // next.
                    case 2 when targetBaseData.InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 101:
                    {
                        // The first entry's specular component is set to the combined value before
                        // pairing. If no partner follows, TryAddSciSceSample overwrites it with 1.
                        targetBaseData.InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.SpecularComponent].Settings = 3; //Sci Sce

                        if (smnxBaseDataList.Count > i + 1)
                        {
                            _ = smnxBaseDataList[i + 1].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings;
                        }

                        sample = TryAddSciSceSample(smnxBaseDataList, cultureInfoToUse, asStandard, smnxListSection, ref i);
                        break;
                    }
                    case 2 when targetBaseData.InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 401:
                        sample = TryAddBlackWhiteSample(smnxBaseDataList, cultureInfoToUse, asStandard, smnxListSection, ref i);
                        break;
                    // The geometry is set on the first entry before the three-entry check, so it
                    // stays set even when TryAddMultiAngleSample falls back to a single sample.
                    case > 2 when targetBaseData.InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 201:
                        targetBaseData.InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.Geometry].Settings = 4; //Multi
                        sample = TryAddMultiAngleSample(smnxBaseDataList, cultureInfoToUse, asStandard, smnxListSection, ref i);
                        break;
                    // Only entries with more than two outputs and trait 301 reach the UV helper;
                    // any other combination, including an OutputCount of 0, goes to the default
                    // case.
                    case > 2 when targetBaseData.InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 301:
                        sample = TryAddUv100Uv0UvAdj(smnxBaseDataList, cultureInfoToUse, asStandard, smnxListSection, ref i);
                        break;
                    default:
                    {
                        // Unrecognised combinations are reported but still imported as one single
                        // sample.
                        ReportProgressError($"{LiteralsResx.SMNX_UNKNOWN_CASE} {string.Format(LiteralsResx.SMNX_SAMPLE_AS_SINGLE_SAMPLE, smnxBaseDataList[i].Name)}");
                        try
                        {
                            // A sample-list entry whose TargetNumber equals this entry's Number
                            // lends its instrument attributes; without such an entry the fallback
                            // below is used.
                            var targetProduct = smnxListSection.SampleBaseDataList.Find(s => s.TargetNumber == smnxBaseDataList[i].Number);
                            if (targetProduct != null)
                            {
                                // The attribute set is replaced, not merged: the current entries
                                // are cleared before the matching sample's attributes are added.
                                smnxBaseDataList[i].InstrumentAttributeList.Clear();
                                foreach (var attribute in targetProduct.InstrumentAttributeList)
                                {
                                    smnxBaseDataList[i].InstrumentAttributeList.Add(attribute.Key, attribute.Value);
                                }
                            }
                            else
                            {
                                // Without a matching sample the entry is forced to a single
                                // output. Its specular component comes from
                                // defaultSpectrumCondition: SPIN gives setting 1 with the SPIN
                                // code, and anything else gives setting 2 with the SPEX code.
                                smnxBaseDataList[i].OutputCount = 1;
                                var useSci = 2;
                                var useSciText = SpecularType.SPEX.SpecularTypeCode;
                                if (SpecularType.SPIN.SpecularTypeCode == defaultSpectrumCondition.Specular) {
                                    useSci = 1;
                                    useSciText = SpecularType.SPIN.SpecularTypeCode;
                                }

                                smnxBaseDataList[i].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.SpecularComponent] = new
                                    SmnxInstrumentAttribute
                                    {
                                        Id = SmnxInstrumentAttribute.InstrumentAttribute.SpecularComponent,
                                        Settings = useSci, //Sci Sce
                                        SettingsString = useSciText
                                    };
                            }
                        }
                        catch
                        {
                            // Errors while patching attributes are only reported; the entry is
                            // still passed to AddSingleSample below.
                            ReportProgressError(string.Format(LiteralsResx.SMNX_ERROR_IMPORTING_SAMPLE, smnxBaseDataList[i].Name));
                        }

                        sample = AddSingleSample(smnxBaseDataList[i], cultureInfoToUse, asStandard, smnxListSection);
                        break;
                    }
                }

                // A null sample (failed conversion or failed group check) is skipped here; the
                // helper already reported the error.
                if (sample != null)
                {
                    if (asStandard)
                    {
                        // CreateSample returns the standardFactory result when asStandard is true,
                        // and this cast expects that result to be a Standard.
                        var standard = sample as Standard;
                        sample.SampleType = (int)SAMPLE_TYPE.Standard;
                        if (save)
                        {
                            await standardRepository.SaveAsync(standard, ct);
                            ReportProgress(string.Format(LiteralsResx.Standard0SuccessfullySaved, standard.Name));
                        }

                        // Only the first standard per Number reaches the returned dictionary.
                        // Later entries with the same Number are still saved when saving is on.
                        if (!targetNumberSampleDictionary.ContainsKey(targetBaseData.Number))
                        {
                            targetNumberSampleDictionary.Add(targetBaseData.Number, [sample]);
                        }
                    }
                    else
                    {
                        // A TargetNumber of -1 is rewritten to 1 on the base data itself, so such
                        // samples join the group of target 1.
                        if (targetBaseData.TargetNumber == -1)
                        {
                            targetBaseData.TargetNumber = 1;
                        }

                        sample.SampleType = (int)SAMPLE_TYPE.SAMPLE;
                        // Samples that share a TargetNumber are appended in file order; position k
                        // in each list becomes sequence k in ConvertAsColorQualityAsync.
                        if (!targetNumberSampleDictionary.ContainsKey(targetBaseData.TargetNumber))
                        {
                            targetNumberSampleDictionary.Add(targetBaseData.TargetNumber, [sample]);
                        }
                        else
                        {
                            targetNumberSampleDictionary[targetBaseData.TargetNumber].Add(sample);
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any failure in the loop becomes a new Exception whose message is the localized
            // prefix directly followed by the original message.
            throw new Exception(LiteralsResx.SMNX_IMPORT_FAILED + e.Message);
        }

        // The count is the number of list entries, so grouped entries count once each and skipped
        // entries are included.
        ReportProgress(string.Format(LiteralsResx.StandardImportSuccessful, numberOfSamplesToConvert));
        return targetNumberSampleDictionary;
    }

    /// <summary>
    /// Both conversion passes run with save false, so nothing is stored until the final
    /// colorQualityRepository.SaveAsync.
    /// </summary>
    private async Task<bool> ConvertAsColorQualityAsync(
        string colorQualityName,
        SmnxFile smnxFile,
        Guid colorQualityTargetFolderOid,
        ColorQuality template,
        CultureInfo cultureInfoToUse,
        CancellationToken ct)
    {
        try
        {
            var smnxBaseDataList = smnxFile.SmnxListSection.TargetBaseDataList;
            // Targets are converted first, as standards. This also fills jobConditionsCache, which
            // the condition list below depends on.
            var targetIdTargetDictionary = await ConvertAsSampleAsync(
                    false,
                    cultureInfoToUse,
                    true,
                    smnxBaseDataList,
                    smnxFile,
                    ct)
                .ConfigureAwait(false);
            if (targetIdTargetDictionary is null)
            {
                return false;
            }

            var smnxSampleDataList = smnxFile.SmnxListSection.SampleBaseDataList;
            // Sample entries are converted with asStandard false and grouped by TargetNumber;
            // their conditions go into the same caches.
            var sampleTargetIdSampleDictionary = await ConvertAsSampleAsync(
                    false,
                    cultureInfoToUse,
                    false,
                    smnxSampleDataList,
                    smnxFile,
                    ct)
                .ConfigureAwait(false);
            if (sampleTargetIdSampleDictionary is null)
            {
                return false;
            }

            // The new color quality starts from the template, with creation and modification time
            // set to the same UTC instant.
            var colorQuality = colorQualityFactory.CreateFromTemplate(template);
            colorQuality.Name = colorQualityName;
            var changeDate = DateTime.UtcNow;
            colorQuality.CreationDate = changeDate;
            colorQuality.ModificationDate = changeDate;

            // When any job condition was collected, the template's conditions are replaced by the
            // collected ones. When none was collected, the template's conditions stay.
            var conditions = jobConditionsCache.Values.ToList();
            if (conditions.Any())
            {
                colorQuality.Conditions.ClearIKnowWhatIAmDoing();
                foreach (var condition in conditions)
                {
                    colorQuality.AddNewCondition(condition);
                }
            }

            // DefaultCondition is read after the replacement, so target and sequences use a
            // condition from this file whenever one was collected.
            var jobCondition = colorQuality.DefaultCondition;
            // The standards of every Number group together form the single job target.
            var allSamples = targetIdTargetDictionary.Values.SelectMany(s => s).ToList();
            var jobTarget = jobTargetFactory.CreateTarget(template.JobTypeEnum,
                null,
                allSamples.Select(s => s.ToCQSample<CQSample>()).ToList(),
                template.Settings.LimitTemplate,
                jobCondition,
                template.Conditions.ToList());
            colorQuality.SetTarget(jobTarget);

            // DefaultIfEmpty(0) keeps Max from throwing when no sample was converted; no sequence
            // is then created. Example: groups {1: [a, b, c], 2: [d]} give maxSequences 3, and
            // sequence 0 holds a and d, sequence 1 holds b, and sequence 2 holds c.
            var maxSequences = sampleTargetIdSampleDictionary.Values.Select(v => v.Count).DefaultIfEmpty(0).Max();
            for (var sequenceOrderInSmnxFile = 0; sequenceOrderInSmnxFile < maxSequences; sequenceOrderInSmnxFile++)
            {
                if (ct.IsCancellationRequested)
                {
                    ReportProgressError(LiteralsResx.SelratiaTaskStatusCancellationRequested);
                    return false;
                }

                var allMeasurements = new List<JobMeasurement>();
                for (var j = 0; j < sampleTargetIdSampleDictionary.Count; j++)
                {
                    var value = sampleTargetIdSampleDictionary.ElementAt(j).Value;
                    // A group shorter than the current sequence index contributes nothing to that
                    // sequence.
                    if (value.Count <= sequenceOrderInSmnxFile)
                    {
                        continue;
                    }

                    var sampleMeasurement = jobMeasurementFactory.CreateFromClassicSample(value[sequenceOrderInSmnxFile].ToCQSample<CQSample>(), jobCondition, template.JobTypeEnum);
                    foreach (var sampleMeasurementItem in sampleMeasurement)
                    {
                        // Measurements linked to a color standard take that standard's name.
                        var colorStandard = sampleMeasurementItem.ColorStandard;
                        if (colorStandard != null)
                        {
                            sampleMeasurementItem.Name = colorStandard.Name;
                        }
                    }

                    allMeasurements.AddRange(sampleMeasurement);
                }

                var jobSequence = jobSequenceFactory.CreateSequence(template.JobTypeEnum, null, allMeasurements, jobCondition);
                // The sequence number is the position within each TargetNumber list, and it is
                // assigned after the sequence is created.
                jobSequence.Sequence = sequenceOrderInSmnxFile;
                colorQuality.AddOrReplaceNewSequence(colorQualityRepository, jobSequence, null);
            }

            // The loop checks only at the start of each pass, so this final check runs before
            // evaluations and saving.
            if (ct.IsCancellationRequested)
            {
                ReportProgressError(LiteralsResx.SelratiaTaskStatusCancellationRequested);
                return false;
            }

            // Evaluations are created only when the color quality has a condition collection.
            if (colorQuality.Conditions != null)
            {
                colorQuality.CreateEvaluations();
            }

            colorQuality.UpdateProperties();

            // SaveAsync's result is treated as a count; zero or less is reported as a save error
            // and returns false.
            if (smnxImportSettings.Save)
            {
                colorQuality.FolderOid = colorQualityTargetFolderOid;
                var i = await colorQualityRepository.SaveAsync(colorQuality, ct).ConfigureAwait(false);
                if (0 >= i)
                {
                    ReportProgress(LiteralsResx.ErrorDuringSaving);
                    return false;
                }
            }
        }
        catch (Exception e)
        {
            throw new Exception(LiteralsResx.SMNX_IMPORT_FAILED + e.Message);
        }

        // Reached when conversion finished, whether saving was on or off.
        ReportProgress(LiteralsResx.SUCCESSFULLY_IMPORTED);
        return true;
    }

    /// <summary>
    /// With no condition, the fixed format SpectrumFormat.R4001031 is used. Otherwise the format is
    /// looked up from the condition's first value, step and value count.
    /// </summary>
    private static SpectrumFormat GetDefaultTargetSpectrumFormat(SpectrumCondition spectrumCondition)
    {
        if (spectrumCondition is null)
        {
            return SpectrumFormat.R4001031;
        }

        return SpectrumFormat.GetSpectrumFormat(spectrumCondition.FirstValue, spectrumCondition.Step, spectrumCondition.ValuesCount);
    }

    /// <summary>
    /// Converts the entry's spectrum toward the default condition's format. The converter reports
    /// the format it actually used through targetSpectrumFormat and any problem as text, which is
    /// forwarded as an error without stopping. A null result means conversion failed.
    /// </summary>
    private double[] ExtractSpectrum(SmnxBaseData sampleBaseData, bool asStandard, SmnxListSection smnxListSection, out SpectrumFormat targetSpectrumFormat)
    {
        var convertedSpectrum = smnxConverter.GetConvertedSpectrum(sampleBaseData, smnxListSection, asStandard, GetDefaultTargetSpectrumFormat(defaultSpectrumCondition), false, out targetSpectrumFormat, out var messageError);
        if(!string.IsNullOrEmpty(messageError))
            ReportProgressError(messageError);

        return convertedSpectrum;
    }

    /// <summary>
    /// When GetCreationDate reports failure, its message is reported and the out value it produced
    /// is still returned.
    /// </summary>
    private DateTime ExtractCreationDate(SmnxBaseData sample, CultureInfo cultureInfoToUse)
    {
        if (!smnxConverter.GetCreationDate(sample, cultureInfoToUse, out var creationDate, out var messageError))
            ReportProgressError(messageError);
        return creationDate;
    }

    /// <summary>
    /// The spectrum is extracted first because its resulting format is needed by ExtractCondition.
    /// When extraction fails, the date and condition are defaulted, so callers must check
    /// convertedSpectrum for null.
    /// </summary>
    private void ExtractSampleData(SmnxBaseData sampleBaseData, CultureInfo cultureInfoToUse, bool asStandard, SmnxListSection smnxListSection, out double[] convertedSpectrum, out DateTime creationDate,
        out SpectrumCondition spectrumCondition)
    {
        convertedSpectrum = ExtractSpectrum(sampleBaseData, asStandard, smnxListSection, out var targetSpectrumFormat);
        if (convertedSpectrum == null)
        {
            ReportProgressError(LiteralsResx.InvalidSpectrumFormat);
            creationDate = new DateTime();
            spectrumCondition = null;
            return;
        }

        creationDate = ExtractCreationDate(sampleBaseData, cultureInfoToUse);
        ExtractCondition(
            sampleBaseData,
            targetSpectrumFormat,
            asStandard,
            smnxListSection,
            out spectrumCondition);
    }

    /// <summary>
    /// Builds one measurement from one spectrum, with no black spectrum, and wraps it in a standard
    /// or sample; returns null if the spectrum could not be converted.
    /// </summary>
    private Sample AddSingleSample(SmnxBaseData sampleBaseData, CultureInfo cultureInfoToUse, bool asStandard, SmnxListSection smnxListSection)
    {
        ExtractSampleData(
            sampleBaseData,
            cultureInfoToUse,
            asStandard,
            smnxListSection,
            out var targetConvertedSpectrum,
            out var creationDate,
            out var spectrumCondition);
        if (targetConvertedSpectrum == null)
        {
            return null;
        }

        var measurement = ifrxImporterMeasurementFactory.Create(
            spectrumCondition,
            new List<double[]> { targetConvertedSpectrum },
            null,
            creationDate);
        // The color preview is computed on the measurement before it is attached to the sample.
        measurement.CalculateColorPreview(colorCoordinateCalculator);
        return CreateSample(sampleBaseData, asStandard, creationDate, new List<Measurement> { measurement });
    }

    /// <summary>
    /// Both branches pass a new BlobSample and no custom properties; AddCustomProperties fills the
    /// properties afterwards from the supplementary data.
    /// </summary>
    private Sample CreateSample(SmnxBaseData sampleBaseData, bool asStandard, DateTime creationDate, IList<Measurement> measurements)
    {
        if (asStandard)
        {
            var standard = standardFactory.Create(
                sampleBaseData.UniqueId,
                sampleBaseData.Name,
                memo: sampleBaseData.Comment,
                creationDate: creationDate,
                modificationDate: creationDate,
                status: Selratia.Domain.Constants.SampleLifeCycleStatus.Undefined,
                measurements: measurements,
                substrate: null,
                breakdowns: null,
                limits: null,
                solidRecipes: null,
                colorimetrySampleType: ColorimetrySampleType.DEFAULT.Code,
                null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                blobSample: new BlobSample(),
                null, null, null, null, null, null, null, null,
                customProperties: null);
            // The folder is set only when saving; otherwise the standard keeps the FolderOid the
            // factory gave it.
            if (smnxImportSettings.Save)
            {
                standard.FolderOid = targetStandardFolderOid;
            }

            AddCustomProperties(sampleBaseData, standard);

            // Only standards report a per-item import message; plain samples do not.
            ReportProgress(string.Format(LiteralsResx.Standard0SuccessfullyImported, standard.Name));
            return standard;
        }

        var sample = sampleFactory.Create(
            SAMPLE_TYPE.SAMPLE,
            sampleBaseData.UniqueId,
            sampleBaseData.Name,
            memo: sampleBaseData.Comment,
            creationDate: creationDate,
            modificationDate: creationDate,
            status: Selratia.Domain.Constants.SampleLifeCycleStatus.Undefined,
            measurements: measurements,
            substrate: null,
            colorimetrySampleType: null,
            solidRecipes: null,
            breakdowns: null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            blobSample: new BlobSample(),
            customProperties: null);
        AddCustomProperties(sampleBaseData, sample);
        return sample;
    }

    /// <summary>
    /// Adds one DomainCustomProperty, keyed by its label id, for each supplementary slot with a
    /// non-blank value. When saving, the property type is created once per label id per run before
    /// it is used.
    /// </summary>
    private void AddCustomProperties(SmnxBaseData sampleBaseData, ModelBaseCustomProperties sample)
    {
        if (!smnxImportSettings.ImportCustomProperties)
        {
            return;
        }

        for (var i = 0; i < sampleBaseData.SupplementaryCount; i++)
        {
            // Title and NumericTitle are read by the same index up to SupplementaryCount, so both
            // must hold at least that many items.
            var title = sampleBaseData.Title[i];
            var value = sampleBaseData.NumericTitle[i];
            if (string.IsNullOrWhiteSpace(value))
            {
                continue;
            }

            // Relies on every title having an entry in the map built at the start of
            // ConvertAsSampleAsync.
            var customPropertyDefaultLabelId = customPropertyDefaultLabelIds[title];
            if (smnxImportSettings.Save && !alreadyCreatedCustomPropertyDefaultLabelIds.Contains(customPropertyDefaultLabelId))
            {
                smnxConverter.CreatePropertyTypeInRepositoryIfNotAlreadyExists(customPropertyDefaultLabelId, title);
                alreadyCreatedCustomPropertyDefaultLabelIds.Add(customPropertyDefaultLabelId);
            }

            var customProperty = new Selratia.Domain.Tracking.DomainCustomProperty(
                SequentialGuidCreator.NewGuid(),
                sample.Oid,
                null,
                customPropertyDefaultLabelId,
                value);
            sample.CustomProperties.Add(customPropertyDefaultLabelId, customProperty);
        }
    }

    /// <summary>
    /// Takes three consecutive entries with traits 301, 302 and 303 as one sample and advances i by
    /// two. If fewer than three entries remain or the traits differ, the current entry is imported
    /// alone and i is unchanged. Example: with i = 4 in a 7-entry list, 7 &gt; 6 holds, entries 4
    /// to 6 are used, i becomes 6, and the loop's i++ ends the walk.
    /// </summary>
    private Sample TryAddUv100Uv0UvAdj(IList<SmnxBaseData> smnxBaseDataList, CultureInfo cultureInfoToUse, bool asStandard, SmnxListSection smnxListSection, ref int i)
    {
        if (smnxBaseDataList.Count > i + 2
            && smnxBaseDataList[i].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 301 //UV format 100%
            && smnxBaseDataList[i + 1].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 302 //UV format 0%
            && smnxBaseDataList[i + 2].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 303) //UV format 1050nm spec
        {
            IList<SmnxBaseData> allMeasurementsForThisSample = new List<SmnxBaseData>(3);
            var groupTraitSettings = new[] { 301, 302, 303 };
            // Entries are collected in trait order, which AddUv100Uv0UvAdj relies on to keep the
            // spectra in that order.
            for (var j = 0; j < 3; j++)
            {
                allMeasurementsForThisSample.Add(smnxBaseDataList[i + j]);
                if (smnxBaseDataList[i + j].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings != groupTraitSettings[j])
                {
                    ReportProgressError(LiteralsResx.SMNX_ERROR_WITH_GROUPTRAITS);
                    return null;
                }
            }

            i = i + 2;
            // Uses the culture from the settings; both callers pass that same culture as
            // cultureInfoToUse.
            return AddUv100Uv0UvAdj(allMeasurementsForThisSample, smnxImportSettings.CultureInfoToUse, asStandard, smnxListSection);
        }

        return AddSingleSample(smnxBaseDataList[i], cultureInfoToUse, asStandard, smnxListSection);
    }

    /// <summary>
    /// Same grouping for traits 201, 202 and 203. Only three entries are taken, even when
    /// OutputCount is larger.
    /// </summary>
    private Sample TryAddMultiAngleSample(IList<SmnxBaseData> smnxBaseDataList, CultureInfo cultureInfoToUse, bool asStandard, SmnxListSection smnxListSection, ref int i)
    {
        if (smnxBaseDataList.Count > i + 2
            && smnxBaseDataList[i].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 201
            && smnxBaseDataList[i + 1].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 202
            && smnxBaseDataList[i + 2].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 203)
        {
            IList<SmnxBaseData> allMeasurementsForThisSample = new List<SmnxBaseData>(3);
            var groupTraitSettings = new[] { 201, 202, 203 };
            for (var j = 0; j < 3; j++)
            {
                allMeasurementsForThisSample.Add(smnxBaseDataList[i + j]);
                if (smnxBaseDataList[i + j].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings != groupTraitSettings[j])
                {
                    ReportProgressError(LiteralsResx.SMNX_ERROR_WITH_GROUPTRAITS);
                    return null;
                }
            }

            i = i + 2;
            return AddMultiAngleSample(allMeasurementsForThisSample, smnxImportSettings.CultureInfoToUse, asStandard, smnxListSection);
        }

        return AddSingleSample(smnxBaseDataList[i], cultureInfoToUse, asStandard, smnxListSection);
    }

    /// <summary>
    /// Pairs the current entry with a following trait 402 entry into one white/black measurement.
    /// </summary>
    private Sample TryAddBlackWhiteSample(IList<SmnxBaseData> smnxBaseDataList, CultureInfo cultureInfoToUse, bool asStandard, SmnxListSection smnxListSection, ref int i)
    {
        // for SPC files, both white and black are contained in the same file. We give it a GroupTrait number to recognise this and they appear as two sequential 
        // target baseDatas.
        var targetBaseDataWhite = smnxBaseDataList[i]; // first one is the white measurement
        if (smnxBaseDataList.Count > i + 1 && smnxBaseDataList[i + 1].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 402)
        {
            // i is advanced before the trait check, so a failed check still consumes both entries.
            // Coming from ConvertAsSampleAsync, the first entry already has trait 401 and the
            // second trait 402.
            var targetBaseDataBlack = smnxBaseDataList[++i];
            if (targetBaseDataWhite.InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings != 401 // white
                || targetBaseDataBlack.InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings != 402) // black
            {
                ReportProgressError(LiteralsResx.SMNX_ERROR_WITH_GROUPTRAITS);
                return null;
            }

            return AddWhiteBlackSample(targetBaseDataWhite, targetBaseDataBlack, smnxImportSettings.CultureInfoToUse, asStandard, smnxListSection);
        }

        // Without a following 402 entry, the current entry is imported alone.
        return AddSingleSample(smnxBaseDataList[i], cultureInfoToUse, asStandard, smnxListSection);
    }


    /// <summary>
    /// Pairs the current trait 101 entry with a following trait 102 entry into one measurement
    /// holding both spectra.
    /// </summary>
    private Sample TryAddSciSceSample(IList<SmnxBaseData> smnxBaseDataList, CultureInfo cultureInfoToUse, bool asStandard, SmnxListSection smnxListSection, ref int i)
    {
        // For SPC files, both SCI and SCE are contained in the same file. We give it a GroupTrait number to recognise this and they appear as two sequential 
        // target baseDatas in the smnxFile.
        var targetBaseDataSci = smnxBaseDataList[i]; // first one is the SCI measurement
        if (smnxBaseDataList.Count > i + 1 && smnxBaseDataList[i + 1].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings == 102)
        {
            var targetBaseDataSce = smnxBaseDataList[++i]; // second one is the SCE measurement
            if (targetBaseDataSci.InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings != 101 // SCI
                || targetBaseDataSce.InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.GroupTraits].Settings != 102) // SCE
            {
                ReportProgressError(LiteralsResx.SMNX_ERROR_WITH_GROUPTRAITS);
                return null;
            }

            return AddSciSceSample(targetBaseDataSci, targetBaseDataSce, cultureInfoToUse, asStandard, smnxListSection);
        }

        // With no SCE partner, the specular setting is reset to 1 so the lone entry is treated as
        // SCI, replacing the combined value set by the caller.
        smnxBaseDataList[i].InstrumentAttributeList[SmnxInstrumentAttribute.InstrumentAttribute.SpecularComponent].Settings = 1; //Sci
        return AddSingleSample(smnxBaseDataList[i], cultureInfoToUse, asStandard, smnxListSection);
    }

    /// <summary>
    /// Both spectra go into one measurement, SCI first, with condition and creation date from the
    /// SCI entry. The SCE condition is still resolved, so it can add entries to both caches.
    /// </summary>
    private Sample AddSciSceSample(
        SmnxBaseData targetBaseDataSci,
        SmnxBaseData targetBaseDataSce,
        CultureInfo cultureInfoToUse,
        bool asStandard,
        SmnxListSection smnxListSection)
    {
        ExtractSampleData(targetBaseDataSci,
            cultureInfoToUse,
            asStandard,
            smnxListSection,
            out var targetConvertedSpectrumSci,
            out var creationDateSci,
            out var spectrumConditionSci);
        if (targetConvertedSpectrumSci == null)
        {
            return null;
        }

        ExtractSampleData(
            targetBaseDataSce,
            cultureInfoToUse,
            asStandard,
            smnxListSection,
            out var targetConvertedSpectrumSce,
            out var creationDateSce,
            out var spectrumConditionSce);
        if (targetConvertedSpectrumSce == null)
        {
            return null;
        }

        var measurement = ifrxImporterMeasurementFactory.Create(
            spectrumConditionSci,
            new List<double[]> { targetConvertedSpectrumSci, targetConvertedSpectrumSce },
            null,
            creationDateSci);
        measurement.CalculateColorPreview(colorCoordinateCalculator);
        return CreateSample(targetBaseDataSci, asStandard, creationDateSci, new List<Measurement> { measurement });
    }

    /// <summary>
    /// The white spectrum goes into the main list and the black one into the separate list. The
    /// black entry's date and condition are discarded, but its condition still lands in the caches.
    /// </summary>
    private Sample AddWhiteBlackSample(
        SmnxBaseData targetBaseDataWhite,
        SmnxBaseData targetBaseDataBlack,
        CultureInfo cultureInfoToUse,
        bool asStandard,
        SmnxListSection smnxListSection)
    {
        ExtractSampleData(
            targetBaseDataWhite,
            cultureInfoToUse,
            asStandard,
            smnxListSection,
            out var targetConvertedSpectrumWhite,
            out var creationDateWhite,
            out var spectrumConditionWhite);
        if (targetConvertedSpectrumWhite == null)
        {
            return null;
        }

        ExtractSampleData(
            targetBaseDataBlack,
            cultureInfoToUse,
            asStandard,
            smnxListSection,
            out var targetConvertedSpectrumBlack,
            out _,
            out _);
        if (targetConvertedSpectrumBlack == null)
        {
            return null;
        }

        var measurement = ifrxImporterMeasurementFactory.Create(
            spectrumConditionWhite,
            new List<double[]> { targetConvertedSpectrumWhite },
            new List<double[]> { targetConvertedSpectrumBlack },
            creationDateWhite);
        measurement.CalculateColorPreview(colorCoordinateCalculator);
        return CreateSample(targetBaseDataWhite, asStandard, creationDateWhite, new List<Measurement> { measurement });
    }

    /// <summary>
    /// Spectra keep entry order, and condition and date come from the first entry; any failed
    /// conversion drops the whole sample.
    /// </summary>
    private Sample AddMultiAngleSample(IList<SmnxBaseData> allMeasurementsForThisSample, CultureInfo cultureInfoToUse, bool asStandard, SmnxListSection smnxListSection)
    {
        var targetConvertedSpectrums = new List<double[]>();

        var firstSpectrum = allMeasurementsForThisSample[0];
        ExtractSampleData(
            firstSpectrum,
            cultureInfoToUse,
            asStandard,
            smnxListSection,
            out var firstTargetConvertedSpectrum,
            out var creationDate,
            out var spectrumCondition);
        if (firstTargetConvertedSpectrum == null)
        {
            return null;
        }

        targetConvertedSpectrums.Add(firstTargetConvertedSpectrum);
        for (var i = 1; i < allMeasurementsForThisSample.Count; i++)
        {
            ExtractSampleData(
                allMeasurementsForThisSample[i],
                cultureInfoToUse,
                asStandard,
                smnxListSection,
                out var nextTargetConvertedSpectrum,
                out _,
                out _);
            if (nextTargetConvertedSpectrum == null)
            {
                return null;
            }

            targetConvertedSpectrums.Add(nextTargetConvertedSpectrum);
        }

        var measurement = ifrxImporterMeasurementFactory.Create(
            spectrumCondition,
            targetConvertedSpectrums,
            null,
            creationDate);
        measurement.CalculateColorPreview(colorCoordinateCalculator);
        return CreateSample(firstSpectrum, asStandard, creationDate, new List<Measurement> { measurement });
    }

    /// <summary>
    /// Built the same way as AddMultiAngleSample: spectra in entry order (traits 301, 302, 303 from
    /// the caller), condition and date from the first entry, and null if any conversion fails.
    /// </summary>
    private Sample AddUv100Uv0UvAdj(IList<SmnxBaseData> allMeasurementsForThisSample, CultureInfo cultureInfoToUse, bool asStandard, SmnxListSection smnxListSection)
    {
        var targetConvertedSpectrums = new List<double[]>();

        var firstSpectrum = allMeasurementsForThisSample[0];
        ExtractSampleData(
            firstSpectrum,
            cultureInfoToUse,
            asStandard,
            smnxListSection,
            out var firstTargetConvertedSpectrum,
            out var creationDate,
            out var spectrumCondition);
        if (firstTargetConvertedSpectrum == null)
        {
            return null;
        }

        targetConvertedSpectrums.Add(firstTargetConvertedSpectrum);
        for (var i = 1; i < allMeasurementsForThisSample.Count; i++)
        {
            ExtractSampleData(
                allMeasurementsForThisSample[i],
                cultureInfoToUse,
                asStandard,
                smnxListSection,
                out var nextTargetConvertedSpectrum,
                out _,
                out _);
            if (nextTargetConvertedSpectrum == null)
            {
                return null;
            }

            targetConvertedSpectrums.Add(nextTargetConvertedSpectrum);
        }

        var measurement = ifrxImporterMeasurementFactory.Create(
            spectrumCondition,
            targetConvertedSpectrums,
            null,
            creationDate);
        measurement.CalculateColorPreview(colorCoordinateCalculator);
        return CreateSample(firstSpectrum, asStandard, creationDate, new List<Measurement> { measurement });
    }

    /// <summary>
    ///     Extracts the spectrum condition
    /// </summary>
    private void ExtractCondition(SmnxBaseData sampleBaseData, SpectrumFormat targetSpectrumFormat, bool isStandard, SmnxListSection smnxListSection, out SpectrumCondition spectrumCondition)
    {
        // The default conditions model fills what the entry lacks. Cutoff, geometry and specular
        // fall back to it when null; geometry and instrument type then fall back to an empty
        // string.
        var spectrumSampleDefaultSpectrumConditionsModel = GetDefaultConditionsModel();
        var conditionsModel = SmnxConverter.GetConditionsModel(
            sampleBaseData,
            smnxListSection,
            isStandard,
            "",
            spectrumSampleDefaultSpectrumConditionsModel,
            conditionsTargetMapping);

        // The format is looked up again from its three values and converted to the color quality
        // form, which both cache keys and the job condition use.
        var spectrumFormat = SpectrumFormat.GetSpectrumFormat(targetSpectrumFormat.FirstValue, targetSpectrumFormat.Step, targetSpectrumFormat.ValuesCount).ToColorQualitySpectrumFormat();

        var aperture = conditionsModel.Aperture;
        var cutOff = conditionsModel.CutOff ?? spectrumSampleDefaultSpectrumConditionsModel.CutOff;
        var colorCoordinateGeometryType = GeometryType.GetGeometryType(conditionsModel.Geometry ?? spectrumSampleDefaultSpectrumConditionsModel.Geometry ?? "");
        var colorCoordinateSpecularType = SpecularType.GetSpecularTypeOrDefaultByCode(conditionsModel.Specular ?? spectrumSampleDefaultSpectrumConditionsModel.Specular);
        var colorCoordinateSpecularGeometryType = SpecularGeometryType.FromSpecularAndGeometryOrDefault(colorCoordinateGeometryType, colorCoordinateSpecularType);
        var instrumentType = instrumentTypeService.GetClosestInstrumentType(conditionsModel.InstrumentType ?? "");
        // Filter type and cutoff type are both derived from the same cutOff value.
        var spectralFilterType = FilterTypeCombined.TryGetFromFilterAndCutoff(FilterType.GetFilterTypeByCode(cutOff), FilterCutoffType.FromCutoffOrNull(cutOff));
        // The first segment joins FirstValue, Step and ValuesCount with separators; the remaining
        // fields then decide whether two formats share a cached condition.
        var keySpectrumCondition = $"{spectrumFormat.FirstValue}_{spectrumFormat.Step}_{spectrumFormat.ValuesCount}_" +
                                   $"{colorCoordinateSpecularGeometryType.Code}" +
                                   $"{conditionsModel.Origin}" +
                                   $"{instrumentType}" +
                                   $"{conditionsModel.InstrumentSerialNumber}" +
                                   $"{conditionsModel.Aperture}" +
                                   $"{cutOff}";
        // On a cache hit TryGetValue has already assigned the out parameter, so nothing else is
        // needed in that branch.
        if (spectrumConditionsCache.TryGetValue(keySpectrumCondition, out spectrumCondition))
        {
            //The conditions is found in the cache
        }
        else
        {
            // Origin is cast from the model's value to SpectrumOriginType, and the
            // bandpass-corrected flag is taken from the instrument type's guess.
            spectrumCondition = spectrumConditionFactory.Create(
                spectrumFormat.ToSpectrumFormat(),
                colorCoordinateSpecularGeometryType,
                (SpectrumOriginType)conditionsModel.Origin,
                instrumentType,
                conditionsModel.InstrumentSerialNumber,
                conditionsModel.Aperture,
                spectralFilterType.Filter,
                spectralFilterType.FilterCutoff,
                cutOff,
                instrumentType.GuessBandpassCorrectedState());
            spectrumConditionsCache.Add(keySpectrumCondition, spectrumCondition);
        }

        // Job conditions use their own key, which adds illuminant, observer and filter and leaves
        // out origin. Two entries can therefore share a spectrum condition yet need separate job
        // conditions.
        var keyJobCondition =
            $"{(string)conditionsModel.Illuminant}" +
            $"{conditionsModel.Observer}" +
            $"{(string)colorCoordinateGeometryType}" +
            $"{colorCoordinateSpecularType}" +
            $"{instrumentType}" +
            $"{conditionsModel.InstrumentSerialNumber}" +
            $"{spectrumFormat.FirstValue}" +
            $"{spectrumFormat.Step}" +
            $"{spectrumFormat.ValuesCount}" +
            $"{spectralFilterType.Filter}" +
            $"{conditionsModel.Aperture}" +
            $"{cutOff}";
        // Only the first job condition per key is kept. It is not returned;
        // ConvertAsColorQualityAsync reads it later from jobConditionsCache.
        if (!jobConditionsCache.ContainsKey(keyJobCondition))
        {
            var jobCondition = jobConditionFactory.Create(
                stdIlluminant: conditionsModel.Illuminant,
                stdObserver: conditionsModel.Observer,
                geometryType: colorCoordinateGeometryType,
                specularType: colorCoordinateSpecularType,
                name: string.Empty,
                angleSequence: null,
                applySaunderson: null,
                subtractGlossStd: null,
                glossSubtractionStd: null,
                subtractGlossSample: null,
                glossSubtractionSample: null,
                instrumentFactor: null,
                instrumentOffset: null,
                instrumentType: instrumentType,
                instrumentSerialNumber: conditionsModel.InstrumentSerialNumber,
                spectrumAdjustmentMode: SpectrumAdjustmentMode.None,
                spectrumFormat: spectrumFormat,
                filterType: spectralFilterType.ToColorQualityFilterType(),
                jobLimits: null,
                aperture: conditionsModel.Aperture,
                sequence: null);
            jobConditionsCache.Add(keyJobCondition, jobCondition);
        }
    }

    /// <summary>
    /// Built anew on each call from defaultSpectrumCondition, which the import method must have set
    /// beforehand.
    /// </summary>
    private ConditionsModel GetDefaultConditionsModel()
    {
        return AsSpectrumConditionsModel(defaultSpectrumCondition);
    }

    /// <summary>
    /// Copies eight fields. Illuminant, Observer and Origin are not set, so they keep
    /// ConditionsModel's default values.
    /// </summary>
    private static ConditionsModel AsSpectrumConditionsModel(SpectrumCondition condition)
    {
        return new ConditionsModel
        {
            Mode = condition.Mode,
            Geometry = condition.Geometry,
            Specular = condition.Specular,
            InstrumentSupplier = condition.InstrumentSupplier,
            InstrumentType = condition.InstrumentType,
            InstrumentSerialNumber = condition.InstrumentSerialNumber,
            Aperture = condition.Aperture,
            CutOff = condition.CutOff
        };
    }

    /// <summary>
    /// Sends informational messages; ReportProgressError sends the same kind of object marked with
    /// the Error type.
    /// </summary>
    private void ReportProgress(string message)
    {
        progress?.Report(new Selratia.Domain.ProgressInformation(message));
    }

    private void ReportProgressError(string message)
    {
        progress?.Report(new Selratia.Domain.ProgressInformation(message, Selratia.Domain.Constants.ProgressInfoType.Error));
    }
}
