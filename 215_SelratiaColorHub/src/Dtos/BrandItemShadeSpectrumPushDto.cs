/*
 * Holds one spectral measurement for a shade being pushed: the spectral values plus the instrument
 * and measuring conditions, each kept as a string (instrument type, filter, aperture, mode,
 * geometry, specular setting and serial number). BrandShadePushDto keeps a list of these.
 */
namespace Selratia.ColorHub.Dtos;

public class BrandItemShadeSpectrumPushDto
{
    public BrandItemShadeSpectrumPushDto(double[] spectralValues, string instrumentType, string filterType, string aperture, string mode, string geometryType, string specularType, string instrumentSerialNumber)
    {
        SpectralValues = spectralValues;
        InstrumentType = instrumentType;
        FilterType = filterType;
        Aperture = aperture;
        Mode = mode;
        GeometryType = geometryType;
        SpecularType = specularType;
        InstrumentSerialNumber = instrumentSerialNumber;
    }

    public double[] SpectralValues { get; set; }
    public string InstrumentType { get; set; }
    public string FilterType { get; set; }
    public string Aperture { get; set; }
    public string Mode { get; set; }
    public string GeometryType { get; set; }
    public string SpecularType { get; set; }
    public string InstrumentSerialNumber { get; set; }
}
