/*
 * One spectral measurement: spectrum arrays over white and over black backing, plus geometry,
 * specular, instrument, aperture, mode, cut-off and bandpass-correction settings.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class SpectrumDetails
{
    public Guid Oid { get; set; }
    /// <summary>
    /// Either array may be null independently of the other.
    /// </summary>
    public double[]? OverWhiteSpectrum { get; set; }
    public double[]? OverBlackSpectrum { get; set; }
    public string? GeometryType { get; set; }
    public string? SpecularType { get; set; }
    public string? InstrumentType { get; set; }
    public string? InstrumentSerialNumber { get; set; }
    public string? Aperture { get; set; }
    public string? Mode { get; set; }
    public int? CutOff { get; set; }
    public int? BandpassCorrectedState { get; set; }
}
