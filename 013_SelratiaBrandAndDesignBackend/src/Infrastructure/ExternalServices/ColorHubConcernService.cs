/*
 * Pushes a brand to the ColorHub service and reports the outcome as a boolean instead of throwing.
 * The endpoint is rebuilt on every push from the ColorHub base URL held in the settings service
 * plus a fixed API path. The POST request itself is built by the injected concern accessor
 * service. Errors, non-success statuses and exceptions are logged.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response;
using Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices.Interfaces;
using Selratia.BrandAndDesign.Backend.Services.Interfaces;
using Selratia.Library.Backend.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices;

public class ColorHubConcernService: IColorHubConcernService
{
    private readonly ILogger<ColorHubConcernService> logger;
    private readonly IServiceEndpointProvider serviceEndpointProvider;
    private readonly IConcernAccessorService concernAccessorService;
    /// <summary>
    /// Static, so a single HttpClient and its connection pool are reused by every instance and
    /// every push.
    /// </summary>
    private static readonly HttpClient httpClient = new HttpClient();
    public ColorHubConcernService( ILogger<ColorHubConcernService> logger, IServiceEndpointProvider serviceEndpointProvider, IConcernAccessorService concernAccessorService)
    {
        this.logger = logger;
        this.serviceEndpointProvider = serviceEndpointProvider;
        this.concernAccessorService = concernAccessorService;
    }
    private HttpRequestMessage GetPostRequestMessage(string uri, BrandDto brandDto)
    {
        // The BrandDto is passed to the concern accessor service, which builds the request
        // message; how the body and headers are filled is decided there.
        HttpRequestMessage httpRequestMessage = this.concernAccessorService.CreatePostRequest<BrandDto>(uri, brandDto);
        return httpRequestMessage;
    }
    public async Task<bool> PushToColorHub(BrandDto brandDto)
    {
        try
        {
            string pushEndPointPath = await GetColorHubPushEndpointAsync();
            // The Uri constructor rejects relative strings. If the ColorHub setting is missing,
            // the base is empty and the path alone is relative, so this throws, the catch below
            // logs it, and the method returns false.
            Uri serviceEndpoint = new Uri(pushEndPointPath);
            var request = GetPostRequestMessage(serviceEndpoint.ToString(), brandDto);
            logger.LogInformation("Sending Push to ColorHub Request");
            var response = await httpClient.SendAsync(request);
            // Only the status code is checked and logged; the response body is never read.
            if (!response.IsSuccessStatusCode)
            {
                logger.LogError("Error pushing to ColorHub: {StatusCode}", response.StatusCode);
                return false;
            }
            return true;
        }
        catch (Exception ex)
        {
            // Every exception, including network failures, is logged and turned into false, so
            // callers learn of a failure only through the return value.
            logger.LogError(ex, "Exception occurred while pushing to ColorHub");
            return false;
        }
    }
    
    private async Task<string> GetColorHubPushEndpointAsync()
    {
        string colorHubBaseUrl = await this.serviceEndpointProvider.GetColorHubEndpointAsync();
        // Plain concatenation. A base URL that ends with a slash yields a double slash before
        // "api".
        return colorHubBaseUrl + "/api/v1/brand/push";
    }
}
