/*
 * Builds per-tolerance evaluation results for an assessment sample by turning assessment
 * measurements into compute DTOs and having an attribute calculator score them. Both public Create
 * methods lead to CreateInternal. For each tolerance it resolves the attribute type, converts the
 * target and sample spectra with CreateMeasurementDto and builds the limit table. It then sends
 * one evaluation request, whose settings come from the tolerance and whose default whitebase
 * measurement follows the target's measurement conditions. Each result is wrapped with pass
 * information and its value in string, object and numeric form; a failure on one tolerance is
 * logged and that tolerance is left out, so callers may get fewer results than tolerances.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.Computation.Colorimetry;
using Selratia.Computation.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Client.Services;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Factories;

/// <summary>
/// The factory keeps only the injected collaborators and stores nothing between calls.
/// Per-assessment data is read from the request keeper and the tolerance merger on each
/// identifier-based Create.
/// </summary>
public class AssessmentSampleEvaluationFactory : IAssessmentSampleEvaluationFactory
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IAttributeCalculator attributeCalculator;
    private readonly IGeometryMapper geometryMapper;
    private readonly IFilterMapper filterMapper;
    /// <summary>
    /// Looked up by assessment identifier to find a stored request; a null result is handled by
    /// falling back to the job properties.
    /// </summary>
    private readonly AssessmentRequestKeeper assessmentRequestKeeper;

    /// <summary>
    /// Supplies the tolerance list that the identifier-based Create iterates over.
    /// </summary>
    private readonly AssessmentToleranceMerger assessmentToleranceMerger;

    public AssessmentSampleEvaluationFactory(IAttributeCalculator attributeCalculator, IColibriLoggerSingleton logger,
        IGeometryMapper geometryMapper, IFilterMapper filterMapper, AssessmentRequestKeeper assessmentRequestKeeper,
        AssessmentToleranceMerger assessmentToleranceMerger)
    {
        this.attributeCalculator = attributeCalculator;
        this.logger = logger;
        this.geometryMapper = geometryMapper;
        this.filterMapper = filterMapper;
        this.assessmentRequestKeeper = assessmentRequestKeeper;
        this.assessmentToleranceMerger = assessmentToleranceMerger;
    }

    public List<IAssessmentSampleEvaluation> Create(IAssessmentIdentifier identifier, IAssessmentJobProperties jobProperties,
        IAssessmentTarget target, IAssessmentMeasurement? sampleMeasurement)
    {
        // These merged tolerances, not any list on the job properties, drive the loop in
        // CreateInternal: one evaluation at most per entry.
        var mergedTolerances = this.assessmentToleranceMerger.GetMergedTolerances(identifier, jobProperties);

        // Determine thickness: prefer physical sample thickness, fall back to job properties
        var request = this.assessmentRequestKeeper.Get(identifier);
        var sampleThickness = request != null
            ? request.PhysicalSample.SampleThicknessInMm
            : jobProperties.SampleThicknessInMm;

        // The null-conditional makes standard thickness null when the target has no Properties,
        // and CreateEvaluationSettings then substitutes 1.0.
        var standardThickness = target.Properties?.ThicknessInMm;

        return this.CreateInternal(
            identifier.AssessmentType,
            mergedTolerances,
            jobProperties.PassedIndex,
            target.Measurement,
            sampleMeasurement,
            sampleThickness,
            standardThickness);
    }

    /// <summary>
    /// Entry point for callers that already hold the tolerances. No thickness is passed, so both
    /// sample and standard thickness end up as 1.0 in the evaluation settings.
    /// </summary>
    public List<IAssessmentSampleEvaluation> Create(AssessmentTypeEnum assessmentTypeEnum,
        IReadOnlyCollection<IAssessmentTolerance> tolerances, int passedIndex, IAssessmentMeasurement targetMeasurement,
        IAssessmentMeasurement? sampleMeasurement)
    {
        return this.CreateInternal(assessmentTypeEnum, tolerances, passedIndex, targetMeasurement, sampleMeasurement,
            sampleThickness: null, standardThickness: null);
    }

    private List<IAssessmentSampleEvaluation> CreateInternal(AssessmentTypeEnum assessmentTypeEnum,
        IReadOnlyCollection<IAssessmentTolerance> tolerances, int passedIndex, IAssessmentMeasurement targetMeasurement,
        IAssessmentMeasurement? sampleMeasurement, double? sampleThickness, double? standardThickness)
    {
        var assessmentValues = new List<IAssessmentSampleEvaluation>();

        // StandardOnly assessments yield no evaluations; the empty list is returned before any
        // tolerance is read.
        if (assessmentTypeEnum == AssessmentTypeEnum.StandardOnly)
        {
            return assessmentValues;
        }

        foreach (var assessmentTolerance in tolerances)
        {
            // The try sits inside the loop so an exception skips only the current tolerance, and
            // the remaining ones are still evaluated.
            try
            {
                // An unknown OID or a null type is turned into an exception, which lands in the
                // catch below, is logged, and the loop moves to the next tolerance.
                if (!AttributeTypeCore.TryGetFromAttributeOid(assessmentTolerance.ToleranceAttributeOid, out var attributeType)
                    || attributeType == null)
                {
                    throw new Exception(
                        $"Could not find attribute for '{assessmentTolerance.ToleranceAttributeOid}'.");
                }

                // Both DTOs are rebuilt per tolerance because the single-geometry path takes its
                // evaluation type from the tolerance. The target DTO may be null, in which case
                // the whitebase measurement becomes null too.
                var targetMeasurementDto = this.CreateMeasurementDto(targetMeasurement, assessmentTolerance);
                var sampleMeasurementDto = this.CreateMeasurementDto(sampleMeasurement, assessmentTolerance);

                var limitToleranceDto = this.CreateLimitToleranceDto(assessmentTolerance, passedIndex);

                // This return ends the whole loop, not just this tolerance. Whether the sample DTO
                // is null depends only on the sample's spectral data, never on the tolerance, so
                // no earlier tolerance can have been added and the list returned here is empty.
                if (sampleMeasurementDto == null)
                {
                    logger.Info("No sample measurement - no attributes.");
                    return assessmentValues;
                }

                var evaluationRequest = this.CreateEvaluationRequest(
                    attributeType, assessmentTolerance, targetMeasurementDto, limitToleranceDto, targetMeasurement,
                    sampleThickness, standardThickness);

                // Exactly one request is sent, and the result is filtered back to this attribute
                // type. SingleOrDefault throws if more than one returned attribute has this type,
                // and that is caught and logged like any other failure.
                var evaluation = this.attributeCalculator
                    .Evaluate(sampleMeasurementDto, [evaluationRequest])
                    .Attributes
                    .SingleOrDefault(i => i.Type == attributeType);

                if (evaluation == null)
                {
                    throw new Exception($"Evaluation for '{attributeType.AttributeOid}' not available.");
                }

                var valueAsString = evaluation.ValueAsString;
                var valueAsDouble = (evaluation as IAttributeDouble)?.ValueAsDouble;

                // An integer result overwrites the double value, so the numeric slot is filled for
                // both kinds of attribute; an integer result of 3 gives ValueAsDouble 3.0.
                var valueAsInteger = (evaluation as IAttributeInteger)?.ValueAsInteger;
                if (valueAsInteger.HasValue)
                {
                    valueAsDouble = valueAsInteger.Value;
                }

                // When the calculator gives no pass state, the fallback depends on the tolerance.
                // With at least one limit, the tolerance counts as failed (false, index
                // PassedEnum.Failed); with no limits, both stay null, meaning not judged.
                var assessmentSampleEvaluation = new AssessmentSampleEvaluation(
                    new AssessmentPassedInfo(evaluation.EvaluationPassed ?? (assessmentTolerance.Limits.Any() ? false : null),
                        evaluation.EvaluationIndex ?? (assessmentTolerance.Limits.Any() ? (int)PassedEnum.Failed : null)),
                    assessmentTolerance,
                    new AssessmentValue(valueAsString, evaluation.ValueAsObject, valueAsDouble));

                assessmentValues.Add(assessmentSampleEvaluation);
            }
            catch (Exception exception)
            {
                // The exception object itself is the second format argument, so the logged text
                // contains the exception's string form.
                logger.ErrorFormat(
                    "Issue when evaluating attribute '{0}'. Error: '{1}'.",
                    assessmentTolerance.ToleranceAttributeOid, exception);
            }
        }

        return assessmentValues;
    }

    /// <summary>
    /// The passed index from the job or the caller is forwarded unchanged alongside the converted
    /// limits.
    /// </summary>
    private LimitToleranceDto CreateLimitToleranceDto(IAssessmentTolerance assessmentTolerance, int passedIndex)
    {
        var toleranceValues = this.CreateToleranceValues(assessmentTolerance.Limits);

        return LimitToleranceDto.Create(passedIndex, toleranceValues);
    }

    private IEnumerable<ToleranceValueDto> CreateToleranceValues(IReadOnlyCollection<IAssessmentToleranceLimit> assessmentToleranceLimits)
    {
        // Select is deferred, so each limit is mapped only when the sequence is enumerated.
        return assessmentToleranceLimits.Select(i => this.CreateToleranceValue(i));
    }

    private ToleranceValueDto CreateToleranceValue(IAssessmentToleranceLimit assessmentToleranceLimit)
    {
        // The argument order is lower bound, index, upper bound, which differs from the order of
        // the limit's properties in their names.
        return ToleranceValueDto.Create(assessmentToleranceLimit.Lower, assessmentToleranceLimit.Index,
            assessmentToleranceLimit.Upper);
    }

    private MeasurementDto? CreateMeasurementDto(IAssessmentMeasurement? assessmentMeasurement, IAssessmentTolerance assessmentTolerance)
    {
        // Null is returned when there is no measurement, when the spectral data is not an
        // over-white type, when there are no spectra, or when the first spectrum is null or empty.
        // Only the first spectrum is checked: an SCI/SCE measurement with a single spectrum
        // reaches ElementAt(1) below, which throws and is logged by CreateInternal's catch.
        if (assessmentMeasurement?.SpectralData is not IAssessmentSpectralDataOverWhite spectralData
            || spectralData.SpectraOverWhite.Count == 0
            || spectralData.SpectraOverWhite.ElementAtOrDefault(0) == null
            || spectralData.SpectraOverWhite.ElementAtOrDefault(0)?.Count == 0)
        {
            return null;
        }

        // This is the same SpectralData object cast to the richer interface; it is non-null only
        // when over-black data is also present.
        var measurementOverBlack = assessmentMeasurement.SpectralData as IAssessmentSpectralDataOverWhiteAndOverBlack;

        // For SCI/SCE geometry, the tolerance's evaluation type is ignored. Each spectrum is
        // tagged D8Sci or D8Sce itself, so MapMeasurementGeometry gives eMapB for the first and
        // eMapM for the second.
        if (spectralData.ConditionOverWhite.GeometryType == GeometryTypeEnum.D8SciSce)
        {
            var overWhiteSci = new SpectrumDtoBuilder();
            overWhiteSci.WithSpectrum(
                LegacySpectrumConverter.ConvertSpectrum(
                    [.. spectralData.SpectraOverWhite.ElementAt(0)])); // Use element 0 for SCI

            SetMeasurementProperties(overWhiteSci, spectralData.ConditionOverWhite, SpectrumEvaluationTypeEnum.D8Sci);

            var sciOverWhite = overWhiteSci.Build();

            var overWhiteSce = new SpectrumDtoBuilder();
            overWhiteSce.WithSpectrum(
                LegacySpectrumConverter.ConvertSpectrum(
                    [.. spectralData.SpectraOverWhite.ElementAt(1)])); // Use element 1 for SCE

            SetMeasurementProperties(overWhiteSce, spectralData.ConditionOverWhite, SpectrumEvaluationTypeEnum.D8Sce);

            var sceOverWhite = overWhiteSce.Build();

            // The over-black spectra are read at indices 0 and 1 without count or null checks, so
            // missing entries throw and end this tolerance in the catch.
            if (measurementOverBlack != null)
            {
                var overBlackSci = new SpectrumDtoBuilder();
                overBlackSci.WithSpectrum(
                    LegacySpectrumConverter.ConvertSpectrum(
                        [.. measurementOverBlack.SpectraOverBlack.ElementAt(0)])); // Use element 0 for SCI

                SetMeasurementProperties(overBlackSci, measurementOverBlack.ConditionOverBlack, SpectrumEvaluationTypeEnum.D8Sci);

                var sciOverBlack = overBlackSci.Build();

                var overBlackSce = new SpectrumDtoBuilder();
                overBlackSce.WithSpectrum(
                    LegacySpectrumConverter.ConvertSpectrum(
                        [.. measurementOverBlack.SpectraOverBlack.ElementAt(1)])); // Use element 1 for SCE

                SetMeasurementProperties(overBlackSce, measurementOverBlack.ConditionOverBlack, SpectrumEvaluationTypeEnum.D8Sce);

                var sceOverBlack = overBlackSce.Build();

                // A single Contrast value serves as both the SCI and SCE override. The same
                // object's Gloss60 is used for both the over-white and over-black gloss override.
                return MeasurementDto.CreateSciSceOverWhiteAndOverBlack(
                    sciOverWhite, sceOverWhite, sciOverBlack, sceOverBlack,
                    contrastOverrideSci: measurementOverBlack.Contrast,
                    contrastOverrideSce: measurementOverBlack.Contrast, // Contrast and epsilon same for retired methods
                    glossOverrideOverWhite: measurementOverBlack.Gloss60, glossOverrideOverBlack: measurementOverBlack.Gloss60);
            }

            // For over-white only, gloss comes from the over-white spectral data and no contrast
            // is passed.
            return MeasurementDto.CreateSciSceOverWhite(sciOverWhite, sceOverWhite, spectralData.Gloss60);
        }

        // Single methods still use element 0
        var spectrumDtoBuilder = new SpectrumDtoBuilder();
        // Only the first spectrum is used; any further spectra in the list are ignored on this
        // path.
        spectrumDtoBuilder.WithSpectrum(LegacySpectrumConverter.ConvertSpectrum([.. spectralData.SpectraOverWhite.ElementAt(0)]));

        // Because the geometry here is not D8SciSce, MapMeasurementGeometry delegates to the
        // geometry mapper. The tolerance's evaluation type is passed but does not affect the
        // geometry.
        SetMeasurementProperties(spectrumDtoBuilder, spectralData.ConditionOverWhite, assessmentTolerance.SpectrumEvaluation);

        var spectrumOverWhite = spectrumDtoBuilder.Build();

        var gloss60 = spectralData.Gloss60;

        if (measurementOverBlack != null)
        {
            var spectrumDtoBuilder2 = new SpectrumDtoBuilder();
            // ToArray produces the same array input as the spread syntax used elsewhere in this
            // method.
            spectrumDtoBuilder2.WithSpectrum(LegacySpectrumConverter.ConvertSpectrum(measurementOverBlack.SpectraOverBlack.ElementAt(0).ToArray()));

            SetMeasurementProperties(spectrumDtoBuilder2, measurementOverBlack.ConditionOverBlack, assessmentTolerance.SpectrumEvaluation);

            var contrast = measurementOverBlack.Contrast;
            var spectrumOverBlack = spectrumDtoBuilder2.Build();
            // Contrast and gloss are both read from the same spectral data object, since both
            // casts above target the same SpectralData.
            return MeasurementDto.CreateSingleOverWhiteAndOverBlack(spectrumOverWhite, spectrumOverBlack, contrast, gloss60);
        }

        return MeasurementDto.CreateSingleOverWhite(spectrumOverWhite, gloss60);
    }

    private void SetMeasurementProperties(ISpectrumDtoBuilder spectrumDtoBuilder, IAssessmentFactsCondition assessmentFactsCondition, SpectrumEvaluationTypeEnum spectrumEvaluation)
    {
        // An empty or missing serial number is replaced by "-" so the builder always receives a
        // non-empty value.
        var inStr = assessmentFactsCondition.InstrumentSerialNumber;

        // The bandpass state is converted in two steps, first to the spectrometer form and then to
        // the compute form the builder expects.
        spectrumDtoBuilder
            .WithMeasurementGeometry(this.MapMeasurementGeometry(assessmentFactsCondition.GeometryType, spectrumEvaluation))
            .WithMeasIlluminationType(this.filterMapper.Map(assessmentFactsCondition.FilterType))
            .WithInstrumentSerialNumber(string.IsNullOrEmpty(inStr) ? "-" : inStr)
            .WithBandpassCorrectedState(assessmentFactsCondition.BandpassCorrectedState.ConvertToSpectrometer().ConvertToCompute());
    }

    /// <summary>
    /// For D8SciSce, the geometry depends on the evaluation type: D8Sce maps to eMapM, while D8Sci,
    /// SpectralOnly and any other value map to eMapB. For every other geometry, the evaluation type
    /// is ignored and the geometry mapper decides.
    /// </summary>
    private MeasGeometryTypeEnum MapMeasurementGeometry(GeometryTypeEnum measurementGeometry, SpectrumEvaluationTypeEnum spectrumEvaluation)
    {
        if (measurementGeometry == GeometryTypeEnum.D8SciSce)
        {
            // For retired methods, read the geometry from the evaluation type
            return spectrumEvaluation switch
            {
                SpectrumEvaluationTypeEnum.SpectralOnly => MeasGeometryTypeEnum.eMapB,
                SpectrumEvaluationTypeEnum.D8Sci => MeasGeometryTypeEnum.eMapB,
                SpectrumEvaluationTypeEnum.D8Sce => MeasGeometryTypeEnum.eMapM,
                _ => MeasGeometryTypeEnum.eMapB
            }; // Default fallback
        }

        return this.geometryMapper.Map(measurementGeometry);
    }

    /// <summary>
    /// The target DTO acts as the reference. The whitebase is derived from the raw target
    /// measurement, so its conditions match the target's.
    /// </summary>
    private AttributeEvaluationRequestDto CreateEvaluationRequest(
        AttributeTypeCore attributeType,
        IAssessmentTolerance assessmentTolerance,
        MeasurementDto target,
        LimitToleranceDto limitTolerance,
        IAssessmentMeasurement? targetMeasurement,
        double? sampleThickness,
        double? standardThickness)
    {
        // Create AttributeEvaluationSettingsDto from assessment tolerance
        var settings = CreateEvaluationSettings(assessmentTolerance, standardThickness, sampleThickness);

        // Create default whitebase measurement matching target geometry structure
        var whitebaseMeasurement = this.CreateDefaultWhitebaseMeasurement(target, targetMeasurement);

        // Create evaluation request using target as reference with simple evaluation type
        return AttributeEvaluationRequestDto.CreateSimpleWithTargetAndWhitebase(
            attributeType, settings, target, whitebaseMeasurement, limitTolerance);
    }

    /// <summary>
    /// The whitebase mirrors the target's shape, choosing among the same four combinations as
    /// CreateMeasurementDto: SCI/SCE or single, each with or without over-black. It returns null
    /// when the reference DTO or raw measurement is missing or the data is not an over-white type;
    /// CreateEvaluationRequest passes that null on unchanged.
    /// </summary>
    private MeasurementDto? CreateDefaultWhitebaseMeasurement(MeasurementDto? reference, IAssessmentMeasurement? referenceMeasurement)
    {
        if (reference == null || referenceMeasurement == null)
        {
            return null;
        }

        if (referenceMeasurement.SpectralData is not IAssessmentSpectralDataOverWhite assessmentSpectralData)
        {
            return null;
        }

        var isSciSceGeometry = IsSciSceGeometry(assessmentSpectralData.ConditionOverWhite);
        // Over-black presence is detected by interface type, the same test CreateMeasurementDto
        // uses, so target and whitebase agree on structure.
        var hasOverBlack = referenceMeasurement.SpectralData is IAssessmentSpectralDataOverWhiteAndOverBlack;

        if (isSciSceGeometry)
        {
            return hasOverBlack
                ? this.CreateSciSceOverWhiteAndOverBlackWhitebase(referenceMeasurement)
                : this.CreateSciSceOverWhiteWhitebase(assessmentSpectralData);
        }

        return hasOverBlack
            ? this.CreateSingleOverWhiteAndOverBlackWhitebase(referenceMeasurement)
            : this.CreateSingleOverWhiteWhitebase(assessmentSpectralData);
    }

    private static bool IsSciSceGeometry(IAssessmentFactsCondition condition)
    {
        return condition.GeometryType == GeometryTypeEnum.D8SciSce;
    }

    private MeasurementDto? CreateSciSceOverWhiteAndOverBlackWhitebase(IAssessmentMeasurement referenceMeasurement)
    {
        // The data is cast again to reach ConditionOverBlack, and null is returned if it is not
        // the over-black type.
        if (referenceMeasurement.SpectralData is not IAssessmentSpectralDataOverWhiteAndOverBlack overBlackData)
        {
            return null;
        }

        // One default whitebase spectrum is used for all four entries; only the condition and
        // evaluation type differ, which sets geometry, illumination, serial number and bandpass
        // state.
        var whitebase = GetDefaultWhitebase();

        var sciOverWhite = CreateWhitebaseSpectrum(
            whitebase, overBlackData.ConditionOverWhite, SpectrumEvaluationTypeEnum.D8Sci);

        var sceOverWhite = CreateWhitebaseSpectrum(
            whitebase, overBlackData.ConditionOverWhite, SpectrumEvaluationTypeEnum.D8Sce);

        var sciOverBlack = CreateWhitebaseSpectrum(
            whitebase, overBlackData.ConditionOverBlack, SpectrumEvaluationTypeEnum.D8Sci);

        var sceOverBlack = CreateWhitebaseSpectrum(
            whitebase, overBlackData.ConditionOverBlack, SpectrumEvaluationTypeEnum.D8Sce);

        if (sciOverWhite == null || sceOverWhite == null || sciOverBlack == null || sceOverBlack == null)
        {
            return null;
        }

        // Contrast and gloss overrides are all null for the whitebase, unlike the sample and
        // target DTOs, which carry measured values.
        return MeasurementDto.CreateSciSceOverWhiteAndOverBlack(
            spectrumDtoOverWhiteSci: sciOverWhite,
            spectrumDtoOverWhiteSce: sceOverWhite,
            spectrumDtoOverBlackSci: sciOverBlack,
            spectrumDtoOverBlackSce: sceOverBlack,
            contrastOverrideSci: null,
            contrastOverrideSce: null,
            glossOverrideOverWhite: null, glossOverrideOverBlack: null);
    }

    private MeasurementDto? CreateSciSceOverWhiteWhitebase(IAssessmentSpectralDataOverWhite spectralData)
    {
        var whitebase = GetDefaultWhitebase();

        var sciOverWhite = CreateWhitebaseSpectrum(
            whitebase, spectralData.ConditionOverWhite, SpectrumEvaluationTypeEnum.D8Sci);

        var sceOverWhite = CreateWhitebaseSpectrum(
            whitebase, spectralData.ConditionOverWhite, SpectrumEvaluationTypeEnum.D8Sce);

        if (sciOverWhite == null || sceOverWhite == null)
        {
            return null;
        }

        return MeasurementDto.CreateSciSceOverWhite(
            spectrumDtoSci: sciOverWhite,
            spectrumDtoSce: sceOverWhite,
            glossOverride: null);
    }

    private MeasurementDto? CreateSingleOverWhiteAndOverBlackWhitebase(IAssessmentMeasurement referenceMeasurement)
    {
        if (referenceMeasurement.SpectralData is not IAssessmentSpectralDataOverWhiteAndOverBlack overBlackData)
        {
            return null;
        }

        var whitebase = GetDefaultWhitebase();

        // SpectralOnly is passed, but ConditionOverWhite is not D8SciSce on this path, so its
        // geometry comes from the geometry mapper regardless.
        var overWhite = CreateWhitebaseSpectrum(
            whitebase, overBlackData.ConditionOverWhite, SpectrumEvaluationTypeEnum.SpectralOnly);

        var overBlack = CreateWhitebaseSpectrum(
            whitebase, overBlackData.ConditionOverBlack, SpectrumEvaluationTypeEnum.SpectralOnly);

        if (overWhite == null || overBlack == null)
        {
            return null;
        }

        return MeasurementDto.CreateSingleOverWhiteAndOverBlack(
            spectrumDtoOverWhite: overWhite,
            spectrumDtoOverBlack: overBlack,
            contrastOverride: null,
            glossOverride: null);
    }

    private MeasurementDto? CreateSingleOverWhiteWhitebase(IAssessmentSpectralDataOverWhite spectralData)
    {
        var whitebase = GetDefaultWhitebase();

        var overWhite = CreateWhitebaseSpectrum(
            whitebase, spectralData.ConditionOverWhite, SpectrumEvaluationTypeEnum.SpectralOnly);

        if (overWhite == null)
        {
            return null;
        }

        return MeasurementDto.CreateSingleOverWhite(
            spectrumDto: overWhite,
            glossOverride: null);
    }

    /// <summary>
    /// This wraps the constant so every whitebase builder draws its spectrum from a single source.
    /// </summary>
    private static double[] GetDefaultWhitebase()
    {
        return Constants.DEFAULT_WHITEBASE();
    }

    /// <summary>
    /// Helper method to create a whitebase spectrum with proper measurement geometry based on evaluation type.
    /// </summary>
    /// <param name="spectralData">The whitebase spectral data</param>
    /// <param name="condition">The measurement condition to get measurement properties from</param>
    /// <param name="evaluationType">The spectrum evaluation type to determine geometry</param>
    /// <returns>A properly configured spectrum DTO for whitebase</returns>
    private SpectrumDto? CreateWhitebaseSpectrum(
        double[] spectralData, 
        IAssessmentFactsCondition condition, 
        SpectrumEvaluationTypeEnum evaluationType)
    {
        // The whitebase passes through the same legacy converter as measured spectra, so it
        // reaches the builder in the same form.
        var convertedSpectralData = LegacySpectrumConverter.ConvertSpectrum(spectralData);

        var builder = new SpectrumDtoBuilder();
        builder.WithSpectrum(convertedSpectralData);

        SetMeasurementProperties(builder, condition, evaluationType);

        var spectrum = builder.Build();

        return spectrum;
    }

    /// <summary>
    /// Only the two illuminant/observer pairs and the evaluation kind come from the tolerance;
    /// every other setting is fixed. For example, a stored request with sample thickness 2.5 and a
    /// target without Properties gives SampleThickness 2.5 and StandardThickness 1.0.
    /// </summary>
    private static AttributeEvaluationSettingsDto CreateEvaluationSettings(
        IAssessmentTolerance assessmentTolerance, double? standardThickness, double? sampleThickness)
    {
        return new AttributeEvaluationSettingsDto
        {
            // Use values from the assessment tolerance
            IlluminantObserver1 = IlluminantObserverMapper.MapToCompute(assessmentTolerance.IlluminantObserver1),
            IlluminantObserver2 = IlluminantObserverMapper.MapToCompute(assessmentTolerance.IlluminantObserver2),
            EvaluationKind = SpectrumEvaluationMapper.Map(assessmentTolerance.SpectrumEvaluation),

            // Standard values for other settings
            TargetColorDepthLevel = ColorDepthEnum.c2Deg,
            SampleConcentration = 100.0,
            SampleThickness = sampleThickness ?? 1.0,
            KubelkaMunkBoundaryCondition = KubelkaMunkBoundaryCondition.None,
            UserWavelength = -1,
            StandardConcentration = 100.0,
            StandardThickness = standardThickness ?? 1.0
        };
    }
}
