/*
 * Reads a QTX stream into standard DTOs, each holding its own batch DTOs, and turns the selected
 * ones into Standard entities. ImportAsync reads the stream and passes the list to
 * HandleDtosAsync. HandleDtosAsync walks each standard and, when samples are selected, its
 * batches, calling HandleStandardAsync for each one. HandleStandardAsync derives geometry,
 * spectrum format and instrument type from the measurement DTO, converts the spectrum to a fixed
 * target format, builds a measurement and a Standard, and hands it to SaveStandardAsync. Saving
 * renames the entity on name clashes in the target folder unless a dry run is requested. Progress
 * goes to the optional reporter, and errors go to the logger.
 */
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportTools.Abstractions.Interfaces.Qtx;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.ImportExport.Qtx;

public class QtxImporter : IQtxImporter
{
    private readonly IColibriLogger logger;
    private readonly IStandardRepository standardRepository;
    private readonly IQtxStreamReader qtxStreamReader;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly IIfrxImporterMeasurementFactory measurementFactory;
    private readonly IStandardFactory standardFactory;
    private readonly ISpectrumHelper spectrumHelper;
    private readonly IDateTimeAdapter dateTimeAdapter;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;
    private readonly IOverblackSpectrumCalculator overblackSpectrumCalculator;
    /// <summary>
    /// A concrete class rather than an interface; its match cache lives as long as this importer
    /// instance and is shared by every import it runs.
    /// </summary>
    private readonly QtxInstrumentTypeExtractor qtxInstrumentTypeExtractor;

    public QtxImporter(
        IColibriLogger logger,
        IStandardRepository standardRepository,
        IQtxStreamReader qtxStreamReader,
        ISpectrumConditionFactory spectrumConditionFactory,
        IIfrxImporterMeasurementFactory measurementFactory,
        IStandardFactory standardFactory,
        ISpectrumHelper spectrumHelper,
        IDateTimeAdapter dateTimeAdapter,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator,
        IOverblackSpectrumCalculator overblackSpectrumCalculator,
        QtxInstrumentTypeExtractor qtxInstrumentTypeExtractor)
    {
        this.logger = logger;
        this.standardRepository = standardRepository;
        this.qtxStreamReader = qtxStreamReader;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.measurementFactory = measurementFactory;
        this.standardFactory = standardFactory;
        this.spectrumHelper = spectrumHelper;
        this.dateTimeAdapter = dateTimeAdapter;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.overblackSpectrumCalculator = overblackSpectrumCalculator;
        this.qtxInstrumentTypeExtractor = qtxInstrumentTypeExtractor;
    }

    /// <summary>
    /// The null check sits outside the try, so a null stream still throws. Any later exception is
    /// logged, reported as an error with -1 counters, and swallowed. The caller then gets an empty
    /// list, because AddRange only runs after HandleDtosAsync completes, even if some standards
    /// were already saved.
    /// </summary>
    public async Task<IReadOnlyCollection<Standard>> ImportAsync(
        Stream stream,
        QtxImportSettingsTuple qtxImportSettingsTuple,
        Guid standardFolderOid,
        IReadonlyCommonSpectrumCondition? spectrumConditionOverride,
        IProgress<ProgressInformation>? progress = null,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(stream, nameof(stream));

        List<Standard> standards = [];

        try
        {
            var list = await qtxStreamReader.ReadFromStream(stream);

            // An empty read reports EMPTY and returns the empty list without touching the handling
            // path.
            if (list.Count == 0)
            {
                progress?.Report(new ProgressInformation(LiteralsResx.EMPTY));
                logger.ErrorFormat("Could not find any samples in QTX");
                return standards;
            }

            // The spread copies the read result into a new collection, which is passed as the
            // read-only collection HandleDtosAsync expects.
            var res = await HandleDtosAsync(qtxImportSettingsTuple, spectrumConditionOverride, standardFolderOid, [.. list], progress, ct).ConfigureAwait(false);
            standards.AddRange(res);
        }
        catch (Exception e)
        {
            progress?.Report(new ProgressInformation(LiteralsResx.ERROR, ProgressInfoType.Error, -1, -1, -1));
            logger.Error(e.Message, e);
        }

        return standards;
    }

    /// <summary>
    /// The progress total counts only the selected kinds. For example, two standards with 3 and 1
    /// batches give 2 + 4 = 6 with both flags, 2 with standards only, and 4 with samples only.
    /// </summary>
    private async Task<IReadOnlyCollection<Standard>> HandleDtosAsync(
        QtxImportSettingsTuple qtxImportSettingsTuple,
        IReadonlyCommonSpectrumCondition? spectrumConditionOverride,
        Guid standardFolderOid,
        IReadOnlyCollection<ImportExportTools.Abstractions.Dtos.Qtx.QtxStandardColorDto> dtos,
        IProgress<ProgressInformation>? progress = null,
        CancellationToken ct = default)
    {
        int current = 0;
        int dtosLength = dtos.Count;
        int dtosSampleLength = dtos.Sum(i => i.Batches.Count);
        int totalEntities = 0;

        if (qtxImportSettingsTuple.ImportStandards)
        {
            totalEntities += dtosLength;
        }

        if (qtxImportSettingsTuple.ImportSamples)
        {
            totalEntities += dtosSampleLength;
        }

        List<Standard> standards = [];
        // With neither flag set, it reports INVALID and returns an empty list before the start
        // message is sent.
        if (!qtxImportSettingsTuple.ImportStandards && !qtxImportSettingsTuple.ImportSamples)
        {
            logger.Error("Nothing to import is selected.");
            progress?.Report(new ProgressInformation(LiteralsResx.INVALID));
            return standards;
        }

        progress?.Report(new ProgressInformation(string.Format(LiteralsResx.StartingStandardImport, totalEntities), ProgressInfoType.Done, 0, 0, totalEntities));
        foreach (var qtxStandardColorDto in dtos)
        {
            // This reports the count handled so far before each standard. The counter only
            // advances for entities actually built.
            progress?.Report(new ProgressInformation(string.Empty, ProgressInfoType.Ok, 0, current, totalEntities));

            if (qtxImportSettingsTuple.ImportStandards)
            {
                var standard = await HandleStandardAsync(
                    qtxStandardColorDto.Measurement,
                    qtxStandardColorDto.Name,
                    qtxStandardColorDto.ColorId,
                    qtxStandardColorDto.Comment,
                    qtxStandardColorDto.CreationDate,
                    qtxStandardColorDto.ModificationDate,
                    standardFolderOid,
                    qtxImportSettingsTuple,
                    spectrumConditionOverride,
                    progress,
                    ct).ConfigureAwait(false);

                standards.Add(standard);
                current++;
            }

            // Without sample import, the batches of this standard are skipped, but the loop goes
            // on to the next standard.
            if (!qtxImportSettingsTuple.ImportSamples)
            {
                logger.Debug("No sample import chosen.");
                continue;
            }

            // Each batch becomes its own Standard in the same folder and is handled after its
            // parent standard.
            foreach (var qtxBatchColorDto in qtxStandardColorDto.Batches)
            {
                var standard = await HandleStandardAsync(
                    qtxBatchColorDto.Measurement,
                    qtxBatchColorDto.Name,
                    qtxBatchColorDto.ColorId,
                    qtxBatchColorDto.Comment,
                    qtxBatchColorDto.CreationDate,
                    qtxBatchColorDto.ModificationDate,
                    standardFolderOid,
                    qtxImportSettingsTuple,
                    spectrumConditionOverride,
                    progress,
                    ct).ConfigureAwait(false);

                standards.Add(standard);
                current++;
            }
        }

        // standards.Count includes entities that were not persisted because of a dry run or a
        // caught save error, since they are added to the list regardless.
        progress?.Report(new ProgressInformation(string.Format(LiteralsResx.StandardImportSuccessful, standards.Count) + "\n", ProgressInfoType.Done, 0, current, totalEntities));
        return standards;
    }

    private async Task<Standard> HandleStandardAsync(
        ImportExportTools.Abstractions.Dtos.Qtx.QtxColorMeasurementDto qtxColorMeasurementDto,
        string name,
        Guid colorId,
        string comment,
        DateTimeOffset? creationDate,
        DateTimeOffset? modificationDate,
        Guid standardFolderOid,
        QtxImportSettingsTuple qtxImportSettingsTuple,
        IReadonlyCommonSpectrumCondition? spectrumConditionOverride,
        IProgress<ProgressInformation>? progress = null,
        CancellationToken ct = default
    )
    {
        // The override is only consulted as a fallback geometry when the file's viewing text
        // yields Wildcard.
        IReadonlyCommonSpectrumCondition? defaultSpectrumCondition = null;
        if (spectrumConditionOverride is not null)
        {
            defaultSpectrumCondition = spectrumConditionOverride;
        }

        var importExportFactsConditions = CreateImportExportFactsConditions(qtxColorMeasurementDto)
            ;

        /* Normal geometry handling */
        SpecularGeometryType specularGeometryType =
            importExportFactsConditions.GeometryType.ToSpecularGeometryType();

        if (specularGeometryType == SpecularGeometryType.Wildcard
                && defaultSpectrumCondition is not null)
        {
            specularGeometryType = defaultSpectrumCondition.GetSpecularGeometryType();
        }

        /* Normal spectrum format */
        SpectrumFormat spectrumFormat = importExportFactsConditions.SpectrumFormat.ToSpectrumFormat();

        /* Normal black base backing */
        SpectrumFormat newSf = importExportFactsConditions.SpectrumFormat.FirstValue < 400 ?
                SpectrumFormat.R3801036 :
                SpectrumFormat.R4001031;

        // The target format depends only on the first wavelength: a start below 400 gives
        // R3801036, and 400 or above gives R4001031. A missing spectrum throws here, which ends
        // the whole import in ImportAsync's catch.
        double[] newVals = qtxColorMeasurementDto.SpectralData.SpectralValues
            ?? throw new Exception($"No spectrum available on sample '{name}'.");

        /* OBS calculacion */
        double[]? overblackSpectrum = null;
        // The over-black spectrum is only simulated when forced by the settings and the DTO has a
        // contrast ratio. It is computed from the original values in the source format, then
        // converted to the same target format as the main spectrum so both line up.
        if (qtxImportSettingsTuple!.ForceOverBlackSpectrumSimulation && qtxColorMeasurementDto.ContrastRatio!.HasValue)
        {
            overblackSpectrum = overblackSpectrumCalculator!
                    .CalculateFromOpacity(qtxColorMeasurementDto.SpectralData.SpectralValues!, (double)qtxColorMeasurementDto.ContrastRatio)
                    .ToArray();
            overblackSpectrum = spectrumHelper.ConvertSpectrumFormat(overblackSpectrum,
                    sourceFormat: spectrumFormat,
                    targetFormat: newSf);
        }

        // Reassigning newVals does not affect the over-black step above, which read SpectralValues
        // directly.
        newVals = spectrumHelper.ConvertSpectrumFormat(newVals,
                sourceFormat: spectrumFormat,
                targetFormat: newSf);

        // Manufacturer is passed as empty, so any closest-match fallback searches on the device
        // name alone, prefixed by a space. A null DTO instrument type arrives here as the Wildcard
        // instrument id.
        qtxInstrumentTypeExtractor.Extract(importExportFactsConditions.InstrumentTypeId, "", out var instrumentType);

        // FilterType is always Undefined from CreateImportExportFactsConditions, so filter and
        // cutoff come from converting that value.
        var filterTypeCombined = importExportFactsConditions.FilterType.ToFilterTypeCombined();
        /* SpectrumCondition */
        var sampleSpectrumCondition = spectrumConditionFactory
                .Create(newSf,
                        specularGeometryType,
                        SpectrumOriginType.Wildcard,
                        instrumentType,
                        importExportFactsConditions.InstrumentSerialNumber,
                        importExportFactsConditions.Aperture,
                        filterTypeCombined.Filter,
                        filterTypeCombined.FilterCutoff,
                        uvCutoff: null,
                        bandpassCorrectedState: instrumentType.GuessBandpassCorrectedState());
        // The serial number is always empty for QTX input. OriginInfo tags the condition with its
        // source format.
        sampleSpectrumCondition.InstrumentSerialNumber = importExportFactsConditions.InstrumentSerialNumber;
        sampleSpectrumCondition.Origin = SpectrumOriginType.Wildcard;
        sampleSpectrumCondition.OriginInfo = "QTX";

        /* Measurement */
        var measurement = measurementFactory.Create(sampleSpectrumCondition, [newVals], overBlackSpectra: overblackSpectrum is null ? null : [overblackSpectrum], creationDate?.UtcDateTime);

        /* Recalculate Colors */
        measurement.CalculateColorPreview(colorCoordinateCalculator);

        /* Recalculate Contrast, ignoring existing contrast */
        double? contrast = measurement.CalculateContrast(colorCoordinateCalculator, colorDifferenceCalculator);

        /* Creation date */
        var standardNow = dateTimeAdapter.UtcNow;

        /* Sample */
        var standard = standardFactory.Create(
                myId: colorId.ToString(),
                name: name,
                memo: comment,
                creationDate: creationDate?.UtcDateTime ?? standardNow,
                modificationDate: modificationDate?.UtcDateTime ?? standardNow,
                status: SampleLifeCycleStatus.Undefined,
                measurements: [measurement],
                substrate: null,
                breakdowns: null,
                limits: null,
                solidRecipes: null,
                colorimetrySampleType: COLORIMETRY_SAMPLE_TYPE.Standard,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                0d,
                default(FORMULATION_TYPE),
                null,
                null,
                /* Standard contrast */
                contrast,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null);
        // Assigned after factory creation and before SaveStandardAsync, so the persisted record
        // carries it.
        standard.SampleType = 3;

        // Each entity is persisted before the next one is built. The returned standard may carry a
        // name changed by the clash handling.
        await SaveStandardAsync(standard, standardFolderOid, qtxImportSettingsTuple, progress,
                ct);

        return standard;
    }


    /// <summary>
    /// On a dry run it returns before FolderOid is set. Otherwise it counts same-named standards in
    /// the folder; zero means it assigns the folder and saves. Any other count renames the entity
    /// and recurses. For example, "Red" with one clash becomes "Red (1)", and if that also clashes
    /// once, "Red (1) (1)". Save errors are reported and logged, not rethrown, so the caller still
    /// receives the entity.
    /// </summary>
    private async Task SaveStandardAsync(Standard standard,
                                        Guid standardFolderOid,
                                        QtxImportSettingsTuple qtxImportSettingsTuple,
                                        IProgress<ProgressInformation>? progress = null,
                                        CancellationToken ct = default)
    {

        if (qtxImportSettingsTuple.DryRun)
        {
            logger.DebugFormat("DryRun is active. Will not save sample '{0}'.", standard.Name);
            return;
        }

        try
        {
            string currentName = standard.Name;
            int numberWithSameName = await NumSamplesWithEqualNameInFolderAsync(standardFolderOid, currentName, ct);
            if (numberWithSameName == 0)
            {

                standard.FolderOid = standardFolderOid;
                await standardRepository.SaveAsync(standard, ct).ConfigureAwait(false);
                return;
            }

            HandleNewName(standard, currentName, numberWithSameName);

            await SaveStandardAsync(standard, standardFolderOid, qtxImportSettingsTuple, progress, ct).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            progress?.Report(new ProgressInformation(LiteralsResx.ErrorDuringSaving));

            logger.Error(e);
        }
    }

    /// <summary>
    /// Only the instrument type, viewing, area and spectral start and length come from the DTO.
    /// Serial number, filter and bandpass state are fixed. The spectrum format is built from the
    /// start value, a constant 10, and the length.
    /// </summary>
    private static ImportExportTools.Abstractions.Dtos.ImportExportFactsConditions CreateImportExportFactsConditions(ImportExportTools.Abstractions.Dtos.Qtx.QtxColorMeasurementDto measurementDto)
    {
        return new ImportExportTools.Abstractions.Dtos.ImportExportFactsConditions(
                InstrumentTypeId: measurementDto.InstrumentType ?? InstrumentType.Wildcard.InstrumentId,
                GeometryType: GetGeometryFromViewing(measurementDto.Viewing),
                InstrumentSerialNumber: "",
                FilterType: ImportExportTools.Abstractions.Dtos.ImportExportFilterType.Undefined,
                Aperture: measurementDto.Area ?? "",
                SpectrumFormat: new ImportExportTools.Abstractions.Dtos.ImportExportSpectrumFormat(measurementDto.SpectralData.Start, 10, measurementDto.SpectralData.Length),
                BandpassCorrected: null);
    }

    /// <summary>
    /// Substrings are checked in order with case-sensitive Contains: "45/0", then "SCI" mapping to
    /// D8, then "SCE" mapping to EightD. So "d/8 SCE" gives EightD, text with both SCI and SCE
    /// gives D8, and "sci" gives Wildcard.
    /// </summary>
    private static ImportExportTools.Abstractions.Dtos.ImportExportGeometryType GetGeometryFromViewing(string? viewing)
    {
        if (string.IsNullOrWhiteSpace(viewing))
        {
            return ImportExportTools.Abstractions.Dtos.ImportExportGeometryType.Wildcard;
        }
        if (viewing.Contains("45/0"))
        {
            return ImportExportTools.Abstractions.Dtos.ImportExportGeometryType.FortyFiveZero;
        }
        if (viewing.Contains("SCI"))
        {
            return ImportExportTools.Abstractions.Dtos.ImportExportGeometryType.D8;
        }
        if (viewing.Contains("SCE"))
        {
            return ImportExportTools.Abstractions.Dtos.ImportExportGeometryType.EightD;
        }

        return ImportExportTools.Abstractions.Dtos.ImportExportGeometryType.Wildcard;
    }

    /// <summary>
    /// The count filters by the given name and folder together; the repository's CountAsync decides
    /// how names are compared.
    /// </summary>
    private async Task<int> NumSamplesWithEqualNameInFolderAsync(Guid sampleFolderOid, string currentName, CancellationToken ct)
    {
        /* Query */
        SampleFilterSet filterSet = new ();
        filterSet.AddNames(currentName);
        filterSet.AddFolderPks(sampleFolderOid);

        /* Count */
        int count = await standardRepository.CountAsync(filterSet, ct)
            .ConfigureAwait(false);

        return count;
    }

    /// <summary>
    /// This mutates the entity's name in place by appending the clash count in parentheses; the
    /// recursive save then re-checks the new name.
    /// </summary>
    private void HandleNewName(Domain.Interfaces.Domain.INameable abstractSample, string currentName, int numberOfItemsWithSameName)
    {
        string newName = $"{currentName} ({numberOfItemsWithSameName})";
        abstractSample.Name = newName;

        logger.DebugFormat("Already '{0}' sample(s)/substrate(s) with name '{1}'. " +
                "Recursive call with new name '{2}'.", numberOfItemsWithSameName, currentName, newName);
    }
}
