/*
 * Registers everything API-key authentication needs in one call. It adds the configuration-backed
 * repository, the config reader and the authentication service as singletons. It then makes the
 * API-key scheme the default for both authenticating and challenging, and adds the handler with
 * unchanged options.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public static class ApiKeyServiceCollectionExtensions
    {
        public static IServiceCollection AddApiKeyAuthentication(this IServiceCollection serviceCollection)
        {
            // As singletons, configuration is read and the lookup is built once per container, so
            // key changes made after startup are not seen.
            serviceCollection.AddSingleton<IApiKeyRepository, ConfigurationKeyRepository>();
            serviceCollection.AddSingleton<IApiKeyConfigProvider, ApiKeyConfigProvider>();
            serviceCollection.AddSingleton<IApiKeyAuthenticationService, ApiKeyAuthenticationService>();
            
            serviceCollection
                .AddAuthentication(authenticationOptions =>
                {
                    authenticationOptions.DefaultAuthenticateScheme = Defaults.Scheme;
                    authenticationOptions.DefaultChallengeScheme = Defaults.Scheme;
                })
                .AddApiKeySupport(_ => { });

            return serviceCollection;
        }
    }
}
