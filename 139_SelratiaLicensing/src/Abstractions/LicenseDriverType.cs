namespace Selratia.Licensing.Abstractions;

/// <summary>
/// The kinds of device driver a licence lists allowed suppliers for.
/// </summary>
public enum LicenseDriverType
{
    Spectrometer = 0,
}
