/*
 * Registers ConvexHullWrapperService in the dependency-injection container as the single shared
 * instance behind IConvexHullWrapperService.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Interfaces.Services;

namespace CIELab3D.ConvexHull
{
    public class CieLab3DConvexHullBindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            container.Register<IConvexHullWrapperService, ConvexHullWrapperService>(Selratia.Framework.DependencyInjection.LifeStyle.Singleton);
        }
    }
}
