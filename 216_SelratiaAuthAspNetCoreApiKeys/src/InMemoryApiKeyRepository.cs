/*
 * A repository that fills a case-sensitive dictionary from the config provider at construction and
 * answers lookups from it. A null provider or a null key list leaves it empty.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public class InMemoryApiKeyRepository : IApiKeyRepository
    {
        private readonly Dictionary<string, ApiKey> apiKeys = new Dictionary<string, ApiKey>();
        
        public InMemoryApiKeyRepository(IApiKeyConfigProvider apiKeyConfigProvider)
        {
            // GetApiKeys is called twice: once here for the null check, and again for the loop
            // below.
            if (apiKeyConfigProvider?.GetApiKeys() == null)
            {
                return;
            }

            foreach (var apiKey in apiKeyConfigProvider.GetApiKeys())
            {
                // Add throws on a duplicate key, which aborts construction.
                apiKeys.Add(apiKey.Key, apiKey);
            }
        }

        public Task<ApiKey> GetAsync(string providedApiKey, CancellationToken cancellationToken = default)
        {
            apiKeys.TryGetValue(providedApiKey, out var result);
            return Task.FromResult(result);
        }
    }
}
