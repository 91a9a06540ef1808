/*
 * Holds one spectral measurement of a shade: the array of spectral values together with the
 * instrument settings and serial number that produced it.
 */
using Newtonsoft.Json;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class BrandItemShadeSpectrumDto
{
    public BrandItemShadeSpectrumDto(
        double[] spectralValues,
        string instrumentType,
        string filterType,
        string aperture, 
        string mode,
        string geometryType,
        string specularType,
        string instrumentSerialNumber)
    {
        // Takes the array by reference and applies no length or value checks, so the number of
        // spectral values is whatever the caller supplies.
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
    public string GeometryType { get; set; }
    public string SpecularType { get; set; }
    public string InstrumentType { get; set; }
    public string InstrumentSerialNumber { get; set; }
    public string FilterType { get; set; }
    public string Aperture { get; set; }
    public string Mode { get; set; }
}
