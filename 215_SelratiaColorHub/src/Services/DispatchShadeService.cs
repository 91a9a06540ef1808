/*
 * Posts an array of POS shades as JSON to an external batch endpoint and returns the shades from
 * its reply. The URL and API key are looked up in the POS settings service on each call; with no
 * URL, the call returns an empty array and sends nothing. A failing status, or a reply that holds
 * no shades, raises ErrorFromPwiException. The catch block rewraps that and any other exception as
 * PwiNotAccessibleException, so callers see that single type.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Services;

public class DispatchShadeService : IDispatchShadeService
{
    private readonly IHttpClientFactory httpClientFactory;
    private readonly ILogger<DispatchShadeService> logger;
    private readonly IPosSettingsService posSettingsService;

    public DispatchShadeService(
        ILogger<DispatchShadeService> logger,
        IPosSettingsService posSettingsService,
        IHttpClientFactory httpClientFactory)
    {
        this.logger = logger;
        this.posSettingsService = posSettingsService;
        this.httpClientFactory = httpClientFactory;
    }

    public async Task<PosShadeDto[]> DispatchShades(PosShadeDto[] shades, CancellationToken ct = default)
    {
        try
        {
            var url = await posSettingsService.GetShadeDispatchUrl();

            if (string.IsNullOrWhiteSpace(url))
            {
                logger.LogDebug("No Shade dispatch URL defined");
                return Array.Empty<PosShadeDto>();
            }

            // This is plain concatenation, so a base URL without a trailing slash would run
            // straight into the path.
            var destination = $"{url}api/v1/dispatch-shades/batch";

            logger.LogDebug("Sending {Num} shade(s) to {Destination}", shades.Length, destination);

            var apiToken = await posSettingsService.GetShadeDispatchApiKey();
            // With no key configured, the header still goes out, holding an empty string.
            apiToken ??= "";

            var httpClient = httpClientFactory.CreateClient();
            httpClient.Timeout = Constants.DispatchTimeOut;
            // Each call gets its own client, so adding the header here does not affect other
            // requests.
            httpClient.DefaultRequestHeaders.Add("x-api-key", apiToken);

            var response = await httpClient.PostAsJsonAsync(
                destination,
                shades,
                ct);

            if (!response.IsSuccessStatusCode)
            {
                logger.LogError(
                    "Request for PWI to {Uri} failed with return code {Code}",
                    destination,
                    response.StatusCode);

                var content = await response.Content.ReadAsStringAsync(ct);

                logger.LogError("Response content: {Content}", content);

                throw new ErrorFromPwiException(
                    shades,
                    destination,
                    content,
                    response.StatusCode);
            }

            // Both a JSON null and an empty array end up with Length zero and take the error path
            // below.
            var result = await response.Content.ReadFromJsonAsync<PosShadeDto[]>(ct)
                         ?? Array.Empty<PosShadeDto>();

            if (result.Length == 0)
            {
                logger.LogError(
                   "Request for PWI to {Uri} failed with return code {Code}",
                   destination,
                   response.StatusCode);

                // Here the exception carries a fixed message in place of the body, since the body
                // has already been read as JSON.
                throw new ErrorFromPwiException(
                   shades,
                   destination,
                   "response content is empty: result.Length = 0",
                   response.StatusCode);
            }

            logger.LogDebug(
                "Successfully sent '{Num}' shades to the PWI endpoint with status code {Code}",
                result.Length,
                response.StatusCode);

            return result;
        }
        catch (Exception e)
        {
            logger.LogError(e, "Error during dispatch of shades");

            // Cancellation through ct and timeouts from Constants.DispatchTimeOut also land here.
            // They are rethrown as PwiNotAccessibleException built from their string form.
            if (e is ErrorFromPwiException exception)
            {
                throw new PwiNotAccessibleException(exception);
            }

            throw new PwiNotAccessibleException(e.ToString());
        }
    }
}
