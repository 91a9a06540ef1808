/*
 * Registers the legacy Windows services with the DI container. Every registration is scoped, some
 * with a factory that returns an existing instance. Overrides are allowed before any registration
 * is made.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Services.ApplicationUtils;
using Selratia.Services.Legacy.ApplicationUtils;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;
using Selratia.Services.Legacy.Database;
using Selratia.Services.Legacy.ImportExport.Selvera;
using Selratia.Services.Legacy.ImportExport.Italtinto;
using Selratia.Services.Legacy.ImportExport.PrismaPro;
using Selratia.Services.Legacy.Windows.Auth;
using Selratia.Services.Legacy.Windows.Configuration;
using Selratia.Services.Legacy.Windows.ImportExport.Selvera;
using Selratia.Services.Legacy.Windows.Login;
using Selratia.Services.Legacy.Windows.Spectrometers;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

namespace Selratia.Services.Legacy.Windows;

public class ServiceLegacyWindowsBindings : ColibriDiBindings
{
	#region Construction
	public ServiceLegacyWindowsBindings()
	{
	}
	#endregion Construction Complete

	public override void Register(IContainer diContainer)
	{
		diContainer.AllowOverrides = true;

		// This interface can return different instances
		diContainer.Register<IColibriPaths>(LifeStyle.Scoped, () => ColibriPaths.Instance);

		// Spectrometer injection Complete
		diContainer.Register<ISpectrometerPathService, SpectrometerPathService>(LifeStyle.Scoped);
		diContainer.Register<ISpectrometerColibriPermissionValidator, SpectrometerSelratiaPermissionValidator>(LifeStyle.Scoped);

		// Scoped here, but ConfigReader keeps its credentials in a static field, so every scope
		// sees the same entries.
		diContainer.Register<IConfigReader, ConfigReader>(LifeStyle.Scoped);
		diContainer.Register<ILegacyLoginService, LegacyLoginService>(LifeStyle.Scoped);

		diContainer.Register<ISelveraPaintExporter, SelveraRecipeWriter>(LifeStyle.Scoped);
		diContainer.Register<IItaltintoExporter, ItaltintoRecipeWriter>(LifeStyle.Scoped);
		diContainer.Register<IPrismaProRecipeWriter, PrismaProRecipeWriter>(LifeStyle.Scoped);

		diContainer.Register<IClipboardHelper, ClipboardHelper>(LifeStyle.Scoped);
		diContainer.Register<IEntityStringifier, EntityStringifier>(LifeStyle.Scoped);
		diContainer.Register<IConfigurationService, ConfigurationService>(LifeStyle.Scoped);
		// Each scope resolves to the single RegistryReaderWriter.Instance.
		diContainer.Register<IRegistryReaderWriter>(LifeStyle.Scoped, _ => RegistryReaderWriter.Instance);
		diContainer.Register<IAdsService, AdsService>(LifeStyle.Scoped);
		diContainer.Register<IWindowsAuthenticationService, WindowsAuthenticationService>(LifeStyle.Scoped);
		// Registered as its concrete type; callers resolve SelveraIngredientExtraFactory directly.
		diContainer.Register<SelveraIngredientExtraFactory>(LifeStyle.Scoped);
		diContainer.Register<IColibriPaths>(LifeStyle.Scoped, () => ColibriPaths.Instance);
		diContainer.Register<IMelvatiaRecipeExporter, MelvatiaRecipeExporter>(LifeStyle.Scoped);
	}
}
