using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Localization;

namespace Selratia.Licensing.Services;

public static class LicenseStatusService
{
    public static string GetLocalizedReason(LicenseStatus retCode)
    {
        switch (retCode)
        {
            case LicenseStatus.CorruptLicenseFile:
                return Literals.CorruptLicenseFile;
            case LicenseStatus.Expired:
                return Literals.EXPIRED;
            case LicenseStatus.ExpiredCodeExp:
                return Literals.ExpiredCodeExp;
            case LicenseStatus.ExpiredCodeRegt:
                return Literals.ExpiredCodeRegt;
            case LicenseStatus.ExpiredCodeRel:
                return Literals.ExpiredCodeRel;
            case LicenseStatus.ExpiredCodeTlid:
                return Literals.ExpiredCodeTlid;
            case LicenseStatus.ExpiredCodeU:
                return Literals.ExpiredCodeU;
            case LicenseStatus.ExpiredException:
                return Literals.ExpiredException;
            case LicenseStatus.InvalidLicenseReasonCodeH:
                return Literals.InvalidLicenseReasonCodeH;
            case LicenseStatus.InvalidVersion:
                return Literals.INVALID_VERSION;
            case LicenseStatus.InvalidVersionEmeas:
                return Literals.InvalidVersionEmeas;
            case LicenseStatus.NoFile:
                return Literals.NoFile;
            case LicenseStatus.NoLicenseReasonCodeB:
                return Literals.NoLicenseReasonCodeB;
            case LicenseStatus.NoLicenseReasonCodeL:
                return Literals.NoLicenseReasonCodeL;
            case LicenseStatus.TooOldFile:
                return Literals.TooOldFile;
            case LicenseStatus.WrongLicenseType:
                return Literals.WrongLicenseType;
            case LicenseStatus.Success:
                return Literals.Success;
            default:
                return Literals.UNKNOWN;
        }
    }
}
