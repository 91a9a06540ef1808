/*
 * Posts an analytic event's JSON to an HTTP endpoint, authenticated by a key header. The endpoint
 * and key are read from configuration once, at construction. If either is empty, the event is only
 * logged at debug level and dropped. A non-success status or an exception thrown while sending is
 * logged as an error and not rethrown. One static HttpClient is shared by every instance.
 */
#nullable enable

using System.Net.Http;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;

namespace Selratia.Services.AnalyticEvents;

public class EventPushService: Domain.AnalyticEvents.IEventPushService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly string endpoint;
    private readonly string xFunctionsKey;
    private readonly IProductInfoHelper productInfoHelper;
    /// <summary>
    /// Static so all instances and calls reuse one client instead of creating a new connection pool
    /// per push.
    /// </summary>
    private static readonly HttpClient httpClient = new HttpClient();

    public EventPushService(IConfigurationManager configurationManager, IColibriLoggerSingleton logger, IProductInfoHelper productInfoHelper)
    {
        this.logger = logger;
        this.productInfoHelper = productInfoHelper;
        // Read only here, so a configuration change after construction does not reach this
        // instance.
        this.endpoint = configurationManager.GetSetting("PowerBiEventPushEndpoint");
        this.xFunctionsKey = configurationManager.GetSetting("PowerBiEventPushEndpointKey");
    }

    public async Task PushEventAsync(string json, CancellationToken cancellationToken = default)
    {
        if (string.IsNullOrEmpty(endpoint) || string.IsNullOrEmpty(xFunctionsKey))
        {
            logger.Debug($"Can't receive access data to push the event." +
                $"Endpoint: {endpoint}\n" +
                $"Function key set: {!string.IsNullOrEmpty(xFunctionsKey)}\n" +
                $"event: {json}");
            return;
        }

        HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, endpoint);
        requestMessage.AddUserAgentHeaders(productInfoHelper);
        StringContent content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

        try
        {
            requestMessage.Content = content;
            // The key travels as the x-functions-key header, not in the URL or body.
            requestMessage.Headers.Add("x-functions-key", xFunctionsKey);

            try
            {
                // A cancelled token makes SendAsync throw, which the catch below logs as an error
                // instead of propagating to the caller.
                var responseMessage = await httpClient.SendAsync(requestMessage, cancellationToken);
                if (!responseMessage.IsSuccessStatusCode)
                {
                    logger.Error($"PushEvent Server responded with status code {responseMessage.StatusCode} and message {responseMessage.ReasonPhrase}" +
                        $"Endpoint: {endpoint}\n" +
                        $"Function key set: {!string.IsNullOrEmpty(xFunctionsKey)}\n" +
                        $"event: {json}");
                }
            }
            catch (System.Exception e)
            {
                logger.Error($"An error occured on push request" +
                    $"Endpoint: {endpoint}\n" +
                    $"Function key set: {!string.IsNullOrEmpty(xFunctionsKey)}\n" +
                    $"event: {json}", e);
            }
        }
        finally
        {
            // Runs whether the send succeeded, failed or threw, so the UTF-8 JSON content is
            // released in every path.
            content?.Dispose();
        }
    }
}
