/*
 * Registers the version provider and the web license manager as singletons, so each resolves to
 * one shared instance for the container's lifetime.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Web.Services;
using Selratia.Services.ApplicationUtils;
using JetBrains.Annotations;

namespace Selratia.AspNet;
#pragma warning disable CS1591

[UsedImplicitly]
public class LicensingBindings : ColibriDiBindings
{
	public override void Register(IContainer container)
	{
		container.Register<IColibriVersionProvider, VersionHelper>(LifeStyle.Singleton);
		container.Register<ILicenseManager, LicenseManagerWeb>(LifeStyle.Singleton);
	}
}
