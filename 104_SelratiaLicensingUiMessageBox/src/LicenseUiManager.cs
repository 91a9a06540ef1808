/*
 * Implements the licence dialogs: InstallNewLicenseFile lets the user pick one existing file, with
 * a filter chosen by licence type, and hands it to a fresh LicenseInstaller built from the
 * injected providers and HTTP client. ShowLicenseCheckFailureReason turns a licence status into
 * its localized reason and shows it either as a fatal error or as a warning, depending on whether
 * the application stops.
 */
using System.Windows.Forms;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Localization;
using Selratia.Licensing.Services;
using Selratia.Licensing.Ui.MessageBox;

namespace Selratia.Licensing.Ui
{
    // used by AboutBox and the desktop start (registered for ILicenseUiManager).
    /// <summary>
    /// The licence dialogs of the desktop. Installing hands the picked file to LicenseInstaller,
    /// which copies it only when it loads and validates; the failure reason is the licensing's localized text
    /// for the status.
    /// </summary>
    public class LicenseUiManager : ILicenseUiManager
    {
        private readonly IColibriVersionProvider versionProvider;
        private readonly IDeploymentTypeProvider deploymentTypeProvider;
        private readonly ISessionTypeProvider sessionTypeProvider;
        private readonly IColibriLicensingHttpClient httpClient;

        public LicenseUiManager(
            IColibriVersionProvider versionProvider,
            IDeploymentTypeProvider deploymentTypeProvider,
            ISessionTypeProvider sessionTypeProvider,
            IColibriLicensingHttpClient httpClient)
        {
            this.versionProvider = versionProvider;
            this.deploymentTypeProvider = deploymentTypeProvider;
            this.sessionTypeProvider = sessionTypeProvider;
            this.httpClient = httpClient;
        }

        /// <summary>
        /// Returns false when the dialog is cancelled, otherwise whatever TryInstallLicense
        /// reports.
        /// </summary>
        public bool InstallNewLicenseFile(LicenseType licenseType)
        {
            string fileName;
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = licenseType == LicenseType.Emeas ? Literals.LICENSE_FILE_FILTER_EMEAS : Literals.LICENSE_FILE_FILTER;
                dialog.CheckFileExists = true;
                dialog.Multiselect = false;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // The chosen path is copied out before the using block disposes the dialog.
                fileName = dialog.FileName;
            }

            // Each call builds its own installer; the manager keeps only the dependencies that
            // installer needs.
            var installer = new LicenseInstaller(versionProvider, deploymentTypeProvider, sessionTypeProvider, httpClient);
            return installer.TryInstallLicense(fileName, licenseType);
        }

        public void ShowLicenseCheckFailureReason(LicenseStatus licenseStatus, LicenseType licenseType, bool applicationStops)
        {
            string reason = LicenseStatusService.GetLocalizedReason(licenseStatus);
            if (applicationStops)
            {
                // The reason is formatted into FATAL_ERROR_TEXT as its {0} argument, so that text
                // needs the placeholder.
                MessageBoxHelper.Instance.ErrorWithCaption(string.Format(Literals.FATAL_ERROR_TEXT, reason), Literals.FATAL_ERROR_CAPTION);
            }
            else
            {
                // A non-fatal failure shows the bare reason.
                MessageBoxHelper.Instance.Warning(reason);
            }
        }
    }
}
