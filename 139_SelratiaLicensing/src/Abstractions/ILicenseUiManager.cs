namespace Selratia.Licensing.Abstractions;

// used by AboutBox and MainApplication; implemented by
// Selratia.Licensing.Ui.LicenseUiManager.
/// <summary>
/// The dialogs around the licence check: installing a new licence file and telling why a licence
/// was refused.
/// </summary>
public interface ILicenseUiManager
{
    /// <summary>
    /// Lets the user pick a licence file and installs it when it loads and validates for the given
    /// type; false when nothing was picked or the file was refused.
    /// </summary>
    bool InstallNewLicenseFile(LicenseType licenseType);

    /// <summary>
    /// Shows the reason of a failed licence check; <paramref name="applicationStops"/> is true when
    /// the program cannot start because of it.
    /// </summary>
    void ShowLicenseCheckFailureReason(LicenseStatus licenseStatus, LicenseType licenseType, bool applicationStops);
}
