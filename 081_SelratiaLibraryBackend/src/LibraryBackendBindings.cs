/*
 * Registers the backend's container bindings in one pass by calling five static registration
 * groups in a fixed order: context providers, external APIs, facades, repositories, then services.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Infrastructure.IocBindings;
using Selratia.Library.Backend.UseCases;

namespace Selratia.Library.Backend;

public class LibraryBackendBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {   
        ContextProviderBindings.Register(container);

        ExternalApiBindings.Register(container);

        FacadeBindings.Register(container);
        
        RepositoryBindings.Register(container);
        ServiceBindings.Register(container); 
    }
}
