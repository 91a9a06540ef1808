/*
 * Accepts a key only if it is not blank and exactly matches, case-sensitively, an entry in the
 * vault's list; the vault is resolved from the service locator on every check.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.WebApiPersistence.Server
{
    public static class ApiKeyService
    {
        private static List<string> AuthorizedKeys => ServiceLocator.ObjectFactory.Create<IApiKeyVault>().ValidWebApiKeys();

        public static bool Validate(string key)
        {
            return (!string.IsNullOrWhiteSpace(key) && AuthorizedKeys.Contains(key));
        }
    }
}
