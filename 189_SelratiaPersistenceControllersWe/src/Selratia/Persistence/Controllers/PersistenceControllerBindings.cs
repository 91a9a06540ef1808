using Selratia.Framework.DependencyInjection;

namespace Selratia.Persistence.Controllers
{
    public class PersistenceControllerBindings : SelratiaDiBindings
    {
        public override void Register(IContainer diContainer)
        {
        }
    }
}
