/*
 * Reads the "ApiKeys" configuration section once, at construction. It binds the section as a list
 * of owner/key pairs and keeps only entries whose Key is not blank.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public class ApiKeyConfigProvider : IApiKeyConfigProvider
    {
        private const string ApiKeysConfigFileKey = "ApiKeys";
        
        private readonly List<ApiKey> keys = new List<ApiKey>();
        
        public ApiKeyConfigProvider(IConfiguration configuration)
        {
            var apiKeys = configuration.GetSection(ApiKeysConfigFileKey).Get<List<ApiKey>>();
            // A missing section binds to null, which leaves the list empty.
            if (apiKeys == null)
            {
                return;
            }
            
            var validKeys = apiKeys.Where(apiKey => !string.IsNullOrWhiteSpace(apiKey.Key));
            foreach (var validKey in validKeys)
            {
                keys.Add(validKey);
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a caller that changes it changes the
        /// provider's keys.
        /// </summary>
        public List<ApiKey> GetApiKeys() => keys;
    }
}
