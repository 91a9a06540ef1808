namespace Selratia.Biz.LocalSettings.Windows;
using CC.Windows;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

/// <summary>
/// The desktop's local settings bindings, bound after <see cref="BizLocalSettingsBindings"/>: they
/// replace its dummy font helper and connection settings repository with the Windows ones.
/// </summary>
public class BizLocalSettingsWindowsBindings : ColibriDiBindings
{
	public override void Register(IContainer container)
	{
		// Singletons as in BizLocalSettingsBindings: neither holds state between calls.
		container.Register<IConnectionSettingsRepository, ConnectionSettingsRepository>(LifeStyle.Singleton);
		container.Register<IFontHelper, ColibriFontHelper>(LifeStyle.Singleton);
	}
}
