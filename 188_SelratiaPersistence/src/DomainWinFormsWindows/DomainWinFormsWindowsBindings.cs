using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Windows.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Domain.WinForms.Windows;

/// <summary>
/// Registers the desktop-side services of the Windows client that both the desktop and the
/// DORRORO Windows service bind. Bound after DomainBindings, it replaces that part's
/// DummyFileService with the FileService that really grants the permissions.
/// </summary>
public class DomainWinFormsWindowsBindings : ColibriDiBindings
{
    /// <inheritdoc />
    public override void Register(IContainer diContainer)
    {
        diContainer.Register<IFileService, FileService>(LifeStyle.Transient);
    }
}
