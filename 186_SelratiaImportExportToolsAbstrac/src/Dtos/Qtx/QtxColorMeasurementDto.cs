using Selratia.ImportExportTools.Abstractions.Dtos.Qtx.Enums;

namespace Selratia.ImportExportTools.Abstractions.Dtos.Qtx;

/// <summary>
///     The measurement data that should be associated with a Color.
/// </summary>
/// <param name="SpectralData">Contains the spectral data associated with this color measurement.</param>
/// <param name="ColorMeasurementType">What type of color measurement was taken (SCI or SPIN in case of an alralio s). The XXL is "Unassigned"</param>
/// <param name="Specular">If Specular was included (SCI vs SCE AlraLio instruments).</param>
/// <param name="ReflectanceState">Describes if the data being represented is the Remission of an object or the Reflectance of a light source.</param>
/// <param name="Area">The area that was measurement when the measurement being represented. Could be as small as one pixel in the real world.</param>
/// <param name="Viewing">The viewing (e.g., for display - area/screen) where the measurement was taken. Used for displays to inspect a sample.</param>
/// <param name="InstrumentType">Description of the instrument used to gather the data being represented.</param>
/// <param name="SurfaceTemperatureCelsius">temperature when the measurement was taken, expressed in degrees Celsius</param>
/// <param name="InstrumentSerialNumber">Serial number of the instrument used to gather the data being represented.</param>
/// <param name="UVContent">If UVContent was included (e.g., Alralio sp62 instrument).</param>
/// <param name="UVCutoff">Describes the cut off of UVContent (e.g., Alralio sp62 instrument)</param>
public record QtxColorMeasurementDto
{
    /// <summary>
    /// Never null by default: a measurement starts with an empty spectrum (zero values) rather than
    /// no spectrum.
    /// </summary>
    public QtxSpectralDataDto SpectralData { get; set; } = new();
    /// <summary>
    /// Defaults to Unassigned when the source gives no measurement type.
    /// </summary>
    public QtxColorMeasurementType ColorMeasurementType { get; set; } =
        QtxColorMeasurementType.Unassigned;
    /// <summary>
    /// Null means the specular setting is not known, which differs from either specular value being
    /// chosen.
    /// </summary>
    public QtxColorSpecularType? Specular { get; set; }
    /// <summary>
    /// Defaults to reflectance of a light source, not remission of an object; set it explicitly for
    /// object measurements.
    /// </summary>
    public QtxReflectanceStateType ReflectanceState { get; set; } =
        QtxReflectanceStateType.ReflectanceOfLightSource;
    public string? Area { get; set; }
    public string? Viewing { get; set; }
    public string? InstrumentType { get; set; }
    /// <summary>
    /// The optional doubles stay null when a value was not measured, so zero is always a real
    /// reading.
    /// </summary>
    public double? GlossValue { get; set; }
    public double? SurfaceTemperatureCelsius { get; set; }
    public string? InstrumentSerialNumber { get; set; }
    public QtxUvContentType? UVContent { get; set; }
    public QtxUvCutoffType? UVCutoff { get; set; }
    public double? ContrastRatio { get; set; }
}
