/*
 * Mutable holder for one spectral measurement: its Oid, spectral value array, and measurement
 * settings such as geometry, specular, instrument, serial number, filter, aperture and mode
 * strings.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class SpectrumDpo(
    Guid oid, 
    double[] spectralValues, 
    string geometryType, 
    string specularType, 
    string instrumentType, 
    string instrumentSerialNumber, 
    string filterType, 
    string aperture, 
    string mode)
{
    public Guid Oid { get; set; } = oid;
    /// <summary>
    /// The array is held by reference, so changes to the caller's array appear here, and the setter
    /// can swap in a different array.
    /// </summary>
    public double[] SpectralValues { get; set; } = spectralValues;
    public string GeometryType { get; set; } = geometryType;
    public string SpecularType { get; set; } = specularType;
    public string InstrumentType { get; set; } = instrumentType;
    public string InstrumentSerialNumber { get; set; } = instrumentSerialNumber;
    public string FilterType { get; set; } = filterType;
    public string Aperture { get; set; } = aperture;
    public string Mode { get; set; } = mode;
}
