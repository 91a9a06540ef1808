/*
 * One spectral measurement, with over-white and over-black value arrays plus the geometry,
 * instrument, filter, aperture and mode it was taken with. Only SpecularType is declared nullable.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class SpectrumDto
{
    public Guid Oid {  get; set; }
    public double[] OverWhiteSpectrum { get; set; }
    public double[] OverBlackSpectrum { get; set; }
    public string GeometryType { get; set; }
    public string? SpecularType { get; set; }
    public string InstrumentType { get; set; }
    public string InstrumentSerialNumber { get; set; }
    public string FilterType { get; set; }
    public string Aperture { get; set; }
    public string Mode { get; set; }
}
