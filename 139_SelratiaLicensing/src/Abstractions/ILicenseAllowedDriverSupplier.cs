namespace Selratia.Licensing.Abstractions;

/// <summary>
/// A device driver supplier a licence allows.
/// </summary>
public interface ILicenseAllowedDriverSupplier
{
    LicenseDriverType LicenseDriverType { get; }
    string SupplierName { get; }
}
