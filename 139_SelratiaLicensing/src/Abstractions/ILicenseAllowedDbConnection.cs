namespace Selratia.Licensing.Abstractions;

/// <summary>
/// A database a licence allows connecting to.
/// </summary>
public interface ILicenseAllowedDbConnection
{
    string Server { get; }
    string Catalog { get; }
    bool ConnectViaAds { get; }
}
