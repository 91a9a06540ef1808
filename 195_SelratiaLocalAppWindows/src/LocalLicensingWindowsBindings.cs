/*
 * Binds ISessionTypeProvider to the desktop implementation below, registered as a singleton in the
 * container.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Licensing.Abstractions;

namespace Selratia.LocalApp.Windows
{
    public class LocalLicensingWindowsBindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            container.Register<ISessionTypeProvider, SessionTypeProviderDesktop>(LifeStyle.Singleton);
        }
    }
}
