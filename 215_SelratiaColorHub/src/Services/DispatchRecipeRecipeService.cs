/*
 * Posts an array of POS recipes as JSON to a configured external endpoint and returns the recipes
 * that come back. The base URL and API key are read from the POS settings service on every call,
 * and a fresh client from the factory carries the key header. With no URL configured, nothing is
 * sent. A non-success status, or an empty or null reply body, becomes an ErrorFromPwiException.
 * The catch block turns that, like every other exception, into a PwiNotAccessibleException.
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

public class DispatchRecipeRecipeService : IDispatchRecipeService
{
    private readonly IHttpClientFactory httpClientFactory;
    private readonly ILogger<DispatchRecipeRecipeService> logger;
    private readonly IPosSettingsService posSettingsService;

    public DispatchRecipeRecipeService(
        IPosSettingsService posSettingsService,
        ILogger<DispatchRecipeRecipeService> logger,
        IHttpClientFactory httpClientFactory)
    {
        this.posSettingsService = posSettingsService;
        this.logger = logger;
        this.httpClientFactory = httpClientFactory;
    }

    public async Task<PosRecipeDto[]> DispatchRecipes(PosRecipeDto[] recipes, CancellationToken ct = default)
    {
        try
        {
            var url = await posSettingsService.GetRecipeDispatchUrl();

            if (string.IsNullOrWhiteSpace(url))
            {
                logger.LogDebug("No Recipe dispatch URL defined");
                return Array.Empty<PosRecipeDto>();
            }

            // The URL is joined to the path with no separator, so its configured value must end in
            // a slash.
            var destination = $"{url}api/v1/dispatch-recipes/batch";

            logger.LogDebug("Sending {Num} recipe(s) to {Destination}", recipes.Length, destination);

            var apiToken = await posSettingsService.GetRecipeDispatchApiKey();
            // A null key is sent as an empty header value rather than leaving the header out.
            apiToken ??= "";

            var httpClient = httpClientFactory.CreateClient();
            httpClient.Timeout = Constants.DispatchTimeOut;
            httpClient.DefaultRequestHeaders.Add("x-api-key", apiToken);

            var response = await httpClient.PostAsJsonAsync(
                destination,
                recipes,
                ct);

            if (!response.IsSuccessStatusCode)
            {
                logger.LogError(
                    "Request for PWI to {Uri} failed with return code {Code}",
                    destination,
                    response.StatusCode);

                // The raw body is kept as text for the log and the exception, since it need not be
                // recipe JSON.
                var content = await response.Content.ReadAsStringAsync(ct);

                logger.LogError("Response content: {Content}", content);

                throw new ErrorFromPwiException(
                    recipes,
                    destination,
                    content,
                    response.StatusCode);
            }

            // A JSON null body is turned into an empty array, so it falls into the same
            // empty-reply error below.
            var result = await response.Content.ReadFromJsonAsync<PosRecipeDto[]>(ct)
                         ?? Array.Empty<PosRecipeDto>();

            // A missing URL returns an empty array quietly, but a successful response with zero
            // recipes counts as an error.
            if (result.Length == 0)
            {
                logger.LogError(
                    "Request for PWI to {Uri} failed with return code {Code}",
                    destination,
                    response.StatusCode);

                throw new ErrorFromPwiException(
                    recipes,
                    destination,
                    "response content is empty: result.Length = 0",
                    response.StatusCode);
            }

            logger.LogDebug(
                "Successfully sent '{Num}' recipes to the PWI endpoint with status code {Code}",
                result.Length,
                response.StatusCode);

            return result;
        }
        catch (Exception e)
        {
            logger.LogError(e, "Error during dispatch of recipes.");

            // The exception thrown above is wrapped whole. Anything else, including cancellation
            // through ct, is wrapped by its string form.
            if (e is ErrorFromPwiException exception)
            {
                throw new PwiNotAccessibleException(exception);
            }

            throw new PwiNotAccessibleException(e.ToString());
        }
    }
}
