/*
 * A license type switcher that never reports an active switch and ignores every switch request.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Auth
{
    public class DummySelratiaRichClientLicenseTypeSwitcher : IColibriRichClientLicenseTypeSwitcher
    {
        public bool SwitchActive => false;

        public void SwitchTo(ILicenseTypeSwitch licenseTypeSwitch)
        {
        }
    }
}
