namespace Selratia.Licensing.Abstractions;

/// <summary>
/// The outcome of validating a licence; only Ok permits using it.
/// </summary>
public enum LicenseStatus
{
    Ok = 0,
    InvalidNoLicenseFileFound,
    NotFound,
    BlackListMachine,
    LockingMachineChanged,
    InvalidVersionNumber,
    InvalidEmeasVersionNumber,
    InvalidLicenseType,
    TestLicenseTampered,
    TestLicenseExpired,
    RegistrationDateTampered,
    TimeRunningBack,
    GenericError,
    UnknownError,
    CorruptLicenseFile,
    Expired,
    ExpiredCodeRel,
    TooOldFile,
}
