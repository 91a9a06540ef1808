/*
 * Pairs a read-only display name with a license type switch. The switch is held in a private
 * property and handed out only through GetLicenseTypeSwitch.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Ui.Forms.Login
{
    public class LicenseTypeUiModel
    {
        #region Constructor

        public LicenseTypeUiModel(string name, ILicenseTypeSwitch licenseTypeSwitch)
        {
            Name = name;
            LicenseTypeSwitch = licenseTypeSwitch;
        }

        #endregion

        #region Properties

        public string Name { get; }

        private ILicenseTypeSwitch LicenseTypeSwitch { get; }

        #endregion

        public ILicenseTypeSwitch GetLicenseTypeSwitch()
        {
            return LicenseTypeSwitch;
        }
    }
}
