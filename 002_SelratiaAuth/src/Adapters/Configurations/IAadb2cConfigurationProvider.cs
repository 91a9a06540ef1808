/*
 * Contract for asynchronously obtaining the Azure AD B2C metadata configuration. Callers may pass
 * a token to cancel the lookup.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Entities.Configurations;

namespace Selratia.Auth.Adapters.Configurations
{
    /// <summary>
    /// Provides the configuration of Azure AD B2C's metadata <seealso cref="Aadb2cConfiguration"/>
    /// </summary>
    public interface IAadb2cConfigurationProvider
    {
        Task<Aadb2cConfiguration> GetConfigAsync(CancellationToken ct = default);
    }
}
