/*
 * Supplies the ColorHub endpoint, fetched asynchronously, along with the platform name and the
 * platform services backend URL.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices.Interfaces;

public interface IServiceEndpointProvider
{
    public Task<string> GetColorHubEndpointAsync();
    public string GetPlatform();
    public string GetPlatformServicesBackendUrl();
}
