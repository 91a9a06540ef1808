/*
 * Answers key lookups from a dictionary built once from the config provider's keys. Matching on
 * the key string is exact and case-sensitive.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public class ConfigurationKeyRepository : IApiKeyRepository
    {
        // A lookup dictionary for the http context to check against.
        private readonly IDictionary<string, ApiKey> apiKeys;

        public ConfigurationKeyRepository(IApiKeyConfigProvider apiKeyConfigProvider)
        {
            // ToDictionary throws if two entries share a Key, so duplicate keys in configuration
            // stop construction.
            apiKeys = apiKeyConfigProvider.GetApiKeys().ToDictionary(x => x.Key, x => x);
        }
        
        public Task<ApiKey> GetAsync(string providedApiKey, CancellationToken cancellationToken = default)
        {
            // An unknown key leaves result null, and that null is returned as it is.
            apiKeys.TryGetValue(providedApiKey, out var result);
            return Task.FromResult(result);
        }
    }
}
