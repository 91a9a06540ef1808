/*
 * Contract for supplying the configured API keys to repositories.
 */
using System.Collections.Generic;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public interface IApiKeyConfigProvider
    {
        List<ApiKey> GetApiKeys();
    }
}
