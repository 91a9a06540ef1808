/*
 * Substrate spectrum with CIE colour values; geometry, filter and bandpass state are plain strings
 * rather than enums.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record SubstrateDto(
    double[] Spectrum,
    int StartWavelength,
    int StepSize,
    string Geometry,
    string Filter,
    string BandpassCorrectionState,
    double CieL,
    double CieA,
    double CieB,
    double CieC,
    double CieH,
    string Illuminant,
    string Observer,
    string Name);
