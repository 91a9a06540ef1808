/*
 * Registers ColordiffWrapperService as the single shared IColordiffWrapperService whenever the
 * container applies these bindings.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia
{
    public class C7Bindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            container.Register<IColordiffWrapperService, Selratia.Controls.ColordiffWrapperService>(LifeStyle.Singleton);
        }
    }
}
