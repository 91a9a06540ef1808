/*
 * Converts spectra held in the Colibri wrapper DTOs and in prediction responses from the
 * bandpass-corrected form into the non-corrected form, and reports whether any conversion took
 * place. Most overloads unwrap a wrapper and rebuild the inner DTO with `with` or a copy. Each
 * spectrum array goes through the private double[] overload, which calls
 * AstmTable6ToTable5Converter.InverseConvert only when the BandpassCorrected state is Corrected.
 * The flag returned with each result comes from NeedsConversion on that same state. The class
 * keeps no state, so its calls can come in any order.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.SelveraConversion.Infrastructure;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
/// In the following, spectra measured in Bandpass Corrected state are converted into non-Bandpass Corrected spectra (Table 6)
/// </summary>
public class Table5ToTable6Adjuster : ITable5ToTable6Adjuster
{
    /// <summary>
    /// Rebuilds a prediction response with every calculated calibration sample's white and black
    /// remission spectra and fits converted, using the state supplied by the caller because the
    /// response carries none of its own.
    /// </summary>
    public (PredictSeResponse result, bool conversionNecessary) ConvertIfRequired(PredictSeResponse predictSeResponse, BandpassCorrectedState bandpassCorrected)
    {
        // Without a result there is nothing to convert, so the response is returned as given and
        // the flag is false, even when the state is Corrected.
        if (predictSeResponse.Result?.result == null)
            return (predictSeResponse, false);

        // A null calculated_calibration_samples list turns into an empty list here.
        var calibrationSampleFitDtos = ConvertIfRequired(predictSeResponse.Result?.result?.calculated_calibration_samples, bandpassCorrected);
        // Failed calibration samples carry no spectra, so they are passed into the new response
        // unchanged.
        var result = new PredictSeResponse(
            new ScientificEngine.Abstractions.ResultDto<CalibrationSamplePredictionResultDto, ErrorDto, DiagnosticsDto>(
                new CalibrationSamplePredictionResultDto(calibrationSampleFitDtos, predictSeResponse.Result.result.failed_calibration_samples)));
        return (result, NeedsConversion(bandpassCorrected));
    }

    /// <summary>
    /// Maps each fit DTO one by one. A null input list yields an empty list.
    /// </summary>
    private List<CalibrationSampleFitDto> ConvertIfRequired(List<CalibrationSampleFitDto>? calibrationSampleFitDtos, BandpassCorrectedState bandpassCorrected)
        => (calibrationSampleFitDtos ?? new List<CalibrationSampleFitDto>()).Select(fitDto => ConvertIfRequired(fitDto, bandpassCorrected)).ToList();

    private CalibrationSampleFitDto ConvertIfRequired(CalibrationSampleFitDto calibrationSampleFitDto, BandpassCorrectedState bandpassCorrected)
        => calibrationSampleFitDto with
        {
            remission_over_white = ConvertIfRequired(calibrationSampleFitDto.remission_over_white, bandpassCorrected),
            remission_over_black = ConvertIfRequired(calibrationSampleFitDto.remission_over_black, bandpassCorrected)
        };

    /// <summary>
    /// Converts both the measured spectrum and its fit with the same state, so the two stay
    /// comparable.
    /// </summary>
    private SpectralFitDto ConvertIfRequired(SpectralFitDto spectralFitDto, BandpassCorrectedState bandpassCorrected)
        => spectralFitDto with { spectrum = ConvertIfRequired(spectralFitDto.spectrum, bandpassCorrected), spectrum_fit = ConvertIfRequired(spectralFitDto.spectrum_fit, bandpassCorrected) };

    /// <summary>
    /// Only the color part of a target is converted. Sample config, contrast and substrate are
    /// copied unchanged into the new TargetDto.
    /// </summary>
    public (TargetDto result, bool conversionNecessary) ConvertIfRequired(ColibriTargetDto colibriTargetDto)
    {
        var (targetColor, needsConversion) = ConvertIfRequired(colibriTargetDto.Color);
        var targetDto = new TargetDto(colibriTargetDto.SampleConfig, targetColor, colibriTargetDto.Contrast, colibriTargetDto.Substrate);
        return (targetDto, needsConversion);
    }

    /// <summary>
    /// Dispatches on the runtime type of the color. Only the spectrum variant can be converted; the
    /// other two are unwrapped with the flag set to false.
    /// </summary>
    public (ITargetColor result, bool conversionNecessary) ConvertIfRequired(ISelratiaTargetColor colibriTargetDto)
    {
        if (colibriTargetDto is ColibriColorWithColorInconsistencyDto colibriColorWithColorInconsistencyDto)
        {
            var converted = ConvertIfRequired(colibriColorWithColorInconsistencyDto);
            return (converted.result, converted.conversionNecessary);
        }

        if (colibriTargetDto is ColibriColorWithMetamerismsDto colibriColorWithMetamerismsDto)
        {
            var converted = ConvertIfRequired(colibriColorWithMetamerismsDto);
            return (converted.result, converted.conversionNecessary);
        }

        if (colibriTargetDto is ColibriColorWithSpectrumDto colibriColorWithSpectrumDto)
        {
            var converted = ConvertIfRequired(colibriColorWithSpectrumDto);
            return (converted.result, converted.conversionNecessary);
        }

        // Any other implementation of ISelratiaTargetColor ends up here and throws, so a new color
        // type needs its own branch.
        throw new NotImplementedException($"Unknown type '{colibriTargetDto.GetType()}'");
    }

    /// <summary>
    /// These colors carry no spectrum, so they are returned as they are.
    /// </summary>
    public (ColorWithColorInconsistencyDto result, bool conversionNecessary) ConvertIfRequired(ColibriColorWithColorInconsistencyDto colibriColorWithColorInconsistencyDto) =>
        (colibriColorWithColorInconsistencyDto.ColorWithColorInconsistencyDto, false);

    public (ColorWithMetamerismsDto result, bool conversionNecessary) ConvertIfRequired(ColibriColorWithMetamerismsDto colibriColorWithMetamerismsDto) =>
        (colibriColorWithMetamerismsDto.ColorWithMetamerismsDto, false);

    /// <summary>
    /// Only the spectrum field changes. The flag follows the wrapper's own BandpassCorrected value.
    /// </summary>
    public (ColorWithSpectrumDto result, bool conversionNecessary) ConvertIfRequired(ColibriColorWithSpectrumDto colibriColorWithSpectrumDto)
    {
        var result = colibriColorWithSpectrumDto.ColorWithSpectrumDto with
        {
            spectrum = ConvertIfRequired(colibriColorWithSpectrumDto.ColorWithSpectrumDto.spectrum, colibriColorWithSpectrumDto.BandpassCorrected)
        };

        return (result, NeedsConversion(colibriColorWithSpectrumDto.BandpassCorrected));
    }

    public (TargetSampleDto result, bool conversionNecessary) ConvertIfRequired(ColibriTargetSampleDto colibriTargetSampleDto)
    {
        // Builds a new TargetSampleDto from the wrapped one and replaces rw and rb, the two
        // remission arrays, using the same state for both.
        var targetSample = new TargetSampleDto(colibriTargetSampleDto.TargetSampleDto)
        {
            rw = ConvertIfRequired(colibriTargetSampleDto.TargetSampleDto.rw, colibriTargetSampleDto.BandpassCorrected),
            rb = ConvertIfRequired(colibriTargetSampleDto.TargetSampleDto.rb, colibriTargetSampleDto.BandpassCorrected)
        };

        return (targetSample, NeedsConversion(colibriTargetSampleDto.BandpassCorrected));
    }

    public (MeasuredSubstrateDto result, bool conversionNecessary) ConvertIfRequired(ColibriMeasuredSubstrateDto colibriMeasuredSubstrateDto)
    {
        var needsConversion = NeedsConversion(colibriMeasuredSubstrateDto.BandpassCorrected);
        var result = colibriMeasuredSubstrateDto.MeasuredSubstrateDto with
        {
            rw = ConvertIfRequired(colibriMeasuredSubstrateDto.MeasuredSubstrateDto.rw, colibriMeasuredSubstrateDto.BandpassCorrected),
            rb = ConvertIfRequired(colibriMeasuredSubstrateDto.MeasuredSubstrateDto.rb, colibriMeasuredSubstrateDto.BandpassCorrected)
        };
        return (result, needsConversion);
    }

    /// <summary>
    /// Converts each sample by its own state, but the list's flag is taken from the first sample
    /// only. For example, a first sample Corrected and a second not gives true. An empty list gives
    /// false.
    /// </summary>
    public (List<SePhysicalSampleDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriSePhysicalSampleDto> sePhysicalSampleDtos)
    {
        var convertedSamples = sePhysicalSampleDtos.Select(sample => ConvertIfRequired(sample)).ToList();
        var conversionNecessary = convertedSamples.Count != 0 && convertedSamples.First().conversionNecessary;
        return (convertedSamples.Select(converted => converted.result).ToList(), conversionNecessary);
    }

    public (SePhysicalSampleDto result, bool conversionNecessary) ConvertIfRequired(ColibriSePhysicalSampleDto sePhysicalSampleDto)
    {
        var needsConversion = NeedsConversion(sePhysicalSampleDto.BandpassCorrected);
        var result = sePhysicalSampleDto.SePhysicalSampleDto with
        {
            measured_color_spectrum = ConvertIfRequired(sePhysicalSampleDto.SePhysicalSampleDto.measured_color_spectrum, sePhysicalSampleDto.BandpassCorrected),
            measured_contrast_spectrum = ConvertIfRequired(sePhysicalSampleDto.SePhysicalSampleDto.measured_contrast_spectrum, sePhysicalSampleDto.BandpassCorrected)
        };
        return (result, needsConversion);
    }

    /// <summary>
    /// Same rule as the other list overloads: each substrate is converted by its own state, and the
    /// returned flag reflects only the first substrate.
    /// </summary>
    public (List<MeasuredSubstrateDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriMeasuredSubstrateDto> colibriMeasuredSubstrateDtos)
    {
        var convertedSubstrates = colibriMeasuredSubstrateDtos.Select(substrate => ConvertIfRequired(substrate)).ToList();
        var conversionNecessary = convertedSubstrates.Count != 0 && convertedSubstrates.First().conversionNecessary;
        return (convertedSubstrates.Select(converted => converted.result).ToList(), conversionNecessary);
    }

    public (List<CalibrationSampleDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriCalibrationSampleDto> calibrationSamples)
    {
        var convertedSamples = calibrationSamples.Select(ConvertIfRequired).ToList();
        var conversionNecessary = convertedSamples.Count != 0 && convertedSamples.First().conversionNecessary;
        return (convertedSamples.Select(converted => converted.result).ToList(), conversionNecessary);
    }

    public (List<PhysicalSampleDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriPhysicalSampleDto> physicalSamples)
    {
        var convertedSamples = physicalSamples.Select(ConvertIfRequired).ToList();
        var conversionNecessary = convertedSamples.Count != 0 && convertedSamples.First().conversionNecessary;
        return (convertedSamples.Select(converted => converted.result).ToList(), conversionNecessary);
    }

    public (PhysicalSampleDto result, bool conversionNecessary) ConvertIfRequired(ColibriPhysicalSampleDto physicalSample)
    {
        var needsConversion = NeedsConversion(physicalSample.BandpassCorrected);
        var physicalSampleDto = physicalSample.PhysicalSampleDto with
        {
            rw = ConvertIfRequired(physicalSample.PhysicalSampleDto.rw, physicalSample.BandpassCorrected),
            rb = ConvertIfRequired(physicalSample.PhysicalSampleDto.rb, physicalSample.BandpassCorrected)
        };
        return (physicalSampleDto, needsConversion);
    }

    /// <summary>
    /// Private because callers reach it through the list overload; converts both remission spectra
    /// of one calibration sample.
    /// </summary>
    private (CalibrationSampleDto result, bool conversionNecessary) ConvertIfRequired(ColibriCalibrationSampleDto calibrationSample)
    {
        var needsConversion = NeedsConversion(calibrationSample.BandpassCorrected);
        var calibrationSampleDto = calibrationSample.CalibrationSampleDto with
        {
            remission_over_white = ConvertIfRequired(calibrationSample.CalibrationSampleDto.remission_over_white, calibrationSample.BandpassCorrected),
            remission_over_black = ConvertIfRequired(calibrationSample.CalibrationSampleDto.remission_over_black, calibrationSample.BandpassCorrected)
        };
        return (calibrationSampleDto, needsConversion);
    }

    /// <summary>
    /// An empty input always yields a new empty array, whatever the state. An unconverted input is
    /// returned as the same array instance, so callers must not assume they received a copy.
    /// </summary>
    private double[] ConvertIfRequired(double[] data, BandpassCorrectedState bandpassCorrected)
    {
        if (data.Length == 0)
            return [];

        if (!NeedsConversion(bandpassCorrected))
            return data;

        return AstmTable6ToTable5Converter.InverseConvert(data);
    }

    /// <summary>
    /// Only the Corrected value triggers conversion. Every other BandpassCorrectedState value
    /// leaves data untouched.
    /// </summary>
    private bool NeedsConversion(BandpassCorrectedState bandpassCorrected) => bandpassCorrected == BandpassCorrectedState.Corrected;
}
