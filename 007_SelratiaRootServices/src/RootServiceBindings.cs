/*
 * Binds IPropertyTypeService as transient through the factory, so the web API check runs again on
 * each resolution.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Root.Services
{
    public class RootServiceBindings : ColibriDiBindings
    {
        [ExcludeFromCodeCoverage]
        public override void Register( IContainer diContainer )
        {
            diContainer.Register<IPropertyTypeService>( LifeStyle.Transient, ColibriSimpleInjectorServiceFactory.GetIPropertyTypeService );
        }
    }
}
