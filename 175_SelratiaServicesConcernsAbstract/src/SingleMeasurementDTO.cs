/*
 * Carries one measurement: an optional id, the measurement conditions, the spectra as a jagged
 * array, gloss and temperature readings, colour coordinates, a colour preview and the spectrum
 * format. Only the constructor cleans the three nullable readings through GetJsonCompatibleValue.
 * The parameterless constructor leaves every property at its default.
 */
using Selratia.Services.Concerns.Abstractions.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;


namespace Selratia.Services.Concerns.Abstractions.DTOs;

public class SingleMeasurementDTO
{
    public SingleMeasurementDTO()
    {
    }

    public SingleMeasurementDTO(
        Guid? oid,
        FactsConditionDTO factsCondition,
        double[][] spectra,
        double? gloss60,
        double? surfaceTemperature,
        double? ambientTemperature,
        ColorCoordLabChDTO colorCoordLabCh,
        ColorPreviewDTO colorPreview,
        SpectrumFormatDtoEnum? spectrumFormat)
    {
        Oid = oid;
        FactsCondition = factsCondition;
        // The spectra array is stored by reference, not copied.
        Spectra = spectra;
        // A NaN or infinite reading, e.g. a gloss of double.NaN, is stored as null here.
        Gloss60 = gloss60.GetJsonCompatibleValue();
        SurfaceTemperature = surfaceTemperature.GetJsonCompatibleValue();
        AmbientTemperature = ambientTemperature.GetJsonCompatibleValue();
        ColorCoordLabCh = colorCoordLabCh;
        ColorPreview = colorPreview;
        SpectrumFormat = spectrumFormat;
    }

    public Guid? Oid { get; set; }
    public FactsConditionDTO FactsCondition { get; set; }
    public double[][] Spectra { get; set; }
    /// <summary>
    /// Setting these properties directly skips the NaN and infinity filtering that the constructor
    /// applies.
    /// </summary>
    public double? Gloss60 { get; set; }
    public double? SurfaceTemperature { get; set; }
    public double? AmbientTemperature { get; set; }
    public ColorCoordLabChDTO ColorCoordLabCh { get; set; }
    public ColorPreviewDTO ColorPreview { get; set; }
    public SpectrumFormatDtoEnum? SpectrumFormat { get; set; }
}
