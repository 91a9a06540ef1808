/*
 * Registers the licensing services as singletons in the container, including the version,
 * deployment type, license manager and device license path checker.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Services;
using Selratia.Services.ApplicationUtils;
using Selratia.Services.Legacy.ApplicationUtils;

namespace Selratia.LocalApp;

public class LocalLicensingBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IColibriVersionProvider, VersionHelper>(LifeStyle.Singleton);
        container.Register<IDeploymentTypeProvider, DeploymentTypeProvider>(LifeStyle.Singleton);
        container.Register<ILicenseManager, LicenseManager>(LifeStyle.Singleton);
        container.Register<ISelratiaDeviceLicensePathChecker, SelratiaDeviceLicensePathChecker>(LifeStyle.Singleton);
        // License code asking for the session type gets DummySessionTypeProvider, which reports no
        // terminal server, Citrix, RDP or web session.
        container.Register<ISessionTypeProvider, DummySessionTypeProvider>(LifeStyle.Singleton);
    }
}
