/*
 * Registers WindowsMessageBoxService as the IMessageBoxService implementation, using the
 * container's Singleton lifestyle.
 */
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Message.Windows;

public class UiMessageWindowsBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IMessageBoxService, WindowsMessageBoxService>(LifeStyle.Singleton);
    }
}
