using Selratia.Licensing.Abstractions;

namespace Selratia.Licensing.Entities
{
    /// <summary>
    /// A driver row of a licence file.
    /// </summary>
    public class LicenseAllowedDriverSupplier : ILicenseAllowedDriverSupplier
    {
        public LicenseDriverType LicenseDriverType { get; set; }

        public string SupplierName { get; set; }
    }
}
