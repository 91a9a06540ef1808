namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the Standard Observer as defined by the CIE. This Standard Observer
/// relates a light stimulus of a given wavelength composition to the tristimulus values of the XYZ color system.
/// </summary>
public enum OBSERVER
{
    /// <summary>
    /// The underscore is needed because identifiers cannot start with a digit; the value is the
    /// observer angle in degrees.
    /// </summary>
    _2 = 2,
    _10 = 10,
}
