/*
 * Exposes the web API key as a read-only string.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IWebApiKeyProvider
{
    string WebApiKey { get; }
}
