/*
 * Turns a LicenseStatus value into the localized message text shown for it, looked up from the
 * Literals resources. It keeps no state, and every call is one switch lookup.
 */
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Localization;

namespace Selratia.Licensing.Services;

public static class LicenseStatusService
{
    /// <summary>
    /// The message property names do not follow the status names (for example, TimeRunningBack maps
    /// to ExpiredCodeU). A new status needs its own case here, or it falls through to the default
    /// message.
    /// </summary>
    public static string GetLocalizedReason(LicenseStatus retCode)
    {
        switch (retCode)
        {
            case LicenseStatus.CorruptLicenseFile:
                return Literals.CorruptLicenseFile;
            case LicenseStatus.Expired:
                return Literals.EXPIRED;
            case LicenseStatus.TestLicenseExpired:
                return Literals.ExpiredCodeExp;
            case LicenseStatus.RegistrationDateTampered:
                return Literals.ExpiredCodeRegt;
            case LicenseStatus.ExpiredCodeRel:
                return Literals.ExpiredCodeRel;
            case LicenseStatus.TestLicenseTampered:
                return Literals.ExpiredCodeTlid;
            case LicenseStatus.TimeRunningBack:
                return Literals.ExpiredCodeU;
            case LicenseStatus.GenericError:
                return Literals.ExpiredException;
            case LicenseStatus.LockingMachineChanged:
                return Literals.InvalidLicenseReasonCodeH;
            case LicenseStatus.InvalidVersionNumber:
                return Literals.INVALID_VERSION;
            case LicenseStatus.InvalidEmeasVersionNumber:
                return Literals.InvalidVersionEmeas;
            case LicenseStatus.InvalidNoLicenseFileFound:
                return Literals.NoFile;
            case LicenseStatus.BlackListMachine:
                return Literals.NoLicenseReasonCodeB;
            case LicenseStatus.NotFound:
                return Literals.NoLicenseReasonCodeL;
            case LicenseStatus.TooOldFile:
                return Literals.TooOldFile;
            case LicenseStatus.InvalidLicenseType:
                return Literals.WrongLicenseType;
            // Success is reported through the same lookup as the failures.
            case LicenseStatus.Ok:
                return Literals.Success;
            // Covers any status value not listed above, including numeric values outside the enum.
            default:
                return Literals.UNKNOWN;
        }
    }
}
