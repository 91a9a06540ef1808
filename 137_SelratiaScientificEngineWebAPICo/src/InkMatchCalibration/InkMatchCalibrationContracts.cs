using System.Collections.Immutable;

namespace Selratia.ScientificEngine.WebAPI.Contracts.InkMatchCalibration;

/// <summary>
/// Calibration option 1: Substrate-only calibration with known thickness.
/// </summary>
public record SubstrateOnlyCalibrationDto : InkMatchCalibrationDto
{
    /// <summary>
    /// New substrate to be calibrated.
    /// </summary>
    public required NewSubstrateDto Substrate { get; init; }

    /// <summary>
    /// Known thickness that will be used with the new substrate.
    /// </summary>
    public required IThickness KnownThickness { get; init; }
}

/// <summary>
/// Calibration option 2: Thickness-only calibration with existing substrate.
/// </summary>
public record ThicknessOnlyCalibrationDto : InkMatchCalibrationDto
{
    /// <summary>
    /// ID of canonical substrate to use for calibration.
    /// </summary>
    public required Guid ExistingSubstrateId { get; init; }

    /// <summary>
    /// New thickness definition to be calibrated.
    /// </summary>
    public required ThicknessConfigurationCreateDto ThicknessDefinition { get; init; }
}

/// <summary>
/// Combined calibration of substrate and thickness.
/// </summary>
public record CombinedCalibrationDto : InkMatchCalibrationDto
{
    /// <summary>
    /// New substrate to be calibrated.
    /// </summary>
    public required NewSubstrateDto Substrate { get; init; }

    /// <summary>
    /// New thickness definition to be calibrated.
    /// </summary>
    public required ThicknessConfigurationCreateDto ThicknessDefinition { get; init; }
}

/// <summary>
/// Calibration handshake response.
/// </summary>
public record InkMatchCalibrationResponseDto
{
    /// <summary>
    /// Calibration result.
    /// </summary>
    public required CalibrationResultDto Calibration { get; init; }
}

/// <summary>
/// Both CalibratedSubstrate and CalibratedThickness are nullable, so readers must check each before
/// use even when SamplePredictions is populated; a null pair does not by itself mean the request
/// failed.
/// </summary>
public record CalibrationResultDto
{
    /// <summary>
    /// Unique identifier for the calibration slot.
    /// </summary>
    public required Guid CalibrationSlotId { get; init; }

    /// <summary>
    /// Time at which the calibration was created.
    /// </summary>
    public required DateTime CreatedAt { get; init; }

    /// <summary>
    /// Both null in case of error when calibrationmight have been successful.
    /// Calibrated substrate with predicted spectra.
    /// </summary>
    public SubstrateResultDto? CalibratedSubstrate { get; init; }

    /// <summary>
    /// Calibrated thickness definition - references the substrate.
    /// </summary>
    public ThicknessDefinitionResultDto? CalibratedThickness { get; init; }

    /// <summary>
    /// Sample predictions for the calibrated combination in different ink formats.
    /// </summary>
    public required IReadOnlyList<SamplePredictionDto> SamplePredictions { get; init; }
}

/// <summary>
/// Calibrated substrate with predicted spectra.
/// </summary>
public record SubstrateResultDto
{
    /// <summary>
    /// Unique identifier for the substrate.
    /// </summary>
    public required Guid Id { get; init; }

    /// <summary>
    /// Name of the substrate.
    /// </summary>
    public required string Name { get; init; }

    /// <summary>
    /// Type of the substrate.
    /// </summary>
    public required InkSubstrateType Type { get; init; }

    /// <summary>
    /// Predicted spectrum for the substrate.
    /// </summary>
    public required double[] PredictedSpectrum { get; init; }
}

/// <summary>
/// Calibrated thickness definition - references the substrate.
/// </summary>
public record ThicknessDefinitionResultDto
{
    /// <summary>
    /// Unique identifier for the thickness definition.
    /// </summary>
    public required Guid Id { get; init; }

    /// <summary>
    /// Name of the thickness definition.
    /// </summary>
    public required string Name { get; init; }

    /// <summary>
    /// Thickness value.
    /// </summary>
    public double CalibratedThicknessValue { get; init; }
}

/// <summary>
/// Sample predictions for the calibrated combination in different ink formats.
/// </summary>
public record SamplePredictionDto
{
    /// <summary>
    /// Predicted spectrum for the sample.
    /// </summary>
    public required double[] PredictedSpectrum { get; init; }

    /// <summary>
    /// Format of the spectrum data (e.g., "SCI", "SCE", etc).
    /// </summary>
    public required SpectrumFormatDto SpectrumFormat { get; init; }
}

/// <summary>
/// Match ink sample - contains a single ink recipe and its spectrum data.
/// </summary>
public record InkMatchCalibrationSampleDto
{
    /// <summary>
    /// The recipe is paired with exactly one spectrum; a sample with several measurements has to be
    /// sent as several sample records.
    /// </summary>
    public required RecipeDto Recipe { get; init; }
    /// <summary>
    /// ImmutableArray is a struct, so a default (uninitialised) value passes the required check yet
    /// throws on most member access; check IsDefault before reading the spectrum.
    /// </summary>
    public required ImmutableArray<double> SpectrumData { get; init; }
}
