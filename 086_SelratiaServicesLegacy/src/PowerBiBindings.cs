/*
 * Binds IPowerBiService to PowerBiService with singleton lifestyle, so consumers of that interface
 * share one instance.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Services.Legacy.PowerBi;


namespace Selratia.Services.Legacy
{
    public class PowerBiBindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            container.Register<IPowerBiService, PowerBiService>(LifeStyle.Singleton);
		}
    }
}
