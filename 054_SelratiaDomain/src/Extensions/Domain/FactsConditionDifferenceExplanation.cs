/*
 * Holds the result of comparing conditions: one match flag each for specular geometry, filter
 * type, instrument type, serial number and aperture, plus a message.
 */
namespace Selratia.Domain.Extensions.Domain;

public class FactsConditionDifferenceExplanation
{
    public FactsConditionDifferenceExplanation(bool fitsSpecularGeometry, bool fitsFilterType, bool fitsInstrumentType, bool fitsSerialNumber, bool fitsAperture, string message)
    {
        FitsSpecularGeometry = fitsSpecularGeometry;
        FitsFilterType = fitsFilterType;
        FitsInstrumentType = fitsInstrumentType;
        FitsSerialNumber = fitsSerialNumber;
        FitsAperture = fitsAperture;
        Message = message;
    }

    public bool FitsSpecularGeometry { get; }
    public bool FitsFilterType { get; }
    public bool FitsInstrumentType { get; }
    public bool FitsSerialNumber { get; }
    public bool FitsAperture { get; }
    /// <summary>
    /// Any single false flag makes this true. For example, all flags true except FitsAperture gives
    /// true, and only all five true gives false.
    /// </summary>
    public bool IsAtLeastOneNotMatching { get => !FitsSpecularGeometry || !FitsFilterType || !FitsInstrumentType || !FitsSerialNumber || !FitsAperture; }
    public string Message { get; }
}
