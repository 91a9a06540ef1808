/*
 * Exposes whether a switch is active, and a method that switches to a given ILicenseTypeSwitch.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IColibriRichClientLicenseTypeSwitcher
{
    bool SwitchActive { get; }

    void SwitchTo(ILicenseTypeSwitch licenseTypeSwitch);
}
