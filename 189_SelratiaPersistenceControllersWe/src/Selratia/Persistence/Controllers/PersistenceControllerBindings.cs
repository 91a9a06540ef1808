/*
 * Registers nothing: Register overrides the ColibriDiBindings hook with an empty body.
 */
using Selratia.Framework.DependencyInjection;

namespace Selratia.Persistence.Controllers
{
    public class PersistenceControllerBindings : ColibriDiBindings
    {
        public override void Register(IContainer diContainer)
        {
        }
    }
}
