/*
 * Loads the accepted web API keys once, at construction, from the ValidWebApiDbAccessApiKeys
 * setting and returns that same list on each call.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.WebApiPersistence.Server
{
    public class ApiKeyVault : IApiKeyVault
    {
        private readonly List<string> validClientWebApiKeys;

        public ApiKeyVault(IConfigurationManager configurationManager)
        {
            var validklient = configurationManager.GetSetting("ValidWebApiDbAccessApiKeys");

            // A missing or empty setting throws, so the vault cannot be built without keys.
            if (string.IsNullOrEmpty(validklient))
                throw new System.ArgumentException("api keys not defined");

            // Splits on ';' with no trimming: "a;b;" yields "a", "b" and an empty entry.
            validClientWebApiKeys = validklient.Split(';').ToList();
        }

        public List<string> ValidWebApiKeys()
        {
            return validClientWebApiKeys;
        }
    }
}
