namespace Selratia.Licensing.Abstractions;

/// <summary>
/// The outcome of reading a licence file and verifying its signature.
/// </summary>
public enum LicenseFileStatus
{
    FileNotFound = 0,
    VerificationFailed,
    Ok,
}
