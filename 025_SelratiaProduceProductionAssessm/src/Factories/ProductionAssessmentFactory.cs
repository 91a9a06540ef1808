/*
 * Builds the objects the production-assessment client sends and shows: assessment requests built
 * from a shade's stored colour and tolerances, colour previews computed from measured spectra, and
 * facts conditions describing how a measurement was taken. Preview spectra are first converted to
 * the default max-range format by the spectrum helper and then handed to the colour coordinate
 * calculator. When that calculator returns only a preview string, the string is parsed back into
 * RGB components. Each preview path returns an empty preview (empty string, RGB 0,0,0) when it has
 * no usable input. Request creation waits for the status object's initialization before reading
 * its default illuminant and observer.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Factories;

/// <inheritdoc cref="Selratia.Produce.ProductionAssessment.Client.Interfaces.IProductionAssessmentFactory"/>
public class ProductionAssessmentFactory : IProductionAssessmentFactory
{
    /// <summary>
    /// Injected collaborators, assigned once in the constructor and never replaced.
    /// </summary>
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly ISpectrumHelper spectrumHelper;
    private readonly IFilterMapper filterMapper;
    private readonly IGeometryMapper geometryMapper;
    private readonly IColibriStatusPoco selratiaStatusPoco;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductionAssessmentFactory"/> class.
    /// </summary>
    /// <param name="colorCoordinateCalculator">The color coordinate calculator.</param>
    /// <param name="spectrumConditionFactory">The spectrum condition factory.</param>
    /// <param name="spectrumHelper">The spectrum helper.</param>
    /// <param name="filterMapper">The filter mapper.</param>
    /// <param name="geometryMapper">The geometry mapper.</param>
    /// <param name="selratiaStatusPoco">The Selratia status Poco.</param>
    public ProductionAssessmentFactory(IColorCoordinateCalculator colorCoordinateCalculator,
                                       ISpectrumConditionFactory spectrumConditionFactory,
                                       ISpectrumHelper spectrumHelper,
                                       IFilterMapper filterMapper,
                                       IGeometryMapper geometryMapper,
                                       IColibriStatusPoco selratiaStatusPoco)
    {
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.spectrumHelper = spectrumHelper;
        this.filterMapper = filterMapper;
        this.geometryMapper = geometryMapper;
        this.selratiaStatusPoco = selratiaStatusPoco;
    }

    /// <inheritdoc />
    public AssessmentColorPreview CreateAssessmentColorPreview(IPreviewAbstractSample? target)
    {
        // A null target, or one with a null preview string, reaches the string overload as null,
        // which returns the empty preview.
        return CreateAssessmentColorPreview(target?.ColorPreview);
    }

    /// <inheritdoc />
    public AssessmentRequestDto CreateAssessmentRequestFromShadeColor(PosShadeDto posShade, ProductionAssessmentType assessmentType)
    {
        var shadeColor = posShade.Color;
        // A shade without a stored colour has no spectra or measurement condition for the target,
        // so the request is refused with the shade's Id.
        if (shadeColor == null)
        {
            throw new ShadeColorNotFoundException(posShade.Id);
        }

        // Derived once from the shade colour's measurement geometry and applied to every tolerance
        // mapped below.
        SpectrumEvaluationType defaultSpectrumEvaluationType = geometryMapper.MapHubGeometryDtoToEvaluationType(shadeColor.MeasurementGeometry);

        // Runs the asynchronous initialization on the thread pool and blocks until it finishes, so
        // the defaults read on the next line are loaded. Going through Task.Run keeps its
        // continuations off the caller's synchronization context, which avoids a deadlock when
        // called from a UI thread. Any initialization exception is rethrown here by GetResult.
        Task.Run(() => selratiaStatusPoco.AssureInitializationAsync(CancellationToken.None)).GetAwaiter().GetResult();
        IlluminantObserverEnum defaultIlluminantObserverEnum = IlluminantObserverMapper.MapIlluminantObserverEnum(StdIlluminantObserver.TryFromIllAndObs(selratiaStatusPoco.DefaultStdIlluminant, selratiaStatusPoco.DefaultStdObserver));

        // The sequence and the job each get a new sequential GUID, so repeated calls for the same
        // shade produce distinct identifiers. The physical sample counts as measured only over
        // white when the shade colour has no contrast: a null Contrast gives true, and a Contrast
        // of 95 gives false.
        return new AssessmentRequestDto
        {
            Identifier = new AssessmentIdentifierDto
            {
                Sequence = new SequenceDto
                {
                    Type = assessmentType,
                    Id = Framework.SequentialGuids.SequentialGuidCreator.NewGuid().ToString()
                },
                Job = new JobDto
                {
                    Type = ProductionAssessmentContainerType.ColorQualityJob,
                    Id = Framework.SequentialGuids.SequentialGuidCreator.NewGuid().ToString(),
                }
            },
            CorrectionSettings = new CorrectionSettingsDto
            {
                BatchCorrectionStrategy = BatchCorrectionStrategy.NoStrategy
            },
            Target = new TargetDto
            {
                Spectra = shadeColor.Spectras,
                Condition = new FactsConditionDto
                {
                    InstrumentTypeId = shadeColor.InstrumentType,
                    GeometryType = geometryMapper.MapMeasurementGeometryToGeometryType(shadeColor.MeasurementGeometry),
                    Aperture = shadeColor.Aperture,
                    InstrumentSerialNumber = shadeColor.InstrumentSerialNumber,
                },
                Contrast = shadeColor.Contrast,
                Gloss60 = shadeColor.Gloss60
            },
            PhysicalSample = new PhysicalSampleDto
            {
                OnlyOverWhiteMeasurement = !shadeColor.Contrast.HasValue
            },
            Evaluation = new AssessmentEvaluationDto
            {
                Tolerances = posShade.Tolerances.Select(hubShadeTolerance => MapShadeToleranceDtoToToleranceDto(hubShadeTolerance, defaultSpectrumEvaluationType)).ToArray(),
                DefaultIlluminantObserver = IlluminantObserverMapper.MapIlluminantObserverEnumToType(defaultIlluminantObserverEnum)
            }
        };
    }

    /// <summary>
    /// Builds one assessment tolerance from a hub tolerance: its type Id, two limit pairs, the
    /// tolerance's own illuminant/observer, and the evaluation type chosen by the caller.
    /// </summary>
    private ToleranceDto MapShadeToleranceDtoToToleranceDto(ShadeToleranceDto hubShadeTolerance, SpectrumEvaluationType spectrumEvaluationType)
    {
        IlluminantObserverType illuminantObserverType = IlluminantObserverMapper.MapIlluminantObserver(hubShadeTolerance.IlluminantObserverDto.IlluminantObserverDtoEnum);

        // Index 0 holds the inner lower and upper bounds, and index 1 holds the outer ones. For
        // example, inner 0..1 and outer 0..2 become limits (0, 0, 1) and (1, 0, 2). The same
        // illuminant/observer value is passed for both illuminant/observer arguments.
        return new ToleranceDto(hubShadeTolerance.ShadeToleranceTypeDto.Id,
                                new[]
                                {
                                    new ToleranceLimitDto(0, hubShadeTolerance.LowerInnerTolerance, hubShadeTolerance.UpperInnerTolerance),
                                    new ToleranceLimitDto(1, hubShadeTolerance.LowerOuterTolerance, hubShadeTolerance.UpperOuterTolerance)
                                },
                                illuminantObserverType,
                                illuminantObserverType,
                                spectrumEvaluationType);
    }

    /// <inheritdoc />
    public AssessmentColorPreview CreateAssessmentColorPreview(string? colorPreview)
    {
        // Null and empty strings both yield the empty preview, so the calculator is never asked to
        // parse an empty value.
        if (string.IsNullOrEmpty(colorPreview))
        {
            return CreateEmptyAssessmentColorPreview();
        }

        // The preview keeps the caller's string unchanged and adds the R, G and B components
        // parsed from it.
        IColorCoordRGB colorCoordRGB = colorCoordinateCalculator.GetRGBFromString(colorPreview);
        return new AssessmentColorPreview(colorPreview, colorCoordRGB.R, colorCoordRGB.G, colorCoordRGB.B);
    }

    /// <inheritdoc />
    public AssessmentColorPreview CreateEmptyAssessmentColorPreview()
    {
        // The same values (empty string and 0, 0, 0) appear wherever a preview method here has no
        // input.
        return new AssessmentColorPreview(string.Empty, 0, 0, 0);
    }


    /// <inheritdoc />
    public AssessmentColorPreview CreateColorPreview(IAssessmentMeasurement measurement, IlluminantObserverEnum illuminantObserverEnum)
    {
        // When the spectral data does not implement the over-white interface, this gives an empty
        // list rather than null. The over-black list is read separately and is empty whenever the
        // data does not implement the over-white-and-over-black interface.
        IReadOnlyCollection<IReadOnlyCollection<double>> spectraOverWhite =
            (measurement.SpectralData as IAssessmentSpectralDataOverWhite)?.SpectraOverWhite
            ?? [];
        IReadOnlyCollection<IReadOnlyCollection<double>> spectraOverBlack =
            (measurement.SpectralData as IAssessmentSpectralDataOverWhiteAndOverBlack)?.SpectraOverBlack
            ?? [];

        // The bandpass state comes from the over-white condition. If there is none, the enum's
        // default value is used.
        return CreateColorPreview(spectraOverWhite,
                                  spectraOverBlack,
                                  illuminantObserverEnum,
                                  (measurement.SpectralData as IAssessmentSpectralDataOverWhite)?.ConditionOverWhite?.BandpassCorrectedState ?? default);
    }

    /// <inheritdoc />
    public AssessmentColorPreview CreateColorPreview(IReadOnlyCollection<IReadOnlyCollection<double>> spectraOverWhite,
                                                     IReadOnlyCollection<IReadOnlyCollection<double>> spectraOverBlack,
                                                     IlluminantObserverEnum illuminantObserverEnum,
                                                     ProductionAssessmentBandpassCorrectedState bandpassCorrectedState)
    {
        // Only the first over-white spectrum is checked. An empty list, or a first spectrum with
        // no values, gives the empty preview. An empty over-black list is still passed on.
        if (spectraOverWhite.FirstOrDefault() is not { Count: > 0 })
        {
            return CreateEmptyAssessmentColorPreview();
        }

        StdIlluminantObserver stdIlluminantObserver = IlluminantObserverMapper.MapIlluminantObserverEnum(illuminantObserverEnum);

        // Every spectrum is converted to the default max-range format before the calculator sees
        // it. The illuminant/observer and the bandpass state are converted to the spectrometer's
        // types.
        string colorPreview = colorCoordinateCalculator.ColorPreview(
            spectraOverWhite.Select(ToDefaultSpectrumFormat).ToList(),
            spectraOverBlack.Select(ToDefaultSpectrumFormat).ToList(),
            stdIlluminantObserver,
            bandpassCorrectedState.ConvertToSpectrometer());

        // The calculator returns only a string, so the string overload parses it to fill in RGB.
        // An empty result there also gives the empty preview.
        return CreateAssessmentColorPreview(colorPreview);
    }

    /// <summary>
    /// Copies the collection into an array and converts it to the default max-range format shared
    /// by every preview path here.
    /// </summary>
    private double[] ToDefaultSpectrumFormat(IReadOnlyCollection<double> spectrum)
    {
        return spectrumHelper
            .ConvertSpectrumToNewFormat(spectrum.ToArray(), SpectrumFormat.NewDefaultMaxRange);
    }

    /// <inheritdoc />
    public AssessmentColorPreview CreateColorPreview(IReadOnlyCollection<double> spectralData, IlluminantObserverEnum illuminantObserverEnum, ProductionAssessmentBandpassCorrectedState bandpassCorrectedState)
    {
        if (spectralData.Count == 0)
        {
            return new AssessmentColorPreview(string.Empty, 0, 0, 0);
        }

        StdIlluminantObserver stdIlluminantObserver = IlluminantObserverMapper.MapIlluminantObserverEnum(illuminantObserverEnum);

        // The single spectrum is converted to XYZ/xy under the chosen illuminant and observer. It
        // is then converted to standard RGB against the white point of that same illuminant,
        // observer and bandpass state, so the colour and the white point use the same viewing
        // conditions.
        IColorCoordXYZxy colorCoordXYZxy = colorCoordinateCalculator.XYZxyFromSpectrum(spectrumHelper.ConvertSpectrumToNewFormat(spectralData.ToArray(), SpectrumFormat.NewDefaultMaxRange),
                                                                                       stdIlluminantObserver.Illuminant,
                                                                                       stdIlluminantObserver.Observer,
                                                                                       bandpassCorrectedState.ConvertToSpectrometer());

        var whitePoint = colorCoordinateCalculator.GetWhitePoint(stdIlluminantObserver, bandpassCorrectedState.ConvertToSpectrometer());
        IColorCoordRGB colorRGB = colorCoordinateCalculator.StandardRGBFromXYZ(colorCoordXYZxy, whitePoint);

        // Here the preview string is built from the RGB values instead of being parsed from a
        // string, so no second pass through the string overload is needed.
        return new AssessmentColorPreview(colorCoordinateCalculator.ColorPreview(colorRGB), colorRGB.R, colorRGB.G, colorRGB.B);
    }

    /// <inheritdoc />
    public IFactsCondition CreateFactsCondition(IAssessmentFactsCondition assessmentFactsCondition, SpectrumFormat spectrumFormat)
    {
        // Maps the measurement condition's geometry and filter to the spectrometer's types. The
        // filter mapper returns the filter type and its cutoff as a pair.
        var geometryType = geometryMapper.MapGeometryType(assessmentFactsCondition.GeometryType);

        var instrumentTypeId = assessmentFactsCondition.InstrumentType;

        var instrumentSerialNumber = assessmentFactsCondition.InstrumentSerialNumber;

        (Selratia.Spectrometer.Abstractions.Constants.FilterType filterType, FilterCutoffType filterCutoffType) = filterMapper.MapFilterType(assessmentFactsCondition.FilterType);

        var aperture = assessmentFactsCondition.Aperture;

        // The origin is always set to Measured and no UV cutoff is passed. Instrument, serial
        // number and aperture are taken from the assessment condition.
        SpectrumCondition spectrumCondition = spectrumConditionFactory.Create(spectrumFormat: spectrumFormat,
                                                   specularGeometryType: geometryType,
                                                   origin: SpectrumOriginType.Measured,
                                                   instrument: InstrumentType.FromIdOrDefault(instrumentTypeId),
                                                   serialNumber: instrumentSerialNumber,
                                                   aperture: aperture,
                                                   filter: filterType,
                                                   filterCutoff: filterCutoffType,
                                                   uvCutoff: null,
                                                   bandpassCorrectedState: assessmentFactsCondition.BandpassCorrectedState.ConvertToSpectrometer());

        // The spectrum condition is only an intermediate; callers receive the facts condition the
        // factory builds from it.
        return spectrumConditionFactory.CreateFactsCondition(spectrumCondition);
    }
}
