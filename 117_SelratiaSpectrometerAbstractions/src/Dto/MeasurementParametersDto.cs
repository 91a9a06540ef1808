using JetBrains.Annotations;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;

/// <summary>
/// Measurement parameters of a recorded spectrum.
/// </summary>
[PublicAPI]
public class MeasurementParametersDto
{
    /// <summary>
    /// Gets or sets the instrument name.
    /// </summary>
    public string InstrumentName { get; set; }

    /// <summary>
    /// Gets or sets the instrument manufacturer.
    /// </summary>
    public string Manufacturer { get; set; }

    /// <summary>
    /// Gets or sets the instrument model.
    /// </summary>
    public string Model { get; set; }

    /// <summary>
    /// Gets or sets the instrument serial number.
    /// </summary>
    public string SerialNumber { get; set; }

    /// <summary>
    /// Gets or sets the instrument firmware version.
    /// </summary>
    public string FirmwareVersion { get; set; }

    /// <summary>
    /// Gets or sets the specular geometry type employed on the instrument while recording the spectrum.
    /// </summary>
    public SpecularGeometryTypeEnum SpecularGeometryTypeEnum { get; set; }

    /// <summary>
    /// Gets the geometry type.
    /// </summary>
    public GeometryType GetGeometryType()
    {
        // The OrDefault lookup means an unmapped enum value yields a default pair rather than an
        // exception.
        var geometryAndSpecularType = SpecularGeometryType.FromEnumOrDefault(SpecularGeometryTypeEnum);
        return geometryAndSpecularType.GetGeometryType();
    }

    /// <summary>
    /// Gets the specular type.
    /// </summary>
    public SpecularType GetSpecularType()
    {
        // This repeats the same lookup as GetGeometryType; keep the two in step if the mapping
        // source changes.
        var geometryAndSpecularType = SpecularGeometryType.FromEnumOrDefault(SpecularGeometryTypeEnum);
        return geometryAndSpecularType.GetSpecularType();
    }

    /// <summary>
    /// Gets or sets the measurement spot size employed on the instrument while recording the spectrum.
    /// </summary>
    public string MeasurementSpot { get; set; }

    /// <summary>
    /// Gets or sets the measurement area size employed on the instrument while recording the spectrum.
    /// </summary>
    public string MeasurementArea { get; set; }

    /// <summary>
    /// Gets or sets the filter type employed on the instrument while recording the spectrum.
    /// </summary>
    public FilterTypeCombinedEnum FilterTypeCombinedEnum { get; set; }

    /// <summary>
    /// Gets or sets the number of flashes used to record the spectrum.
    /// </summary>
    public string NumberOfFlashes { get; set; }

    /// <summary>
    /// Gets or sets the measurement type that was selected on the instrument while recording the spectrum.
    /// </summary>
    public string MeasurementType { get; set; }

    /// <summary>
    /// Gets or sets the measurement source that was selected on the instrument while recording the spectrum.
    /// </summary>
    public string MeasurementSource { get; set; }

    /// <summary>
    /// Gets or sets the glass compensation setting that was selected on the instrument while recording the spectrum.
    /// </summary>
    public string GlassCompensation { get; set; }

    /// <summary>
    /// Gets or sets the correlation setting that was selected on the instrument while recording the spectrum.
    /// </summary>
    public string Correlation { get; set; }

    /// <summary>
    /// Gets or sets the wavelenth at which the spectrum started.
    /// </summary>
    public int Start { get; set; }

    /// <summary>
    /// Gets or sets the step that was employed on the instrument while recording the spectrum.
    /// </summary>
    public int Step { get; set; }

    /// <summary>
    /// Gets or sets the number of points for the recorded spectrum.
    /// </summary>
    public int Points { get; set; }

    /// <summary>
    /// Gets or sets the mode that was selected on the instrument while recording the spectrum.
    /// </summary>
    public string Mode { get; set; }

    /// <summary>
    /// Gets the UV cutoff of the filter that was employed on the instrument while recording the spectrum.
    /// </summary>
    public int? GetUvCutOff()
    {
        // Null means the combined filter carries no cutoff; an unmapped enum value falls back to
        // the default filter's cutoff.
        var filterTypeEnumDescription = FilterTypeCombined.FromEnumOrDefault(FilterTypeCombinedEnum);
        return filterTypeEnumDescription.CutOff;
    }

    /// <summary>
    /// Gets the filter type.
    /// </summary>
    public FilterTypeCombined GetFilterTypeCombined()
    {
        // This is computed on every call and not cached, so changing FilterTypeCombinedEnum is
        // reflected immediately.
        return FilterTypeCombined.FromEnumOrDefault(FilterTypeCombinedEnum);
    }

    /// <summary>
    /// Gets or sets the instrument type.
    /// </summary>
    public InstrumentType InstrumentType { get; set; }

    /// <summary>
    /// Gets or sets the bandpass correction state.
    /// </summary>
    public BandpassCorrectedState? BandpassCorrectedState { get; set; }
}
