/*
 * Contract for looking up the stored record that matches a provided key string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Auth.AspNetCore.ApiKeys
{
    public interface IApiKeyRepository
    {
        Task<ApiKey> GetAsync(string providedApiKey, CancellationToken cancellationToken = default);
    }
}
