/*
 * Sends a batch of color assignments as JSON to an external endpoint and returns the assignments
 * the endpoint sends back. The base URL and API key come from the POS settings service and are
 * read again on every call. Every failure, including a non-success status, is logged and rethrown
 * as PwiNotAccessibleException.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Services;

public class DispatchAssignmentService : IDispatchAssignmentService
{
    private readonly IHttpClientFactory httpClientFactory;
    private readonly ILogger<DispatchAssignmentService> logger;
    private readonly IPosSettingsService posSettingsService;

    public DispatchAssignmentService(
        IPosSettingsService posSettingsService,
        ILogger<DispatchAssignmentService> logger,
        IHttpClientFactory httpClientFactory)
    {
        this.posSettingsService = posSettingsService;
        this.logger = logger;
        this.httpClientFactory = httpClientFactory;
    }

    /// <summary>
    /// When no URL is configured, this returns an empty array and makes no HTTP call. When the
    /// endpoint answers with success but a JSON null body, it returns an empty list.
    /// </summary>
    public async Task<IList<ColorAssignmentDpo>> DispatchAssignments(IList<ColorAssignmentDpo> assignments, CancellationToken ct = default)
    {
        try
        {
            var url = await posSettingsService.GetAssignmentDispatchUrl();

            if (string.IsNullOrWhiteSpace(url))
            {
                logger.LogDebug("No Assignment dispatch URL defined.");
                return Array.Empty<ColorAssignmentDpo>();
            }

            // The configured URL is joined to the path with no separator, so it needs its trailing
            // slash for the path to come out right.
            var destination = $"{url}api/v1/dispatch-assignments/batch";

            logger.LogDebug("Sending {num} assignment(s) to {destination}.", assignments.Count, destination);

            var apiToken = await posSettingsService.GetAssignmentDispatchApiKey();
            // A missing key becomes an empty string, so the x-api-key header is still sent.
            apiToken ??= "";

            var httpClient = httpClientFactory.CreateClient();
            httpClient.Timeout = Constants.DispatchTimeOut;
            // The header is added to a client created for this call only, so headers do not pile
            // up across calls.
            httpClient.DefaultRequestHeaders.Add("x-api-key", apiToken);

            var response = await httpClient.PostAsJsonAsync(destination, assignments, ct);

            if (!response.IsSuccessStatusCode)
            {
                logger.LogError("Request for PWI to {uri} failed with return code {code}.", destination, response.StatusCode);

                var content = await response.Content.ReadAsStringAsync(ct);

                logger.LogError("Response content: {0}", content);

                throw new ErrorFromPwiException(assignments, destination, content, response.StatusCode);
            }

            var result = await response.Content.ReadFromJsonAsync<IList<ColorAssignmentDpo>>(ct);

            if (result != null)
            {
                logger.LogDebug("Successfully sent '{num}' assignments to the PWI endpoint with status code {code}.", result.Count, response.StatusCode);
                return result;
            }
        }
        catch (Exception e)
        {
            logger.LogError(e, "Error during dispatch of assignments.");

            // An ErrorFromPwiException from the status check is wrapped whole. Any other
            // exception, including a cancellation through ct, is wrapped by its string form.
            if (e is ErrorFromPwiException exception)
            {
                throw new PwiNotAccessibleException(exception);
            }

            throw new PwiNotAccessibleException(e.ToString());
        }

        return new List<ColorAssignmentDpo>();
    }
}
