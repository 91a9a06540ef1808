/*
 * Contract for asynchronously obtaining the SAML issuer metadata configuration, with an optional
 * cancellation token that defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Entities.Configurations;

namespace Selratia.Auth.Adapters.Configurations
{
    /// <summary>
    /// Provides the configuration of SAML's issuer metadata <seealso cref="SamlSsoConfiguration"/>
    /// </summary>
    public interface ISamlSsoConfigurationProvider
    {
        Task<SamlSsoConfiguration> GetConfigAsync(CancellationToken ct = default);
    }
}
