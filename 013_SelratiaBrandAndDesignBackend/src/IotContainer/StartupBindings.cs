using System.Net.Http;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.ColibriApi;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices;
using Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi;
using Selratia.Framework.DependencyInjection;

namespace Selratia.BrandAndDesign.Backend.IotContainer;

/// <summary>
/// What this host gives the library backend and its own clients: the Selratia database connection
/// of the platform, the other servers' addresses and the HTTP client that reaches them.
/// </summary>
public class StartupBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IDbConnectionProvider, DbConnectionProvider>(LifeStyle.Scoped);
        container.Register<IServiceEndpointProvider, ServiceEndpointProvider>(LifeStyle.Scoped);
        container.Register<HttpClient>(LifeStyle.Transient, f => f.Create<IHttpClientFactory>().CreateClient());
        container.Register<ISelratiaLibraryBackendProvider, ColibriLibraryBackendProvider>(LifeStyle.Scoped);
    }
}
