/*
 * Registers the Windows-specific services with the container as singletons: the STA thread runner,
 * and the clipboard service that depends on it.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Windows.WindowsServices;

namespace Selratia.Framework.Windows;

public class SelratiaFrameworkWindowsBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IStaThreadService, StaThreadService>(LifeStyle.Singleton);
        container.Register<IColibriClipboardService, WindowsSelratiaClipboardService>(LifeStyle.Singleton);
    }
}
