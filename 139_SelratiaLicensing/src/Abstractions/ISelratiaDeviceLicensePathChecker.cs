namespace Selratia.Licensing.Abstractions;

/// <summary>
/// Tells whether a licence was loaded from the program's own folder (a network deployed install).
/// </summary>
public interface ISelratiaDeviceLicensePathChecker
{
    bool AreClickOnceApplicationAndLicensePathsTheSame(ISelratiaDeviceLicense deviceLicense, IColibriVersionProvider versionProvider, IDeploymentTypeProvider deploymentTypeProvider, ISessionTypeProvider sessionTypeProvider);
}
