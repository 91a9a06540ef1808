using Selratia.Licensing.Abstractions;

namespace Selratia.Licensing.Entities
{
    /// <summary>
    /// A database connection row of a licence file.
    /// </summary>
    public class LicenseAllowedDbConnection : ILicenseAllowedDbConnection
    {
        public string Server { get; set; }

        public string Catalog { get; set; }

        public bool ConnectViaAds { get; set; }
    }
}
