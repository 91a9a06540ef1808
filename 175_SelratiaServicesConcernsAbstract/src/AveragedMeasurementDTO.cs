/*
 * Carries averaged measurement data: spectra measured over white and over black as lists of
 * arrays, the measurement conditions, a nullable Gloss60 value and Lab/LCh colour coordinates. The
 * parameterless constructor leaves every property null for callers to fill through the setters.
 */
using Selratia.Services.Concerns.Abstractions.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;


namespace Selratia.Services.Concerns.Abstractions.DTOs;

public class AveragedMeasurementDTO
{
    public AveragedMeasurementDTO()
    {

    }

    public AveragedMeasurementDTO(
        List<double[]> measuredSpectrumOverWhite,
        List<double[]> measuredSpectrumOverBlack,
        FactsConditionDTO factsCondition,
        double? gloss60,
        ColorCoordLabChDTO colorCoordLabCh)
    {

        // Both lists are stored by reference, not copied, so later changes the caller makes to
        // them show through this object.
        MeasuredSpectrumOverWhite = measuredSpectrumOverWhite;
        MeasuredSpectrumOverBlack = measuredSpectrumOverBlack;
        FactsCondition = factsCondition;
        Gloss60 = gloss60;
        ColorCoordLabCh = colorCoordLabCh;
    }

    public List<double[]> MeasuredSpectrumOverWhite { get; set; }
    public List<double[]> MeasuredSpectrumOverBlack { get; set; }
    public FactsConditionDTO FactsCondition { get; set; }
    public double? Gloss60 { get; set; }
    public ColorCoordLabChDTO ColorCoordLabCh { get; set; }
}
